/*
 * Returns the current stock of one product at a point of sale. It loads the Pos by id, takes the
 * id of its warehouse, and asks the stock service for that product there. The service result is
 * returned as an array.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.Warehouse
{
    public class GetCurrentStockByProductInPosHandler : AutoCommitMessageHandler<GetCurrentStockByProductInPosRequest>
    {
        private readonly IStockService stockService;
        private readonly IPosRepository posRepository;

        public GetCurrentStockByProductInPosHandler(IStockService stockService, IPosRepository posRepository)
        {
            this.stockService = stockService;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(GetCurrentStockByProductInPosRequest request)
        {
            // pos.Warehouse is read below, so this lookup must yield a Pos that has a warehouse
            // assigned.
            Pos pos = posRepository.FindById(request.PosId);

            // The product id is wrapped in a one-element array, as in the by-warehouse handler.
            return new GetCurrentStockByProductInPosResponse
            {
                CurrentStock = stockService.GetCurrentStock(
                    pos.Warehouse.Id,
                    new[] { request.ProductId }).ToArray()
            };
        }
    }
}
