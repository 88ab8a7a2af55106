/*
 * Converts a buyer-customer DTO into the domain BuyerCustomer by passing its scalar fields
 * straight to the constructor and handing the nested address to an injected address mapper.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class BuyerCustomerDTOToBuyerCustomerMapper : IMapper<BuyerCustomerDTO, BuyerCustomer>
    {
        private readonly IMapper<AddressDTO, Address> mapper;

        public BuyerCustomerDTOToBuyerCustomerMapper(IMapper<AddressDTO, Address> mapper)
        {
            this.mapper = mapper;
        }

        public BuyerCustomer Map(BuyerCustomerDTO source)
        {
            // The address is mapped while the constructor arguments are being built, so any
            // exception from the injected mapper stops the call before a BuyerCustomer exists.
            return new BuyerCustomer(source.Id, source.Cif, source.FiscalName, source.BusinessName, source.DiscountRate, source.ApplySurcharge, this.mapper.Map(source.Address));
        }
    }
}
