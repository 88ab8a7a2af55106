/*
 * Warehouse data contracts sent over the bus for purchase orders, incoming deliveries, stock
 * counts, stock changes, lot and serial number tracking, and cost price updates. Editing DTOs
 * bundle one document with its lines and with the lookup arrays an editor picks from, while the
 * InList types are flat rows that hold names as plain strings. Property names say whether a
 * quantity is in purchase units or sale units. Each class is serialized by protobuf-net with field
 * numbers taken implicitly from its public properties.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Warehouse.DTOs
{
    /// <summary>
    /// Carries, for one product, the cost price before and after a calculation;
    /// UpdateCostPricesRequest at the end of this file sends an array of these.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CalculatedCostPriceDTO
    {
        public decimal NewCostPrice { get; set; }
        public decimal OldCostPrice { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
    }

    /// <summary>
    /// Stock is an int, unlike the decimal quantities used elsewhere in this file, so a fractional
    /// stock level cannot be expressed for a color and size pair.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CurrentStockDTO
    {
        public ColorDTO Color { get; set; }
        public SizeDTO Size { get; set; }
        public int Stock { get; set; }
    }

    /// <summary>
    /// Carries a delivery note header, its lines and the product, supplier and warehouse arrays to
    /// pick from, so one message holds everything needed to edit the note.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class IncomingDeliveryNoteForEditionDTO
    {
        public decimal CashDiscount { get; set; }
        public CompanyDTO Company { get; set; }
        public DateTime Date { get; set; }
        public decimal DiscountPercentage { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// protobuf-net writes nothing for an empty array, so any of these lookup arrays can arrive
        /// as null rather than empty and receivers should check for both.
        /// </summary>
        public ProductForPurchaseDTO[] ExistingProducts { get; set; }
        public SupplierDetailsDTO[] ExistingSuppliers { get; set; }
        public WarehouseInListDTO[] ExistingWarehouses { get; set; }
        public int Id { get; set; }
        public IncomingDeliveryNoteLineForEditionDTO[] Lines { get; set; }
        public string Notes { get; set; }
        public SupplierDetailsDTO Supplier { get; set; }
        public WarehouseInListDTO Warehouse { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class IncomingDeliveryNoteInListDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class IncomingDeliveryNoteLineForEditionDTO
    {
        public decimal CashDiscount { get; set; }
        public decimal DiscountPercentage { get; set; }
        public int Id { get; set; }
        public LotInDocumentDTO Lot { get; set; }
        public decimal PricePerPurchaseUnit { get; set; }
        public PurchasedProductDTO Product { get; set; }
        /// <summary>
        /// A null id is left out on the wire and comes back as null, so it stays distinct from an
        /// id of 0 after a round trip.
        /// </summary>
        public int? PurchaseOrderLineId { get; set; }
        public string PurchaseOrderReference { get; set; }
        /// <summary>
        /// Quantity and price here are both per purchase unit, while inventory and stock change
        /// lines count in sale units.
        /// </summary>
        public decimal QuantityInPurchaseUnit { get; set; }
        public string[] SerialNumbers { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InventoryForEditionDTO
    {
        public DateTime Date { get; set; }
        public ProductForInventoryDTO[] ExistingProducts { get; set; }
        public WarehouseInListDTO[] ExistingWarehouses { get; set; }
        public int Id { get; set; }
        public InventoryLineForEditionDTO[] Lines { get; set; }
        public string Reason { get; set; }
        public WarehouseInListDTO Warehouse { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InventoryInListDTO
    {
        public DateTime Date { get; set; }
        public int Id { get; set; }
        public string Reason { get; set; }
        public string Warehouse { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InventoryLineForEditionDTO
    {
        /// <summary>
        /// Both stock figures are decimals in sale units, so partial units such as 2.5 can be
        /// recorded; InventoryLineInFileDTO below uses an int instead.
        /// </summary>
        public decimal ActualStockInSaleUnit { get; set; }
        public decimal ExpectedStockInSaleUnit { get; set; }
        public int Id { get; set; }
        public StockedProductDTO Product { get; set; }
    }

    /// <summary>
    /// Identifies the product only by Barcode and Description rather than a StockedProductDTO, and
    /// holds a whole-number ActualStock with no unit in its name.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InventoryLineInFileDTO
    {
        public int ActualStock { get; set; }
        public string Barcode { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LotForEditionDTO
    {
        /// <summary>
        /// ExpirationDate and PackingDate are plain DateTime values that cannot be null, so even
        /// when a control flag is false the matching date still holds a value, DateTime.MinValue if
        /// never set.
        /// </summary>
        public bool ControlExpirationDate { get; set; }
        public bool ControlPackingDate { get; set; }
        public ProductForTraceabilityDTO[] ExistingProducts { get; set; }
        public WarehouseInListDTO[] ExistingWarehouses { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int Id { get; set; }
        public LotMovementForEditionDTO[] Movements { get; set; }
        public string Notes { get; set; }
        public string Number { get; set; }
        public DateTime PackingDate { get; set; }
        public ProductForTraceabilityDTO Product { get; set; }
    }

    /// <summary>
    /// Minimal lot reference, used by both delivery note lines and stock change lines.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LotInDocumentDTO
    {
        public int Id { get; set; }
        public string Number { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LotInListDTO
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LotMovementForEditionDTO
    {
        public DateTime Date { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// protobuf-net writes enums by their numeric value, so renumbering or reordering members
        /// of MovementSourceType changes how messages already sent are read.
        /// </summary>
        public CALVILIO.POS.Common.Warehouse.MovementSourceType MovementType { get; set; }
        public decimal QuantityInSaleUnit { get; set; }
        public int WarehouseId { get; set; }
        public string WarehouseName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LowStockWarningDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductForTraceabilityDTO
    {
        public string BarcodeSummary { get; set; }
        public string[] Barcodes { get; set; }
        public string FamilyName { get; set; }
        public bool HasLotControlOnSale { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductToExportDTO
    {
    }

    /// <summary>
    /// OrderedDate is required but DeliveryDate is nullable, and GrossAmount and NetAmount arrive
    /// already set rather than being computed from Lines here.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchaseOrderForDeliveryDTO
    {
        public decimal CashDiscount { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public decimal DiscountPercentage { get; set; }
        public string DocumentNumber { get; set; }
        public decimal GrossAmount { get; set; }
        public int Id { get; set; }
        public PurchaseOrderLineForDeliveryDTO[] Lines { get; set; }
        public decimal NetAmount { get; set; }
        public DateTime OrderedDate { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchaseOrderForEditionDTO
    {
        public decimal CashDiscount { get; set; }
        public CompanyDTO Company { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public decimal DiscountPercentage { get; set; }
        public string DocumentNumber { get; set; }
        public ProductForPurchaseDTO[] ExistingProducts { get; set; }
        public SupplierDetailsDTO[] ExistingSuppliers { get; set; }
        public WarehouseInListDTO[] ExistingWarehouses { get; set; }
        public int Id { get; set; }
        public PurchaseOrderLineForEditionDTO[] Lines { get; set; }
        public string Notes { get; set; }
        public DateTime OrderDate { get; set; }
        public SupplierDetailsDTO Supplier { get; set; }
        public WarehouseInListDTO Warehouse { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchaseOrderInListDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchaseOrderLineForDeliveryDTO
    {
        public decimal CashDiscount { get; set; }
        /// <summary>
        /// The quantity being delivered is an int while the pending quantity is a decimal, so with
        /// 2.5 units pending a delivery can carry 2 or 3 but not 2.5.
        /// </summary>
        public int DeliveringQuantityInPurchaseUnit { get; set; }
        public decimal DiscountPercentage { get; set; }
        public int Id { get; set; }
        public decimal PendingQuantityInPurchaseUnit { get; set; }
        public decimal PricePerPurchaseUnit { get; set; }
        public PurchasedProductDTO Product { get; set; }
        /// <summary>
        /// This factor also sits on the nested PurchasedProductDTO; nothing in these contracts
        /// keeps the two values equal.
        /// </summary>
        public decimal PurchaseToSaleUnitFactor { get; set; }
        public decimal TotalAmount { get; set; }
    }

    /// <summary>
    /// With implicit fields the tags follow property name order: CashDiscount 1,
    /// DeliveredQuantityInPurchaseUnits 2, DiscountPercentage 3, Id 4,
    /// OrderedQuantityInPurchaseUnit 5, PricePerPurchaseUnit 6, Product 7. Adding a property named
    /// Notes would take tag 5 and push the ordered quantity, price and product up by one, so both
    /// ends of the bus must change together.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchaseOrderLineForEditionDTO
    {
        public decimal CashDiscount { get; set; }
        public decimal DeliveredQuantityInPurchaseUnits { get; set; }
        public decimal DiscountPercentage { get; set; }
        public int Id { get; set; }
        public decimal OrderedQuantityInPurchaseUnit { get; set; }
        public decimal PricePerPurchaseUnit { get; set; }
        public PurchasedProductDTO Product { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchasedProductDTO
    {
        public ProductAttributesDTO Attributes { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal PurchaseToSaleUnitFactor { get; set; }
        public decimal SurchargeRate { get; set; }
        public int VatId { get; set; }
        public decimal VatRate { get; set; }
    }

    /// <summary>
    /// Same fields as SerialNumberStockDTO plus a Date, with a decimal Quantity per serial number
    /// and warehouse.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SerialNumberMovementDTO
    {
        public DateTime Date { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public string SerialNumber { get; set; }
        public int WarehouseId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SerialNumberStockDTO
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public string SerialNumber { get; set; }
        public int WarehouseId { get; set; }
    }

    /// <summary>
    /// Holds both a source and a destination warehouse plus a Type drawn from ExistingTypes; this
    /// contract does not say which warehouses a given type needs.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StockChangeForEditionDTO
    {
        public DateTime Date { get; set; }
        public ProductForInventoryDTO[] ExistingProducts { get; set; }
        public CALVILIO.POS.Common.Warehouse.StockChangeType[] ExistingTypes { get; set; }
        public WarehouseInListDTO[] ExistingWarehouses { get; set; }
        public WarehouseInListDTO FromWarehouse { get; set; }
        public int Id { get; set; }
        public StockChangeLineForEditionDTO[] Lines { get; set; }
        public string Reason { get; set; }
        public WarehouseInListDTO ToWarehouse { get; set; }
        public CALVILIO.POS.Common.Warehouse.StockChangeType Type { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StockChangeInListDTO
    {
        public DateTime Date { get; set; }
        public string FromWarehouse { get; set; }
        public int Id { get; set; }
        public string Reason { get; set; }
        public string ToWarehouse { get; set; }
        public CALVILIO.POS.Common.Warehouse.StockChangeType Type { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StockChangeLineForEditionDTO
    {
        public int Id { get; set; }
        public LotInDocumentDTO Lot { get; set; }
        public StockedProductDTO Product { get; set; }
        public decimal QuantityInSaleUnit { get; set; }
        /// <summary>
        /// Carries a lot and serial numbers like a delivery note line, but its quantity is in sale
        /// units.
        /// </summary>
        public string[] SerialNumbers { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StockedProductDTO
    {
        public ProductAttributesDTO Attributes { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Unlike the other classes here it derives from AbstractMessage, so it is sent as a message in
    /// its own right even though it sits in the DTOs namespace.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UpdateCostPricesRequest : AbstractMessage
    {
        public CalculatedCostPriceDTO[] CostPrices { get; set; }
    }
}
