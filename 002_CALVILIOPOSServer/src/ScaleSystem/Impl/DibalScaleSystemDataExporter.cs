/*
 * Builds a Dibal data file from scale counters and hands it to an external DibalCom process
 * through files in a shared folder. The exporter adds records to a DibalScaleSystemDataFile, and
 * then Export, under a single static lock, writes a stop command, appends the file content to
 * TX.txt and writes start commands. Each command is written to ctrl.txt, and the other process
 * must delete that file before the next step runs. Progress and failures go to a
 * SummaryGeneratorBuilder, and ExportAll returns its generated text.
 */
namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Collections.Generic;

    using CALVILIO.POS.Common;
    using CALVILIO.Common.Extensions;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Domain.Restaurant;
    using CALVILIO.POS.Domain.Catalogue;
    using CALVILIO.POS.Domain.ScaleSystem;
    using CALVILIO.POS.Server.ScaleSystem;
    using FileAccess = System.IO.File;
    using Path = System.IO.Path;
    using SystemTime = CALVILIO.Common.System.SystemTime;
    using log4net;

    public class DibalScaleSystemDataExporter : IScaleSystemDataExporter
    {
        /// <summary>
        /// Static, so every exporter instance in the process takes turns on the ctrl/TX files, even
        /// when the instances point at different folders.
        /// </summary>
        private static readonly object LOCK_OBJECT = new object();

        private readonly IScaleSystemDataProvider provider;
        private readonly ILog log;

        public DibalScaleSystemDataExporter(IScaleSystemDataProvider provider, ILog log)
        {
            this.provider = provider;
            this.log = log;
        }

        /// <summary>
        /// Only makes sure TX.txt exists in the working folder. It sends no commands and does not
        /// wait for DibalCom.
        /// </summary>
        public void Init(string workingFolder)
        {
            var manager = new DibalComManager(workingFolder);
            manager.Init();
        }

        public string ExportAll(IEnumerable<ScaleCounter> counters, string folder)
        {
            var summaryBuilder = new SummaryGeneratorBuilder();

            DibalScaleSystemDataFile file = this.GenerateGlobalFileToExport(counters, summaryBuilder);

            Export(folder, file, summaryBuilder);

            return summaryBuilder.Generate();
        }

        /// <summary>
        /// Sends only the barcode format records. The summary builder is thrown away, so a failure
        /// here is only logged.
        /// </summary>
        public void ExportOnlyBarcodes(IEnumerable<ScaleCounter> counters, string folder)
        {
            DibalScaleSystemDataFile file = this.GenerateBarcodeFileToExport(counters);

            Export(folder, file, new SummaryGeneratorBuilder());
        }

        /// <summary>
        /// A fresh manager is built per call, because the manager keeps no state beyond the folder
        /// path.
        /// </summary>
        private void Export(string folder, DibalScaleSystemDataFile file, SummaryGeneratorBuilder summaryBuilder)
        {
            DibalComManager manager;
            lock (LOCK_OBJECT)
            {
                try
                {
                    manager = new DibalComManager(folder);
                    // Stop must come before SendData, and Start after it. Any exception in these
                    // three steps, including a command timeout, skips the remaining steps, is
                    // logged and recorded as failed in the summary, and is not rethrown.
                    manager.Stop();

                    manager.SendData(file.GetFileContent());

                    manager.Start();
                }
                catch (Exception exception)
                {
                    this.log.Error("No se generó correctamente el envio de datos a la balanza", exception);
                    summaryBuilder.ProcessFailed(exception.Message);
                }
            }
        }

        /// <summary>
        /// Records are added in this order: one barcode record per counter, then one default
        /// section per counter, then each counter's sections and products. The counters sequence is
        /// enumerated three times, so it should be stable across enumerations.
        /// </summary>
        public DibalScaleSystemDataFile GenerateGlobalFileToExport(
            IEnumerable<ScaleCounter> counters, 
            SummaryGeneratorBuilder summaryBuilder)
        {
            var file = new DibalScaleSystemDataFile(); 

            summaryBuilder.ProcessStarted();

            this.AddBarcodes(counters, file);

            this.AddDefaultSections(counters, file);

            foreach (ScaleCounter counter in counters)
            {
                this.AddSectionsAndProducts(counter, file, summaryBuilder);
            }

            summaryBuilder.ProcessCompleted();
            return file;
        }

        public DibalScaleSystemDataFile GenerateBarcodeFileToExport(IEnumerable<ScaleCounter> counters)
        {
            var file = new DibalScaleSystemDataFile();

            this.AddBarcodes(counters, file);

            return file;
        }

        private void AddBarcodes(IEnumerable<ScaleCounter> counters, DibalScaleSystemDataFile file)
        {
            this.GetBarcodeRecords(counters).Each(file.Add);
        }

        private IEnumerable<DibalScaleSystemBarcodeRecord> GetBarcodeRecords(IEnumerable<ScaleCounter> counters)
        {
            return counters.Select(this.GetBarcodeFormat);
        }

        private void AddSectionsAndProducts(
            ScaleCounter counter, 
            DibalScaleSystemDataFile file, 
            SummaryGeneratorBuilder summary)
        {
            IEnumerable<Product> detachedProducts;
            // ToArray fixes the provider's result, so the section records, the product records and
            // the count all see the same products. The provider reports the detached products
            // through the out parameter, and only the summary uses them.
            Product[] details = this.provider.GetProductsFor(counter, out detachedProducts).ToArray();

            IEnumerable<DibalScaleSystemSectionRecord> sections = this.GetSectionRecords(counter, details);

            IEnumerable<DibalScaleSystemProductRecord> products = this.GetProductRecords(counter, details);

            sections.Each(file.Add);

            products.Each(file.Add);

            summary.ScaleCounterGenerated(counter, details.Count(), detachedProducts);
        }

        /// <summary>
        /// Products whose Family is the Family.Null instance, compared by reference, produce no
        /// section. Distinct removes repeated families, but only as far as the record type's
        /// equality defines a duplicate.
        /// </summary>
        private IEnumerable<DibalScaleSystemSectionRecord> GetSectionRecords(ScaleCounter counter, IEnumerable<Product> products)
        {
            return products
                .Where(x => !ReferenceEquals(x.Family, Family.Null))
                .Select(p => new DibalScaleSystemSectionRecord
                                 {
                                     ScaleNumber = counter.Number,
                                     SectionId = p.Family.Id,
                                     SectionName = p.Family.Name
                                 })
                                 .Distinct();
        }

        /// <summary>
        /// Key is the 1-based position in the provider's order: the third product gets key 3. A
        /// product missing from the counter's price list is exported with price 0. A main barcode
        /// of 13 characters, such as 8412345678905, is cut to 841234567890, and one shorter than 12
        /// characters becomes empty.
        /// </summary>
        private IEnumerable<DibalScaleSystemProductRecord> GetProductRecords(ScaleCounter counter, IEnumerable<Product> products)
        {
            PriceList priceList = counter.PriceList;
            return products
                .Select((p, i) => new DibalScaleSystemProductRecord
                    {
                        ScaleNumber = counter.Number,
                        PLU = p.PriceLookUpCode,
                        Key = i + 1,
                        Price = priceList.HasProduct(p.Id) ? priceList.GetPrice(p.Id) : 0,
                        Name = p.Name,
                        SectionId = p.Family.Id,
                        IsSoldByWeight = p.IsSoldByWeight,
                        Barcode = p.MainBarcode.Length >= 12 ? p.MainBarcode.Substring(0, 12) : string.Empty
                    });
        }

        /// <summary>
        /// Every counter gets section 0 with the localized default name, added before any family
        /// sections.
        /// </summary>
        private void AddDefaultSections(IEnumerable<ScaleCounter> counters, DibalScaleSystemDataFile file)
        {
            counters.Each(
                c =>
                {
                    file.Add(
                        new DibalScaleSystemSectionRecord
                            {
                                ScaleNumber = c.Number,
                                SectionId = 0,
                                SectionName = Localize.Text(Res.Msg.MSG_DIBAL_DEFAULT_SECTION),
                            });
                });
        }

        /// <summary>
        /// Called once per counter, so each barcode record carries its own timestamp, truncated to
        /// whole seconds.
        /// </summary>
        private DibalScaleSystemBarcodeRecord GetBarcodeFormat(ScaleCounter counter)
        {
            return new DibalScaleSystemBarcodeRecord
                    {
                        RegularCode = "2AACCCCHHHHH",
                        TotalizedCode = "2AA00000NNNN",
                        ScaleNumber = counter.Number,
                        Date = SystemTime.NowTruncToSeconds()
                    };
        }

        /// <summary>
        /// Drives DibalCom through three files in one folder: TX.txt holds the outgoing data,
        /// RX.txt is emptied on stop, and ctrl.txt carries one command at a time.
        /// </summary>
        private class DibalComManager
        {
            private readonly string folder;

            public DibalComManager(string folder)
            {
                this.folder = folder;
            }

            public void Init()
            {
                this.CreateTxFileIfNeeded();
            }

            public void Stop()
            {
                this.WriteToCtrl("S");
                this.ClearRxFile();
            }

            public void Start()
            {
                this.WriteToCtrl("R");
                this.WriteToCtrl("s");
            }

            /// <summary>
            /// Polls every 500 ms up to 10 times, so despite the counter's name it waits about 5
            /// seconds. If ctrl.txt still exists after the tenth poll, it throws TimeoutException.
            /// </summary>
            private void WaitCommandNotification()
            {
                var secondsPolled = 0;
                while (FileAccess.Exists(this.CtrlFile) && secondsPolled < 10)
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(500));
                    secondsPolled++;
                }

                if (secondsPolled >= 10)
                {
                    throw new TimeoutException("DibalCom no ha borrado el fichero de comunicaciones. Asegúrese de que se encuentra arrancado y configurado en la carpeta adecuada");
                }
            }

            /// <summary>
            /// Any error while emptying RX.txt is swallowed, so a locked or missing folder does not
            /// stop the stop sequence.
            /// </summary>
            private void ClearRxFile()
            {
                try
                {
                    FileAccess.WriteAllText(this.RxFile, "");
                }
                catch
                {
                }
            }

            /// <summary>
            /// Overwrites ctrl.txt with the command and blocks until DibalCom deletes it, so
            /// commands never overlap.
            /// </summary>
            private void WriteToCtrl(string value)
            {
                FileAccess.WriteAllText(this.CtrlFile, value);

                this.WaitCommandNotification();
            }

            private string TxFile
            {
                get { return Path.Combine(this.folder, "TX.txt"); }
            }

            private string RxFile
            {
                get { return Path.Combine(this.folder, "RX.txt"); }
            }

            private string CtrlFile
            {
                get { return Path.Combine(this.folder, "ctrl.txt"); }
            }

            /// <summary>
            /// Empties TX.txt when it is absent, holds no non-blank lines, or its last trimmed
            /// non-blank line has '*' at index 2. Otherwise it leaves the existing content, and the
            /// new data is appended after it.
            /// </summary>
            private void ClearTxFileIfNeeded()
            {
                var lines = new string[0];
                if (FileAccess.Exists(this.TxFile))
                {
                    lines = FileAccess
                        .ReadAllLines(this.TxFile)
                        .Select(l => l.Trim())
                        .Where(l => !string.IsNullOrEmpty(l))
                        .ToArray();
                }

                if (lines.Any() && lines.Last()[2] != '*')
                {
                    return;
                }

                FileAccess.WriteAllText(this.TxFile, "");
            }

            private void CreateTxFileIfNeeded()
            {
                if (!FileAccess.Exists(this.TxFile))
                {
                    FileAccess.WriteAllText(this.TxFile, "");
                }
            }

            /// <summary>
            /// The text is appended using code page 858.
            /// </summary>
            public void SendData(string fileContent)
            {
                this.ClearTxFileIfNeeded();

                FileAccess.AppendAllText(this.TxFile, fileContent, Encoding.GetEncoding(858));
            }
        }
    }
}
