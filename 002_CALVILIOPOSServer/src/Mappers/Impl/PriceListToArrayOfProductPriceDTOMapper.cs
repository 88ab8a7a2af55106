/*
 * Builds one ProductPriceDTO per price list, in input order, holding each list's id, name and
 * ticket type and its price for one product.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Mappers.Impl
{
	public class PriceListToArrayOfProductPriceDTOMapper : IPriceListMapper
	{
		/// <summary>
		/// Returns null when the list does not contain the product, so a missing price can be told
		/// apart from a price of zero. For example, a list priced at 3.00 and a list without the
		/// product give 3.00 and null.
		/// </summary>
		private static decimal? GetPrice(PriceList list, int productId)
		{
			if (!list.HasProduct(productId)) return null;
			return list.GetPrice(productId);
		}

		public ProductPriceDTO[] Map(IEnumerable<PriceList> listOfPrices, int productId)
		{
			return listOfPrices.Select(priceList => new ProductPriceDTO
				{
					PriceListId = priceList.Id,
					PriceListName = priceList.Name,
					PriceListTicketType = priceList.TicketType,
					Price = GetPrice(priceList, productId)
				}).ToArray();
		}
	}
}
