/*
 * Prices a recipe as the sum, over its items, of each item's quantity in sale units times its
 * ingredient's precomputed cost price. For example, items 2 × 1.50 and 0.5 × 4.00 give 5.00. An
 * empty item list gives 0.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.Handlers.Warehouse {
    public class GetRecipeCostPriceHandler : AutoCommitMessageHandler<GetRecipeCostPriceRequest> {
        private readonly ICostPriceCalculator calculator;

        public GetRecipeCostPriceHandler(ICostPriceCalculator calculator) {
            this.calculator = calculator;
        }

        protected override AbstractMessage Process(GetRecipeCostPriceRequest request)
        {
            return new GetRecipeCostPriceResponse
                       {
                           CostPrice = request.Items.Sum(item => GetWeightedCostPrice(item))
                       };
        }

        /// <summary>
        /// Uses the stored cost price for the ingredient id rather than computing it here, so the
        /// result is only as current as that stored value.
        /// </summary>
        private decimal GetWeightedCostPrice(RecipeItemDTO item)
        {
            var costPrice = calculator.GetPrecomputedCostPrice(item.Ingredient.Id);
            return item.QuantityInSaleUnit * costPrice;
        }
    }
}
