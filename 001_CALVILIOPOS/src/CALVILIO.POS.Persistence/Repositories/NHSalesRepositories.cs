/*
 * Sales order drafts keyed by ticket, and the catalogue service the tills use to list product
 * groups and priced, saleable products. The service reads the unit of work's current session for
 * each call. Most of its product lookups load every non-deleted saleable product through Saleable,
 * filter in memory and turn each hit into a PricedProduct through Price. GetProductById is the
 * exception and loads one product by id with no saleable or deletion check. Price looks up the
 * price list per product and leaves the price null when the list does not hold it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.Stack.Persistence;
using CALVILIO.Stack.Repositories;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Repositories
{
    public class NHSalesOrderDraftRepository : NHRepository<SalesOrderDraft>, ISalesOrderDraftRepository
    {
        public SalesOrderDraft FindByTicketId(int ticketId)
        {
            // Returns the first draft for the ticket, or null.
            return Session.Query<SalesOrderDraft>().FirstOrDefault(x => x.Ticket.Id == ticketId);
        }

        public void DeleteByTicket(Ticket ticket)
        {
            // Matches on the ticket's id, so the ticket object passed in need not be attached to
            // the session.
            Session.DeleteWhere<SalesOrderDraft>(x => x.Ticket.Id == ticket.Id);
        }

        public void DeleteBefore(DateTime businessDay)
        {
            // The cut follows the ticket's business day, since drafts are reached through their
            // ticket.
            Session.DeleteWhere<SalesOrderDraft>(x => x.Ticket.BusinessDay < businessDay);
        }
    }
}

namespace CALVILIO.POS.Persistence.Services.Impl
{
    /// <summary>
    /// Product groups (families and categories) shown in the tills of a point-of-sale group, and the
    /// saleable products priced with a price list (a product the list does not hold has no price).
    /// </summary>
    public class CatalogueService : ICatalogueService
    {
        private static NHibernate.ISession Session
        {
            // Every call reads the current unit of work's session, so the service holds no session
            // of its own.
            get { return UnitOfWork.CurrentSession; }
        }

        public IEnumerable<IProductGroup> GetAllProductGroups()
        {
            // Both lists are loaded before they are joined, with families first and then
            // categories, and deleted groups are left out.
            return Session.Query<Family>().Where(x => x.DeletionDate == null).ToList().Cast<IProductGroup>()
                .Concat(Session.Query<Category>().Where(x => x.DeletionDate == null).ToList()).ToList();
        }

        public IProductGroup GetProductGroup(int id, ProductGroupType type)
        {
            switch (type)
            {
                case ProductGroupType.Family:
                    // Get returns even a deleted family or category, and null when the id is
                    // missing.
                    return Session.Get<Family>(id);
                case ProductGroupType.Category:
                    return Session.Get<Category>(id);
                default:
                    return null;
            }
        }

        public IEnumerable<IProductGroup> GetProductGroupsByGroup(int posGroupId)
        {
            // Filters the full group list in memory by ShowInPos and by membership of the till
            // group.
            return GetAllProductGroups().Where(x => x.ShowInPos && x.ContainsPosGroup(posGroupId)).ToList();
        }

        public IEnumerable<IProductGroup> GetProductGroupsByPos(int posId)
        {
            var pos = Session.Get<Pos>(posId);
            if (pos == null || pos.Group == null)
                return GetAllProductGroups().Where(x => x.ShowInPos).ToList();
            return GetProductGroupsByGroup(pos.Group.Id);
        }

        public PricedProduct GetProductById(int productId, int priceListId)
        {
            var product = Session.Get<Product>(productId);
            // No saleable or deletion check is made here, unlike the lookups below.
            return product == null ? null : Price(product, priceListId, new ProductAttributes());
        }

        public PricedProduct GetProductByPriceLookUpCode(string priceLookUpCode, int priceListId)
        {
            // Loads all saleable products, then picks the first one with the PLU in memory.
            var product = Saleable().FirstOrDefault(x => x.PriceLookUpCode == priceLookUpCode);
            return product == null ? null : Price(product, priceListId, new ProductAttributes());
        }

        /// <summary>A sizing-and-colour barcode gives the product with that size and colour.</summary>
        public PricedProduct GetSaleableProductByBarcode(string barcode, int priceListId)
        {
            // Null or empty barcodes return null before any product is loaded.
            if (string.IsNullOrEmpty(barcode))
                return null;
            var product = Saleable().FirstOrDefault(x => x.GetAllBarcodes().Any(b => b.Value == barcode));
            if (product == null)
                return null;
            // The matching barcode is looked up again to read its size and colour.
            var code = product.GetAllBarcodes().First(b => b.Value == barcode);
            // A regular barcode carries no attributes; otherwise a barcode with a size but no
            // colour gives colour id 0 and a null colour name.
            var attributes = code.IsRegular
                ? new ProductAttributes()
                : new ProductAttributes(code.Size == null ? 0 : code.Size.Id, code.Size == null ? null : code.Size.Name,
                    code.Color == null ? 0 : code.Color.Id, code.Color == null ? null : code.Color.Name);
            return Price(product, priceListId, attributes);
        }

        public IEnumerable<PricedProduct> GetSaleableProductsByProductGroup(ProductGroupType type, int productGroupId, int priceListId)
        {
            IEnumerable<Product> products;
            switch (type)
            {
                case ProductGroupType.Family:
                    products = Saleable().Where(x => x.Family != null && x.Family.Id == productGroupId);
                    break;
                case ProductGroupType.Category:
                    products = Saleable().Where(x => x.GetCategories().Any(c => c.Id == productGroupId));
                    break;
                default:
                    // Any other group type treats the id as a product id and yields at most that
                    // one product.
                    products = Saleable().Where(x => x.Id == productGroupId);
                    break;
            }
            return products.Select(x => Price(x, priceListId, new ProductAttributes())).ToList();
        }

        /// <summary>Products whose name holds the text (any case), or with the text as PLU or barcode.</summary>
        public IEnumerable<PricedProduct> GetSaleableProductsByText(string text, int priceListId)
        {
            // Trimming means " 123 " matches PLU "123"; an empty text matches every saleable
            // product, because IndexOf of an empty string returns 0.
            text = (text ?? string.Empty).Trim();
            return Saleable()
                .Where(x => (x.Name ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
                            || x.PriceLookUpCode == text || x.HasBarcode(text))
                .OrderBy(x => x.Name)
                .Select(x => Price(x, priceListId, new ProductAttributes())).ToList();
        }

        private static IList<Product> Saleable()
        {
            // Materialises all non-deleted saleable products on each call; the callers then filter
            // in memory.
            return Session.Query<Product>().Where(x => x.DeletionDate == null && x.Saleable).ToList();
        }

        private static PricedProduct Price(Product product, int priceListId, ProductAttributes attributes)
        {
            var priceList = Session.Get<PriceList>(priceListId);
            // A missing price list, or a product the list does not hold, gives a null price while
            // the product is still returned.
            decimal? price = priceList != null && priceList.HasProduct(product.Id) ? priceList.GetPrice(product.Id) : (decimal?)null;
            return new PricedProduct(product.Id, product.Name, product.Family == null ? string.Empty : product.Family.Name,
                product.MainBarcode, product.Style, product.Vat, price, priceListId, product.Saleable, product.IsSoldByWeight,
                product.HasSerialNumberControl, product.IsSoldBySizeAndColor, product.HasLotControlOnSale, attributes, product.PrintMode);
        }
    }
}
