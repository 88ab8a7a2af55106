/*
 * Repositories for the catalogue and its settings, each a thin NHibernate layer over the shared
 * base repositories. Classes built on NHLogicalDeletionRepository answer lookups with FindActive,
 * which skips rows with a DeletionDate. Classes built on NHRepository have no such filter. The
 * second FindByPriceLookUpCode calls the first and then adds a price from a price list, so a
 * product it cannot find never gets a price list lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.Stack.Repositories;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Repositories
{
    /// <summary>
    /// Categories, colour groups and size groups are marked on delete and hidden from FindAll,
    /// while major groups, display profiles, labels and scale counters below use the plain
    /// repository and have no deletion filter.
    /// </summary>
    public class NHCategoryRepository : NHLogicalDeletionRepository<Category>, ICategoryRepository { }
    public class NHColorGroupRepository : NHLogicalDeletionRepository<ColorGroup>, IColorGroupRepository { }
    public class NHSizeGroupRepository : NHLogicalDeletionRepository<SizeGroup>, ISizeGroupRepository { }
    public class NHMajorGroupRepository : NHRepository<MajorGroup>, IMajorGroupRepository { }
    public class NHActionDisplayProfileRepository : NHRepository<ActionDisplayProfile>, IActionDisplayProfileRepository { }
    public class NHEplLabelRepository : NHRepository<EplLabel>, IEplLabelRepository { }
    public class NHScaleCounterRepository : NHRepository<ScaleCounter>, IScaleCounterRepository { }

    public class NHVatRepository : NHRepository<Vat>, IVatRepository { }

    public class NHFamilyRepository : NHLogicalDeletionRepository<Family>, IFamilyRepository
    {
        public IList<Family> FindChildren(int parentId)
        {
            // Compares the parent's id, so a family with no parent never matches here; FindParents
            // covers those.
            return FindActive(x => x.ParentFamily.Id == parentId);
        }

        public IList<Family> FindParents()
        {
            return FindActive(x => x.ParentFamily == null);
        }
    }

    public class NHProductRepository : NHLogicalDeletionRepository<Product>, IProductRepository
    {
        public Product Load(int id)
        {
            return Session.Load<Product>(id);
        }

        public IList<Product> LoadByIds(IEnumerable<int> ids)
        {
            // Repeated ids are dropped first, so input 3, 3, 5 queries for 3 and 5 only; the
            // result is in no particular order.
            var list = ids.Distinct().ToArray();
            return Session.Query<Product>().Where(x => list.Contains(x.Id)).ToList();
        }

        public IList<Product> FindByCategory(Category category)
        {
            // HQL is used to join the product's categories collection; deleted products are left
            // out by the DeletionDate test, matching FindActive.
            return Session.CreateQuery("select p from Product p join p.categories c where c = :category and p.DeletionDate is null")
                .SetEntity("category", category)
                .List<Product>();
        }

        public IList<Product> FindByFamily(Family family)
        {
            // The family is compared as an entity, so it matches by identity rather than by name.
            return FindActive(x => x.Family == family);
        }

        public Product FindByPriceLookUpCode(string code)
        {
            // Several active products with the same PLU give only the first one returned.
            return FindActive(x => x.PriceLookUpCode == code).FirstOrDefault();
        }

        /// <summary>The product with the PLU, priced with the price list (no price when the list lacks it).</summary>
        public PricedProduct FindByPriceLookUpCode(string code, int priceListId)
        {
            var product = FindByPriceLookUpCode(code);
            if (product == null)
                return null;
            var priceList = Session.Get<PriceList>(priceListId);
            // Example: if price list 2 holds product 10 at 3.50, the price is 3.50; a product the
            // list does not hold, or an id with no price list, gives a null price, but the product
            // is still returned.
            decimal? price = priceList != null && priceList.HasProduct(product.Id) ? priceList.GetPrice(product.Id) : (decimal?)null;
            return new PricedProduct(product.Id, product.Name, product.Family == null ? string.Empty : product.Family.Name,
                product.MainBarcode, product.Style, product.Vat, price, priceListId, product.Saleable, product.IsSoldByWeight,
                product.HasSerialNumberControl, product.IsSoldBySizeAndColor, product.HasLotControlOnSale, new ProductAttributes(), product.PrintMode);
        }

        public IList<Product> FindDirectSaleEnabled()
        {
            return FindActive(x => x.UseAsDirectSale);
        }

        public IList<Product> FindForInventory()
        {
            return FindActive(x => x.HasStockControl);
        }

        public IList<Product> FindForLots()
        {
            return FindActive(x => x.HasTraceability && x.TraceabilityMode == TraceabilityMode.ByLot);
        }

        public IList<Product> FindForSerialNumbers()
        {
            return FindActive(x => x.HasTraceability && x.TraceabilityMode == TraceabilityMode.BySerialNumber);
        }

        // What is bought from suppliers: goods, raw materials and supplies (not recipes nor made-up items).
        public IList<Product> FindForPurchase()
        {
            return FindActive(x => x.Origin == ProductOrigin.Purchased || x.Origin == ProductOrigin.PrimaMaterial || x.Origin == ProductOrigin.Supplies);
        }
    }

    public class NHPriceListRepository : NHLogicalDeletionRepository<PriceList>, IPriceListRepository { }

    public class NHOfferRepository : NHLogicalDeletionRepository<Offer>, IOfferRepository
    {
        // Offers in force on the date that are applied in the given mode.
        public IList<Offer> FindApplicableOn(DateTime date, Common.Offers.OfferApplicationMode mode)
        {
            // The time of day is dropped, and both FromDate and ToDate are inclusive, so an offer
            // ending on that day still applies at any hour of it.
            var day = date.Date;
            return FindActive(x => x.FromDate <= day && x.ToDate >= day && x.ApplicationMode == mode).ToList();
        }
    }

    public class NHPrintTemplateRepository : NHRepository<PrintTemplate>, IPrintTemplateRepository
    {
        /// <summary>
        /// Queries the requested subtype alone, so FindAll of one template kind leaves out the
        /// other kinds.
        /// </summary>
        public IList<T> FindAll<T>() where T : PrintTemplate
        {
            return Session.Query<T>().ToList();
        }

        public T FindById<T>(int id) where T : PrintTemplate
        {
            // Loads through the base type and casts with as, so an id that belongs to another
            // template subtype gives null, the same as a missing id.
            return Session.Get<PrintTemplate>(id) as T;
        }
    }
}
