/*
 * Exports non-cash payment methods as a single PaymentMethods XML element, whose children come
 * from XmlExportFormatter.ToXElement.
 */
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlPaymentMethodExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            // The match ignores case, so "PaymentMethods" and "PAYMENTMETHODS" both select this
            // exporter. A null type throws.
            return type.ToLower() == "paymentmethods";
        }

        public IEnumerable<XElement> Export()
        {
            var all = UnitOfWork.CurrentSession
                .QueryOver<PaymentMethod>()
                .List();
            
            // Cash methods are filtered out in memory, after every payment method has been loaded
            // from the session.
            var methods = all.Where(x => !x.IsCash).ToArray();

            // Export yields exactly one element even when no method is left, in which case the
            // element is empty.
            yield return new XElement("PaymentMethods", methods.Select(XmlExportFormatter.ToXElement));
        }
    }
}
