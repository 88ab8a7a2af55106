/*
 * Returns the customers that the customer repository selects for emailing, each mapped to a
 * CustomerForEmailingDTO. Which customers qualify is decided inside FindAllForEmailing, not here.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Mailing
{
    public class GetAllCustomersForEmailingHandler : AutoCommitMessageHandler<GetAllCustomersForEmailingRequest>
    {
        private readonly ICustomerRepository repository;
        private readonly IMapper<Customer, CustomerForEmailingDTO> mapper;

        public GetAllCustomersForEmailingHandler(ICustomerRepository repository, IMapper<Customer, CustomerForEmailingDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllCustomersForEmailingRequest request)
        {
            Customer[] customers = repository.FindAllForEmailing();
            // Each customer is mapped one by one into an array that keeps the repository's order.
            // An empty repository result gives an empty array.
            CustomerForEmailingDTO[] all = customers.Select(x => mapper.Map(x)).ToArray();

            return new GetAllCustomersForEmailingResponse {Customers = all};
        }
    }
}
