/*
 * Builds a BuyerCustomerDTO from a domain BuyerCustomer, the reverse of the DTO-to-domain mapper.
 * It copies each field one to one and converts the nested address through an injected
 * Address-to-AddressDTO mapper.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class BuyerCustomerToBuyerCustomerDTOMapper : IMapper<BuyerCustomer, BuyerCustomerDTO>
    {
        /// <summary>
        /// This is the only collaborator, and it is called once per Map call for the nested
        /// address.
        /// </summary>
        private readonly IMapper<Address, AddressDTO> mapper;

        public BuyerCustomerToBuyerCustomerDTOMapper(IMapper<Address, AddressDTO> mapper)
        {
            this.mapper = mapper;
        }

        public BuyerCustomerDTO Map(BuyerCustomer source)
        {
            return new BuyerCustomerDTO
            {
                Id = source.Id,
                Cif = source.Cif,
                BusinessName = source.BusinessName,
                FiscalName = source.FiscalName,
                DiscountRate = source.DiscountRate,
                Address = this.mapper.Map(source.Address),
                ApplySurcharge = source.ApplySurcharge
            };
        }
    }
}
