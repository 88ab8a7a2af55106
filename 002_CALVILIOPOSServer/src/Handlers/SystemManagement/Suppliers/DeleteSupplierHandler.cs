/*
 * Deletes a supplier by id and records an audit event naming it. Process is reached through the
 * AutoCommitMessageHandler base rather than opening a UnitOfWork transaction itself, as the
 * read-only supplier handlers do.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Suppliers
{
    public class DeleteSupplierHandler : AutoCommitMessageHandler<DeleteSupplierRequest>
    {
        private readonly ISupplierRepository supplierRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteSupplierHandler(ISupplierRepository supplierRepository,IAuditEventDAO auditory)
        {
            this.supplierRepository = supplierRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteSupplierRequest message)
        {
            var supplier = supplierRepository.FindById(message.Id);

            supplierRepository.Delete(supplier);
            // The audit text is built from the supplier object loaded before Delete, so that same
            // object still describes the removed supplier here.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.DeleteSupplier,message)
                .Text(Res.Msg.MSG_SUPPLIER_DELETED,Audit.String(supplier)));
            return new DeleteSupplierResponse {};
        }
    }
}
