/*
 * Applies edited sale prices from a request to the stored price lists and records one audit event
 * for the change. Price lists and the cost prices of every requested product are each loaded once,
 * up front. The nested loop then writes each product's price into the list named by its price-list
 * id, passing the product's cost alongside.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceModication
{
    public class SetProductPricesHandler : AutoCommitMessageHandler<SetProductPricesRequest>
    {
        private readonly IPriceListRepository priceListRepository;
        private readonly IStockService stockService;
        private readonly IAuditEventDAO auditory;

        public SetProductPricesHandler(IPriceListRepository priceListRepository, IAuditEventDAO auditory, IStockService stockService)
        {
            this.priceListRepository = priceListRepository;
            this.auditory = auditory;
            this.stockService = stockService;
        }

        protected override AbstractMessage Process(SetProductPricesRequest request)
        {
            var priceLists = priceListRepository.FindAll();
            // One call fetches the costs for all requested product ids, rather than one call per
            // price.
            var costPrices = this.stockService.GetCostPrices(request.ProductPrices.Select(x => x.Id).ToArray()).ToArray();

            foreach(var product in request.ProductPrices)
            {
                foreach(var price in product.Prices)
                {
                    int priceId = price.PriceListId;
                    // First throws InvalidOperationException when a price names a list id that
                    // FindAll did not return.
                    var priceList = priceLists.First(p => p.Id == priceId);
                    var costPrice = costPrices.FirstOrDefault(x => x.ProductId == product.Id);
                    // A product with no cost entry is priced with cost 0; e.g. product 7 with no
                    // cost row, priced on lists 1 and 2, gets SetPrice(7, 0, price) on both.
                    var costPriceValue = costPrice == null ? 0 : costPrice.CostPrice;
                    priceList.SetPrice(product.Id, costPriceValue, price.Price);
                }
            }

            // The event is registered once, after the loops, with the whole request attached.
            auditory.Register(Services.Audit.Event(Bus.Security.DTOs.AuditEventType.ProductPricesModified, request).Text(Res.Msg.MSG_PRODUCT_PRICES_MODIFIED));

            return new SetProductPricesResponse();
        }
    }
}
