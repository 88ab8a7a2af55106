/*
 * Pairs a priced product with a quantity; both are set only in the constructor, and their setters
 * are private.
 */
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Services
{
    public class QuantifiedPricedProduct
    {
        public QuantifiedPricedProduct(PricedProduct product, decimal quantity)
        {
            Product = product;
            Quantity = quantity;
        }

        public PricedProduct Product { get; private set; }
        public decimal Quantity { get; private set; }
    }
}
