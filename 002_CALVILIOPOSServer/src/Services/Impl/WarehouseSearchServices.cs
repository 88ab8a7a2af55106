/*
 * Looks up lots through NHibernate queries on the current unit-of-work session, and serial numbers
 * through the movement DAO. Lot searches build an IQueryable, optionally filtered by product, add
 * number conditions, and run the query before mapping each lot to a DTO that carries only its Id.
 * Serial numbers come back either as stock per warehouse or as a plain movement list.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.Stack.Persistence;
using NHibernate.Linq;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>Lots by their number, of one product or of any.</summary>
    public class LotSearchService : ILotSearchService
    {
        public IEnumerable<LotInListDTO> FindByExactNumber(string lotNumber, int? productId)
        {
            // A null number is matched as an empty string.
            var number = lotNumber ?? string.Empty;
            // ToList runs the query first, so Map is applied in memory.
            return Lots(productId).Where(x => x.Number == number).ToList().Select(Map);
        }

        public IEnumerable<LotInListDTO> SearchBy(string number, int productId)
        {
            // A productId of 0 means lots of any product.
            var lots = Lots(productId == 0 ? (int?)null : productId);
            // A null or empty number adds no number condition, so every lot in scope is returned.
            if (!string.IsNullOrEmpty(number))
                lots = lots.Where(x => x.Number.Contains(number));
            return lots.OrderBy(x => x.Number).ToList().Select(Map);
        }

        private static IQueryable<Lot> Lots(int? productId)
        {
            var lots = UnitOfWork.CurrentSession.Query<Lot>();
            return productId.HasValue ? lots.Where(x => x.Product.Id == productId.Value) : lots;
        }

        private static LotInListDTO Map(Lot lot)
        {
            return new LotInListDTO { Id = lot.Id };
        }
    }

    /// <summary>Where serial numbers went, and which are in stock in each warehouse.</summary>
    public class SerialNumberSearchService : ISerialNumberSearchService
    {
        private readonly ISerialNumberMovementDAO dao;

        public SerialNumberSearchService(ISerialNumberMovementDAO dao)
        {
            this.dao = dao;
        }

        public IEnumerable<SerialNumberStockDTO> GetSerialNumbersStock()
        {
            // Movements are grouped by warehouse, product and serial number, and only groups with
            // a positive total remain. An entry of +1 and an exit of -1 sum to 0 and are dropped.
            // The name comes from the group's last movement.
            return dao.FindMovements(null, null)
                .GroupBy(m => new { m.WarehouseId, ProductId = m.Product.Id, m.SerialNumber })
                .Where(g => g.Sum(m => m.QuantityInSaleUnit) > 0m)
                .Select(g => new SerialNumberStockDTO
                {
                    WarehouseId = g.Key.WarehouseId,
                    ProductId = g.Key.ProductId,
                    ProductName = g.Last().Product.Name,
                    SerialNumber = g.Key.SerialNumber,
                    Quantity = g.Sum(m => m.QuantityInSaleUnit)
                })
                .ToArray();
        }

        public IEnumerable<SerialNumberMovementDTO> SearchBy(string serialNumber, int? productId)
        {
            // As with lots, a productId of 0 is passed on as no product filter.
            return dao.FindMovements(serialNumber, productId == 0 ? null : productId)
                .Select(m => new SerialNumberMovementDTO
                {
                    WarehouseId = m.WarehouseId,
                    Date = m.Date,
                    ProductId = m.Product.Id,
                    ProductName = m.Product.Name,
                    SerialNumber = m.SerialNumber,
                    Quantity = m.QuantityInSaleUnit
                })
                .ToArray();
        }
    }
}
