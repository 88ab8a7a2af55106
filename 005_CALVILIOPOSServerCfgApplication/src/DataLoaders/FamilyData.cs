/*
 * Describes one product family for the sample data loaders and is built by chaining calls. Product
 * appends a ProductData and returns the family. Pack2x1, Discount50, PurchaseVat and
 * PurchaseToSaleUnitFactor then change only the most recently added product. The VAT entity is
 * fetched from UnitOfWork.CurrentSession by fixed ids each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Infrastructure;
using CALVILIO.Stack.Persistence;
using System.Linq;
using CALVILIO.POS.Domain.Accounting;

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public class FamilyData
    {
        private readonly List<ProductData> products;

        public FamilyData()
        {
            Name = "";
            Color = Style.DefaultBackColor;
            Image = "";
            products = new List<ProductData>();
            VatType = VatType.General;
        }

        public string Name { get; set; }
        public Color Color { get; set; }
        public String Image { get; set; }
        public VatType VatType { get; internal set; }
        /// <summary>
        /// Exposes the list as IEnumerable, so products are meant to be added through Product.
        /// </summary>
        public IEnumerable<ProductData> Products
        {
            get { return products; }
        }

        public Vat FamilyVat
        {
            get
            {
                // Any non-General type reads the Vat with id 3, and General reads id 4.
                if (VatType != VatType.General)
                    return UnitOfWork.CurrentSession.Get<Vat>(3);

                return UnitOfWork.CurrentSession.Get<Vat>(4);
            }
        }

        public FamilyData Product(string name, Color color, decimal? price, decimal? specialPrice)
        {
            var product = new ProductData(this) { Name = name, Color = color, Price = price, SpecialPrice = specialPrice };
            products.Add(product);
            return this;
        }

        public FamilyData Product(string name, string image, decimal? price, decimal? specialPrice)
        {
            var product = new ProductData(this) { Name = name, Image = image, Price = price, SpecialPrice = specialPrice };
            products.Add(product);
            return this;
        }

        /// <summary>
        /// Changes only the family's own VatType and leaves each product's PurchaseVatType as it
        /// is.
        /// </summary>
        public FamilyData WithFamilyVat(ServerCfgApplication.DataLoaders.VatType type)
        {
            VatType = type;
            return this;
        }

        public FamilyData Pack2x1()
        {
            LastProduct.Has2x1Offer = true;
            return this;
        }

        public FamilyData Discount50()
        {
            LastProduct.Has50DiscountOffer = true;
            return this;
        }

        public FamilyData PurchaseVat(VatType type)
        {
            LastProduct.PurchaseVatType = type;
            return this;
        }

        public FamilyData PurchaseToSaleUnitFactor(decimal unitFactor)
        {
            LastProduct.PurchaseToSaleUnitFactor = unitFactor;
            return this;
        }

        /// <summary>
        /// Uses Enumerable.Last, so calling a modifier before any Product throws
        /// InvalidOperationException. For example, after Product("A",…).Product("B",…).Pack2x1()
        /// only B is marked.
        /// </summary>
        private ProductData LastProduct
        {
            get
            {
                return products.Last();
            }
        }

        /// <summary>
        /// Si solamente se tiene una familia, poder encadenar los definidos
        /// </summary>
        public FamilyData With
        {
            // Returns the same instance, so a chain keeps working on this family.
            get { return this; }
        }
    }
}
