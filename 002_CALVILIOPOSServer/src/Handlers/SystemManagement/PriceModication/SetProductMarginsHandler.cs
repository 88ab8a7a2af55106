/*
 * Applies new selling prices to products in one price list and audits the change. Process loads
 * the list and fetches cost prices for every product Id in the request in a single call. For each
 * product it sets the new price together with that product's current cost price, and finally
 * registers one audit event for the whole batch.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceModication
{
    /// <summary>
    /// Manejador para SetProductMargins
    /// </summary>
    public class SetProductMarginsHandler : AutoCommitMessageHandler<SetProductMarginsRequest>
    {
        private readonly IPriceListRepository priceListRepository;
        private readonly IStockService stockService;
        private readonly IAuditEventDAO auditory;

        public SetProductMarginsHandler(IPriceListRepository priceListRepository, IAuditEventDAO auditory, IStockService stockService)
        {
            this.priceListRepository = priceListRepository;
            this.auditory = auditory;
            this.stockService = stockService;
        }

        #region Overrides of AbstractMessageHandler<SetProductMargins>

        protected override AbstractMessage Process(SetProductMarginsRequest request)
        {
            PriceList priceList = priceListRepository.FindById(request.PriceListId);
            // ToArray materializes the cost prices once, so each lookup in the loop scans this
            // array instead of asking the stock service again.
            var costPrices =
                stockService.GetCostPrices(request.Margins.Select(x => x.Id).ToArray()).ToArray();

            foreach (var product in request.Margins)
            {
                // First throws InvalidOperationException when the stock service returned no entry
                // for a product Id, and that stops the rest of the request.
                var costPrice = costPrices.First(x => x.ProductId == product.Id).CostPrice;
                priceList.SetPrice(product.Id, costPrice, product.NewPrice, ReferenceCostPriceUpdateMode.ForcedUpdate);
            }

            // Only one event is registered per request, not one per product, and its text lists no
            // product details.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.PriceListProductModifyAction, request)
                .Text(Res.Msg.MSG_PRODUCT_PRICES_MODIFIED));

            return new SetProductMarginsResponse();
        }

        #endregion
    }
}
