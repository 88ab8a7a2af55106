/*
 * Stores display order priorities: single priorities for families and products, and whole ordered
 * DisplayOrderDTO lists read and written per POS group, family or category.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
namespace CALVILIO.POS.Server.Services {
	public interface IDisplayOrderDAO {
		/// <summary>
		/// Family and direct-sale product priorities are scoped to a POS group id, while product
		/// priority within a family is scoped to that family.
		/// </summary>
		void SetFamilyPriority(int posGroupId, Family family, int priority);
		void SetProductForDirectSalePriority(int posGroupId, Product product, int priority);
		void SetProductPriority(Family family, Product product, int priority);
		IEnumerable<DisplayOrderDTO> GetProductGroupsItems(int posGroupId);
		void SetProductGroupsItems(int posGroupId, IEnumerable<DisplayOrderDTO> productGroups);
		IEnumerable<DisplayOrderDTO> GetFamilyItems(int familyId);
		void SetFamilyItems(int familyId, IEnumerable<DisplayOrderDTO> products);
		IEnumerable<DisplayOrderDTO> GetCategoryItems(int categoryId);
		void SetCategoryItems(int categoryId, IEnumerable<DisplayOrderDTO> products);
	}
}
