/*
 * Imports sales orders from the XML "SalesOrders" section, on top of the shared document import
 * logic. GetItem reads the header fields, notes and ticket, and always attaches a customer.
 * SaveItem hands each order to SaveSalesOrder and then evicts documents. After all orders are
 * saved, AfterSaveItems advances each series' last number, and the ticket date is the sort key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.Stack.Persistence;
using log4net;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlSalesOrderImporter : XmlDocumentImporter<XSalesOrder>
    {
        public XmlSalesOrderImporter(IXsdValidator validator, ILog logger, ICustomerRepository customerRepository, IProductRepository productRepository, ITicketFactory ticketFactory)
            : base(validator, logger, customerRepository, productRepository, ticketFactory)
        { }

        protected override string ElementName
        {
            get { return "SalesOrders"; }
        }

        protected override XSalesOrder GetItem(XElement element)
        {
            // The ticket is labelled Serie-Number; for example, Serie "A" and Number 12 give
            // "A-12".
            var invoice = new XSalesOrder
            {
                Serie = element.Required<string>("Serie"),
                Number = element.Required<int>("Number"),
                DeliveryDate = element.OptionalNullable<DateTime>("DeliveryDate"),
                Status = element.Required<string>("Status"),
                Notes = GetNotes(element),
                Ticket = GetXTicket(element, string.Format("{0}-{1}", element.Required<string>("Serie"), element.Required<int>("Number"))),
            };
            
            // The customer is always wrapped as found. GetXCustomer receives the localized text
            // naming this order's Serie and Number, for use when the order has no Customer
            // element.
            invoice.Ticket.Customer = XOptionalNullable<XCustomer>.Found("Customer",
            GetXCustomer(element, Localize.Text(Res.Msg.MSG_SALES_ORDER_WITHOUT_CUSTOMER_ELEMENT,
                    element.Required<string>("Serie"),
                    element.Required<string>("Number"))));
           
            return invoice;
        }

        protected override XmlImportResult AfterSaveItems(IEnumerable<XSalesOrder> items, GlobalData global)
        {
            items.GroupBy(x => x.Serie).Each(
                group =>
                {
                    // Single throws unless exactly one known series has the group's name, so an
                    // order in an unknown series fails this step.
                    var serie = global.Series.Single(x => x.Name == group.Key);
                    // LastNumber becomes the highest imported number in the group; for example,
                    // orders A-3, A-7 and B-2 leave series A at 7 and B at 2.
                    serie.LastNumber = group.Max(i => i.Number);
                    UnitOfWork.CurrentSession.SaveOrUpdate(serie);

                    UnitOfWork.CurrentSession.Flush();
                });
            return XmlImportResult.Valid();
        }

        protected override Func<XSalesOrder, object> SortExpression
        {
            get { return x => x.Ticket.Date; }
        }

        protected override void SaveItem(XSalesOrder xInvoice, GlobalData global)
        {
            SaveSalesOrder(xInvoice, global);
            // Evicting after each order keeps the session from holding every imported document at
            // once.
            EvictAllDocuments();
        }

        protected override string FormatErrorMessage(XSalesOrder item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_SALES_ORDER, item.Serie, item.Number);
        }
    }
}
