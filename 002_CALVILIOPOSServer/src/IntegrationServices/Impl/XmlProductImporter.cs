/*
 * Imports product records from XML into the catalogue. GetItem turns each element into an XProduct
 * whose optional wrappers record whether a field was supplied, and, for nullable ones, whether it
 * was supplied empty. SaveItem loads or creates the persisted Product, applies only the supplied
 * fields, and resolves referenced ids against the GlobalData lookups (VATs, families, price lists,
 * size and color groups, POS groups). It then writes prices and display order, flushes and evicts.
 * Invalid references and inconsistent combinations raise ArgumentException with a localized
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Extensions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using Iesi.Collections.Generic;
using log4net;
using NHibernate;
using NHibernate.Linq;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    /// <summary>
    /// Supplies the per-item hooks the XmlElementImporter base calls: parsing, saving, error text
    /// and an ordering key.
    /// </summary>
    public class XmlProductImporter : XmlElementImporter<XmlProductImporter.XProduct>
    {
        private readonly IDisplayOrderDAO displayOrderDAO;
        private readonly ICostPriceCalculator costPriceCalculator;

        public XmlProductImporter(ILog logger, ICostPriceCalculator costPriceCalculator, IDisplayOrderDAO displayOrderDAO, IXsdValidator validator)
            : base(validator, logger)
        {
            this.costPriceCalculator = costPriceCalculator;
            this.displayOrderDAO = displayOrderDAO;
        }

        protected override string ElementName { get { return "Products"; } }

        /// <summary>
        /// Prices is materialized with ToList, so a Price lacking a price list id throws here while
        /// parsing, before anything is saved. GetPrice receives the product element so its message
        /// can name the product.
        /// </summary>
        protected override XProduct GetItem(XElement element)
        {
            return new XProduct
                {
                    Id = element.Required<int>("Id"),
                    Name = element.Required<string>("Name"),
                    FamilyId = element.OptionalNullable<int>("FamilyId"),
                    VatId = element.Required<int>("VatId"),
                    ButtonText = element.Optional<string>("ButtonText"),
                    Color = element.Optional<System.Drawing.Color>("Color"),
                    Barcodes = GetBarcodes(element),
                    Order = element.Optional<int>("Order"),
                    DeletionDate = element.OptionalNullable<DateTime>("DeletionDate"),
                    Prices = element.Elements("Prices").Elements("Price").Select(price => GetPrice(element, price)).ToList(),
                    CostPrice = element.Optional<decimal>("CostPrice"),
                    Saleable = element.Optional<bool>("Saleable"),
                    SizeGroupId = element.OptionalNullable<int>("SizeGroupId"),
                    ColorGroupId = element.OptionalNullable<int>("ColorGroupId"),
                    IsSoldByWeight = element.Optional<bool>("IsSoldByWeight"),
                    PrintWhenPriceIsZero = element.Optional<bool>("PrintWhenPriceIsZero"),
                    UseAsDirectSale = element.Optional<bool>("UseAsDirectSale")
                };
        }

        protected override void SaveItem(XProduct xProduct, GlobalData global)
        {
            // An existing product is updated in place. Otherwise a new one keeps the integration
            // id and is inserted with Replicate, which fails with an exception if that id already
            // exists.
            var product = UnitOfWork.CurrentSession.Get<Product>(xProduct.Id);
            if (product == null)
            {
                product = new Product(xProduct.Name);
                product.SetIdFromIntegrationServices(xProduct.Id);
                // Applied before the first insert so a new row already carries the imported
                // deletion date.
                UpdateDeletionDate(product, xProduct.DeletionDate);
                UnitOfWork.CurrentSession.Replicate(product, ReplicationMode.Exception);
            }

            UpdateNameAndStyle(product, xProduct.Name, xProduct.ButtonText, xProduct.Color);

            product.Name = xProduct.Name;

            // First throws InvalidOperationException for an unknown VatId, unlike the other
            // lookups, which throw a localized ArgumentException.
            product.Vat = global.Vats.First(x => x.Id == xProduct.VatId);
            // IfPresent applies a value only when its element appeared in the XML; absent fields
            // leave the stored value unchanged.
            xProduct.IsSoldByWeight.IfPresent(isSoldByWeight => { product.IsSoldByWeight = isSoldByWeight; });
            xProduct.UseAsDirectSale.IfPresent(directSale => { product.UseAsDirectSale = directSale; });
            // Must run before the barcodes are set, because GetProductBarcodes resolves sized
            // barcodes through product.SizeGroup and product.ColorGroup.
            SetSizeAndColorGroups(product, xProduct, global);


            xProduct.Barcodes.IfPresent(barcodes => product.SetBarcodes(GetProductBarcodes(product, barcodes)));
            UpdateDeletionDate(product, xProduct.DeletionDate);
            // Cost price is updated before the price loop, which passes product.CostPrice to every
            // SetPrice call.
            xProduct.CostPrice.IfPresent(costPrice => product.UpdateCostPrice(costPrice, costPriceCalculator));
            xProduct.Saleable.IfPresent(saleable => product.Saleable = saleable);

            // true maps to IfPriceEqualsZero, false to Always; absent keeps the current mode.
            xProduct.PrintWhenPriceIsZero.IfPresent(printWhenPriceIsZero => { product.PrintMode = printWhenPriceIsZero ? ProductPrintMode.IfPriceEqualsZero : ProductPrintMode.Always; });

            UpdateDeletionDate(product, xProduct.DeletionDate);
            // Family is set before UpdateDisplayOrder, which reads product.Family.
            SetFamily(xProduct, global.Families, product);
            xProduct.Prices.Each(x =>
                {
                    var pricelist = global.PriceLists.FirstOrDefault(pl => pl.Id == x.PriceListId);
                    if (pricelist == null)
                    {
                        throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVALID_PRICELIST_ID, xProduct.Name, x.PriceListId));
                    }
                    // Both an absent Price and an empty Price reach SetPrice as null.
                    decimal? price = x.Price.HasValue ? x.Price.Value : (decimal?)null;
                    pricelist.SetPrice(product.Id, product.CostPrice, price);
                });

            UpdateDisplayOrder(xProduct, product, global);

            // Checked after all imported flags are applied, so it also catches conflicts between
            // imported values and values already stored on the product.
            if (product.IsSoldBySizeAndColor && product.IsSoldByWeight)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVALID_SOLD_BY_SIZE_AND_COLOR_AND_SOLD_BY_WEIGHT, product.Name));
            }
            // Flush writes the pending changes; Evict then detaches the product so later edits to
            // this instance are not tracked by the session.
            UnitOfWork.Current.Flush();
            UnitOfWork.CurrentSession.Evict(product);
        }

        /// <summary>
        /// Does nothing without Order. When UseAsDirectSale is supplied and true, the same priority
        /// is set in every POS group. Otherwise the priority is set only if FamilyId was supplied,
        /// within product.Family, which is Family.Null when that element was empty.
        /// </summary>
        private void UpdateDisplayOrder(XProduct item, Product product, GlobalData global)
        {
            if (!item.Order.IsPresent) { return; }
            if (item.UseAsDirectSale.IsPresent && item.UseAsDirectSale.Value)
            {
                global.PosGroups.ForEach(g => displayOrderDAO.SetProductForDirectSalePriority(g.Id, product, item.Order.Value));
            }
            else if (item.FamilyId.IsPresent)
            {
                displayOrderDAO.SetProductPriority(product.Family, product, item.Order.Value);
            }
        }

        /// <summary>
        /// Validates in two stages. The two elements must be both present or both absent, and when
        /// present, both must be set or both empty. Example: SizeGroupId=3 with no ColorGroupId
        /// element throws. Both present but empty clears the groups and IsSoldBySizeAndColor. Both
        /// set to known ids assigns the groups and also turns on stock control. Both absent leaves
        /// everything unchanged.
        /// </summary>
        private static void SetSizeAndColorGroups(Product product, XProduct item, GlobalData global)
        {
            if (item.SizeGroupId.IsPresent ^ item.ColorGroupId.IsPresent)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_PRODUCT_WITHOUT_SIZE_AND_COLOR_GROUP), product.Name);
            }
            if (!item.SizeGroupId.IsPresent) { return; }
            // Present but empty elements become null here; the second XOR check rejects one set
            // and one empty.
            int? sizeGroupId = item.SizeGroupId.HasValue ? item.SizeGroupId.Value : (int?)null;
            int? colorGroupId = item.ColorGroupId.HasValue ? item.ColorGroupId.Value : (int?)null;

            if (sizeGroupId.HasValue ^ colorGroupId.HasValue)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_PRODUCT_WITHOUT_SIZE_AND_COLOR_GROUP), product.Name);
            }
            if (!sizeGroupId.HasValue)
            {
                product.IsSoldBySizeAndColor = false;
                product.SizeGroup = null;
                product.ColorGroup = null;
            }
            else
            {
                var sizeGroup = global.SizeGroups.FirstOrDefault(x => x.Id == sizeGroupId);
                if (sizeGroup == null)
                {
                    throw new ArgumentException(Localize.Text(Res.Msg.MSG_SIZE_GROUP_IS_NOT_ASIGNED_TO_PRODUCT, item.SizeGroupId, item.Name));
                }
                var colorGroup = global.ColorGroups.FirstOrDefault(x => x.Id == colorGroupId);
                if (colorGroup == null)
                {
                    throw new ArgumentException(Localize.Text(Res.Msg.MSG_COLOR_GROUP_IS_NOT_ASIGNED_TO_PRODUCT, item.ColorGroupId, item.Name));
                }
                product.SizeGroup = sizeGroup;
                product.ColorGroup = colorGroup;
                product.IsSoldBySizeAndColor = true;
                product.HasStockControl = true;
            }
        }

        /// <summary>
        /// A barcode must carry both SizeId and ColorId or neither. With both, each id must match
        /// exactly one value of the product's size or color group, or an ArgumentException is
        /// thrown. SingleOrDefault also throws if a group lists the same id twice. With neither, a
        /// plain barcode is created.
        /// </summary>
        private ProductBarcode[] GetProductBarcodes(Product product, XBarcode[] barcodes)
        {
            return barcodes.Select(b =>
                {
                    if (b.SizeId.IsPresent ^ b.ColorId.IsPresent)
                    {
                        throw new ArgumentException(Localize.Text(Res.Msg.MSG_BARCODE_MUST_HAVE_SIZE_AND_COLOR, b.Value));
                    }
                    if (b.ColorId.IsPresent)
                    {
                        int sizeId = b.SizeId.Value;
                        int colorId = b.ColorId.Value;
                        Size size = product.SizeGroup.GetValues().SingleOrDefault(x=>x.Id == sizeId);
                        if (size == null)
                        {
                            throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVALID_BARCODE_FOR_SIZE, b.Value, product.Name, sizeId));
                        }
                        Color color = product.ColorGroup.GetValues().SingleOrDefault(x=>x.Id == colorId);
                        if (color == null)
                        {
                            throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVALID_BARCODE_FOR_COLOR, b.Value, product.Name, colorId));
                        }
                        return new ProductBarcode(b.Value, size, color);
                    }
                    return new ProductBarcode(b.Value);
                }).ToArray();
        }

        /// <summary>
        /// Names the failing product by id and name in the localized message.
        /// </summary>
        protected override string FormatErrorMessage(XProduct item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_PRODUCT, item.Id, item.Name);
        }

        /// <summary>
        /// Items with a supplied, non-empty DeletionDate are keyed by that date. All others get
        /// DateTime.MaxValue, so in an ascending sort they come after every dated item. Example:
        /// dates 2 Jan and none give keys 2 Jan and MaxValue.
        /// </summary>
        protected override Func<XProduct, object> SortExpression
        {
            get
            {
                return x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue 
                                ? x.DeletionDate.Value 
                                : DateTime.MaxValue;
            }
        }

        /// <summary>
        /// The PriceListId element must exist and be non-empty, otherwise it throws. The product
        /// Name is read only to build that message.
        /// </summary>
        private static XPrice GetPrice(XElement product, XElement price)
        {
            var priceListId = price.OptionalNullable<int>("PriceListId");
            if (!priceListId.IsPresent || !priceListId.HasValue)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_PRODUCT_PRICES_WITHOUT_PRICELIST_ID, product.Required<string>("Name")));
            }
            return new XPrice
                {
                    PriceListId = priceListId.Value, 
                    Price = price.OptionalNullable<decimal>("Price")
                };
        }

        /// <summary>
        /// A missing Barcodes element returns NotFound, so SaveItem keeps the existing barcodes. An
        /// empty Barcodes element returns Found with an empty array, which SaveItem passes on to
        /// SetBarcodes.
        /// </summary>
        private XOptional<XBarcode[]> GetBarcodes(XElement element)
        {
            var barcodesElement = element.Element("Barcodes");
            if (barcodesElement == null) { return XOptionalNullable<XBarcode[]>.NotFound("Barcodes"); }

            var barcodes = barcodesElement.Elements("Barcode").Select(x => new XBarcode
                {
                    ColorId = x.Optional<int>("ColorId"),
                    SizeId = x.Optional<int>("SizeId"),
                    Value = x.Required<string>("Value")
                }).ToArray();

            return XOptionalNullable<XBarcode[]>.Found("Barcodes", barcodes);
        }

        /// <summary>
        /// An absent FamilyId keeps the current family. A present but empty one assigns
        /// Family.Null. An unknown id throws.
        /// </summary>
        private static void SetFamily(XProduct p, IEnumerable<Family> families, Product product)
        {
            if (!p.FamilyId.IsPresent) { return; }

            if (!p.FamilyId.HasValue)
            {
                product.Family = Family.Null;
                return;
            }
            var fam = families.FirstOrDefault(x => x.Id == p.FamilyId.Value);
            if (fam == null)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVALID_FAMILY_ID, p.Name, p.FamilyId));
            }
            product.Family = fam;
        }

        /// <summary>
        /// Parsed form of one product element. XOptional fields distinguish an absent element;
        /// XOptionalNullable fields also distinguish an element that is present but empty.
        /// </summary>
        public class XProduct
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public XOptionalNullable<int> FamilyId { get; set; }
            public XOptionalNullable<int> ColorGroupId { get; set; }
            public XOptionalNullable<int> SizeGroupId { get; set; }
            public int VatId { get; set; }
            public XOptional<string> ButtonText { get; set; }
            public XOptional<System.Drawing.Color> Color { get; set; }
            public XOptional<XBarcode[]> Barcodes { get; set; }
            public XOptional<int> Order { get; set; }
            public XOptionalNullable<DateTime> DeletionDate { get; set; }
            public List<XPrice> Prices { get; set; }
            public XOptional<decimal> CostPrice { get; set; }
            public XOptional<bool> Saleable { get; set; }
            public XOptional<bool> IsSoldByWeight { get; set; }
            public XOptional<bool> UseAsDirectSale { get; set; }
            public XOptional<bool> PrintWhenPriceIsZero { get; set; }
        }

        /// <summary>
        /// One price entry; PriceListId is guaranteed set by GetPrice, while Price may be absent or
        /// empty.
        /// </summary>
        public class XPrice
        {
            public int PriceListId { get; set; }
            public XOptionalNullable<decimal> Price { get; set; }
        }

        /// <summary>
        /// ColorId and SizeId must be supplied together; GetProductBarcodes enforces this.
        /// </summary>
        public class XBarcode
        {
            public XOptional<int> ColorId { get; set; }
            public XOptional<int> SizeId { get; set; }
            public string Value { get; set; }
        }
    }
}
