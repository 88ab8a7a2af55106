/*
 * Supplies the products a scale counter carries: every product in the counter's category whose PLU
 * the scale accepts, sorted by the display order service for that category. Products rejected for
 * their PLU come back through the out parameter so the exporter can report them. The two virtual
 * methods are the points where a subclass can change the lookup or the sorting.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    public class ScaleSystemDataProvider : IScaleSystemDataProvider
    {
        private readonly IDisplayOrderService displayOrderService;
        private readonly IProductRepository productRepository;

        public ScaleSystemDataProvider(
            IDisplayOrderService displayOrderService,
            IProductRepository productRepository
            )
        {
            this.displayOrderService = displayOrderService;
            this.productRepository = productRepository;
        }

        public IEnumerable<Product> GetProductsFor(ScaleCounter counter, out IEnumerable<Product> invalidProducts)
        {
            var productsByCategory = GetProductsByCategory(counter.Category);
            // Both the rejected set and the category list are arrays, so Except and the caller
            // compare against the same fixed objects.
            invalidProducts = productsByCategory.Where(x => !IsValidPLU(x.PriceLookUpCode)).ToArray();
            return GetSortedProductsByCategory(counter.Category, productsByCategory.Except(invalidProducts));
        }

        protected virtual IEnumerable<Product> GetProductsByCategory(Category category)
        {
            return productRepository.FindByCategory(category).ToArray();
        }

        protected virtual IEnumerable<Product> GetSortedProductsByCategory(Category category, IEnumerable<Product> products)
        {
            return displayOrderService.SortCategoryProducts(category.Id, products);
        }

        /// <summary>
        /// A valid PLU has exactly 4 characters and parses to a value from 1 to 9999. For example,
        /// "0042" passes, while "0000", "42" and null fail.
        /// </summary>
        private bool IsValidPLU(string plu)
        {
            plu = plu ?? string.Empty;
            int value;
            return plu.Length == 4 && int.TryParse(plu, out value) && 0 < value && value <= 9999;
        }
    }
}
