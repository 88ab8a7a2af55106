/*
 * Deletes one inventory by Id and writes an audit event naming it. Process is the override the
 * base handler invokes with the request, and it runs four steps in this order: the repository
 * lookup, the delete, the entity's own Deleted notification and the audit registration.
 */
namespace CALVILIO.POS.Server.Handlers.Warehouse.Inventories
{
    using System;
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Security.DTOs;
    using CALVILIO.POS.Bus.Warehouse.Messages;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Common.Localization.Res;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Server.Services;
    using CALVILIO.POS.Server.Handlers.Common;

    public class DeleteInventoryHandler: AutoCommitMessageHandler<DeleteInventoryRequest>
    {
        private readonly IInventoryRepository inventoryRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteInventoryHandler(
            IInventoryRepository inventoryRepository,
            IAuditEventDAO auditory)
        {
            this.inventoryRepository = inventoryRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteInventoryRequest message)
        {
            var inventory = inventoryRepository.FindById(message.Id);
            inventoryRepository.Delete(inventory);
            // Deleted is called after the repository removal, and the in-memory entity is still
            // read afterwards to build the audit text.
            inventory.Deleted();

            auditory.Register(Audit.Event(AuditEventType.WAREHOUSE_INVENTORY_DELETION, message)
                .Text(Msg.MSG_INVENTORY_DELETED, Audit.String(inventory)));

            return new DeleteInventoryResponse();
        }
    }
}
