/*
 * Builds Global.dat, the file loaded by the scales, and writes it in code page 858. For each scale
 * counter it adds one product record per product accepted by the data provider and one key record
 * per key-table cell. A fixed barcode-format record is then added. A SummaryGeneratorBuilder
 * collects a readable report along the way, which ExportAll returns. ExportOnlyBarcodes writes the
 * same file name holding only the barcode-format record, so it replaces any earlier full export in
 * that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Domain.Catalogue;
using System.Linq;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    public class EpelsaScaleSystemDataExporter : IScaleSystemDataExporter
    {
        private readonly IScaleSystemDataProvider provider;

        public EpelsaScaleSystemDataExporter(IScaleSystemDataProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// Nothing to prepare for this format, because each export call receives its folder
        /// directly.
        /// </summary>
        public void Init(string workingFolder)
        {
        }

        public string ExportAll(IEnumerable<ScaleCounter> counters, string folder)
        {
            SummaryGeneratorBuilder summary = new SummaryGeneratorBuilder();
            var file = GenerateGlobalFileToExport(counters, folder, summary);
            
            // The file is written only after the whole content is generated, so an exception while
            // reading counters or products leaves the previous Global.dat in place.
            File.WriteAllText(file.FullFileName, file.GetFileContent(), Encoding.GetEncoding(858));
            return summary.Generate();
        }

        public EpelsaScaleSystemDataFile GenerateGlobalFileToExport(IEnumerable<ScaleCounter> counters, string filePath, SummaryGeneratorBuilder summaryBuilder)
        {
            // The summary gets ProcessStarted first, then one ScaleCounterGenerated per counter in
            // enumeration order, then ProcessCompleted. An empty counter list still yields the
            // start and completion lines.
            var file = new EpelsaScaleSystemDataFile(GetFileName(filePath));
            summaryBuilder.ProcessStarted();
            foreach (ScaleCounter counter in counters)
            {
                AddProductsAndKeys(counter, file, summaryBuilder);
            }
            // The barcode format is the same fixed record for every export and is set once, after
            // all counters are added.
            file.BarcodeFormat = GetBarcodeFormat();
            summaryBuilder.ProcessCompleted();
            return file;
        }

        private string GetFileName(string filePath)
        {
            return Path.Combine(filePath, "Global.dat");
        }

        public void ExportOnlyBarcodes(IEnumerable<ScaleCounter> counters, string folder)
        {
            // The counters argument is not used, so the written file contains only the
            // barcode-format record.
            var file = GenerateBarcodeFileToExport(folder);
            File.WriteAllText(file.FullFileName, file.GetFileContent(), Encoding.GetEncoding(858));
        }

        public EpelsaScaleSystemDataFile GenerateBarcodeFileToExport(string filePath)
        {
            var file = new EpelsaScaleSystemDataFile(GetFileName(filePath))
                           {
                               BarcodeFormat = GetBarcodeFormat()
                           };
            return file;
        }

        private void AddProductsAndKeys(ScaleCounter counter, EpelsaScaleSystemDataFile file, SummaryGeneratorBuilder summary)
        {
            IEnumerable<Product> invalidRecords;

            // ToArray takes one snapshot, so the records and the count passed to the summary come
            // from the same product set. invalidRecords holds the products the provider rejected
            // for their PLU.
            Product[] productsToSend = provider.GetProductsFor(counter, out invalidRecords).ToArray();
            productsToSend.Each(p => file.Add(GetProductRecord(counter, p)));

            AddKeyRecords(counter, file);

            summary.ScaleCounterGenerated(counter, productsToSend.Count(), invalidRecords);
        }

        private void AddKeyRecords(ScaleCounter counter, EpelsaScaleSystemDataFile file)
        {
            // Every cell of every table is written, whether or not it holds a key. For example, 2
            // tables of 4 rows by 8 columns give 64 key records for the counter.
            for (int tableIndex = 0; tableIndex < counter.KeyTables; tableIndex++)
            {
                for (int row = 0; row < counter.KeyTableRows; row++)
                {
                    for (int column = 0; column < counter.KeyTableColumns; column++)
                    {
                        var key = counter.GetKeyAt(tableIndex, row, column);
                        // An empty cell produces a record with Deleted set and ProductId 0. A
                        // filled cell carries its product's Id.
                        file.Add(new EpelsaScaleSystemKeyRecord()
                        {
                            Deleted = key == Maybe<ScaleKey>.Empty,
                            KeyCode = counter.GetKeyCode(row, column),
                            ProductId = key.Convert(x => x.Product).Convert(x => x.Id).GetValueOr(0),
                            ScaleCounterNumber = counter.Number,
                            TableCode = tableIndex
                        });
                    }
                }
            }
        }

        private EpelsaScaleSystemBarcodeRecord GetBarcodeFormat()
        {
            // These are fixed pattern strings sent unchanged, and they are not read from settings
            // or from the counters.
            return new EpelsaScaleSystemBarcodeRecord()
            {
                NetworkRegularCode = "2NNPPPPWWWWW",
                NetworkTotalizedCode = "2NN00000TTTT",
                LocalRegularCode = "2NNPPPPWWWWW",
                LocalTotalizedCode = "2NN000000000"
            };
        }

        private EpelsaScaleSystemProductRecord GetProductRecord(ScaleCounter scaleCounter, Product product)
        {
            PriceList priceList = scaleCounter.PriceList;

            // The price is 0 when the counter's price list lacks the product. The barcode keeps
            // only its first 12 characters, so "1234567890123" becomes "123456789012", and it is
            // empty when shorter than 12.
            return new EpelsaScaleSystemProductRecord()
            {
                Id = product.Id,
                Counter = scaleCounter.Number,
                IsSoldByWeight = product.IsSoldByWeight,
                Name = product.Name,
                PLU = product.PriceLookUpCode,
                Price = priceList.HasProduct(product.Id) ? priceList.GetPrice(product.Id) : 0M,
                Barcode = product.MainBarcode.Length >= 12 ? product.MainBarcode.Substring(0, 12) : string.Empty
            };
        }
    }
}
