/*
 * Deletes a customer by id and records the deletion in the audit log, in a single auto-commit
 * step.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Customers
{
    public class DeleteCustomerHandler : AutoCommitMessageHandler<DeleteCustomerRequest>
    {
        private readonly ICustomerRepository customerRepository;
        private readonly IAuditEventDAO auditory;
        public DeleteCustomerHandler(
            ICustomerRepository customerRepository, IAuditEventDAO auditory)
        {
            this.customerRepository = customerRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteCustomerRequest request)
        {
            var customer = customerRepository.FindById(request.Id);
            customerRepository.Delete(customer);
            // The audit text is built from the entity loaded before Delete, so the log can still
            // describe the customer after it has been removed.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.CustomerDeleted, request).Text(Res.Msg.MSG_CUSTOMER_DELETED, Audit.String(customer)));
            return new DeleteCustomerResponse();
        }
    }
}
