/*
 * Builds the data of each label and turns it into printer or CSV output. LabelPrintDataFactory
 * fills a LabelPrintData from a client request, reading the product's shelf information from the
 * repository and, for purchased goods, the price from a price list. EplLabelPrintEngine passes
 * that data and an EPL template through EplFormatter, which fills the placeholders, and then hands
 * the result to an IPrinter as bytes. LabelToCsvFormatter writes the same fields as quoted,
 * ';'-separated lines under a header with matching column order. The only shared state is the
 * static NoShelfInfo fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Services.Impl
{
    // Builds the data of one printed label from what the client sends, completed with the product's shelf information.
    public class LabelPrintDataFactory : ILabelPrintDataFactory
    {
        /// <summary>
        /// A single shared instance with an empty name and zero price, used for sample labels and
        /// for products that are missing or have no shelf information.
        /// </summary>
        private static readonly ShelfPriceInfo NoShelfInfo = new ShelfPriceInfo(string.Empty, 0m, null);
        private readonly IProductRepository productRepository;

        public LabelPrintDataFactory(IProductRepository productRepository)
        {
            this.productRepository = productRepository;
        }

        public LabelPrintData CreateFromSampleLabel(SampleLabelDTO sampleLabel)
        {
            // Sample labels never touch the repository, and they get no lot, size or colour.
            return new LabelPrintData(sampleLabel.ProductName, sampleLabel.Price, sampleLabel.Barcode, NoShelfInfo);
        }

        public LabelPrintData CreateFromProductLabel(ProductLabelDTO label)
        {
            // Null lot, size and colour from the client become empty strings, so formatters never
            // receive null for them; packing and expiration dates stay null here.
            return new LabelPrintData(label.ProductName, label.Price, label.Barcode, ShelfInfoOf(label.ProductId))
                .SetLot(label.LotNumber ?? string.Empty, null, null)
                .SetSizeAndColor(label.Size ?? string.Empty, label.Color ?? string.Empty);
        }

        // One label per unit bought; with serial numbers, one label per serial number.
        public LabelPrintData[] CreateFromPurchasedProductLabel(PurchasedProductLabelDTO label, PriceList priceList)
        {
            // The price comes from the price list, not from the request. A null list, or a product
            // the list does not hold, gives a null price, which both formatters print as an empty
            // field.
            decimal? price = priceList != null && priceList.HasProduct(label.ProductId) ? priceList.GetPrice(label.ProductId) : (decimal?)null;
            // The shelf information is looked up once and shared by every label built in this
            // call.
            var shelfInfo = ShelfInfoOf(label.ProductId);
            // Each call builds a new LabelPrintData, so every label in the returned array is its
            // own object.
            Func<LabelPrintData> create = () => new LabelPrintData(label.ProductName, price, label.Barcode, shelfInfo)
                .SetLot(label.LotNumber ?? string.Empty, label.PackingDate, label.ExpirationDate)
                .SetSizeAndColor(label.Size ?? string.Empty, label.Color ?? string.Empty);
            // Serial numbers win over Quantity. For example, Quantity 5 with 3 serial numbers
            // gives 3 labels, one per number.
            if (label.SerialNumbers != null && label.SerialNumbers.Length > 0)
                return label.SerialNumbers.Select(x => create().SetSerialNumber(x)).ToArray();
            // Math.Max clamps a negative Quantity to 0, which gives an empty array, because
            // Enumerable.Range throws on a negative count.
            return Enumerable.Range(0, Math.Max(label.Quantity, 0)).Select(x => create()).ToArray();
        }

        private ShelfPriceInfo ShelfInfoOf(int productId)
        {
            var product = productRepository.FindById(productId);
            // A missing product, or one whose ShelfInfo is null, falls back to NoShelfInfo.
            return product != null && product.ShelfInfo != null ? product.ShelfInfo : NoShelfInfo;
        }
    }

    // Fills the label fields into the EPL program: each {FIELD} mark is replaced with the label's value.
    public class EplFormatter : IEplFormatter
    {
        public string GetFormattedEpl(string epl, LabelPrintData label)
        {
            // The price always uses two decimals and the invariant culture, so 3.5 becomes "3.50".
            // Dates use the "d" short-date pattern of the current culture, unlike the fixed ISO
            // dates in the CSV.
            var fields = new Dictionary<string, string>
                {
                    { "{PRODUCT_NAME}", label.ProductName },
                    { "{PRICE}", label.Price.HasValue ? label.Price.Value.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty },
                    { "{BARCODE}", label.Barcode },
                    { "{LOT_NUMBER}", label.LotNumber },
                    { "{PACKING_DATE}", label.PackingDate.HasValue ? label.PackingDate.Value.ToString("d") : string.Empty },
                    { "{EXPIRATION_DATE}", label.ExpirationDate.HasValue ? label.ExpirationDate.Value.ToString("d") : string.Empty },
                    { "{SIZE}", label.Size },
                    { "{COLOR}", label.Color },
                    { "{SERIAL_NUMBER}", label.SerialNumber },
                    { "{ACTUAL_QUANTITY}", label.GetFormattedActualQuantity() },
                    { "{REFERENCE_PRICE}", label.GetFormattedReferencePrice() }
                };
            // A null template gives an empty result instead of an exception.
            var text = new StringBuilder(epl ?? string.Empty);
            foreach (var field in fields)
                text.Replace(field.Key, (field.Value ?? string.Empty).Replace("\"", "'"));
            return text.ToString();
        }
    }

    // Sends the filled EPL program to the label printer as raw bytes.
    public class EplLabelPrintEngine : ILabelPrintEngine
    {
        private readonly IEplFormatter formatter;
        private readonly IPrinter printer;

        public EplLabelPrintEngine(IEplFormatter formatter, IPrinter printer)
        {
            this.formatter = formatter;
            this.printer = printer;
        }

        public void Print(string printerName, LabelPrintData data, string epl)
        {
            // The filled text is encoded with code page 850 before it is sent, so characters that
            // code page lacks go through the encoder's fallback.
            printer.Print(printerName, Encoding.GetEncoding(850).GetBytes(formatter.GetFormattedEpl(epl, data)));
        }
    }

    // One CSV line per label, for label programs that import them; fields separated by ';' and quoted.
    public class LabelToCsvFormatter : ILabelToCsvFormatter
    {
        public string GetFormattedCsvHeader()
        {
            // The column order must match GetFormattedCsvLine one for one.
            return Join("ProductName", "Price", "Barcode", "LotNumber", "PackingDate", "ExpirationDate", "Size", "Color",
                "SerialNumber", "ActualQuantity", "ReferencePrice");
        }

        public string GetFormattedCsvLine(LabelPrintData label)
        {
            // Dates are written as yyyy-MM-dd whatever the culture, so an importing program reads
            // them the same way everywhere.
            return Join(label.ProductName, label.Price.HasValue ? label.Price.Value.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty,
                label.Barcode, label.LotNumber, label.PackingDate.HasValue ? label.PackingDate.Value.ToString("yyyy-MM-dd") : string.Empty,
                label.ExpirationDate.HasValue ? label.ExpirationDate.Value.ToString("yyyy-MM-dd") : string.Empty, label.Size, label.Color,
                label.SerialNumber, label.GetFormattedActualQuantity(), label.GetFormattedReferencePrice());
        }

        private static string Join(params string[] fields)
        {
            // Every field is quoted and inner quotes are doubled, so a"b becomes "a""b" and null
            // becomes "".
            return string.Join(";", fields.Select(x => "\"" + (x ?? string.Empty).Replace("\"", "\"\"") + "\""));
        }
    }
}
