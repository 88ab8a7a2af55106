/*
 * Records single serial-number movements in a warehouse, each holding a small MovementProduct of
 * id and name rather than a catalogue product. Alongside is the DAO contract that stores such
 * movements in batches, lists the serial numbers in stock for a product and warehouse up to a
 * date, and finds movements by serial number with an optional product id.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.Domain.Warehouse
{
    public class MovementProduct
    {
        protected MovementProduct()
        {
        }

        /// <summary>
        /// The only way to build one outside the class, since the constructor is protected; the
        /// setters are protected as well.
        /// </summary>
        public static MovementProduct From(int id, string name)
        {
            return new MovementProduct { Id = id, Name = name };
        }

        public virtual int Id { get; protected set; }
        public virtual string Name { get; protected set; }
    }

    /// <summary>One serial number entering (positive quantity) or leaving (negative) a warehouse.</summary>
    public class SerialNumberMovement : Entity<SerialNumberMovement>
    {
        protected SerialNumberMovement()
        {
        }

        public SerialNumberMovement(int warehouseId, DateTime date, MovementSource source, MovementProduct product, string serialNumber,
            decimal quantityInSaleUnit)
        {
            WarehouseId = warehouseId;
            Date = date;
            Source = source;
            Product = product;
            SerialNumber = serialNumber;
            QuantityInSaleUnit = quantityInSaleUnit;
        }

        public virtual int WarehouseId { get; protected set; }
        public virtual DateTime Date { get; protected set; }
        public virtual MovementSource Source { get; protected set; }
        public virtual MovementProduct Product { get; protected set; }
        public virtual string SerialNumber { get; protected set; }
        public virtual decimal QuantityInSaleUnit { get; protected set; }

        public override string ToString()
        {
            // For example, serial SN1 of a product named Chair with quantity −1 prints "SN1 -
            // Chair (-1)". The format keeps at most three decimals, so 2.12345 shows as 2.123, and
            // a null Product leaves the name empty.
            return string.Format("{0} - {1} ({2:0.###})", SerialNumber, Product != null ? Product.Name : string.Empty, QuantityInSaleUnit);
        }
    }
}

namespace CALVILIO.POS.Domain.Services
{
    using CALVILIO.POS.Domain.Warehouse;

    public interface ISerialNumberMovementDAO
    {
        void AddRange(IEnumerable<SerialNumberMovement> movements);
        string[] GetSerialNumbersInStockProduct(int warehouseId, int productId, DateTime upTo);
        IList<SerialNumberMovement> FindMovements(string serialNumber, int? productId);
    }
}
