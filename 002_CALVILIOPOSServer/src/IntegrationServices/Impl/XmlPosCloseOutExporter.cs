/*
 * Exports a single business day's POS close-outs as one PosCloseOuts XML element, with each record
 * converted by XmlExportFormatter.ToXElement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlPosCloseOutExporter : IXmlElementExporter
    {
        private readonly IPosCloseOutRepository repository;

        public XmlPosCloseOutExporter(IPosCloseOutRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<XElement> Export(DateTime businessDay)
        {
            // Export is an iterator, so this query runs only when the caller enumerates the
            // result; ToArray lets Any and Select read one fetched copy.
            var closeOuts = repository.GetBetweenBusinessDays(businessDay, businessDay).ToArray();
            if(closeOuts.Any())
            {
                yield return new XElement("PosCloseOuts", closeOuts.Select(XmlExportFormatter.ToXElement));
            }
        }
    }
}
