/*
 * Imports and exports point-of-sale data as XML. Import and Validate parse the text, take the
 * children of its single root element and hand them to every importer from the component factory.
 * The export methods let factory exporters or XmlExportFormatter build elements and wrap them in a
 * document with a UTF-8 declaration. The ExportToFile overloads write one file per business record
 * to a configured folder, and only when automatic export is enabled. Settings are read once in the
 * constructor, so later changes to the stored settings do not reach an existing instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using CALVILIO.Common;
using CALVILIO.Common.System;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Options;
using CALVILIO.POS.Domain.Partners;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Extensions;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
	public class XmlIntegrationService : IXmlIntegrationService
	{
		private readonly IBalanceReportGenerator generator;
		private readonly IIntegrationServicesComponentFactory factory;

		private readonly Boolean autoExport;
		private readonly String exportPath;
		private readonly Boolean includeDateTimePrefix;
        private readonly Boolean sizeAndColorIsEnabled;

		public XmlIntegrationService(IIntegrationServicesComponentFactory factory, IObjectPersister<ServerSettings> settingsStore, IBalanceReportGenerator generator)
		{
			this.generator = generator;
			this.factory = factory;

			var settings = settingsStore.Load();
			this.includeDateTimePrefix = settings.IntregrationServicesIncludeDatetimePrefix;
			this.exportPath = settings.IntegrationServicesAutoExportFolder;
			this.autoExport = settings.EnableIntegrationServicesAutoExport;
            this.sizeAndColorIsEnabled = settings.EnableSizingAndColorsModule;
		}
        
		public XmlImportResult Validate(String xmlContent)
		{
			IEnumerable<XElement> elements;
            XmlImportResult result = TryToGetElementsToImport(xmlContent, out elements);
            if (!result.Success) return result;

			// ToArray makes every importer validate before the results are inspected, so all
			// failures are collected and validation does not stop at the first one.
			var results = (from x in factory.CreateImporters() select x.ValidateFrom(elements)).ToArray();

			if (results.All(x => x.Success)) return XmlImportResult.Valid();
			// Failure messages are joined with CRLF, one line per importer.
			return XmlImportResult.Failure(String.Join("\r\n", results.Select(x => x.FailureMessage).ToArray()));
		}

		public XmlImportResult Import(String xmlContent)
		{
			// The MasterDataProcessing profile is scoped to this using block, which both early
			// returns also leave.
			using (DomainEvents.UseProfile(DomainEventProfile.MasterDataProcessing))
			{
			    IEnumerable<XElement> elements;
			    XmlImportResult result = TryToGetElementsToImport(xmlContent, out elements);
			    if (!result.Success) return result;

			    foreach (var importer in factory.CreateImporters())
			    {
			        // Importers run in the factory's order, and the first failure is returned at
			        // once, so later importers do not run.
			        result = importer.ImportFrom(elements);
			        if (!result.Success) return result;
			    }
			}

			return XmlImportResult.Valid();
		}

		public String ExportAllToString(DateTime businessDay)
		{
			var exporters = factory.CreateExporters();
			var doc = new XDocument(
				new XDeclaration("1.0", "utf-8", "yes"),
				new XElement("Export",
					from x in exporters select x.Export(businessDay)
				)
			);

			return doc.ToStringWithDeclaration();
		}

        public String ExportMasterDataToString(String[] types)
        {
            // A master exporter is kept when it can export at least one of the requested type
            // names. An empty types array selects none and leaves an empty Import root.
            var exporters = factory.CreateMasterExporters()
                .Where(exporter => types.Any(exporter.CanExport))
                .ToArray(); 
            var doc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("Import",
                    from x in exporters select x.Export()
                )
            );

            return doc.ToStringWithDeclaration();
        }

        public void ExportToFile(Invoice invoice)
        {
            if (!autoExport) return;

            // D6 pads the number to six digits, so series A number 42 gives Invoice-A-000042.xml.
            // Longer numbers are written in full.
            var filename = String.Format("Invoice-{0}-{1:D6}.xml", invoice.SerialNumber.SerieName, invoice.SerialNumber.Number);
            WriteXml(filename, "Invoices", XmlExportFormatter.ToXElement(invoice, sizeAndColorIsEnabled));
        }

        public void ExportToFile(PosCloseOut closeOut)
        {
            if (!autoExport) return;

            var filename = String.Format("PosCloseOut-{0:D6}.xml", closeOut.Id);
            WriteXml(filename, "PosCloseOuts", XmlExportFormatter.ToXElement(closeOut));
        }

        public void ExportToFile(SystemCloseOut closeOut)
        {
            if (!autoExport) return;

            var filename = String.Format("SystemCloseOut-{0:D6}.xml", closeOut.Number);

            // The system balance report is generated first, from the close-out and the user who
            // closed it, because the formatter writes the close-out together with that report.
            var report = this.generator.GenerateSystem(closeOut, closeOut.CloserUser);
            WriteXml(filename, "SystemCloseOuts", XmlExportFormatter.ToXElementUsing(closeOut, report));
        }

        public void ExportToFile(CashTransaction transaction)
        {
            if (!autoExport) return;

            var filename = String.Format("CashTransaction-{0:D6}.xml", transaction.Id);
            WriteXml(filename, "CashTransactions", XmlExportFormatter.ToXElement(transaction));
        }

        public void ExportToFile(DeliveryNote deliveryNote)
        {
            if (!autoExport) return;

            var filename = String.Format("DeliveryNote-{0}-{1:D6}.xml", deliveryNote.SerialNumber.SerieName, deliveryNote.SerialNumber.Number);
            WriteXml(filename, "DeliveryNotes", XmlExportFormatter.ToXElement(deliveryNote, sizeAndColorIsEnabled));
        }

        public void ExportToFile(SalesOrder salesOrder)
        {
            if (!autoExport) return;

            var filename = String.Format("SalesOrder-{0}-{1:D6}.xml", salesOrder.SerialNumber.SerieName, salesOrder.SerialNumber.Number);
            WriteXml(filename, "SalesOrders", XmlExportFormatter.ToXElement(salesOrder, sizeAndColorIsEnabled));
        }

        /// <summary>
        /// Each file has the shape Export, then the parentElement, then the data, for example
        /// Export/Invoices/invoice element.
        /// </summary>
        private void WriteXml(String filename, String parentElement, XElement data)
        {
            var document = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("Export", 
                    new XElement(parentElement, data)
                )
            );

		    if (includeDateTimePrefix)
		    {
		        // The prefix is the current time truncated to seconds, in yyyyMMddHHmmss form,
		        // followed by an underscore. Repeated exports of the same record then get
		        // different names unless they fall in the same second.
		        filename = String.Format("{0:yyyyMMddHHmmss}_{1}", SystemTime.NowTruncToSeconds(), filename);
		    }

		    // Path.Combine joins the configured folder and the name. XmlTextWriter creates the
		    // file or overwrites an existing one, and writes UTF-8 with indented formatting.
		    using (var writer = new XmlTextWriter(Path.Combine(exportPath, filename), Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                document.WriteTo(writer);
            }
        }
        
		private XmlImportResult TryToGetElementsToImport(String xmlContent, out IEnumerable<XElement> elements)
		{
			try
			{
                // Elements() on the document yields the root, Single requires exactly one, and the
                // root's child elements are what the importers receive. Malformed text, null
                // content or any other exception becomes a Failure that carries the exception.
                elements = XDocument.Parse(xmlContent).Elements().Single().Elements();
				return XmlImportResult.Valid();
			}
			catch (Exception ex)
			{
			    // The out parameter must be assigned on every path, so it is null whenever the
			    // result is a failure.
			    elements = null;
				return XmlImportResult.Failure(ex.Message, ex);
			}
		}
	}
}
