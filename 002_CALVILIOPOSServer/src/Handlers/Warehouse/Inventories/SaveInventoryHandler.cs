/*
 * Saves a stock-count inventory from an edit DTO. GetInventory either starts a new Inventory or
 * loads the stored one, then overwrites its date, reason and warehouse and rebuilds all its lines
 * from the DTO. Process saves the result, flushes the current unit of work, marks the inventory
 * completed and registers an audit event with the inventory's text and details. Process opens no
 * transaction of its own.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Inventories
{
    public class SaveInventoryHandler : AutoCommitMessageHandler<SaveInventoryRequest>
    {
        private readonly IInventoryRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IWarehouseRepository warehouseRepository;

        public SaveInventoryHandler(IInventoryRepository repository, IAuditEventDAO auditory, IWarehouseRepository warehouseRepository)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.warehouseRepository = warehouseRepository;
        }

        protected override AbstractMessage Process(SaveInventoryRequest message)
        {
            var inventory = GetInventory(message.Data);

            repository.Save(inventory);

            // The flush pushes the pending inserts and updates for the inventory to the database
            // before Completed() and the audit step run.
            UnitOfWork.Current.Flush();

            inventory.Completed(); // En caso de que no persistamos ningún ajuste

            auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.Inventory, message)
                .Text(Res.Msg.MSG_INVENTORY_SAVED, Audit.String(inventory))
                .Details(Audit.Details(inventory))
                );

            return new SaveInventoryResponse();
        }

        private Inventory GetInventory(InventoryForEditionDTO dto)
        {
            // An Id of 0 marks a new inventory. Any other Id is loaded through FindById, so it
            // must belong to a stored inventory.
            var inventory = dto.Id == 0 ? new Inventory() : repository.FindById(dto.Id);

            // Taking .Date drops the time part, so 14:30 on a given day is stored as midnight of
            // that day.
            inventory.Date = dto.Date.Date;
            inventory.Reason = dto.Reason.Trim();
            inventory.Warehouse = warehouseRepository.FindById(dto.Warehouse.Id);
            // Existing lines are cleared before the DTO lines are added, so lines from an earlier
            // save are not kept alongside the new ones.
            inventory.ClearLines();

            // Each DTO line becomes a line built from a StockedProduct snapshot of the product's
            // id, name, size and color, plus the expected and actual stock in sale units.
            dto.Lines
                .Each(x => inventory.AddLine(
                new StockedProduct(
                        x.Product.Id,
                        x.Product.Name,
                        new ProductAttributes(
                            x.Product.Attributes.SizeId,
                            x.Product.Attributes.SizeName,
                            x.Product.Attributes.ColorId,
                            x.Product.Attributes.ColorName
                            )
                    ),
                    x.ExpectedStockInSaleUnit,
                    x.ActualStockInSaleUnit
            ));

            return inventory;
        }
    }
}
