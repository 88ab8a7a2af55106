/*
 * Copies a supplier's contact, fiscal and web details and its ApplySurcharge flag one to one into
 * the edit DTO. Only the nested address goes through the injected address mapper, so this class
 * does no validation or formatting of its own.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SupplierToSupplierForEditionDTOMapper : IMapper<Supplier, SupplierForEditionDTO>
    {
        /// <summary>
        /// Address mapper, used only for the Address field.
        /// </summary>
        private readonly IMapper<Address, AddressDTO> mapper;

        public SupplierToSupplierForEditionDTOMapper(IMapper<Address, AddressDTO> mapper)
        {
            this.mapper = mapper;
        }
                
        public SupplierForEditionDTO Map(Supplier source)
        {
            return new SupplierForEditionDTO
                       {
                           Address = mapper.Map(source.Address),
                           BusinessName = source.BusinessName,
                           Cif = source.Cif,
                           ContactPerson = source.ContactPerson,
                           Email = source.Email,
                           FiscalName = source.FiscalName,
                           Id = source.Id,
                           Telephone = source.Telephone,
                           Web = source.Web,
                           ApplySurcharge = source.ApplySurcharge
                       };
        }
    }
}
