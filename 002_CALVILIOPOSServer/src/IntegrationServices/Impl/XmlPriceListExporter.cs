/*
 * Exports every stored price list under a single PriceLists element when asked for "pricelists" in
 * any letter case. When no price lists are stored, Export yields nothing rather than an empty
 * element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Extensions;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Infrastructure.System.Impl;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlPriceListExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            return type.ToLower() == "pricelists";
        }

        public IEnumerable<XElement> Export()
        {
            var pricelists = UnitOfWork.CurrentSession.QueryOver<PriceList>().List();
            if (pricelists.Any())
            {
                yield return new XElement("PriceLists", pricelists.Select(XmlExportFormatter.ToXElement));
            }
        }
        
    }
}
