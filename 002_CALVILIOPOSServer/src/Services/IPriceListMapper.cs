/*
 * Maps one product's prices across the given price lists into a ProductPriceDTO array.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;
namespace CALVILIO.POS.Server.Services {
	public interface IPriceListMapper {
		ProductPriceDTO[] Map(IEnumerable<PriceList> listOfPrices, int productId);
	}
}
