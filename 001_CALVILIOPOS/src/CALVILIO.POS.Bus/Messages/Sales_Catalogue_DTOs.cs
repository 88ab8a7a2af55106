/*
 * Defines catalogue data carried on the bus: products offered for sale, their size and colour
 * attributes, fixed prices per price list, offer schedules, barcode parse results, and lines read
 * from purchase and stock-change files. All are protobuf-net contracts with implicit,
 * alphabetically assigned tags, so the property names fix the wire layout.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.DTOs;

namespace CALVILIO.POS.Bus.Sales.Catalogue.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OfferScheduleDTO
    {
        /// <summary>
        /// Each weekday flag is an independent bool, and nothing here ties the flags to StartTime
        /// and EndTime or requires StartTime to come first.
        /// </summary>
        public DateTime EndTime { get; set; }
        public bool Friday { get; set; }
        public bool Monday { get; set; }
        public bool Saturday { get; set; }
        public DateTime StartTime { get; set; }
        public bool Sunday { get; set; }
        public bool Thursday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ParseBarcodeResultDTO
    {
        public ProductForSaleDTO Product { get; set; }
        /// <summary>
        /// Nullable, so a result with no quantity arrives as null, distinct from an explicit 0.
        /// </summary>
        public decimal? Quantity { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PriceListFixedPriceDTO
    {
        /// <summary>
        /// Null and 0 are distinct here: a null Price travels as an absent field, while 0 is sent
        /// as a value.
        /// </summary>
        public decimal? Price { get; set; }
        public int PriceListId { get; set; }
        public string PriceListName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductAttributesDTO
    {
        public int ColorId { get; set; }
        public string ColorName { get; set; }
        public int SizeId { get; set; }
        public string SizeName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductForSaleDTO
    {
        /// <summary>
        /// Tags run from Attributes 1 to VatRate 21 in name order. Id is tag 9 here but tag 2 in
        /// SoldProductDTO, so the two classes are not interchangeable on the wire even where their
        /// names match.
        /// </summary>
        public ProductAttributesDTO Attributes { get; set; }
        public string Barcode { get; set; }
        public bool CannotBeSold { get; set; }
        public string CannotBeSoldReason { get; set; }
        public string FamilyName { get; set; }
        public bool HasFixedPrice { get; set; }
        public bool HasLotControlOnSale { get; set; }
        public bool HasSerialNumberControl { get; set; }
        public int Id { get; set; }
        public bool IsSoldBySizeAndColor { get; set; }
        public bool IsSoldByWeight { get; set; }
        public bool IsSubFamily { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Price is nullable here but not in SoldProductDTO, so a product for sale can carry no
        /// price at all, with HasFixedPrice and PriceListId sent alongside it.
        /// </summary>
        public decimal? Price { get; set; }
        public int PriceListId { get; set; }
        /// <summary>
        /// Enums from CALVILIO.POS.Common travel as their numeric values, so both ends need the
        /// same enum definitions.
        /// </summary>
        public CALVILIO.POS.Common.Restaurant.ProductPrintMode PrintMode { get; set; }
        public bool Saleable { get; set; }
        public StyleDTO Style { get; set; }
        public decimal SurchargeRate { get; set; }
        public int VatId { get; set; }
        public decimal VatRate { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductGroupForSaleDTO
    {
        public int Id { get; set; }
        public StyleDTO Style { get; set; }
        public CALVILIO.POS.Common.Ordering.ProductGroupType Type { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchaseLineInFileDTO
    {
        public string Barcode { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// An empty array is encoded as no elements and may arrive as null.
        /// </summary>
        public string[] SerialOrLotNumbers { get; set; }
        public decimal UnitPrice { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SoldProductDTO
    {
        public ProductAttributesDTO Attributes { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public CALVILIO.POS.Common.Restaurant.ProductPrintMode PrintMode { get; set; }
        public decimal SurchargeRate { get; set; }
        public int VatId { get; set; }
        public decimal VatRate { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StockChangeLineInFileDTO
    {
        public string Barcode { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public decimal Quantity { get; set; }
        public string[] SerialOrLotNumbers { get; set; }
    }
}
