/*
 * Applies a batch of new cost prices to products and records one audit event for the whole batch.
 * The products named in the request are loaded in a single call, each is matched back to its
 * request entry and updated through the cost price calculator, and the audit details list every
 * requested entry.
 */
namespace CALVILIO.POS.Server.Handlers.Warehouse
{
    using System.Collections.Generic;
    using System.Linq;
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Security.DTOs;
    using CALVILIO.POS.Bus.Warehouse.DTOs;
    using CALVILIO.POS.Bus.Warehouse.Messages;
    using CALVILIO.POS.Common.Localization.Res;
    using CALVILIO.POS.Domain.Catalogue;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Services;
    using CALVILIO.POS.Server.Handlers.Common;

    public class UpdateCostPricesHandler :
        AutoCommitMessageHandler<UpdateCostPricesRequest>
    {
        private readonly IProductRepository productRepository;
        private readonly IAuditEventDAO auditory;
        private readonly ICostPriceCalculator costPriceCalculator;
        
        public UpdateCostPricesHandler(IProductRepository productRepository,
                                       IAuditEventDAO auditory,
                                       ICostPriceCalculator costPriceCalculator)
        {
            this.productRepository = productRepository;
            this.auditory = auditory;
            this.costPriceCalculator = costPriceCalculator;
        }

        protected override AbstractMessage Process(UpdateCostPricesRequest request)
        {
            IList<Product> products = productRepository
                .LoadByIds(request.CostPrices.Select(x => x.ProductId).ToArray());

            foreach (Product product in products)
            {
                // Single throws InvalidOperationException when the request lists the same
                // ProductId twice, for example two entries for product 7, so each product must
                // appear exactly once.
                decimal newPrice =
                    request.CostPrices.Single(x => x.ProductId == product.Id).NewCostPrice;

                // The product receives the calculator and performs the update itself.
                product.UpdateCostPrice(newPrice, costPriceCalculator);
            }

            auditory.Register(Audit
                .Event(AuditEventType.PRODUCT_COST_PRICE_UPDATED, request)
                .Text(Msg.MSG_COST_PRICES_UPDATED)
                .Details(Audit.Details(request.CostPrices)));

            return new UpdateCostPricesResponse();
        }
    }
}
