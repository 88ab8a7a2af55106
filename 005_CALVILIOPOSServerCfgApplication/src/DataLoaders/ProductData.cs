/*
 * One product within a family, created by FamilyData.Product with a reference back to that family.
 * New products have stock control on, a purchase-to-sale factor of 1, and no purchase VAT type,
 * size group or color group. The purchase VAT entity is read from UnitOfWork.CurrentSession each
 * time it is accessed.
 */
using System;
using System.Drawing;
using CALVILIO.POS.Infrastructure;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Accounting;

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public class ProductData
    {
        public ProductData(FamilyData family)
        {
            Name = "";
            Color = Style.DefaultBackColor;
            Image = "";
            Family = family;
            HasStockControl = true;
            PurchaseVatType = null;
            ColorGroup = null;
            SizeGroup = null;
            PurchaseToSaleUnitFactor = 1;
        }

        public string Name { get; set; }
        public Color Color { get; set; }
        public String Image { get; set; }
        public Decimal? Price { get; set; }
        public Decimal? SpecialPrice { get; set; }
        public bool HasStockControl { get; internal set; }
        public FamilyData Family { get; set; }
        public VatType? PurchaseVatType { get; internal set; }

        public decimal PurchaseToSaleUnitFactor { get; internal set; }

        public Vat PurchaseVat
        {
            get
            {
                // A null PurchaseVatType is not equal to General, so a product with no purchase
                // VAT set reads id 3, like any other non-General type.
                if (PurchaseVatType != VatType.General)
                    return UnitOfWork.CurrentSession.Get<Vat>(3);

                return UnitOfWork.CurrentSession.Get<Vat>(4);
            }
        }
        public ColorGroupData ColorGroup { get; set; }
        public SizeGroupData SizeGroup { get; set; }

        public bool Has2x1Offer { get; set; }
        public bool Has50DiscountOffer { get; set; }

        /// <summary>
        /// Sets both groups together and returns the product rather than the family, so it cannot
        /// continue a FamilyData chain.
        /// </summary>
        public ProductData SizesAndColors(SizeGroupData sizeGroup, ColorGroupData colorGroup)
        {
            SizeGroup = sizeGroup;
            ColorGroup = colorGroup;

            return this;
        }
    }
}
