/*
 * Models the catalogue: product groups (categories and families) valid for every POS group unless
 * limited to some, major groups that gather families, sizes and colors kept in soft-deleting value
 * groups, and the product with its categories, barcodes, regular suppliers, storage options per
 * warehouse and recipe. Entities keep their collections in private lists that change only through
 * their add and set methods, and several of these drop duplicates. The Null members are shared
 * empty-named instances. PricedProduct is a flat snapshot of a product with its price in one price
 * list, and a subfamily can be handed out in the same shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using DrawingColor = System.Drawing.Color;

namespace CALVILIO.POS.Domain.Catalogue
{
    /// <summary>
    /// Name is redeclared with new as read-only, so through this interface the settable Name of
    /// IStylable is hidden.
    /// </summary>
    public interface IProductGroup : IStylable, CALVILIO.Common.IWithIdentity
    {
        int Id { get; }
        new string Name { get; }
        ProductGroupType Type { get; }
        bool ShowInPos { get; }
        bool IsDeleted { get; }
        bool ContainsPosGroup(int groupId);
    }

    public abstract class ProductGroup<T> : LogicalDeletionEntity<T>, IProductGroup where T : Entity<T>
    {
        /// <summary>
        /// Consulted only when ValidForAllPosGroups is false.
        /// </summary>
        private IList<PosGroup> validPosGroups = new List<PosGroup>();

        /// <summary>
        /// A new group starts with its own empty style, is shown in the POS and is valid for every
        /// POS group until ValidForAllPosGroups is cleared.
        /// </summary>
        protected ProductGroup()
        {
            Style = new Style();
            ShowInPos = true;
            ValidForAllPosGroups = true;
        }

        /// <summary>
        /// The name is copied into Style.Text once; renaming later does not change the style text.
        /// </summary>
        protected ProductGroup(string name)
            : this()
        {
            Name = name;
            Style.Text = name;
        }

        public virtual string Name { get; set; }
        public virtual Style Style { get; set; }
        public virtual bool ShowInPos { get; set; }
        public virtual bool ValidForAllPosGroups { get; set; }
        public abstract ProductGroupType Type { get; }

        public virtual IEnumerable<PosGroup> ValidPosGroups
        {
            get { return validPosGroups; }
        }

        public virtual void AddGroups(IEnumerable<PosGroup> groups)
        {
            // Groups already in the list are skipped; the filter is checked item by item while
            // adding, so passing A, B, A to an empty list leaves A, B.
            foreach (var group in groups.Where(g => !validPosGroups.Contains(g)))
                validPosGroups.Add(group);
        }

        public virtual void ClearGroups()
        {
            validPosGroups.Clear();
        }

        public virtual bool ContainsPosGroup(int groupId)
        {
            // While ValidForAllPosGroups is true this is true for any id, whatever the list holds;
            // otherwise a listed group must have that Id.
            return ValidForAllPosGroups || validPosGroups.Any(g => g.Id == groupId);
        }
    }

    public class Category : ProductGroup<Category>
    {
        public Category()
        {
        }

        public Category(string name)
            : base(name)
        {
        }

        public override ProductGroupType Type
        {
            get { return ProductGroupType.Category; }
        }
    }

    public class Family : ProductGroup<Family>
    {
        /// <summary>
        /// A shared instance with an empty name, no parent family and no major group.
        /// </summary>
        public static readonly Family Null = new Family(string.Empty);

        public Family()
        {
        }

        public Family(string name)
            : base(name)
        {
        }

        public virtual Family ParentFamily { get; set; }
        public virtual MajorGroup MajorGroup { get; set; }

        public override ProductGroupType Type
        {
            get { return ProductGroupType.Family; }
        }
    }

    public class MajorGroup : Entity<MajorGroup>
    {
        public static readonly MajorGroup Null = new MajorGroup();

        private IList<Family> families = new List<Family>();

        public virtual string Name { get; set; }

        public virtual IEnumerable<Family> GetFamilies()
        {
            return families;
        }

        /// <summary>
        /// Families that still point to this group are unlinked first, then the list is replaced
        /// and each new family is pointed here; a family in both the old and the new list ends up
        /// linked again.
        /// </summary>
        public virtual void SetFamilies(IEnumerable<Family> newFamilies)
        {
            foreach (var family in families.Where(f => f.MajorGroup == this))
                family.MajorGroup = null;
            families.Clear();
            foreach (var family in newFamilies)
            {
                family.MajorGroup = this;
                families.Add(family);
            }
        }
    }

    public class Size : LogicalDeletionEntity<Size>
    {
        public static readonly Size Null = new Size(string.Empty);

        protected Size()
        {
        }

        public Size(string name)
        {
            Name = name;
        }

        public virtual string Name { get; set; }
    }

    /// <summary>
    /// A catalogue color, distinct from System.Drawing.Color, which this file refers to as
    /// DrawingColor.
    /// </summary>
    public class Color : LogicalDeletionEntity<Color>
    {
        public static readonly Color Null = new Color(string.Empty);

        protected Color()
        {
        }

        /// <summary>
        /// Without a given value the color is white.
        /// </summary>
        public Color(string name)
            : this(name, DrawingColor.White)
        {
        }

        public Color(string name, DrawingColor value)
        {
            Name = name;
            Value = value;
        }

        public virtual string Name { get; set; }
        public virtual DrawingColor Value { get; set; }
    }

    /// <summary>
    /// A named group that owns soft-deletable values such as sizes or colors; its methods add
    /// values to the list but never take them out.
    /// </summary>
    public abstract class ValueGroup<TGroup, TValue> : LogicalDeletionEntity<TGroup>
        where TGroup : Entity<TGroup> where TValue : LogicalDeletionEntity<TValue>
    {
        private IList<TValue> values = new List<TValue>();

        protected ValueGroup()
        {
        }

        protected ValueGroup(string name)
        {
            Name = name;
        }

        public virtual string Name { get; set; }

        public virtual IList<TValue> GetValues()
        {
            // Returns a new array of the values not deleted, so changing it does not touch the
            // group.
            return values.Where(v => !v.IsDeleted).ToArray();
        }

        // Values left out are not removed (products and stock still refer to them) but marked as deleted.
        public virtual void SetValues(IEnumerable<TValue> newValues)
        {
            // Materialised once so the Contains checks and the loop below see the same sequence.
            var list = newValues.ToList();
            foreach (var old in values.Where(v => !list.Contains(v)))
                old.Delete();
            // Example: the group holds A, B and C with B deleted; SetValues(B, D) deletes A and C,
            // clears B's deletion date and adds D, so GetValues then gives B and D.
            foreach (var value in list)
            {
                value.DeletionDate = null;
                if (!values.Contains(value))
                    values.Add(value);
            }
        }
    }

    public class SizeGroup : ValueGroup<SizeGroup, Size>
    {
        public static readonly SizeGroup Null = new SizeGroup(string.Empty);

        public SizeGroup()
        {
        }

        public SizeGroup(string name)
            : base(name)
        {
        }
    }

    public class ColorGroup : ValueGroup<ColorGroup, Color>
    {
        public static readonly ColorGroup Null = new ColorGroup(string.Empty);

        public ColorGroup()
        {
        }

        public ColorGroup(string name)
            : base(name)
        {
        }
    }

    /// <summary>
    /// Size and color of a sold item, copied as ids and names; the parameterless constructor leaves
    /// the ids at 0 and the names null.
    /// </summary>
    public class ProductAttributes
    {
        public ProductAttributes()
        {
        }

        public ProductAttributes(int sizeId, string sizeName, int colorId, string colorName)
        {
            SizeId = sizeId;
            SizeName = sizeName;
            ColorId = colorId;
            ColorName = colorName;
        }

        public virtual int SizeId { get; protected set; }
        public virtual string SizeName { get; protected set; }
        public virtual int ColorId { get; protected set; }
        public virtual string ColorName { get; protected set; }
    }

    public class ProductBarcode
    {
        protected ProductBarcode()
        {
        }

        public ProductBarcode(string value)
        {
            Value = value;
        }

        public ProductBarcode(string value, Size size, Color color)
        {
            Value = value;
            Size = size;
            Color = color;
        }

        public virtual string Value { get; protected set; }
        public virtual Size Size { get; protected set; }
        public virtual Color Color { get; protected set; }

        /// <summary>
        /// A barcode is regular only when it is tied to neither a size nor a color; one with either
        /// set counts as a size-and-color barcode.
        /// </summary>
        public virtual bool IsRegular
        {
            get { return Size == null && Color == null; }
        }
    }

    public class StorageOptions
    {
        protected StorageOptions()
        {
        }

        /// <summary>
        /// Options for a warehouse as a whole, with no size and no color.
        /// </summary>
        public StorageOptions(Warehouse.Warehouse warehouse, string location, decimal minStock, decimal maxStock)
            : this(warehouse, location, minStock, maxStock, null, null)
        {
        }

        public StorageOptions(Warehouse.Warehouse warehouse, string location, decimal minStock, decimal maxStock, Size size, Color color)
        {
            Warehouse = warehouse;
            Location = location;
            MinStock = minStock;
            MaxStock = maxStock;
            Size = size;
            Color = color;
        }

        public virtual Warehouse.Warehouse Warehouse { get; protected set; }
        public virtual string Location { get; protected set; }
        public virtual decimal MinStock { get; protected set; }
        public virtual decimal MaxStock { get; protected set; }
        public virtual Size Size { get; protected set; }
        public virtual Color Color { get; protected set; }
    }

    public class RecipeItem
    {
        protected RecipeItem()
        {
        }

        public RecipeItem(Product product, decimal quantityInSaleUnit)
        {
            Product = product;
            QuantityInSaleUnit = quantityInSaleUnit;
        }

        public virtual Product Product { get; protected set; }
        public virtual decimal QuantityInSaleUnit { get; protected set; }

        /// <summary>
        /// Returns the same value as QuantityInSaleUnit.
        /// </summary>
        public virtual decimal QuantityInSaleUnits
        {
            get { return QuantityInSaleUnit; }
        }
    }

    /// <summary>
    /// Wraps the list it is given without copying it, so Add and Clear change that list and its
    /// owner sees the change.
    /// </summary>
    public class Recipe : IEnumerable<RecipeItem>
    {
        private readonly IList<RecipeItem> items;

        public Recipe(IList<RecipeItem> items)
        {
            this.items = items;
        }

        public void Add(Product product, decimal quantityInSaleUnit)
        {
            items.Add(new RecipeItem(product, quantityInSaleUnit));
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<RecipeItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ShelfPriceInfo
    {
        protected ShelfPriceInfo()
        {
        }

        public ShelfPriceInfo(string referenceUnits, decimal referenceQuantity, decimal? actualQuantity)
        {
            ReferenceUnits = referenceUnits;
            ReferenceQuantity = referenceQuantity;
            ActualQuantity = actualQuantity;
        }

        public virtual string ReferenceUnits { get; protected set; }
        public virtual decimal ReferenceQuantity { get; protected set; }
        public virtual decimal? ActualQuantity { get; protected set; }
    }

    public class Product : LogicalDeletionEntity<Product>, IStylable, CALVILIO.Common.IWithIdentity
    {
        private IList<Category> categories = new List<Category>();
        private IList<ProductBarcode> barcodes = new List<ProductBarcode>();
        private IList<Supplier> regularSuppliers = new List<Supplier>();
        private IList<StorageOptions> storageOptions = new List<StorageOptions>();
        private IList<RecipeItem> recipeItems = new List<RecipeItem>();

        /// <summary>
        /// Defaults: an empty style, saleable, PurchaseToSaleUnitFactor 1 and purchased origin;
        /// CostPrice stays 0 until UpdateCostPrice.
        /// </summary>
        public Product()
        {
            Style = new Style();
            Saleable = true;
            PurchaseToSaleUnitFactor = 1;
            Origin = ProductOrigin.Purchased;
        }

        /// <summary>
        /// As with product groups, the name is copied into Style.Text only here.
        /// </summary>
        public Product(string name)
            : this()
        {
            Name = name;
            Style.Text = name;
        }

        public virtual string Name { get; set; }
        public virtual Style Style { get; set; }
        public virtual Family Family { get; set; }
        public virtual Vat Vat { get; set; }
        public virtual Vat PurchaseVat { get; set; }
        public virtual string PriceLookUpCode { get; set; }
        public virtual ProductPrintMode PrintMode { get; set; }
        public virtual ProductOrigin Origin { get; set; }
        public virtual bool Saleable { get; set; }
        public virtual bool UseAsDirectSale { get; set; }
        public virtual bool IsSoldByWeight { get; set; }
        public virtual bool IsSoldBySizeAndColor { get; set; }
        public virtual SizeGroup SizeGroup { get; set; }
        public virtual ColorGroup ColorGroup { get; set; }
        public virtual bool HasStockControl { get; set; }
        public virtual bool HasTraceability { get; set; }
        public virtual TraceabilityMode TraceabilityMode { get; set; }
        public virtual bool HasLotControlOnSale { get; set; }
        public virtual decimal PurchaseToSaleUnitFactor { get; set; }
        /// <summary>
        /// Set only through UpdateCostPrice.
        /// </summary>
        public virtual decimal CostPrice { get; protected set; }
        public virtual ShelfPriceInfo ShelfInfo { get; set; }

        public virtual bool HasLotControl
        {
            // False whenever traceability is off, whatever mode is stored; HasSerialNumberControl
            // follows the same rule for the serial-number mode.
            get { return HasTraceability && TraceabilityMode == TraceabilityMode.ByLot; }
        }

        public virtual bool HasSerialNumberControl
        {
            get { return HasTraceability && TraceabilityMode == TraceabilityMode.BySerialNumber; }
        }

        public virtual Recipe Recipe
        {
            // A new wrapper on each call over the product's own item list, so Add or Clear on it
            // changes this product's recipe.
            get { return new Recipe(recipeItems); }
        }

        public virtual string MainBarcode
        {
            // The value of the first barcode in list order, whatever its size or color, or an
            // empty string when there is none.
            get { return barcodes.Select(b => b.Value).FirstOrDefault() ?? string.Empty; }
        }

        public virtual string BarcodeSummary
        {
            // Barcode values joined with a comma and a space, e.g. 111, 222 for two barcodes; an
            // empty string when there are none.
            get { return string.Join(", ", barcodes.Select(b => b.Value)); }
        }

        public virtual string CategorySummary
        {
            get { return string.Join(", ", categories.Select(c => c.Name)); }
        }

        public virtual IEnumerable<Category> GetCategories()
        {
            return categories;
        }

        public virtual void AddCategory(Category category)
        {
            if (!categories.Contains(category))
                categories.Add(category);
        }

        public virtual void RemoveCategory(Category category)
        {
            categories.Remove(category);
        }

        public virtual void SetCategories(IEnumerable<Category> newCategories)
        {
            // Goes through AddCategory, so a category passed twice is kept once.
            categories.Clear();
            foreach (var category in newCategories)
                AddCategory(category);
        }

        public virtual IEnumerable<ProductBarcode> GetAllBarcodes()
        {
            return barcodes;
        }

        public virtual IEnumerable<ProductBarcode> GetRegularBarcodes()
        {
            return barcodes.Where(b => b.IsRegular);
        }

        public virtual IEnumerable<ProductBarcode> GetSizingAndColorBarcodes()
        {
            return barcodes.Where(b => !b.IsRegular);
        }

        public virtual bool HasBarcode(string barcode)
        {
            // Exact, case-sensitive match on the value, over all barcodes including size-and-color
            // ones.
            return barcodes.Any(b => b.Value == barcode);
        }

        public virtual void SetBarcodes(ProductBarcode[] newBarcodes)
        {
            // Replaces the list with the array in its order; duplicates are kept and the first
            // entry becomes MainBarcode.
            barcodes.Clear();
            foreach (var barcode in newBarcodes)
                barcodes.Add(barcode);
        }

        public virtual IEnumerable<Supplier> GetRegularSuppliers()
        {
            return regularSuppliers;
        }

        /// <summary>Adds the supplier to the product's regular ones; one already there is not added twice.</summary>
        public virtual void AddRegularSupplier(Supplier supplier)
        {
            if (!regularSuppliers.Contains(supplier))
                regularSuppliers.Add(supplier);
        }

        public virtual void SetRegularSuppliers(Supplier[] suppliers)
        {
            // Replaces the list as given, without the duplicate check that AddRegularSupplier
            // makes.
            regularSuppliers.Clear();
            foreach (var supplier in suppliers)
                regularSuppliers.Add(supplier);
        }

        /// <summary>The product's options in a warehouse, not by size and color; empty options when none were set.</summary>
        public virtual StorageOptions GetStorageOptions(Warehouse.Warehouse warehouse)
        {
            // Size and color count as absent when null or with Id 0; the warehouse is compared
            // with the static Equals, so two nulls match. The fallback is a new object and is not
            // stored in the product's list.
            return storageOptions.FirstOrDefault(o => Equals(o.Warehouse, warehouse) && (o.Size == null || o.Size.Id == 0) && (o.Color == null || o.Color.Id == 0))
                ?? new StorageOptions(warehouse, string.Empty, 0m, 0m);
        }

        public virtual StorageOptions GetStorageOptions(Warehouse.Warehouse warehouse, Size size, Color color)
        {
            // Needs warehouse, size and color all to match by Equals (null matches null) and
            // returns null when no entry matches, unlike the overload above.
            return storageOptions.FirstOrDefault(o => Equals(o.Warehouse, warehouse) && Equals(o.Size, size) && Equals(o.Color, color));
        }

        public virtual void SetStorageOptions(IEnumerable<StorageOptions> options)
        {
            // Replaces all options, those by size and color included.
            storageOptions.Clear();
            foreach (var option in options)
                storageOptions.Add(option);
        }

        public virtual void UpdateCostPrice(decimal costPrice, ICostPriceCalculator calculator)
        {
            // The given cost is stored first so the calculator is handed the product already
            // holding it; the calculator's result then replaces it and is what stays.
            CostPrice = costPrice;
            CostPrice = calculator.GetUpdatedCostPrice(this);
        }
    }

    /// <summary>
    /// A flat snapshot of a product priced in one price list; Price may be null, and only Name can
    /// change after construction.
    /// </summary>
    public class PricedProduct : IStylable, CALVILIO.Common.IWithIdentity
    {
        public PricedProduct(int id, string name, string familyName, string barcode, Style style, Vat vat, decimal? price,
            int priceListId, bool saleable, bool isSoldByWeight, bool hasSerialNumberControl, bool isSoldBySizeAndColor,
            bool hasLotControlOnSale, ProductAttributes attributes, ProductPrintMode printMode)
        {
            Id = id;
            Name = name;
            FamilyName = familyName;
            Style = style;
            Vat = vat;
            PriceListId = priceListId;
            Price = price;
            PrintMode = printMode;
            Barcode = barcode;
            IsSoldByWeight = isSoldByWeight;
            Saleable = saleable;
            IsSoldBySizeAndColor = isSoldBySizeAndColor;
            HasLotControlOnSale = hasLotControlOnSale;
            Attributes = attributes;
            HasSerialNumberControl = hasSerialNumberControl;
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public string FamilyName { get; private set; }
        public Style Style { get; private set; }
        public Vat Vat { get; private set; }
        public int PriceListId { get; private set; }
        public decimal? Price { get; private set; }
        public ProductPrintMode PrintMode { get; private set; }
        public string Barcode { get; private set; }
        public bool IsSoldByWeight { get; private set; }
        public bool Saleable { get; private set; }
        public bool IsSoldBySizeAndColor { get; private set; }
        public bool HasLotControlOnSale { get; private set; }
        public bool HasSerialNumberControl { get; private set; }
        public ProductAttributes Attributes { get; private set; }
    }

    /// <summary>A subfamily shown among its family's products, so that the POS can open it.</summary>
    public class SubFamilyAsPricedProduct : PricedProduct
    {
        /// <summary>
        /// Id, name and style come from the subfamily, whose name also serves as family name; it
        /// has no barcode, VAT, price or attributes, counts as saleable and has every other flag
        /// false.
        /// </summary>
        public SubFamilyAsPricedProduct(Family subFamily, int priceListId)
            : base(subFamily.Id, subFamily.Name, subFamily.Name, string.Empty, subFamily.Style, null, null, priceListId,
                   true, false, false, false, false, null, default(ProductPrintMode))
        {
        }
    }
}
