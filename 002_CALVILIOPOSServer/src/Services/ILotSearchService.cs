/*
 * Finds lots by exact number with an optional product id, or searches lots by number for a
 * required product id.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Warehouse.DTOs;
namespace CALVILIO.POS.Server.Services {
	public interface ILotSearchService {
		IEnumerable<LotInListDTO> FindByExactNumber(string lotNumber, int? productId);
		IEnumerable<LotInListDTO> SearchBy(string number, int productId);
	}
}
