/*
 * Exports every offer without a deletion date as a single Offers element, formatting each offer
 * against the price lists that have no deletion date. When there are no such offers, nothing is
 * yielded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Extensions;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlOfferExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            // The type is matched case-insensitively.
            return type.ToLower() == "offers";
        }

        public IEnumerable<XElement> Export()
        {
            // DistinctRootEntity removes duplicate Offer rows that joined results can return.
            IList<Offer> offers = UnitOfWork.CurrentSession.QueryOver<Offer>()
                                                                     .Where(x => x.DeletionDate == null)
                                                                     .TransformUsing(NHibernate.Transform.Transformers.DistinctRootEntity)
                                                                     .List();

            IList<PriceList> priceLists = UnitOfWork.CurrentSession.QueryOver<PriceList>().Where(x => x.DeletionDate == null).List();

            if (offers.Any())
            {
                yield return new XElement("Offers", offers.Select(x => XmlExportFormatter.ToXElement(x, priceLists)));
            }
        }
    }
}
