/*
 * Maps products to export DTOs for one warehouse, combining them with current stock data and the
 * chosen export format.
 */
using System.Collections.Generic;
using CALVILIO.POS.Common.Warehouse;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Warehouse;
namespace CALVILIO.POS.Server.Services {
	public interface IProductsToExportMapper {
		ProductToExportDTO[] Map(IEnumerable<Product> products, Warehouse warehouse, IEnumerable<CurrentStockDTO> stocks, ProductExportFormat format);
	}
}
