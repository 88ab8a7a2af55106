/*
 * Builds a restock proposal for a purchase order being edited. The incoming DTO is mapped to a
 * PurchaseOrder, then saved and flushed inside a transaction on the current session. The stock
 * service is then asked for a proposal for the order's supplier and warehouse, and the proposal is
 * materialized into an array in the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
    public class CreateRestockProposalHandler : AbstractMessageHandler<CreateRestockProposalRequest>
    {
        private readonly IStockService stockService;
        private readonly IMapper<Bus.Warehouse.DTOs.PurchaseOrderForEditionDTO, PurchaseOrder> mapper;
        private readonly IPurchaseOrderRepository orderRepository;

        public CreateRestockProposalHandler(IStockService stockService, IMapper<Bus.Warehouse.DTOs.PurchaseOrderForEditionDTO, PurchaseOrder> mapper, IPurchaseOrderRepository orderRepository)
        {
            this.stockService = stockService;
            this.mapper = mapper;
            this.orderRepository = orderRepository;
        }

        public override AbstractMessage Handle(CreateRestockProposalRequest message)
        {
            // The transaction wraps the save, the flush and the proposal query, so all three run
            // on the same session.
            using (var tx = UnitOfWork.CurrentSession.BeginTransaction())
            {
                var order = mapper.Map(message.Order);

                orderRepository.Save(order);

                // The flush writes the mapped order to the database before the stock service
                // builds its proposal.
                UnitOfWork.CurrentSession.Flush();

                return new CreateRestockProposalResponse()
                    {
                        Proposal = stockService.CreateRestockProposal(order.Supplier.Id, order.Warehouse.Id).ToArray()
                    };
            }
        }
    }
}
