/*
 * Exports customer master data: the type matches "customers" in any letter case, and Export reads
 * every Customer from the current unit-of-work session and yields one Customers element with one
 * child per customer.
 */
#region Using directives

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.Log;
using CALVILIO.Stack.Persistence;

#endregion

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlCustomerExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            return type.ToLower() == "customers";
        }

        public IEnumerable<XElement> Export()
        {                                    
            var customers = UnitOfWork.CurrentSession.QueryOver<Customer>().List();
            // With no customers nothing is yielded, not an empty Customers element; as an
            // iterator, the query runs only on enumeration.
            if (customers.Any())
            {                                
                yield return new XElement(
                    "Customers",
                    customers.Select(XmlExportFormatter.ToXElement));
            }
        }
    }
}
