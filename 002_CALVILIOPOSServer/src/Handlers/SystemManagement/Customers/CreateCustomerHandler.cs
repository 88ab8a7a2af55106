/*
 * Produces a blank customer form for the client. A new, unsaved Customer is mapped into the
 * edition DTO, so the client receives the entity's default values. It opens and commits its own
 * transaction instead of using the auto-commit base.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Customers
{
    public class CreateCustomerHandler : AbstractMessageHandler<CreateCustomerRequest>
    {
        private readonly IMapper<Customer, CustomerForEditionDTO> mapper;

        public CreateCustomerHandler(IMapper<Customer, CustomerForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateCustomerRequest message)
        {
            using (IGenericTransaction t = UnitOfWork.Current.BeginTransaction())
            {
                // The customer is never passed to a repository here. Its Id stays at the default,
                // which the save handler reads as a new customer.
                var data = mapper.Map(new Customer());

                t.Commit();

                return new CreateCustomerResponse {Data = data};
            }
        }
    }
}
