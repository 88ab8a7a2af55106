/*
 * Looks up a customer by the card number in the request and reports whether one was found. When a
 * customer is found, it is mapped to a BuyerCustomerDTO, and its notes are copied into the
 * response together with the flag saying whether to show them.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetBuyerCustomerByCardNumberHandler : AutoCommitMessageHandler<GetBuyerCustomerByCardNumberRequest>
    {
        private readonly ICustomerRepository repository;
        private readonly IMapper<Customer, BuyerCustomerDTO> mapper;

        public GetBuyerCustomerByCardNumberHandler(ICustomerRepository repository, IMapper<Customer, BuyerCustomerDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetBuyerCustomerByCardNumberRequest request)
        {
            var customer = repository.FindByCardNumber(request.CardNumber);
            var response = new GetBuyerCustomerByCardNumberResponse
                          {
                              CustomerFound = (customer != null)
                          };
            // When no customer matches, CustomerFound is the only field set. Customer,
            // ShowObservations and Observations keep their default values, so callers must check
            // the flag before reading them.
            if (response.CustomerFound)
            {
                response.Customer = mapper.Map(customer);
                response.ShowObservations = customer.ShowNotes;
                response.Observations = customer.Notes;
            }
            return response;
        }
    }
}
