/*
 * Exports one business day's delivery notes as a single "DeliveryNotes" XML element holding one
 * child element per note. When the day has no notes, nothing is yielded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlDeliveryNoteExporter : IXmlElementExporter
    {
        private readonly IDeliveryNoteRepository repository;
        private readonly bool sizeAndColorIsEnabled;

        public XmlDeliveryNoteExporter(IDeliveryNoteRepository repository, 
            IObjectPersister<ServerSettings> settingsStore)
        {
            this.repository = repository;
            // The size-and-colour setting is read once, when the exporter is constructed. A later
            // settings change is not seen by this instance.
            sizeAndColorIsEnabled = settingsStore.Load().EnableSizingAndColorsModule;
        }

        /// <summary>
        /// Because this is an iterator, the repository query runs only when the result is
        /// enumerated, not when Export is called.
        /// </summary>
        public IEnumerable<XElement> Export(DateTime businessDay)
        {
            DeliveryNote[] notes = repository.FindByBusinessDay(businessDay);

            if (notes.Any())
                yield return new XElement("DeliveryNotes",
                    notes.Select(x => XmlExportFormatter.ToXElement(x, sizeAndColorIsEnabled)));
        }
    }
}
