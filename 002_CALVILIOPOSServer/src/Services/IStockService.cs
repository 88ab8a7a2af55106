/*
 * Stock queries and calculations: global and per-warehouse stock for products, cost prices,
 * upcoming deliveries and restock proposals for a supplier and warehouse.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.Services
{
    public interface IStockService
    {
        StockInfoDTO GetGlobalStockInfo(int productId);
        /// <summary>
        /// warehouseId is nullable, and product ids are passed as params, so one call may name zero
        /// or more products.
        /// </summary>
        IEnumerable<CurrentStockDTO> GetCurrentStock(int? warehouseId, params int[] productsId);
        /// <summary>
        /// Low-stock warnings are computed for one line in the context of its whole ticket.
        /// </summary>
        IEnumerable<LowStockWarningDTO> CalculateLowStockWarnings(Ticket ticket, TicketLine line);
        IEnumerable<CostPriceDTO> GetCostPrices(int[] productIds);
        IEnumerable<UpcomingDeliveryDTO> GetUpcomingDeliveries(int productId);
        IEnumerable<RestockProposalDTO> CreateRestockProposal(int supplierId, int warehouseId);
    }
}
