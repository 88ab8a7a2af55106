/*
 * Exports one business day's invoices as a single "Invoices" XML element, each invoice formatted
 * by XmlExportFormatter. A day without invoices yields no element at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlInvoiceExporter : IXmlElementExporter
    {
        private readonly IInvoiceRepository invoiceRepository;
        private readonly bool sizeAndColorIsEnabled;

        public XmlInvoiceExporter(IInvoiceRepository repository, IObjectPersister<ServerSettings> settingsStore)
        {
            invoiceRepository = repository;
            // The sizing flag is read once at construction, so this instance does not see later
            // settings changes.
            sizeAndColorIsEnabled = settingsStore.Load().EnableSizingAndColorsModule;
        }

        /// <summary>
        /// Being an iterator, nothing is queried until the caller enumerates the result.
        /// </summary>
        public IEnumerable<XElement> Export(DateTime businessDay)
        {
            // ToList materializes the invoices, so Any and the query below work on the same
            // fetched list.
            var invoices = invoiceRepository.FindByBusinessDay(businessDay).ToList();
            if (invoices.Any())
            {
                yield return new XElement("Invoices",
                    from invoice in invoices
                    select XmlExportFormatter.ToXElement(invoice, sizeAndColorIsEnabled));
            }
        }
    }
}
