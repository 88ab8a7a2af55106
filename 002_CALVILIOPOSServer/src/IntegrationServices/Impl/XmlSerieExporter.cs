/*
 * Exports the numbering series referenced by the single SystemSettings row. It yields one Series
 * element with six children in a fixed order: basic invoice, standard invoice, basic refund,
 * standard refund, delivery note and sales order. Unlike the customer and family exporters, it
 * yields an element even when there is nothing new to report.
 */
#region Using directives

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using CALVILIO.POS.Domain;
using CALVILIO.POS.Infrastructure.Log;
using CALVILIO.Stack.Persistence;

using NHibernate.Criterion;
using NHibernate.Linq;

using CALVILIO.POS.Domain.Restaurant;

#endregion

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlSerieExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            return type.ToLower() == "series";
        }

        public IEnumerable<XElement> Export()
        {
            // Single throws unless exactly one SystemSettings row exists, so a missing or
            // duplicated row fails the export when it is enumerated.
            SystemSettings settings = UnitOfWork.CurrentSession
                .QueryOver<SystemSettings>()
                .List()
                .Single();

            yield return new XElement("Series",
                XmlExportFormatter.ToXElement(settings.BasicInvoiceSerie),
                XmlExportFormatter.ToXElement(settings.StandardInvoiceSerie),
                XmlExportFormatter.ToXElement(settings.BasicRefundSerie),
                XmlExportFormatter.ToXElement(settings.StandardRefundSerie),
                XmlExportFormatter.ToXElement(settings.DeliveryNoteSerie),
                XmlExportFormatter.ToXElement(settings.SalesOrderSerie));
        }  
    }
}
