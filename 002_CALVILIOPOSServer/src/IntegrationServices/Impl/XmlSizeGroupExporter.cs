/*
 * Exports every stored size group under a single SizeGroups element, or nothing when there are
 * none. The type match is exact, so only lowercase "sizegroups" is accepted, unlike the price list
 * exporter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.Stack.Extensions;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlSizeGroupExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            return type == "sizegroups";
        }

        public IEnumerable<XElement> Export()
        {
            var sizeGroups = UnitOfWork.CurrentSession.QueryOver<SizeGroup>().List();
            if (sizeGroups.Any())
            {
                yield return new XElement("SizeGroups", sizeGroups.Select(XmlExportFormatter.ToXElement));
            }
        }
    }
}
