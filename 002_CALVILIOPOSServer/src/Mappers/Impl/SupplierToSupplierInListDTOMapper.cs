/*
 * Makes a short supplier list row with just the id, fiscal name, contact person and telephone. Any
 * other supplier field is left out of list views.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SupplierToSupplierInListDTOMapper : IMapper<Supplier, SupplierInListDTO>
    {
        public SupplierInListDTO Map(Supplier source)
        {
            return new SupplierInListDTO
                       {
                           ContactPerson = source.ContactPerson,
                           FiscalName = source.FiscalName,
                           Id = source.Id,
                           Telephone = source.Telephone
                       };
        }
    }
}
