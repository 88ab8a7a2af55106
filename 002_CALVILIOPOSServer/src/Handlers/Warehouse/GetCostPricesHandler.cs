/*
 * Forwards the requested product ids to the stock service and returns the cost prices it yields as
 * an array.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.Warehouse
{
    public class GetCostPricesHandler : AutoCommitMessageHandler<GetCostPricesRequest>
    {
        private readonly IStockService stockService;

        public GetCostPricesHandler(IStockService stockService)
        {
            this.stockService = stockService;
        }

        protected override AbstractMessage Process(GetCostPricesRequest request)
        {
            // ToArray enumerates the service result inside Process, so the response holds concrete
            // values.
            return new GetCostPricesResponse
            {
                CostPrices = stockService.GetCostPrices(request.ProductIds).ToArray(),
            };
        }
    }
}
