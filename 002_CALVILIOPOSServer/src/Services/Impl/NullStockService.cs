using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>
    /// En el caso de que Ágora se esté usando sin GestionoPro, se usa esta implementación del servicio
    /// de stock que siempre devuelve resultados vacíos.
    /// </summary>
    public class NullStockService : IStockService 
    {
        /// <summary>
        /// The empty DTOs and arrays are returned instead of null, so callers can read or enumerate
        /// the results without null checks. Every id and the ticket are ignored.
        /// </summary>
        public StockInfoDTO GetGlobalStockInfo(int productId)
        {
            return new StockInfoDTO();
        }

        public IEnumerable<CurrentStockDTO> GetCurrentStock(int? warehouseId, params int[] productsId)
        {
            return new CurrentStockDTO[0];
        }

        public IEnumerable<LowStockWarningDTO> CalculateLowStockWarnings(Ticket ticket, TicketLine line)
        {
            return new LowStockWarningDTO[0];
        }

        public IEnumerable<CostPriceDTO> GetCostPrices(int[] productIds)
        {
            return new CostPriceDTO[0];
        }

        public IEnumerable<UpcomingDeliveryDTO> GetUpcomingDeliveries(int productId)
        {
            return new UpcomingDeliveryDTO[0];
        }

        public IEnumerable<RestockProposalDTO> CreateRestockProposal(int supplierId, int warehouseId)
        {
            return new RestockProposalDTO[0];
        }
    }
}
