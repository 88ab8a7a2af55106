/*
 * Saves a stock change from its edition DTO. The handler builds or loads the entity, overwrites
 * its fields and lines from the DTO, and persists it. It then flushes the unit of work, calls
 * Completed on the entity, and registers an audit event with the change's text and details.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Common.Warehouse;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.StockChanges
{
    public class SaveStockChangeHandler : AutoCommitMessageHandler<SaveStockChangeRequest>
    {
        readonly IStockChangeRepository repository;
        readonly IAuditEventDAO auditory;
        readonly ILotRepository lotRepository;
        readonly IWarehouseRepository warehouseRepository;

        public SaveStockChangeHandler(
            IStockChangeRepository repository,
            IAuditEventDAO auditory,
            ILotRepository lotRepository,
            IWarehouseRepository warehouseRepository)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.lotRepository = lotRepository;
            this.warehouseRepository = warehouseRepository;
        }

        /// <summary>
        /// The order matters: the entity is built, saved, flushed, marked completed, and only then
        /// audited.
        /// </summary>
        protected override AbstractMessage Process(SaveStockChangeRequest message)
        {
            var stockChange = GetStockChange(message.Data);

            repository.Save(stockChange);
            UnitOfWork.Current.Flush();
            stockChange.Completed();

            auditory.Register(
                Audit.Event(AuditEventType.StockChangeSaved, message)
                    .Text(Msg.MSG_STOCK_CHANGE_SAVED, Audit.String(stockChange))
                    .Details(Audit.Details(stockChange)));

            return new SaveStockChangeResponse();
        }

        /// <summary>
        /// An Id of 0 means the change is new. A fresh variation is created with Warehouse.Null,
        /// the DTO's date and its reason, and those values are then overwritten below. Any other Id
        /// loads the existing change. In both cases every field and line is replaced from the DTO.
        /// </summary>
        StockChange GetStockChange(StockChangeForEditionDTO dto)
        {
            var stockChange = dto.Id == 0
                ? StockChange.Variation(Domain.Warehouse.Warehouse.Null, dto.Date.Date, dto.Reason)
                : repository.FindById(dto.Id);

            // .Date drops the time of day, so a value of 15:30 becomes midnight of the same day.
            stockChange.Date = dto.Date.Date;
            stockChange.Reason = dto.Reason.Trim();
            stockChange.Type = dto.Type;
            // FromWarehouse is only looked up for transfers. For other types this method leaves it
            // as it is on the entity.
            if(dto.Type == StockChangeType.Transfer)
            {
                stockChange.FromWarehouse = warehouseRepository.FindById(dto.FromWarehouse.Id);
            }
            // ToWarehouse is always reloaded from the DTO's warehouse id, whatever the type.
            stockChange.ToWarehouse = warehouseRepository.FindById(dto.ToWarehouse.Id);

            // Existing lines are cleared first, so the saved lines match exactly the DTO's lines.
            // Lines removed in the DTO disappear, and none are duplicated.
            stockChange.ClearLines();
            // Each line is rebuilt from the product id, name, size and color ids and names, and
            // the quantity in sale units. The lot is loaded by id, and the serial numbers come
            // from the DTO.
            dto.Lines.Each(x => stockChange.AddLine(
                new StockedProduct(x.Product.Id,
                    x.Product.Name,
                    new Domain.Catalogue.ProductAttributes(x.Product.Attributes.SizeId,
                        x.Product.Attributes.SizeName,
                        x.Product.Attributes.ColorId,
                        x.Product.Attributes.ColorName)),
                x.QuantityInSaleUnit,
                lotRepository.FindById(x.Lot.Id),
                x.SerialNumbers));

            return stockChange;
        }
    }
}
