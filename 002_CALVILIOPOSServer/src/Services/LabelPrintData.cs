/*
 * Holds the data for printing a product label. Product name, price, barcode and shelf price info
 * are fixed at construction, while lot, dates, size, color and serial number are set afterwards
 * through chainable setters that return the same instance. The two Get methods format the shelf
 * quantity and the price per reference quantity for the label.
 */
using System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Services
{
    public class LabelPrintData
    {
        private readonly string productName;
        private readonly decimal? price;
        private readonly string barcode;
        private readonly ShelfPriceInfo shelfInfo;
        private DateTime? expirationDate;
        private DateTime? packingDate;
        private string lotNumber;
        private string size;
        private string color;
        private string serialNumber;

        public LabelPrintData(string productName, decimal? price, string barcode, ShelfPriceInfo shelfInfo)
        {
            this.productName = productName;
            this.barcode = barcode;
            this.shelfInfo = shelfInfo;
            this.price = price;
            // Optional text fields start as empty strings, so unset values read as empty and not
            // null; the two dates stay null until SetLot.
            lotNumber = string.Empty;
            serialNumber = string.Empty;
            size = string.Empty;
            color = string.Empty;
        }

        public LabelPrintData SetSerialNumber(string serialNumber)
        {
            this.serialNumber = serialNumber;
            return this;
        }

        public LabelPrintData SetLot(string lotNumber, DateTime? packingDate, DateTime? expirationDate)
        {
            this.lotNumber = lotNumber;
            this.packingDate = packingDate;
            this.expirationDate = expirationDate;
            return this;
        }

        public LabelPrintData SetSizeAndColor(string size, string color)
        {
            this.size = size;
            this.color = color;
            return this;
        }

        public string ProductName
        {
            get { return productName; }
        }

        public decimal? Price
        {
            get { return price; }
        }

        public string Barcode
        {
            get { return barcode; }
        }

        public DateTime? ExpirationDate
        {
            get { return expirationDate; }
        }

        public DateTime? PackingDate
        {
            get { return packingDate; }
        }

        public string LotNumber
        {
            get { return lotNumber; }
        }

        public string Size
        {
            get { return size; }
        }

        public string Color
        {
            get { return color; }
        }

        public string SerialNumber
        {
            get { return serialNumber; }
        }

        public ShelfPriceInfo ShelfInfo
        {
            get { return shelfInfo; }
        }

        /// <summary>
        /// Formats the quantity with up to three decimals in the current culture, followed by the
        /// reference units; for example, 0.250 with units kg gives 0.25kg. Returns an empty string
        /// when there is no actual quantity.
        /// </summary>
        public string GetFormattedActualQuantity()
        {
            if (ShelfInfo.ActualQuantity == null) return string.Empty;

            return ShelfInfo.ActualQuantity.Value.ToString("0.###") + ShelfInfo.ReferenceUnits;
        }

        public string GetFormattedReferencePrice()
        {
            // Any missing value, or an actual quantity of zero, gives an empty string, which also
            // keeps the division below from dividing by zero.
            if (ShelfInfo.ActualQuantity == null || ShelfInfo.ReferenceQuantity == null || Price == null || ShelfInfo.ActualQuantity == 0) return string.Empty;

            // Gives the price per reference quantity. For example, reference 1, price 2.50 and
            // actual 0.250 give 1 × 2.50 / 0.250 = 10.00; the ?? 0 cannot apply because nulls were
            // excluded above.
            decimal referencePriceValue = (ShelfInfo.ReferenceQuantity * Price) / ShelfInfo.ActualQuantity ?? 0;

            // The singular text is used only when the reference quantity is exactly 1.
            string referenceText = ShelfInfo.ReferenceQuantity == 1 ? 
                Localize.Text(Res.Msg.MSG_SINGULAR_UNITS_REFERENCE_PRICE) 
                : Localize.Text(Res.Msg.MSG_PLURAL_UNITS_REFERENCE_PRICE);

            return string.Format("{0:0.###}{1} {2} {3}", ShelfInfo.ReferenceQuantity, ShelfInfo.ReferenceUnits,
                                 referenceText, Currency.ToCurrencyAndSymbolString(referencePriceValue));
        }
    }
}
