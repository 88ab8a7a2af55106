/*
 * Holds the warehouse side of the domain: warehouses, suppliers, purchase orders, incoming
 * delivery notes, lots with their movements, stock changes and inventory counts. Purchase
 * documents share a generic base. Each line computes a rounded net amount from its quantity, unit
 * price, fractional discount rate and cash discount. The document then scales each line by its own
 * rate and passes the result to DocumentAmount, together with each product's VAT rate and, when
 * the supplier applies it, the surcharge rate. Lines keep small snapshots (PurchasedProduct,
 * StockedProduct) rather than catalogue products, and SupplierDetails converts implicitly to and
 * from Supplier. Each document exposes its private line list as an IEnumerable, changes it through
 * AddLine, Remove or ClearLines, and stamps its date from SystemTime.Now() when constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Warehouse;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Domain.Warehouse
{
    public class Warehouse : LogicalDeletionEntity<Warehouse>
    {
        /// <summary>
        /// A warehouse with an empty name and an Address built from four empty strings; a single
        /// static object shared by every reference to Null.
        /// </summary>
        public static readonly Warehouse Null = new Warehouse(string.Empty, new Address(string.Empty, string.Empty, string.Empty, string.Empty));

        public Warehouse()
        {
        }

        public Warehouse(string name, Address address)
        {
            Name = name;
            Address = address;
        }

        public virtual string Name { get; set; }
        public virtual Address Address { get; set; }
    }

    public class Supplier : Entity<Supplier>
    {
        public virtual string FiscalName { get; set; }
        public virtual string BusinessName { get; set; }
        public virtual string Cif { get; set; }
        public virtual Address Address { get; set; }
        public virtual string ContactPerson { get; set; }
        public virtual string Telephone { get; set; }
        public virtual string Email { get; set; }
        public virtual string Web { get; set; }
        /// <summary>
        /// Read by PurchaseDocument.Amount: line surcharge rates count only while this is true.
        /// </summary>
        public virtual bool ApplySurcharge { get; set; }
    }

    /// <summary>
    /// A copy of the supplier fields a document needs; its setters are protected, so outside code
    /// cannot change it after construction.
    /// </summary>
    public class SupplierDetails
    {
        protected SupplierDetails()
        {
        }

        public SupplierDetails(int id, string fiscalName, string cif, Address address, bool applySurcharge)
        {
            Id = id;
            FiscalName = fiscalName;
            Cif = cif;
            Address = address;
            ApplySurcharge = applySurcharge;
        }

        public virtual int Id { get; protected set; }
        public virtual string FiscalName { get; protected set; }
        public virtual string Cif { get; protected set; }
        public virtual Address Address { get; protected set; }
        public virtual bool ApplySurcharge { get; protected set; }

        /// <summary>The supplier's data as a document shows it.</summary>
        public static implicit operator SupplierDetails(Supplier supplier)
        {
            // A null supplier converts to null details rather than throwing.
            return supplier == null ? null : new SupplierDetails(supplier.Id, supplier.FiscalName, supplier.Cif, supplier.Address, supplier.ApplySurcharge);
        }

        /// <summary>A reference to the supplier with these details (the document's supplier is stored by its id).</summary>
        public static implicit operator Supplier(SupplierDetails details)
        {
            if (details == null)
                return null;
            // The rebuilt Supplier carries only these four fields and the id; BusinessName,
            // ContactPerson, Telephone, Email and Web stay null.
            var supplier = new Supplier { FiscalName = details.FiscalName, Cif = details.Cif, Address = details.Address, ApplySurcharge = details.ApplySurcharge };
            // SetId comes from Entity<Supplier>; without this call the reference would not carry
            // the stored supplier's id.
            supplier.SetId(details.Id);
            return supplier;
        }
    }

    /// <summary>
    /// Product identity and attributes as stock change and inventory lines record them, fixed after
    /// construction.
    /// </summary>
    public class StockedProduct
    {
        protected StockedProduct()
        {
        }

        public StockedProduct(int id, string name, ProductAttributes attributes)
        {
            Id = id;
            Name = name;
            Attributes = attributes;
        }

        public virtual int Id { get; protected set; }
        public virtual string Name { get; protected set; }
        public virtual ProductAttributes Attributes { get; protected set; }
    }

    /// <summary>
    /// A snapshot of the product data a purchase line needs; PurchaseDocument.Amount reads VatRate
    /// and SurchargeRate from it for every line.
    /// </summary>
    public class PurchasedProduct
    {
        protected PurchasedProduct()
        {
        }

        public PurchasedProduct(int id, string name, int vatId, decimal vatRate, decimal surchargeRate, decimal purchaseToSaleUnitFactor,
            ProductAttributes attributes)
        {
            Id = id;
            Name = name;
            VatId = vatId;
            VatRate = vatRate;
            SurchargeRate = surchargeRate;
            PurchaseToSaleUnitFactor = purchaseToSaleUnitFactor;
            Attributes = attributes;
        }

        public virtual int Id { get; protected set; }
        public virtual string Name { get; protected set; }
        public virtual int VatId { get; protected set; }
        public virtual decimal VatRate { get; protected set; }
        public virtual decimal SurchargeRate { get; protected set; }
        public virtual decimal PurchaseToSaleUnitFactor { get; protected set; }
        public virtual ProductAttributes Attributes { get; protected set; }
    }

    public abstract class PurchaseLine<T> : Entity<T> where T : Entity<T>
    {
        public virtual PurchasedProduct Product { get; protected set; }
        public virtual decimal PricePerPurchaseUnit { get; set; }
        public virtual decimal CashDiscount { get; set; }
        /// <summary>
        /// A fraction, not a percentage: 0.15 means 15%, as DiscountPercentage shows by multiplying
        /// by 100.
        /// </summary>
        public virtual decimal DiscountRate { get; set; }

        public virtual decimal DiscountPercentage
        {
            get { return DiscountRate * 100m; }
        }

        public virtual bool HasCashDiscount
        {
            get { return CashDiscount != 0m; }
        }

        public virtual bool HasDiscountRate
        {
            get { return DiscountRate != 0m; }
        }

        /// <summary>
        /// Applies the rate to the gross amount, subtracts the cash discount once per line, and
        /// rounds to two decimals with midpoints going away from zero. For example, quantity 3 at
        /// 10.00 with rate 0.1 and cash discount 2 gives 3 × 10 × 0.9 − 2 = 25.00, and a raw 2.125
        /// becomes 2.13. A cash discount larger than the discounted amount gives a negative total.
        /// </summary>
        protected decimal LineAmount(decimal quantity)
        {
            return Math.Round(quantity * PricePerPurchaseUnit * (1 - DiscountRate) - CashDiscount, 2, MidpointRounding.AwayFromZero);
        }
    }

    public class PurchaseOrderLine : PurchaseLine<PurchaseOrderLine>
    {
        protected PurchaseOrderLine()
        {
        }

        /// <summary>
        /// deliveredQuantity is stored, but TotalAmount uses only the ordered quantity.
        /// </summary>
        public PurchaseOrderLine(PurchasedProduct product, decimal orderedQuantity, decimal deliveredQuantity, decimal price,
            decimal cashDiscount, decimal discountRate)
        {
            Product = product;
            OrderedQuantityInPurchaseUnit = orderedQuantity;
            DeliveredQuantityInPurchaseUnit = deliveredQuantity;
            PricePerPurchaseUnit = price;
            CashDiscount = cashDiscount;
            DiscountRate = discountRate;
        }

        public virtual decimal OrderedQuantityInPurchaseUnit { get; set; }
        public virtual decimal DeliveredQuantityInPurchaseUnit { get; set; }

        public virtual decimal TotalAmount
        {
            get { return LineAmount(OrderedQuantityInPurchaseUnit); }
        }
    }

    public class IncomingDeliveryNoteLine : PurchaseLine<IncomingDeliveryNoteLine>
    {
        protected IncomingDeliveryNoteLine()
        {
        }

        public IncomingDeliveryNoteLine(PurchasedProduct product, decimal quantity, decimal price, decimal cashDiscount,
            decimal discountRate, Lot lot, int? purchaseOrderLineId, IEnumerable<string> serialNumbers)
        {
            Product = product;
            QuantityInPurchaseUnit = quantity;
            PricePerPurchaseUnit = price;
            CashDiscount = cashDiscount;
            DiscountRate = discountRate;
            Lot = lot;
            PurchaseOrderLineId = purchaseOrderLineId;
            // A null list becomes an empty array, and ToArray copies any other sequence, so later
            // changes to the caller's collection do not reach the line.
            SerialNumbers = (serialNumbers ?? new string[0]).ToArray();
        }

        public virtual decimal QuantityInPurchaseUnit { get; set; }
        public virtual Lot Lot { get; protected set; }
        /// <summary>
        /// Holds the id of a purchase order line, or null when there is no such link.
        /// </summary>
        public virtual int? PurchaseOrderLineId { get; protected set; }
        public virtual string[] SerialNumbers { get; protected set; }

        public virtual decimal TotalAmount
        {
            get { return LineAmount(QuantityInPurchaseUnit); }
        }
    }

    /// <summary>
    /// T is the concrete document type and TLine its line type. TotalOf is abstract because
    /// TotalAmount is declared on each concrete line type, not on PurchaseLine.
    /// </summary>
    public abstract class PurchaseDocument<T, TLine> : Entity<T> where T : Entity<T> where TLine : PurchaseLine<TLine>
    {
        protected IList<TLine> lines = new List<TLine>();

        public virtual Supplier Supplier { get; set; }
        public virtual Warehouse Warehouse { get; set; }
        public virtual string DocumentNumber { get; set; }
        public virtual string Notes { get; set; }
        public virtual decimal CashDiscount { get; set; }
        public virtual decimal DiscountRate { get; set; }

        public virtual IEnumerable<TLine> Lines
        {
            get { return lines; }
        }

        protected abstract decimal TotalOf(TLine line);

        // Purchase prices exclude VAT; the document discount applies on every line before the cash discount.
        public virtual DocumentAmount Amount
        {
            get
            {
                // For example, DiscountRate 0.05 turns a line total of 25.00 into 23.75 before
                // tax; this getter does no rounding of its own.
                var factor = 1 - DiscountRate;
                // A null supplier counts as no surcharge, so every line then gets a surcharge rate
                // of 0.
                var surcharge = Supplier != null && Supplier.ApplySurcharge;
                // Every line's Product must be set, because its VatRate is read for each line.
                var amount = DocumentAmount.From(lines, l => TotalOf(l) * factor, l => l.Product.VatRate,
                    l => surcharge ? l.Product.SurchargeRate : 0m, false);
                return amount;
            }
        }

        /// <summary>
        /// Empties the line list in place; the header fields, including the discounts, stay as they
        /// were.
        /// </summary>
        public virtual void ClearLines()
        {
            lines.Clear();
        }

        /// <summary>
        /// Does nothing at this level; because it is virtual, a derived type can override it.
        /// </summary>
        public virtual void Completed()
        {
        }

        public virtual void Deleted()
        {
        }
    }

    public class PurchaseOrder : PurchaseDocument<PurchaseOrder, PurchaseOrderLine>
    {
        /// <summary>
        /// OrderDate is stamped at construction, while DeliveryDate starts null until set.
        /// </summary>
        public PurchaseOrder()
        {
            OrderDate = SystemTime.Now();
        }

        public virtual DateTime OrderDate { get; set; }
        public virtual DateTime? DeliveryDate { get; set; }

        protected override decimal TotalOf(PurchaseOrderLine line)
        {
            return line.TotalAmount;
        }

        /// <summary>
        /// deliveredQuantity is an int here and is widened to decimal for the line, whereas
        /// orderedQuantity and the prices keep decimal precision.
        /// </summary>
        public virtual PurchaseOrderLine AddLine(PurchasedProduct product, decimal orderedQuantity, int deliveredQuantity, decimal price,
            decimal cashDiscount, decimal discountRate)
        {
            var line = new PurchaseOrderLine(product, orderedQuantity, deliveredQuantity, price, cashDiscount, discountRate);
            lines.Add(line);
            return line;
        }

        public virtual void Remove(PurchaseOrderLine line)
        {
            // List.Remove drops only the first line equal by Entity's equality and ignores one not
            // in the list.
            lines.Remove(line);
        }
    }

    public class IncomingDeliveryNote : PurchaseDocument<IncomingDeliveryNote, IncomingDeliveryNoteLine>
    {
        public IncomingDeliveryNote()
        {
            // The date is stamped once at construction and stays settable afterwards.
            Date = SystemTime.Now();
        }

        public virtual DateTime Date { get; set; }

        protected override decimal TotalOf(IncomingDeliveryNoteLine line)
        {
            return line.TotalAmount;
        }

        public virtual IncomingDeliveryNoteLine AddLine(PurchasedProduct product, decimal quantity, decimal price, decimal cashDiscount,
            decimal discountRate, Lot lot, int? purchaseOrderLineId, IEnumerable<string> serialNumbers)
        {
            var line = new IncomingDeliveryNoteLine(product, quantity, price, cashDiscount, discountRate, lot, purchaseOrderLineId, serialNumbers);
            lines.Add(line);
            return line;
        }
    }

    public class MovementSource
    {
        protected MovementSource()
        {
        }

        /// <summary>
        /// Private, so instances come only from the four static factories below (or the protected
        /// parameterless constructor), each setting one MovementSourceType.
        /// </summary>
        private MovementSource(MovementSourceType type)
        {
            Type = type;
        }

        public virtual MovementSourceType Type { get; protected set; }

        public static MovementSource Sale()
        {
            return new MovementSource(MovementSourceType.Sale);
        }

        public static MovementSource SerialNumberFix()
        {
            return new MovementSource(MovementSourceType.SerialNumberFix);
        }

        public static MovementSource IncomingDeliveryNote()
        {
            return new MovementSource(MovementSourceType.IncomingDeliveryNote);
        }

        public static MovementSource StockChange()
        {
            return new MovementSource(MovementSourceType.StockChange);
        }
    }

    public class LotMovement : Entity<LotMovement>
    {
        protected LotMovement()
        {
        }

        /// <summary>
        /// The warehouse is held by id only, and the quantity is kept in sale units.
        /// </summary>
        public LotMovement(int warehouseId, MovementSource source, DateTime date, decimal quantityInSaleUnit)
        {
            WarehouseId = warehouseId;
            Source = source;
            Date = date;
            QuantityInSaleUnit = quantityInSaleUnit;
        }

        public virtual int WarehouseId { get; protected set; }
        public virtual MovementSource Source { get; protected set; }
        public virtual DateTime Date { get; protected set; }
        public virtual decimal QuantityInSaleUnit { get; protected set; }
    }

    public class Lot : Entity<Lot>
    {
        /// <summary>
        /// A lot with no properties set, shared by every reference to Lot.Null.
        /// </summary>
        public static readonly Lot Null = new Lot();

        /// <summary>
        /// Changed through AddMovement and RemoveMovement; GetMovements returns this list itself.
        /// </summary>
        private IList<LotMovement> movements = new List<LotMovement>();

        public virtual string Number { get; set; }
        public virtual Product Product { get; set; }
        public virtual DateTime? PackingDate { get; set; }
        public virtual DateTime? ExpirationDate { get; set; }
        public virtual string Notes { get; set; }

        public virtual IEnumerable<LotMovement> GetMovements()
        {
            return movements;
        }

        public virtual void AddMovement(LotMovement movement)
        {
            // Appends without checks, so adding the same movement twice stores it twice.
            movements.Add(movement);
        }

        public virtual void RemoveMovement(LotMovement movement)
        {
            movements.Remove(movement);
        }
    }

    public class StockChangeLine : Entity<StockChangeLine>
    {
        protected StockChangeLine()
        {
        }

        public StockChangeLine(StockedProduct product, decimal quantityInSaleUnit, Lot lot, IEnumerable<string> serialNumbers)
        {
            Product = product;
            QuantityInSaleUnit = quantityInSaleUnit;
            Lot = lot;
            // Same copy rule as delivery note lines: null serial numbers become an empty array,
            // and any other sequence is copied.
            SerialNumbers = (serialNumbers ?? new string[0]).ToArray();
        }

        public virtual StockedProduct Product { get; protected set; }
        public virtual decimal QuantityInSaleUnit { get; protected set; }
        public virtual Lot Lot { get; protected set; }
        public virtual string[] SerialNumbers { get; protected set; }
    }

    public class StockChange : Entity<StockChange>
    {
        private IList<StockChangeLine> lines = new List<StockChangeLine>();

        protected StockChange()
        {
        }

        /// <summary>
        /// Protected, so outside code goes through Variation or Transfer, which set the type and
        /// the warehouse pair.
        /// </summary>
        protected StockChange(StockChangeType type, Warehouse from, Warehouse to, DateTime date, string reason)
        {
            Type = type;
            FromWarehouse = from;
            ToWarehouse = to;
            Date = date;
            Reason = reason;
        }

        public static StockChange Variation(Warehouse warehouse, DateTime date, string reason)
        {
            // Passes the same warehouse as both FromWarehouse and ToWarehouse.
            return new StockChange(StockChangeType.Variation, warehouse, warehouse, date, reason);
        }

        public static StockChange Transfer(Warehouse from, Warehouse to, DateTime date, string reason)
        {
            return new StockChange(StockChangeType.Transfer, from, to, date, reason);
        }

        public virtual StockChangeType Type { get; set; }
        public virtual Warehouse FromWarehouse { get; set; }
        public virtual Warehouse ToWarehouse { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual string Reason { get; set; }

        public virtual IEnumerable<StockChangeLine> Lines
        {
            get { return lines; }
        }

        public virtual StockChangeLine AddLine(StockedProduct product, decimal quantityInSaleUnit)
        {
            // Forwards with no lot and no serial numbers, which the line stores as a null Lot and
            // an empty array.
            return AddLine(product, quantityInSaleUnit, null, null);
        }

        public virtual StockChangeLine AddLine(StockedProduct product, decimal quantityInSaleUnit, Lot lot, IEnumerable<string> serialNumbers)
        {
            var line = new StockChangeLine(product, quantityInSaleUnit, lot, serialNumbers);
            lines.Add(line);
            return line;
        }

        public virtual void ClearLines()
        {
            lines.Clear();
        }

        public virtual void Completed()
        {
        }

        public virtual void Deleted()
        {
        }
    }

    public class InventoryLine : Entity<InventoryLine>
    {
        protected InventoryLine()
        {
        }

        /// <summary>
        /// The counts are fixed at construction; for example, expected 10 and actual 7 give a
        /// DifferenceInSaleUnit of −3.
        /// </summary>
        public InventoryLine(StockedProduct product, decimal expected, decimal actual)
        {
            Product = product;
            ExpectedStockInSaleUnit = expected;
            ActualStockInSaleUnit = actual;
        }

        public virtual StockedProduct Product { get; protected set; }
        public virtual decimal ExpectedStockInSaleUnit { get; protected set; }
        public virtual decimal ActualStockInSaleUnit { get; protected set; }

        /// <summary>What the count adds to (positive) or takes from (negative) the expected stock.</summary>
        public virtual decimal DifferenceInSaleUnit
        {
            get { return ActualStockInSaleUnit - ExpectedStockInSaleUnit; }
        }
    }

    public class Inventory : Entity<Inventory>
    {
        private IList<InventoryLine> lines = new List<InventoryLine>();

        public Inventory()
        {
            // Stamped at construction like the purchase documents' dates, but still settable
            // afterwards.
            Date = SystemTime.Now();
        }

        public virtual DateTime Date { get; set; }
        public virtual Warehouse Warehouse { get; set; }
        public virtual string Reason { get; set; }

        public virtual IEnumerable<InventoryLine> Lines
        {
            get { return lines; }
        }

        public virtual InventoryLine AddLine(StockedProduct product, decimal expected, decimal actual)
        {
            var line = new InventoryLine(product, expected, actual);
            lines.Add(line);
            return line;
        }

        public virtual void ClearLines()
        {
            lines.Clear();
        }

        public virtual void Completed()
        {
        }

        public virtual void Deleted()
        {
        }
    }
}
