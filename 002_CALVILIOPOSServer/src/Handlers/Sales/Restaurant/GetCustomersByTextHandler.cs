/*
 * Finds customers matching free text and returns them as list entries. The repository's FindByText
 * receives the request's Criteria unchanged, and each customer it returns is mapped to a
 * CustomerInListDTO.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetCustomersByTextHandler : AutoCommitMessageHandler<GetCustomersByTextRequest>
    {
        private readonly ICustomerRepository repository;
        private readonly IMapper<Customer, CustomerInListDTO> mapper;

        public GetCustomersByTextHandler(ICustomerRepository repository, IMapper<Customer, CustomerInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetCustomersByTextRequest request)
        {
            // This Select is deferred, so the mapping runs only when ToArray builds the response
            // below.
            var customers = this.repository.FindByText(request.Criteria).Select(x => this.mapper.Map(x));

            return new GetCustomersByTextResponse
                          {
                              Customers = customers.ToArray()
                          };
        }
    }
}
