/*
 * Exports VAT entries as a single Vats element for the type name "vats" in any case. It is
 * evaluated lazily and yields nothing when no VAT passes the filter.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlVatExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            return type.ToLower() == "vats";
        }

        public IEnumerable<System.Xml.Linq.XElement> Export()
        {
            var session = UnitOfWork.CurrentSession;
            var vats = session.QueryOver<Vat>().List();
            // A VAT is kept if it is enabled or has a name. A disabled VAT with a null or empty
            // name is dropped, while a disabled one named "Reduced" stays.
            var vats1 = vats.Where(x => x.Enabled || !string.IsNullOrEmpty(x.Name)).ToArray();

            if (vats1.Any())
                yield return new System.Xml.Linq.XElement("Vats", vats1.Select(XmlExportFormatter.ToXElement));
        }
    }
}
