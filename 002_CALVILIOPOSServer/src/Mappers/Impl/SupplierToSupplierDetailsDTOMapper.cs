using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
 /// <summary>
/// Maps from Supplier to SupplierDetailsDTO.
/// </summary>
public class SupplierToSupplierDetailsDTOMapper :
    IMapper<Supplier, SupplierDetailsDTO>
    {
    private readonly IMapper<Address, AddressDTO> mapper;

    public SupplierToSupplierDetailsDTOMapper(IMapper<Address, AddressDTO> mapper)
        {
        this.mapper = mapper;
        }

    /// <summary>
    /// Maps from Supplier to SupplierDetailsDTO.
    /// </summary>
    /// <param name="source">The source object.</param>
    /// <returns>A new instance of SupplierDetailsDTO.</returns>
    public SupplierDetailsDTO Map(Supplier source)
        {
        // Fills the same DTO as the SupplierDetails mapper, using the Supplier entity as source.
        var dto = new SupplierDetailsDTO
            {
            FiscalName = source.FiscalName,
            Id = source.Id,
            ApplySurcharge = source.ApplySurcharge,
            Cif = source.Cif,
            Address = mapper.Map(source.Address)
            };

        return dto;
        }
    }
}
