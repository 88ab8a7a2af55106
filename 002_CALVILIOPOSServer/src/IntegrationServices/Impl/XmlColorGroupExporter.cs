/*
 * Exports all stored color groups as a single XML element when asked for the "colorgroups" type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.Stack.Persistence;
using NHibernate;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlColorGroupExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            return type == "colorgroups";
        }

        public IEnumerable<System.Xml.Linq.XElement> Export()
        {
            var colorGroups = UnitOfWork.CurrentSession.QueryOver<ColorGroup>().List();

            // With no color groups nothing is yielded, not even an empty ColorGroups element, and
            // the query runs only when the result is enumerated.
            if (colorGroups.Any())
            {
                yield return new XElement("ColorGroups",
                    colorGroups.Select(XmlExportFormatter.ToXElement));
            }
        }
    }
}
