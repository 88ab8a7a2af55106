/*
 * Builds the sorted list of what a till offers for sale. It starts from the catalogue product
 * groups for a group or for a POS. When asked, it appends every product enabled for direct sale,
 * wrapped as a ProductForDirectSale so it fits the same IProductGroup list. The combined list then
 * goes to the display order service, which sorts it by a group id. Both public methods follow this
 * path and differ only in how groups are fetched and which group id drives the sort.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Services.Impl {
    public class SaleableProductGroupProvider : ISaleableProductGroupProvider {
        private readonly ICatalogueService catalogueService;
        private readonly IDisplayOrderService displayOrderService;
        private readonly IProductRepository productRepository;
        private readonly IPosRepository posRepository;

        public SaleableProductGroupProvider(ICatalogueService catalogueService, IDisplayOrderService displayOrderService, IProductRepository productRepository, IPosRepository posRepository)
        {
            this.catalogueService = catalogueService;
            this.productRepository = productRepository;
            this.posRepository = posRepository;
            this.displayOrderService = displayOrderService;
        }

        /// <summary>
        /// Groups are fetched and sorted by the same groupId. ToArray builds the wrappers once, so
        /// enumerating the result again reuses the same ProductForDirectSale instances rather than
        /// creating new ones.
        /// </summary>
        public IEnumerable<IProductGroup> GetSortedGroupsByGroup(int groupId, bool includeProductsForDirectSale)
        {
            IEnumerable<IProductGroup> productGroups = catalogueService.GetProductGroupsByGroup(groupId);
            IEnumerable<Product> products = includeProductsForDirectSale ? productRepository.FindDirectSaleEnabled() : Enumerable.Empty<Product>();
            productGroups = productGroups.Concat(products.Select(x => new ProductForDirectSale(x)).ToArray());
            
            IEnumerable<IProductGroup> sortedProductGroups = displayOrderService.SortProductGroups(groupId, productGroups);
            return sortedProductGroups;
        }

        public IEnumerable<IProductGroup> GetSortedGroupsByPos(int posId, bool includeProductsForDirectSale) {
            var pos = posRepository.FindById(posId);
            IEnumerable<IProductGroup> productGroups = catalogueService.GetProductGroupsByPos(posId);

            IEnumerable<Product> productsForDirectSale = includeProductsForDirectSale ? productRepository.FindDirectSaleEnabled() : Enumerable.Empty<Product>();
            productGroups = productGroups.Concat(productsForDirectSale.Select(x => new ProductForDirectSale(x)).ToArray());

            // Groups are fetched by POS id but sorted by the id of the POS's group, so POSs that
            // share a group share one display order.
            IEnumerable<IProductGroup> sortedProductGroups = displayOrderService.SortProductGroups(pos.Group.Id, productGroups);
            return sortedProductGroups;
        }
    }
}
