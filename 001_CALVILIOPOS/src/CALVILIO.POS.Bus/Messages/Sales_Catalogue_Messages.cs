/*
 * Declares the catalogue requests and responses: product groups for a point of sale, single
 * products by id or by price look-up code, product lists by text or by group, the size and colour
 * options of a product, and barcode parsing. Each is a protobuf-net contract over AbstractMessage,
 * with tags assigned alphabetically by property name. Most product lookups send a PriceListId
 * beside their key, and most responses return ProductForSaleDTO data.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Sales.Catalogue.Messages
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductGroupsForSaleRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductGroupsForSaleResponse : AbstractMessage
    {
        public ProductGroupForSaleDTO[] ProductGroups { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSaleableProductAsMainByIdRequest : AbstractMessage
    {
        /// <summary>
        /// Tags: PriceListId 1, ProductId 2. A property added with a name that sorts before
        /// PriceListId would renumber both.
        /// </summary>
        public int PriceListId { get; set; }
        public int ProductId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSaleableProductAsMainByIdResponse : AbstractMessage
    {
        public ProductForSaleDTO Product { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSaleableProductByPriceLookUpCodeRequest : AbstractMessage
    {
        public int PriceListId { get; set; }
        public string PriceLookUpCode { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSaleableProductByPriceLookUpCodeResponse : AbstractMessage
    {
        public ProductForSaleDTO Product { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSaleableProductsByTextRequest : AbstractMessage
    {
        public int PriceListId { get; set; }
        public string Text { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSaleableProductsByTextResponse : AbstractMessage
    {
        /// <summary>
        /// The name is fully qualified, yet it refers to the same ProductForSaleDTO that the using
        /// directive already brings in.
        /// </summary>
        public CALVILIO.POS.Bus.Sales.Catalogue.DTOs.ProductForSaleDTO[] Products { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSaleableProductsRequest : AbstractMessage
    {
        public int PriceListId { get; set; }
        public int ProductGroupId { get; set; }
        /// <summary>
        /// The group is identified by both ProductGroupId and ProductGroupType, and the type enum
        /// travels as its number.
        /// </summary>
        public CALVILIO.POS.Common.Ordering.ProductGroupType ProductGroupType { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSaleableProductsResponse : AbstractMessage
    {
        public ProductForSaleDTO[] Products { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSizesAndColorsByProductRequest : AbstractMessage
    {
        public int ProductId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSizesAndColorsByProductResponse : AbstractMessage
    {
        public SizesAndColorsDTO SizesAndColors { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ParseBarcodeRequest : AbstractMessage
    {
        public string Barcode { get; set; }
        public int PriceListId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ParseBarcodeResponse : AbstractMessage
    {
        /// <summary>
        /// This is an array of results rather than a single one, so one barcode can yield several
        /// product matches, each with an optional Quantity. An empty result may arrive as null.
        /// </summary>
        public ParseBarcodeResultDTO[] Result { get; set; }
    }
}
