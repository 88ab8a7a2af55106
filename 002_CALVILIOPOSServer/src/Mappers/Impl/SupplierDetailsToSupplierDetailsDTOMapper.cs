using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
 /// <summary>
/// Maps from SupplierDetails to SupplierDetailsDTO.
/// </summary>
public class SupplierDetailsToSupplierDetailsDTOMapper :
    IMapper<SupplierDetails, SupplierDetailsDTO>
    {
    private readonly IMapper<Address, AddressDTO> mapper;

    public SupplierDetailsToSupplierDetailsDTOMapper(IMapper<Address, AddressDTO> mapper)
        {
        this.mapper = mapper;
        }

    /// <summary>
    /// Maps from SupplierDetails to SupplierDetailsDTO.
    /// </summary>
    /// <param name="source">The source object.</param>
    /// <returns>A new instance of SupplierDetailsDTO.</returns>
    public SupplierDetailsDTO Map(SupplierDetails source)
        {
        // Round-trips with the DTO-to-entity mapper field for field.
        var dto = new SupplierDetailsDTO
            {
            Id = source.Id,
            Cif = source.Cif,
            FiscalName = source.FiscalName,
            Address = mapper.Map(source.Address),
            ApplySurcharge = source.ApplySurcharge
            };

        return dto;
        }
    }
}
