/*
 * Builds a buyer customer DTO from a Customer: id, names, Cif, discount rate and surcharge flag
 * are copied directly.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class CustomerToBuyerCustomerDTOMapper : IMapper<Customer, BuyerCustomerDTO>
    {
        readonly IMapper<Address, AddressDTO> mapper;

        public CustomerToBuyerCustomerDTOMapper(IMapper<Address, AddressDTO> mapper)
        {
            this.mapper = mapper;
        }

        /// <summary>
        /// The address is delegated to the injected mapper. If that mapper is
        /// AddressToAddressDTOMapper, a customer without an address gets an empty AddressDTO rather
        /// than null.
        /// </summary>
        public BuyerCustomerDTO Map(Customer source)
        {
            return new BuyerCustomerDTO
            {
                Id = source.Id,
                Address = mapper.Map(source.Address),
                BusinessName = source.BusinessName,
                Cif = source.Cif,
                DiscountRate = source.DiscountRate,
                FiscalName = source.FiscalName,
                ApplySurcharge = source.ApplySurcharge
            };
        }
    }
}
