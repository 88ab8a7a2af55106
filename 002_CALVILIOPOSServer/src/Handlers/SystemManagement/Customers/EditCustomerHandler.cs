/*
 * Loads one customer by id and returns it mapped to the edition DTO, giving the form its current
 * values. Nothing is changed.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Customers
{
    public class EditCustomerHandler : AutoCommitMessageHandler<EditCustomerRequest>
    {
        private readonly ICustomerRepository repository;
        private readonly IMapper<Customer, CustomerForEditionDTO> mapper;

        public EditCustomerHandler(ICustomerRepository repository, IMapper<Customer, CustomerForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(EditCustomerRequest request)
        {
            return new EditCustomerResponse
                {
                    Data = mapper.Map(repository.FindById(request.Id))
                };
        }
    }
}
