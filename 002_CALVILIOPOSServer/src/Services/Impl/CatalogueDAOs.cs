using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Persistence.Services.Impl;
using CALVILIO.Stack.Persistence;
using NHibernate.Linq;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>
    /// The catalogue's lookups for the back office and the warehouse screens, over the products that
    /// are not deleted, read in the current unit of work and returned as detached DTOs.
    /// </summary>
    public class ProductLoader : IProductLoader
    {
        private const int RECENT_SALES = 20;

        private static IQueryable<Product> Products
        {
            get { return UnitOfWork.CurrentSession.Query<Product>().Where(x => x.DeletionDate == null); }
        }

        private static PriceList[] PriceLists()
        {
            return UnitOfWork.CurrentSession.Query<PriceList>().Where(x => x.DeletionDate == null).OrderBy(x => x.Id).ToArray();
        }

        /// <summary>Every product with its family, categories and its price in each price list (null where the list lacks it).</summary>
        public ProductInListDTO[] FindAll()
        {
            var priceLists = PriceLists();
            return Products.OrderBy(x => x.Name).ToList().Select(p => new ProductInListDTO
                {
                    Id = p.Id, Name = p.Name, Family = p.Family == null ? null : p.Family.Name, CategorySummary = p.CategorySummary,
                    Prices = priceLists.Select(l => new ProductPriceDTO
                        {
                            PriceListId = l.Id, PriceListName = l.Name, PriceListTicketType = l.TicketType,
                            Price = l.HasProduct(p.Id) ? l.Prices[p.Id].Price : (decimal?)null
                        }).ToArray()
                }).ToArray();
        }

        /// <summary>The products whose stock is counted.</summary>
        public ProductForInventoryDTO[] FindForInventory()
        {
            return Products.Where(x => x.HasStockControl).Select(x => x.Id).ToList().Select(x => new ProductForInventoryDTO()).ToArray();
        }

        /// <summary>The products bought from suppliers (not those made from a recipe or for fantasy).</summary>
        public ProductForPurchaseDTO[] FindForPurchase()
        {
            return Products.Where(x => x.Origin != ProductOrigin.Recipe && x.Origin != ProductOrigin.Fantasy).Select(x => x.Id).ToList()
                .Select(x => new ProductForPurchaseDTO()).ToArray();
        }

        /// <summary>The products that may go into a recipe: any product that is not itself made from one.</summary>
        public IngredientForRecipeDTO[] GetAllIngredients()
        {
            return Products.Where(x => x.Origin != ProductOrigin.Recipe).Select(x => x.Id).ToList().Select(x => new IngredientForRecipeDTO()).ToArray();
        }

        public NamedEntity FindByName(string name)
        {
            return Named(Products.Where(x => x.Name == name));
        }

        public NamedEntity FindByPriceLookUpCode(string code)
        {
            return Named(Products.Where(x => x.PriceLookUpCode == code));
        }

        public NamedEntity FindByBarcode(string barcode)
        {
            return UnitOfWork.CurrentSession.CreateQuery("select p.id, p.Name from Product p join p.barcodes b where p.DeletionDate is null and b.Value = :barcode")
                .SetString("barcode", barcode).SetMaxResults(1).List<object[]>()
                .Select(x => new NamedEntity((int)x[0], (string)x[1])).FirstOrDefault();
        }

        /// <summary>The products most recently sold to the customer, latest first, each once.</summary>
        public RecentSaleDTO[] FindRecentSalesByCustomer(int customerId)
        {
            return UnitOfWork.CurrentSession.CreateQuery("select l.Product.ProductId from Ticket t join t.lines l where t.Customer.Id = :customer order by t.CreationDate desc, l.id desc")
                .SetInt32("customer", customerId).List<int>()
                .Distinct().Take(RECENT_SALES).Select(x => new RecentSaleDTO()).ToArray();
        }

        /// <summary>The products that the price list sells, each with its current price as the starting new price.</summary>
        public ProductMarginForEditionDTO[] GetProductMarginsByPriceList(int priceListId)
        {
            var priceList = UnitOfWork.CurrentSession.Get<PriceList>(priceListId);
            if (priceList == null)
                return new ProductMarginForEditionDTO[0];
            return Products.Select(x => x.Id).ToList().Where(priceList.HasProduct)
                .Select(id => new ProductMarginForEditionDTO { Id = id, NewPrice = priceList.Prices[id].Price }).ToArray();
        }

        /// <summary>
        /// The prices of the price list. Prices keep no change date, so every price of the list counts
        /// as updated since any moment.
        /// </summary>
        public UpdatedProductPriceDTO[] FindUpdatedProductPricesFrom(DateTime from, int priceListId)
        {
            var priceList = UnitOfWork.CurrentSession.Get<PriceList>(priceListId);
            return priceList == null ? new UpdatedProductPriceDTO[0] : priceList.Prices.Keys.Select(x => new UpdatedProductPriceDTO()).ToArray();
        }

        public NamedEntity[] FindByColorGroup(ColorGroup colorGroup)
        {
            return Products.Where(x => x.ColorGroup == colorGroup).OrderBy(x => x.Name).Select(x => new { x.Id, x.Name }).ToList()
                .Select(x => new NamedEntity(x.Id, x.Name)).ToArray();
        }

        public NamedEntity[] FindBySizeGroup(SizeGroup sizeGroup)
        {
            return Products.Where(x => x.SizeGroup == sizeGroup).OrderBy(x => x.Name).Select(x => new { x.Id, x.Name }).ToList()
                .Select(x => new NamedEntity(x.Id, x.Name)).ToArray();
        }

        /// <summary>One row for each barcode of the list that a product carries, with that product.</summary>
        public ProductWithBarcodeDTO[] FindByBarcodes(string[] barcodes)
        {
            if (barcodes.Length == 0)
                return new ProductWithBarcodeDTO[0];
            return UnitOfWork.CurrentSession.CreateQuery("select p.id, p.Name, b.Value from Product p join p.barcodes b where p.DeletionDate is null and b.Value in (:barcodes)")
                .SetParameterList("barcodes", barcodes).List<object[]>()
                .Select(x => new ProductWithBarcodeDTO { Id = (int)x[0], Name = (string)x[1], Barcode = (string)x[2] }).ToArray();
        }

        private static NamedEntity Named(IQueryable<Product> query)
        {
            return query.Select(x => new { x.Id, x.Name }).Take(1).ToList().Select(x => new NamedEntity(x.Id, x.Name)).FirstOrDefault();
        }
    }

    /// <summary>
    /// The cost price of a product: a product made of a recipe costs what its ingredients cost (each
    /// ingredient's own cost price times the quantity used); any other product costs its stored cost price.
    /// </summary>
    public class CostPriceCalculator : ICostPriceCalculator
    {
        public decimal GetUpdatedCostPrice(Product product)
        {
            return GetUpdatedCostPrice(product, new HashSet<int>());
        }

        public decimal GetPrecomputedCostPrice(int productId)
        {
            var product = UnitOfWork.CurrentSession.Get<Product>(productId);
            return product == null ? 0m : GetUpdatedCostPrice(product);
        }

        // The ids on the path guard against a recipe that contains itself.
        private static decimal GetUpdatedCostPrice(Product product, HashSet<int> path)
        {
            var items = product.Recipe.ToList();
            if (items.Count == 0 || !path.Add(product.Id))
                return product.CostPrice;
            var cost = items.Sum(x => x.QuantityInSaleUnit * GetUpdatedCostPrice(x.Product, path));
            path.Remove(product.Id);
            return cost;
        }
    }

    /// <summary>
    /// The display priorities of the catalogue's buttons. Families and direct-sale products are ordered
    /// per POS group, the products within a family or a category per family or category; setting the
    /// items of a scope replaces what it had.
    /// </summary>
    public class DisplayOrderDAO : IDisplayOrderDAO
    {
        private const string POS_GROUP = "PosGroup", FAMILY = "Family", CATEGORY = "Category";

        public void SetFamilyPriority(int posGroupId, Family family, int priority)
        {
            SetPriority(POS_GROUP, posGroupId, "Family", family.Id, priority);
        }

        public void SetProductForDirectSalePriority(int posGroupId, Product product, int priority)
        {
            SetPriority(POS_GROUP, posGroupId, "ProductForDirectSale", product.Id, priority);
        }

        public void SetProductPriority(Family family, Product product, int priority)
        {
            SetPriority(FAMILY, family.Id, "Product", product.Id, priority);
        }

        public IEnumerable<DisplayOrderDTO> GetProductGroupsItems(int posGroupId)
        {
            return Get(POS_GROUP, posGroupId);
        }

        public void SetProductGroupsItems(int posGroupId, IEnumerable<DisplayOrderDTO> productGroups)
        {
            Set(POS_GROUP, posGroupId, productGroups);
        }

        public IEnumerable<DisplayOrderDTO> GetFamilyItems(int familyId)
        {
            return Get(FAMILY, familyId);
        }

        public void SetFamilyItems(int familyId, IEnumerable<DisplayOrderDTO> products)
        {
            Set(FAMILY, familyId, products);
        }

        public IEnumerable<DisplayOrderDTO> GetCategoryItems(int categoryId)
        {
            return Get(CATEGORY, categoryId);
        }

        public void SetCategoryItems(int categoryId, IEnumerable<DisplayOrderDTO> products)
        {
            Set(CATEGORY, categoryId, products);
        }

        private static IQueryable<DisplayOrderItem> Items(string scope, int scopeId)
        {
            return UnitOfWork.CurrentSession.Query<DisplayOrderItem>().Where(x => x.Scope == scope && x.ScopeId == scopeId);
        }

        private static IEnumerable<DisplayOrderDTO> Get(string scope, int scopeId)
        {
            return Items(scope, scopeId).OrderBy(x => x.Priority).ToList()
                .Select(x => new DisplayOrderDTO { EntityTypeName = x.EntityTypeName, EntityId = x.EntityId, Priority = x.Priority }).ToList();
        }

        private static void Set(string scope, int scopeId, IEnumerable<DisplayOrderDTO> items)
        {
            var session = UnitOfWork.CurrentSession;
            foreach (var old in Items(scope, scopeId).ToList())
                session.Delete(old);
            session.Flush();
            foreach (var item in items)
                session.Save(new DisplayOrderItem { Scope = scope, ScopeId = scopeId, EntityTypeName = item.EntityTypeName, EntityId = item.EntityId, Priority = item.Priority });
        }

        private static void SetPriority(string scope, int scopeId, string typeName, int entityId, int priority)
        {
            var row = Items(scope, scopeId).FirstOrDefault(x => x.EntityTypeName == typeName && x.EntityId == entityId)
                      ?? new DisplayOrderItem { Scope = scope, ScopeId = scopeId, EntityTypeName = typeName, EntityId = entityId };
            row.Priority = priority;
            UnitOfWork.CurrentSession.SaveOrUpdate(row);
        }
    }
}

namespace CALVILIO.POS.Persistence.Services.Impl
{
    /// <summary>The style images, stored by Guid in the Image table; adding one gives it a new Guid.</summary>
    public class NHImageDAO : CALVILIO.POS.Server.Services.IImageDAO
    {
        public void Add(ImageDTO image)
        {
            image.Id = Guid.NewGuid();
            UnitOfWork.CurrentSession.Save(new StoredImage { Id = image.Id, Content = image.Content });
        }

        public void Remove(Guid imageId)
        {
            var stored = UnitOfWork.CurrentSession.Get<StoredImage>(imageId);
            if (stored != null)
                UnitOfWork.CurrentSession.Delete(stored);
        }

        public ImageDTO FindById(Guid imageId)
        {
            if (imageId == Guid.Empty)
                return null;
            var stored = UnitOfWork.CurrentSession.Get<StoredImage>(imageId);
            return stored == null ? null : new ImageDTO { Id = stored.Id, Content = stored.Content };
        }

        public ImageDTO[] FindAll()
        {
            return UnitOfWork.CurrentSession.Query<StoredImage>().ToList().Select(x => new ImageDTO { Id = x.Id, Content = x.Content }).ToArray();
        }
    }
}
