/*
 * Extends the default data load with one sample catalogue. SetStore picks a static SampleData
 * property of Sample by name. When one is picked, LoadAdditionalData saves each family and its
 * products and puts their prices into the default price list of Pos 1. SetStore must run before
 * the load, or only default data is loaded.
 */
using System;
using System.Drawing;
using System.Reflection;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.ServerCfgApplication.Services;
using log4net;

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    /// <summary>
    /// Default data plus one of the Sample catalogues, chosen by its property name (any case).
    /// </summary>
    public class RetailDataLoader : DefaultDataLoader
    {
        private readonly IImageIdProvider imageIdProvider;
        private PropertyInfo store;

        public RetailDataLoader(ILog logger, IDefaultVatProvider vatProvider, IImageIdProvider imageIdProvider)
            : base(logger, vatProvider)
        {
            this.imageIdProvider = imageIdProvider;
        }

        /// <summary>
        /// A null name is looked up as empty. An unknown name or a property of another type throws
        /// ArgumentException and leaves any earlier choice in place.
        /// </summary>
        public void SetStore(string storeName)
        {
            var property = typeof(Sample).GetProperty(storeName ?? string.Empty,
                BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (property == null || property.PropertyType != typeof(SampleData))
            {
                throw new ArgumentException(string.Format("Unknown store '{0}'", storeName), "storeName");
            }
            store = property;
        }

        protected override void LoadAdditionalData()
        {
            // With no store chosen only the default data is loaded.
            if (store == null)
            {
                return;
            }
            Logger.InfoFormat("Cargando datos de ejemplo '{0}'...", store.Name);
            // Read here so the texts come out in the language being loaded.
            var data = (SampleData) store.GetValue(null, null);
            // Prices go to the default price list of the terminal with Id 1.
            var priceList = Session.Get<Pos>(1).DefaultPriceList;
            foreach (var familyData in data.Families)
            {
                var family = new Family(familyData.Name);
                ApplyStyle(family.Style, familyData.Color, familyData.Image);
                Session.Save(family);
                foreach (var productData in familyData.Products)
                {
                    // Sale VAT comes from the family, while purchase VAT comes from each product.
                    var product = new Product(productData.Name)
                    {
                        Family = family,
                        Vat = familyData.FamilyVat,
                        PurchaseVat = productData.PurchaseVat
                    };
                    ApplyStyle(product.Style, productData.Color, productData.Image);
                    Session.Save(product);
                    // Products without a price get no price-list entry.
                    if (productData.Price.HasValue)
                    {
                        // Runs after Session.Save, so the product's Id is available.
                        priceList.SetPrice(product.Id, 0, productData.Price);
                    }
                }
            }
        }

        /// <summary>
        /// An image takes precedence over a colour. With no image and an empty colour the style is
        /// left unchanged.
        /// </summary>
        private void ApplyStyle(Style style, System.Drawing.Color color, string image)
        {
            if (!string.IsNullOrEmpty(image))
            {
                style.ImageId = imageIdProvider.ForProduct(image);
            }
            else if (!color.IsEmpty)
            {
                style.BackColor = color;
            }
        }
    }
}
