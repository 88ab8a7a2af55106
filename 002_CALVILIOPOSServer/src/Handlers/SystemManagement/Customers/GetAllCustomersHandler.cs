/*
 * Lists every stored customer in the short list-DTO form used by list views. Each entity is mapped
 * one by one, and the result is turned into an array. No filtering or ordering is applied here.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Customers
{
    public class GetAllCustomersHandler : AutoCommitMessageHandler<GetAllCustomersRequest>
    {
        private readonly ICustomerRepository repository;
        private readonly IMapper<Customer, Bus.SystemManagement.DTOs.CustomerInListDTO> mapper;

        public GetAllCustomersHandler(
            ICustomerRepository repository, 
            IMapper<Customer, Bus.SystemManagement.DTOs.CustomerInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllCustomersRequest request)
        {
            return new GetAllCustomersResponse
            {
                All = repository.FindAll().Select(x => mapper.Map(x)).ToArray()
            };
        }
    }
}
