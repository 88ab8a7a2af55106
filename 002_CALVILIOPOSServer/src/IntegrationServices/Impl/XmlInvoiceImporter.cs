/*
 * Imports invoices from XML into the point-of-sale database. GetItem turns each invoice element
 * into an XInvoice with its POS, user, payments, items and optional related invoice. It rejects
 * invoices whose items mix content types and gives every item's ticket the same customer. SaveItem
 * skips invoices already stored, checks any related invoice, and creates the invoice from a single
 * ticket, a sales order, or delivery notes. AfterSaveItems then moves each affected series'
 * LastNumber to the highest imported number for invoices, item series and related sales orders.
 * SortExpression supplies the invoice date as the sort key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Customers;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Infrastructure.Dmo;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.Stack.Extensions;
using CALVILIO.Stack.Persistence;
using log4net;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlInvoiceImporter : XmlDocumentImporter<XInvoice>
    {
        public XmlInvoiceImporter(
            IXsdValidator validator, 
            ILog logger, 
            ICustomerRepository customerRepository, 
            IProductRepository productRepository,
            ITicketFactory ticketFactory) :
                base(validator, logger, customerRepository, productRepository, ticketFactory)
        {}

        /// <summary>
        /// Element name handed to the base importer.
        /// </summary>
        protected override string ElementName
        {
            get { return "Invoices"; }
        }

        protected override XInvoice GetItem(XElement element)
        {
            // Serie and Number are read again for each error message, with Number read as a string
            // there so it can be formatted.
            var xInvoice = new XInvoice
                {
                    Serie = element.Required<string>("Serie"),
                    Number = element.Required<int>("Number"),
                    VatIncluded = element.Required<bool>("VatIncluded"),
                    BusinessDay = element.Required<DateTime>("BusinessDay"),
                    Date = element.Required<DateTime>("Date"),
                    PrintCount = element.Required<int>("PrintCount"),
                    Pos = GetXPos(element,
                                  Localize.Text(Res.Msg.MSG_INVOICE_WITHOUT_POS_ELEMENT, element.Required<string>("Serie"), element.Required<string>("Number"))),
                    User = GetXUser(element, Localize.Text(Res.Msg.MSG_INVOICE_WITHOUT_USER_ELEMENT, element.Required<string>("Serie"), element.Required<string>("Number"))),
                    Payments =
                        GetXPayments(element, Localize.Text(Res.Msg.MSG_INVOICE_WITHOUT_PAYMENTS_ELEMENT, element.Required<string>("Serie"), element.Required<string>("Number"))),
                    Items = GetInvoiceItems(element),
                    RelatedInvoice = GetRelatedInvoice(element),
                };

            // More than one distinct ContentType, for example one "T" item and one "D" item, fails
            // the invoice. The grouping is case-sensitive, so "t" and "T" count as different
            // types.
            if (xInvoice.Items.GroupBy(x => x.ContentType).Count() > 1)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVOICE_ITEMS_MUST_BE_OF_THE_SAME_TYPE, xInvoice.Serie, xInvoice.Number));
            }

            // A customer is required when any item is a delivery note ("D") or any item's ticket
            // carries a related sales order. Otherwise the customer element is read as optional.
            bool invoiceNeedsCustomer = xInvoice.Items.Any(x => (x.ContentType == "D" || x.Ticket.RelatedSalesOrder.IsPresent));
            
            xInvoice.Customer = invoiceNeedsCustomer ? 
                XOptionalNullable<XCustomer>.Found("Customer", GetXCustomer(element, Localize.Text(Res.Msg.MSG_INVOICE_WITHOUT_CUSTOMER_ELEMENT, element.Required<string>("Serie"), element.Required<string>("Number")))) : 
                GetOptionalXCustomer(element);

            // Every item's ticket gets the invoice's customer value, whether it was found or not.
            xInvoice.Items.Each(x => x.Ticket.Customer = xInvoice.Customer);

            return xInvoice;
        }

        protected override void SaveItem(XInvoice xInvoice, GlobalData global)
        {

            // The series may be used by invoices, original invoices, credit notes or original
            // credit notes, so all four document types are passed to the check.
            AssertSerieIsNotActivated(xInvoice.Serie,
                                      global,
                                      DocumentType.Invoice,
                                      DocumentType.InvoiceOriginal,
                                      DocumentType.CreditNote,
                                      DocumentType.CreditNoteOriginal);

            // An invoice whose serie and number already exist is skipped without error, so
            // importing the same file again adds nothing.
            if( ExistsInvoice(xInvoice.Serie, xInvoice.Number) )
            {
                return;
            }

            // A referenced invoice must already be in the database, otherwise EnsureExists throws.
            xInvoice.RelatedInvoice.IfPresent(x => 
                EnsureExists(xInvoice, x.Serie, x.Number));

            var pos = GetPos(xInvoice.Pos.Id, global, Localize.Text(Res.Msg.MSG_INVOICE_WITH_INVALID_POS, xInvoice.Pos.Id, xInvoice.Serie, xInvoice.Number));
            var user = AssertUser(xInvoice.User.Id, global, Localize.Text(Res.Msg.MSG_INVOICE_WITH_INVALID_USER, xInvoice.User.Id, xInvoice.Serie, xInvoice.Number));
            // Single throws if no series, or more than one series, has the invoice's name.
            Serie serie = global.Series.Single(x => x.Name == xInvoice.Serie);

            // The serial number is supplied as a delegate that returns the serie and number from
            // the XML.
            var createInvoiceParams = new CreateInvoiceParams(serie.DocumentType,
                                                              () => new SerialNumber(xInvoice.Serie, xInvoice.Number),
                                                              xInvoice.BusinessDay,
                                                              pos,
                                                              user,
                                                              GetCollectedAmount(xInvoice, global))
                //Usa la fecha que viene en el xml
                .ForceCreationDate(xInvoice.Date)
                .SaveUsing(i =>
                            {
                                // Each invoice is flushed at once, so the raw SQL in ExistsInvoice
                                // can see it when later invoices in the same import are checked.
                                UnitOfWork.CurrentSession.Save(i);
                                UnitOfWork.CurrentSession.Flush();
                            });

            // Exactly one "T" item takes the ticket path. Anything else goes to the delivery-note
            // path, which requires every item to be "D".
            if(IsSingleTicket(xInvoice))
            {
                CreateInvoiceFromTicket(xInvoice, global, createInvoiceParams);
            }
            else
            {
                CreateInvoiceFromNotes(xInvoice, global, createInvoiceParams);
            }

            EvictAllDocuments();
        }

        /// <summary>
        /// A ticket tied to a sales order becomes a sales order marked "Invoiced" and is invoiced
        /// through it. Any other ticket is saved and invoiced directly.
        /// </summary>
        private void CreateInvoiceFromTicket(XInvoice xInvoice, GlobalData global, CreateInvoiceParams @params)
        {
            var xTicket = xInvoice.Items.Single().Ticket;

            if(xTicket.RelatedSalesOrder.IsPresent)
            {
                var salesOrder = SaveSalesOrder(CreateXSalesOrderFrom(xInvoice), global);

                Invoice.Create(@params, salesOrder);
            }
            else
            {
                var ticket = SaveTicket(xTicket, global);
                Invoice.Create(@params, ticket);
            }
        }

        private void CreateInvoiceFromNotes(XInvoice xInvoice, GlobalData global, CreateInvoiceParams @params)
        {
            var notes = SaveDeliveryNotes(xInvoice, global);

            Invoice.Create(@params, notes);
        }

        private DeliveryNote[] SaveDeliveryNotes(XInvoice xInvoice, GlobalData @global)
        {
            // The check compares in upper case. Because mixed types were already rejected in
            // GetItem, this fails for invoices made of several "T" items, for example two tickets.
            Check.Require(xInvoice.Items.All(x => x.ContentType.ToUpper() == "D"));
            return xInvoice.Items.Select(x => SaveDeliveryNote(CreateXDeliveryNoteFrom(x), global)).ToArray();
        }

        /// <summary>
        /// The sales order takes its serie and number from the ticket's related sales order and
        /// uses the invoice date as its delivery date.
        /// </summary>
        private XSalesOrder CreateXSalesOrderFrom(XInvoice invoice)
        {
            var ticket = invoice.Items.Single().Ticket;

            return new XSalesOrder
                       {
                           DeliveryDate = XOptionalNullable<DateTime>.Found("DeliveryDate", invoice.Date),
                           Notes = "",
                           Number = ticket.RelatedSalesOrder.Value.Number,
                           Serie = ticket.RelatedSalesOrder.Value.Serie,
                           Status = "Invoiced",
                           Ticket = ticket,
                       };
        }

        private XDeliveryNote CreateXDeliveryNoteFrom(XInvoiceItem item)
        {
            // The Serie and Number values are read from the item's optional fields, which
            // delivery-note items carry in the XML.
            return new XDeliveryNote
            {
                Notes = "",
                Number = item.Number.Value,
                Serie = item.Serie.Value,
                Status = "Invoiced",
                Ticket = item.Ticket,
            };
        }

        /// <summary>
        /// Prepayments are excluded. The collected amount is the paid amount minus the change: paid
        /// 50 with 7.5 change collects 42.5. The Select is lazy, so payment methods are looked up
        /// only when the result is enumerated.
        /// </summary>
        private IEnumerable<CollectAmount> GetCollectedAmount(XInvoice xInvoice, GlobalData global)
        {
            return xInvoice.Payments.Where(x => !x.IsPrepayment).Select(x =>
                    {
                        PaymentMethod paymentMethod = GetPaymentMethod(x.MethodId, global, Localize.Text(Res.Msg.MSG_INVOICE_WITH_INVALID_PAYMENT_METHOD, x.MethodId, xInvoice.Serie, xInvoice.Number));

                        return new CollectAmount(paymentMethod, x.PaidAmount - x.ChangeAmount, x.ExtraInformation);
                    });
        }

        protected override XmlImportResult AfterSaveItems(IEnumerable<XInvoice> items, GlobalData global)
        {
            // For each invoice series, LastNumber becomes the highest imported number. For
            // example, invoices A-10, A-12 and A-11 set series A to 12.
            items.GroupBy(x => x.Serie)
                .Each(group =>
                            {
                                Serie serie = global.Series.Single(x => x.Name == group.Key);
                                serie.LastNumber = group.Max(i => i.Number);

                                UnitOfWork.CurrentSession.SaveOrUpdate(serie);
                                UnitOfWork.CurrentSession.Flush();
                            });


            // The same update is done for the series named on invoice items, such as delivery
            // notes. Items without a serie are dropped, and items without a number are ignored
            // when taking the maximum.
            items.SelectMany(invoice => invoice.Items)
                 .GroupBy(item => item.Serie)
                 .Where(group => group.Key.IsPresent)
                 .Each(group =>
                 {
                     Serie serie = global.Series.Single(x => x.Name == group.Key.Value);
                     serie.LastNumber = @group.Where(x => x.Number.IsPresent).Max(y => y.Number.Value);

                     UnitOfWork.CurrentSession.SaveOrUpdate(serie);
                     UnitOfWork.CurrentSession.Flush();
                 });
            
            // Series of the related sales orders are updated with the highest sales-order number
            // seen.
            items.SelectMany(i => i.Items)
                 .Where(i => i.Ticket.RelatedSalesOrder.IsPresent)
                 .Select(i => i.Ticket.RelatedSalesOrder.Value)
                 .GroupBy(salesOrder => salesOrder.Serie)
                 .Each(group =>
                     {
                         var serie = global.Series.Single(x => x.Name == group.Key);
                         serie.LastNumber = group.Max(y => y.Number);

                         UnitOfWork.CurrentSession.SaveOrUpdate(serie);
                         UnitOfWork.CurrentSession.Flush();
                     });

            return XmlImportResult.Valid();
        }

        protected override Func<XInvoice, object> SortExpression
        {
            get { return x => x.Date; }
        }

        /// <summary>
        /// Compared in upper case, so a single "t" item also counts as a ticket.
        /// </summary>
        private bool IsSingleTicket(XInvoice xInvoice)
        {
            return xInvoice.Items.Count() == 1 && xInvoice.Items.Single().ContentType.ToUpper() == "T";
        }

        private void EnsureExists(XInvoice item, string serie, int number)
        {
            if(!ExistsInvoice(serie, number))
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_RELATED_INVOICE_NOT_FOUND, item.Serie, item.Number, serie, number));
            }
        }

        /// <summary>
        /// The query yields 1 when a matching row exists and no row otherwise, so a null result
        /// from UniqueResult means absent.
        /// </summary>
        private bool ExistsInvoice(string serie, int number)
        {
            return UnitOfWork
                    .CurrentSession
                    .CreateSQLQuery("select 1 from Invoice where Serie = :serie and Number = :number")
                    .SetParameter("serie", serie)
                    .SetParameter("number", number)
                    .UniqueResult<int?>()
                    .HasValue;
        }

        protected override string FormatErrorMessage(XInvoice item)
        {
            // The error text identifies the failing invoice by its serie and number.
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_SALES_ORDER, item.Serie, item.Number);
        }

        private XInvoiceItem[] GetInvoiceItems(XElement element)
        {
            var invoiceSerie = element.Required<string>("Serie");
            var invoiceNumber = element.Required<int>("Number");

            // Each Item under InvoiceItems gets the parent invoice's serie and number, which are
            // used to identify its ticket.
            return element.Element("InvoiceItems").Elements("Item").Select(i => GetInvoiceItem(invoiceSerie, invoiceNumber, i)).ToArray();
        }

        /// <summary>
        /// Returns NotFound when the element is missing. When it is present, both Serie and Number
        /// are required.
        /// </summary>
        private XOptional<XRelatedInvoice> GetRelatedInvoice(XElement element)
        {
            var elementRelatedInvoice = element.Element("RelatedInvoice");

            if(elementRelatedInvoice == null)
            {
                return XOptionalNullable<XRelatedInvoice>.NotFound("RelatedInvoice");
            }

            return XOptionalNullable<XRelatedInvoice>.Found("RelatedInvoice", new XRelatedInvoice
            {
                Serie = elementRelatedInvoice.Required<string>("Serie"),
                Number = elementRelatedInvoice.Required<int>("Number"),
            });
        }

        private XInvoiceItem GetInvoiceItem(string invoiceSerie, int invoiceNumber, XElement element)
        {
            var contentType = element.Required<string>("ContentType");
            var serie = element.Optional<string>("Serie");
            var number = element.Optional<int>("Number");

            // This builds the identification passed to GetXTicket, such as "A-15" for a ticket
            // item, or "A-15/B-3" for a delivery note with serie B and number 3.
            var identification = string.Format("{0}-{1}", invoiceSerie, invoiceNumber);
            if(contentType == "D")
            {
                identification += string.Format("/{0}-{1}", serie.Value, number.Value);                
            }
            
            return new XInvoiceItem
            {
                ContentType = contentType,
                Serie = serie,
                Number = number,
                Ticket = GetXTicket(element, identification),
            };
        }
    }
}
