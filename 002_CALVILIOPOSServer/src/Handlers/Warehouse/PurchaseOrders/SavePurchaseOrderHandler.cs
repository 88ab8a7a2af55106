/*
 * Saves a purchase order from its edition DTO. The mapper builds the PurchaseOrder, the repository
 * saves it, and the current unit of work is flushed. An audit event with the order's text and
 * details is then registered. Process opens no transaction itself and returns an empty response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
    public class SavePurchaseOrderHandler : AutoCommitMessageHandler<SavePurchaseOrderRequest>
    {
        private readonly IPurchaseOrderRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IMapper<Bus.Warehouse.DTOs.PurchaseOrderForEditionDTO, PurchaseOrder> mapper;

        public SavePurchaseOrderHandler(IPurchaseOrderRepository repository, IAuditEventDAO auditory, IMapper<Bus.Warehouse.DTOs.PurchaseOrderForEditionDTO, PurchaseOrder> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SavePurchaseOrderRequest request)
        {
            var order = mapper.Map(request.Data);

            repository.Save(order);

            // The flush sends the order to the database before the audit event that describes it
            // is registered.
            UnitOfWork.Current.Flush();

            auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.SaveIncomingDeliveryNote, request)
                .Text(Res.Msg.MSG_INCOMING_DELIVERY_NOTE_SAVED, Audit.String(order))
                .Details(Audit.Details(order))
                );

            return new SavePurchaseOrderResponse();
        }

        /// <summary>
        /// Builds a ProductAttributes from a DTO's size and color ids and names, in the same
        /// argument order that SaveInventoryHandler uses.
        /// </summary>
        private ProductAttributes BuildAttributes(ProductAttributesDTO dto)
        {
            return new ProductAttributes(dto.SizeId, dto.SizeName, dto.ColorId, dto.ColorName);
        }
    }
}
