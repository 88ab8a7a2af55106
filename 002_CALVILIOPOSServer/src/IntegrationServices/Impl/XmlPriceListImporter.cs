/*
 * Imports price lists from the XML "PriceLists" section, creating or updating each one by the Id
 * given in the XML. GetItem turns the VatIncluded flag into a ticket type. SaveItem loads or
 * inserts the PriceList, copies its name, ticket type and deletion date, then flushes and evicts
 * it. SortExpression orders deleted entries by deletion date, ahead of undeleted ones.
 */
using System;
using System.Xml.Linq;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.Stack.Persistence;
using log4net;
using NHibernate;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlPriceListImporter : XmlElementImporter<XmlPriceListImporter.XPriceList>
    {
        public XmlPriceListImporter(IXsdValidator validator, ILog logger)
            : base(validator, logger)
        { }

        protected override string ElementName
        {
            get { return "PriceLists"; }
        }

        protected override XPriceList GetItem(XElement element)
        {
            // VatIncluded true gives TicketType.RetailReceipt, and false gives TicketType.Receipt.
            return new XPriceList
            {
                Id = element.Required<int>("Id"),
                Name = element.Required<string>("Name"),
                Type = element.Required<bool>("VatIncluded") ? TicketType.RetailReceipt : TicketType.Receipt,
                DeletionDate = element.OptionalNullable<DateTime>("DeletionDate"),
            };
        }

        protected override void SaveItem(XPriceList xInvoice, GlobalData global)
        {
            var priceList = UnitOfWork.CurrentSession.Get<PriceList>(xInvoice.Id);
            if (priceList == null)
            {
                priceList = new PriceList(xInvoice.Name, xInvoice.Type).SetIdFromIntegrationServices(xInvoice.Id);
                UpdateDeletionDate(priceList, xInvoice.DeletionDate);
                // ReplicationMode.Exception inserts the list under its XML Id and throws if that
                // Id is already stored.
                UnitOfWork.CurrentSession.Replicate(priceList, ReplicationMode.Exception);
            }

            // This runs for new and existing lists alike, so a name or VAT change in the XML
            // overwrites the stored value.
            priceList.Name = xInvoice.Name;
            priceList.TicketType = xInvoice.Type;
            UpdateDeletionDate(priceList, xInvoice.DeletionDate);
            
            // Flushing and then evicting writes each list immediately and keeps it out of the
            // session while the next item is saved.
            UnitOfWork.CurrentSession.Flush();
            UnitOfWork.CurrentSession.Evict(priceList);
        }

        protected override string FormatErrorMessage(XPriceList item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_PRICE_LIST, item.Id, item.Name);
        }

        protected override Func<XPriceList, object> SortExpression
        {
            get { return x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue ? x.DeletionDate.Value : DateTime.MaxValue; }
        }

        public class XPriceList
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public TicketType Type { get; set; }
            public XOptionalNullable<DateTime> DeletionDate { get; set; }
        }
    }
}
