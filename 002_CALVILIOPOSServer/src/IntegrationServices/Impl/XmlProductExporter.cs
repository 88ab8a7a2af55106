/*
 * Builds the product part of a master-data export. Export loads every product and every price list
 * with no deletion date from the current unit-of-work session, then works out each product's
 * display position within its family. It passes the product, the price lists and that position to
 * XmlExportFormatter. CanExport matches "products" in any letter case. Export is an iterator, so
 * the queries run only when the result is enumerated and a session must be current then. It yields
 * one Products element, or nothing when there are no products.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using NHibernate.Transform;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlProductExporter : IXmlElementMasterDataExporter
    {
        private readonly IDisplayOrderDAO displayDAO;


        public XmlProductExporter(IDisplayOrderDAO displayDAO)
        {
            this.displayDAO = displayDAO;
        }

        public bool CanExport(string type)
        {
            return type.ToLower() == "products";
        }

        public IEnumerable<System.Xml.Linq.XElement> Export()
        {
            // DistinctRootEntity keeps each product only once. BuildOrderCache adds entries by
            // product id and would throw on a repeated id.
            var products = UnitOfWork.CurrentSession.QueryOver<Product>()
                .TransformUsing(Transformers.DistinctRootEntity)
                .List();
            var priceLists = UnitOfWork.CurrentSession.QueryOver<PriceList>().Where(x => x.DeletionDate == null).List();
            var productIdToOrderInFamily = BuildOrderCache(products);

            if (products.Any())
                yield return
                    new System.Xml.Linq.XElement("Products",
                        products.Select(product => XmlExportFormatter.ToXElement(product, priceLists, productIdToOrderInFamily[product.Id]))
                    );
        }

        private IDictionary<int, int?> BuildOrderCache(IEnumerable<Product> products)
        {
            var productByGroupedFamily = products.GroupBy(x => x.Family.Id).ToArray();
            var result = new Dictionary<int, int?>();
            foreach (var productByFamily in productByGroupedFamily)
            {
                // Products whose family id is 0 map to a null order and trigger no DAO call.
                if(productByFamily.Key == 0)
                {
                    foreach (var product in productByFamily)
                        result.Add(product.Id, null);
                    continue;
                }
                var orderMap = displayDAO.GetFamilyItems(productByFamily.Key);
                foreach (var product in productByFamily)
                {
                    // A product missing from the family's order map gets a null order rather than
                    // a default priority.
                    var productOrder = orderMap.FirstOrDefault(x => x.EntityId == product.Id);
                    result.Add(product.Id, productOrder == null ? null : (int?) productOrder.Priority );
                }
            }
            return result;
        }
    }
}
