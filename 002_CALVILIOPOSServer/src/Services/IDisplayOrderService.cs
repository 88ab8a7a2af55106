/*
 * Applies stored display order: setters take ISortableDTO lists for a product group or a POS
 * group, and the Sort methods reorder groups or products by POS group, product group, category or
 * family.
 */
using System.Collections.Generic;
using CALVILIO.Common;
using CALVILIO.POS.Bus.Common;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain.Catalogue;
namespace CALVILIO.POS.Server.Services {
	public interface IDisplayOrderService {
		void SetProductsOf(IProductGroup group, IEnumerable<ISortableDTO> products);
		void SetProductGroups(int posGroupId, IEnumerable<ISortableDTO> productGroups); 
		IEnumerable<IProductGroup> SortProductGroups(int posGroupId, IEnumerable<IProductGroup> groups);
		IEnumerable<PricedProduct> SortProductGroupProducts(ProductGroupType type, int productGroupId, IEnumerable<PricedProduct> products);
		IEnumerable<Product> SortCategoryProducts(int categoryId, IEnumerable<Product> products);
		/// <summary>
		/// SortFamilyProducts accepts any reference type that implements IWithIdentity, not only
		/// Product.
		/// </summary>
		IEnumerable<T> SortFamilyProducts<T>(int familyId, IEnumerable<T> products) where T : class, IWithIdentity;
	}
}
