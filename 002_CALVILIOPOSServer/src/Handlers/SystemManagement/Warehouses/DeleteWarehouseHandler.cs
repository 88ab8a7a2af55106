/*
 * Deletes a warehouse by Id and registers an audit event that describes the removed warehouse.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Warehouses
{
    public class DeleteWarehouseHandler : Common.AutoCommitMessageHandler<DeleteWarehouseRequest>
    {
        private readonly IWarehouseRepository warehouseRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteWarehouseHandler(IWarehouseRepository warehouseRepository, IAuditEventDAO auditory)
        {
            this.warehouseRepository = warehouseRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process( DeleteWarehouseRequest message )
        {
            // The entity is loaded first because both Delete and the audit text need the instance,
            // not just its Id.
            var warehouse = warehouseRepository.FindById( message.Id );

            warehouseRepository.Delete( warehouse );

            // The audit description uses the instance fetched before Delete, so the record's
            // details are still available after removal.
            auditory.Register( Audit.Event( Bus.Security.DTOs.AuditEventType.SupplierDeleted, message )
                .Text( Msg.MSG_SUPPLIER_DELETED, Audit.String( warehouse ) ) );

            return new DeleteWarehouseResponse();
        }
    }
}
