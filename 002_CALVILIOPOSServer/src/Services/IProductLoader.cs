/*
 * Loads product data shaped for different uses: full lists for listing, inventory, purchase and
 * recipe ingredients, single lookups by name, price look-up code or barcode, and lists by
 * customer, price list, color group, size group or barcodes.
 */
using System;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Domain.Catalogue;
namespace CALVILIO.POS.Server.Services {
	public interface IProductLoader {
		ProductInListDTO[] FindAll();
		ProductForInventoryDTO[] FindForInventory();
		ProductForPurchaseDTO[] FindForPurchase();
		IngredientForRecipeDTO[] GetAllIngredients();
		/// <summary>
		/// The single lookups each return one NamedEntity rather than a collection.
		/// </summary>
		NamedEntity FindByName(string name);
		NamedEntity FindByPriceLookUpCode(string code);
		NamedEntity FindByBarcode(string barcode);
		RecentSaleDTO[] FindRecentSalesByCustomer(int customerId);
		ProductMarginForEditionDTO[] GetProductMarginsByPriceList(int priceListId);
        UpdatedProductPriceDTO[] FindUpdatedProductPricesFrom(DateTime from, int priceListId);
		NamedEntity[] FindByColorGroup(ColorGroup colorGroup);
		NamedEntity[] FindBySizeGroup(SizeGroup sizeGroup);
		ProductWithBarcodeDTO[] FindByBarcodes(string[] barcodes);
	}
}
