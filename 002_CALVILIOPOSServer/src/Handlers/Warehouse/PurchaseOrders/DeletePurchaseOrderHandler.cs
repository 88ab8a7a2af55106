/*
 * Deletes one purchase order by id and records an audit event naming it. Process opens no
 * transaction itself.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
    public class DeletePurchaseOrderHandler : AutoCommitMessageHandler<DeletePurchaseOrderRequest>
    {
        private readonly IPurchaseOrderRepository purchaseOrderRepository;
        private readonly IAuditEventDAO auditory;

        public DeletePurchaseOrderHandler(IPurchaseOrderRepository purchaseOrderRepository, IAuditEventDAO auditory)
        {
            this.purchaseOrderRepository = purchaseOrderRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeletePurchaseOrderRequest message)
        {
            // The order is loaded first so that the same object can be passed to Delete and
            // described in the audit text afterwards.
            var purchaseOrder = purchaseOrderRepository.FindById(message.Id);
            purchaseOrderRepository.Delete(purchaseOrder);

            // Audit.String(purchaseOrder) is taken after Delete, from the object still held in
            // memory, so the text can still describe the removed order.
            auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.DeleteIncomingDeliveryNote, message)
                .Text(Res.Msg.MSG_INCOMING_DELIVERY_NOTE_DELETED, Audit.String(purchaseOrder))
                );

            return new DeletePurchaseOrderResponse();
        }
    }
}
