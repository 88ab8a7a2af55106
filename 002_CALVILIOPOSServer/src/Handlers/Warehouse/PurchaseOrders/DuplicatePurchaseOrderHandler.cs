/*
 * Prepares a copy of a purchase order for editing without saving anything. The stored order is
 * loaded and mapped to an edition DTO. The DTO's own id and its line ids are then reset, and its
 * document number is wrapped in a localized "copy of" text before the DTO is returned to the
 * client.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
    public class DuplicatePurchaseOrderHandler : AbstractMessageHandler<DuplicatePurchaseOrderRequest>
    {
        private readonly IPurchaseOrderRepository repository;
        private readonly IMapper<PurchaseOrder, Bus.Warehouse.DTOs.PurchaseOrderForEditionDTO> mapper;

        public DuplicatePurchaseOrderHandler(IPurchaseOrderRepository repository, IMapper<PurchaseOrder, Bus.Warehouse.DTOs.PurchaseOrderForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicatePurchaseOrderRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var order = repository.FindById(message.Id);
                var dto = mapper.Map(order);

                // An Id of 0 is the same new-record marker that SaveInventoryHandler checks, so
                // the copy no longer points at the source order.
                dto.Id = 0;
                dto.DocumentNumber = Localize.Text(Res.Msg.MSG_COPY_OF, dto.DocumentNumber);

                // Line ids are reset too. Without this, the copy's lines would still carry the ids
                // of the source order's lines.
                dto.Lines.Each(x => x.Id = 0);

                // The commit ends a transaction on which only reads and DTO changes were done.
                tx.Commit();

                return new DuplicatePurchaseOrderResponse()
                    {
                        Data = dto
                    };
            }
        }
    }
}
