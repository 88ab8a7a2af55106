/*
 * Loads one purchase order by id and maps it to an edition DTO for the client, inside a
 * transaction that is rolled back rather than committed.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
    public class EditPurchaseOrderHandler : AbstractMessageHandler<EditPurchaseOrderRequest>
    {
        private readonly IPurchaseOrderRepository repository;
        private readonly IMapper<PurchaseOrder, Bus.Warehouse.DTOs.PurchaseOrderForEditionDTO> mapper;

        public EditPurchaseOrderHandler(IPurchaseOrderRepository repository, IMapper<PurchaseOrder, Bus.Warehouse.DTOs.PurchaseOrderForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditPurchaseOrderRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var order = repository.FindById(message.Id);

                var response = new EditPurchaseOrderResponse { Data = mapper.Map(order) };

                // Rolling back after mapping means any change made to the loaded order during the
                // read is not written. The DTO is already built, so the response is unaffected.
                tx.Rollback();

                return response;
            }
        }
    }
}
