/*
 * Returns the current stock of one product in the warehouse named by the request. The service
 * result is gathered into an array.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.Warehouse
{
    public class GetCurrentStockByProductHandler : AutoCommitMessageHandler<GetCurrentStockByProductRequest>
    {
        private readonly IStockService stockService;

        public GetCurrentStockByProductHandler(IStockService stockService)
        {
            this.stockService = stockService;
        }

        protected override AbstractMessage Process(GetCurrentStockByProductRequest request)
        {
            // The single product id is wrapped in a one-element array because the service takes a
            // sequence of ids. The POS variant differs only in how the warehouse id is found.
            return new GetCurrentStockByProductResponse
            {
                CurrentStock = stockService.GetCurrentStock(
                    request.WarehouseId,
                    new[] { request.ProductId }).ToArray()
            };
        }
    }
}
