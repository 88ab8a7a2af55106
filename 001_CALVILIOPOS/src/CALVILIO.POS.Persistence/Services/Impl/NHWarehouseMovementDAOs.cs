using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Common.Warehouse;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.Stack.Persistence;
using NHibernate;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Services.Impl
{
    /// <summary>
    /// Stock of a product (by size and color) in a warehouse at the end of a day, from the warehouse documents
    /// up to that day: incoming delivery notes add their quantity in sale units, stock changes add what they
    /// bring to the warehouse and take what a transfer sends from it, and each inventory adds its count's
    /// difference from the expected stock.
    /// </summary>
    public class NHMovementDAO : IMovementDAO
    {
        public decimal GetStockInSaleUnitFor(int warehouseId, int productId, int sizeId, int colorId, DateTime date)
        {
            var session = UnitOfWork.CurrentSession;
            var until = date.Date.AddDays(1);

            var purchased = Lines<IncomingDeliveryNoteLine>(session, "IncomingDeliveryNote", "n.Date", warehouseId, productId, sizeId, colorId, until)
                .Sum(l => l.QuantityInPurchaseUnit * (l.Product.PurchaseToSaleUnitFactor == 0m ? 1m : l.Product.PurchaseToSaleUnitFactor));

            var changes = session.Query<StockChange>()
                .Where(c => c.Date < until && (c.ToWarehouse.Id == warehouseId || c.FromWarehouse.Id == warehouseId))
                .ToList();
            var changed = changes.Sum(c => c.Lines
                .Where(l => l.Product.Id == productId && l.Product.Attributes.SizeId == sizeId && l.Product.Attributes.ColorId == colorId)
                .Sum(l => StockChangeMovements.QuantityFor(c, warehouseId, l.QuantityInSaleUnit)));

            var counted = Lines<InventoryLine>(session, "Inventory", "n.Date", warehouseId, productId, sizeId, colorId, until)
                .Sum(l => l.DifferenceInSaleUnit);

            return purchased + changed + counted;
        }

        private static IList<T> Lines<T>(ISession session, string document, string dateProperty, int warehouseId, int productId, int sizeId,
            int colorId, DateTime until)
        {
            return session.CreateQuery("select l from " + document + " n join n.lines l where n.Warehouse.Id = :warehouse and " + dateProperty
                                       + " < :until and l.Product.Id = :product and l.Product.Attributes.SizeId = :size"
                                       + " and l.Product.Attributes.ColorId = :color")
                .SetInt32("warehouse", warehouseId).SetDateTime("until", until).SetInt32("product", productId)
                .SetInt32("size", sizeId).SetInt32("color", colorId)
                .List<T>();
        }
    }

    internal static class StockChangeMovements
    {
        /// <summary>What a stock change line moves into (positive) or out of (negative) the warehouse.</summary>
        public static decimal QuantityFor(StockChange change, int warehouseId, decimal quantity)
        {
            if (change.Type != StockChangeType.Transfer)
                return change.ToWarehouse != null && change.ToWarehouse.Id == warehouseId ? quantity : 0m;
            var result = 0m;
            if (change.ToWarehouse != null && change.ToWarehouse.Id == warehouseId)
                result += quantity;
            if (change.FromWarehouse != null && change.FromWarehouse.Id == warehouseId)
                result -= quantity;
            return result;
        }
    }

    /// <summary>
    /// Serial numbers in a warehouse: each one received with an incoming delivery note or brought by a stock
    /// change counts one in, each one a stock change takes out (a negative variation or the source of a
    /// transfer) one out, and the recorded corrections add their quantity.
    /// </summary>
    public class NHSerialNumberMovementDAO : ISerialNumberMovementDAO
    {
        public void AddRange(IEnumerable<SerialNumberMovement> movements)
        {
            foreach (var movement in movements)
                UnitOfWork.CurrentSession.Save(movement);
        }

        public string[] GetSerialNumbersInStockProduct(int warehouseId, int productId, DateTime upTo)
        {
            var until = upTo.Date.AddDays(1);
            return FindMovements(null, productId)
                .Where(m => m.WarehouseId == warehouseId && m.Date < until)
                .GroupBy(m => m.SerialNumber)
                .Where(g => g.Sum(m => m.QuantityInSaleUnit) > 0m)
                .Select(g => g.Key)
                .OrderBy(x => x, StringComparer.Ordinal)
                .ToArray();
        }

        /// <summary>Every movement of the serial number (any when null) of the product (any when null), by date.</summary>
        public IList<SerialNumberMovement> FindMovements(string serialNumber, int? productId)
        {
            var session = UnitOfWork.CurrentSession;
            var result = new List<SerialNumberMovement>();
            result.AddRange(session.Query<SerialNumberMovement>().ToList());

            foreach (var row in session.CreateQuery("select n.Warehouse.Id, n.Date, l from IncomingDeliveryNote n join n.lines l").List<object[]>())
            {
                var line = (IncomingDeliveryNoteLine)row[2];
                foreach (var number in line.SerialNumbers ?? new string[0])
                    result.Add(new SerialNumberMovement((int)row[0], (DateTime)row[1], MovementSource.IncomingDeliveryNote(),
                        MovementProduct.From(line.Product.Id, line.Product.Name), number, 1m));
            }

            foreach (var change in session.Query<StockChange>().ToList())
                foreach (var line in change.Lines)
                    foreach (var number in line.SerialNumbers ?? new string[0])
                        foreach (var warehouse in new[] { change.FromWarehouse, change.ToWarehouse }.Where(w => w != null).Distinct())
                        {
                            var sign = Math.Sign(StockChangeMovements.QuantityFor(change, warehouse.Id, line.QuantityInSaleUnit));
                            if (sign != 0)
                                result.Add(new SerialNumberMovement(warehouse.Id, change.Date, MovementSource.StockChange(),
                                    MovementProduct.From(line.Product.Id, line.Product.Name), number, sign));
                        }

            return result.Where(m => !string.IsNullOrEmpty(m.SerialNumber)
                                     && (serialNumber == null || m.SerialNumber == serialNumber)
                                     && (!productId.HasValue || m.Product.Id == productId.Value))
                .OrderBy(m => m.Date)
                .ToList();
        }
    }
}
