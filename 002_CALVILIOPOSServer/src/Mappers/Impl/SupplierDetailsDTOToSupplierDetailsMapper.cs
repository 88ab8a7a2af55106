using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Domain.Restaurant;


namespace CALVILIO.POS.Server.Mappers.Impl
{
 /// <summary>
/// Maps from SupplierDetailsDTO to SupplierDetails.
/// </summary>
public class SupplierDetailsDTOToSupplierDetailsMapper :
    IMapper<SupplierDetailsDTO, SupplierDetails>
    {
    private readonly IMapper<AddressDTO, Address> mapper;

    public SupplierDetailsDTOToSupplierDetailsMapper(IMapper<AddressDTO, Address> mapper)
        {
        this.mapper = mapper;
        }

    /// <summary>
    /// Maps from SupplierDetailsDTO to SupplierDetails.
    /// </summary>
    /// <param name="source">The source object.</param>
    /// <returns>A new instance of SupplierDetails.</returns>
    public SupplierDetails Map(SupplierDetailsDTO source)
        {
        // The address is mapped with its own mapper before the entity is built.
        var details = new SupplierDetails(source.Id, source.FiscalName, source.Cif, mapper.Map(source.Address), source.ApplySurcharge);

        return details;
        }
    }
}
