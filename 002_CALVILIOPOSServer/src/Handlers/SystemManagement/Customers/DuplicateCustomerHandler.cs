/*
 * Prepares a copy of an existing customer for editing without saving anything. The stored customer
 * is mapped to the edition DTO, and the DTO is then changed so that saving it creates a new
 * record.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Customers
{
    public class DuplicateCustomerHandler : AbstractMessageHandler<DuplicateCustomerRequest>
    {
        private readonly ICustomerRepository repository;
        private readonly IMapper<Customer, CustomerForEditionDTO> mapper;

        public DuplicateCustomerHandler(ICustomerRepository repository, IMapper<Customer, CustomerForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateCustomerRequest message)
        {
            using (IGenericTransaction t = UnitOfWork.Current.BeginTransaction())
            {
                var data = mapper.Map(repository.FindById(message.Id));
                // An Id of 0 makes the save handler create a new Customer instead of loading and
                // overwriting the source.
                data.Id = 0;
                // Both names get the localized copy prefix, so the copy does not clash with the
                // fiscal-name uniqueness check in validation.
                data.FiscalName = Localize.Text(Res.Msg.MSG_COPY_OF, data.FiscalName);
                data.BusinessName = Localize.Text(Res.Msg.MSG_COPY_OF, data.BusinessName);
                // Card number and Cif are cleared because validation requires them to be unique. A
                // blank Cif is not checked at all.
                data.CardNumber = string.Empty;
                data.Cif = string.Empty;

                // Only the DTO was changed, so the rollback leaves the database untouched.
                t.Rollback();

                return new DuplicateCustomerResponse { Data = data };
            }
        }
    }
}
