/*
 * Turns each delivery-note XML element into an XDeliveryNote and stores it, by overriding the
 * hooks of XmlDocumentImporter. GetItem reads the series, number, status, notes, ticket and
 * customer. SortExpression orders the notes by ticket date. SaveItem stores one note and then
 * evicts the loaded documents. AfterSaveItems moves each series' last number up to the highest
 * number imported for that series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.Stack.Persistence;
using log4net;
using System.Xml.Linq;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlDeliveryNoteImporter : XmlDocumentImporter<XDeliveryNote>
    {
        public XmlDeliveryNoteImporter(IXsdValidator validator, ILog logger, ICustomerRepository customerRepository,
            IProductRepository productRepository, ITicketFactory ticketFactory)
            : base(validator, logger, customerRepository, productRepository, ticketFactory)
        {
        }

        protected override string ElementName
        {
            get { return "DeliveryNotes"; }
        }

        /// <summary>
        /// Serie and Number are read a second time to build the reference passed to GetXTicket, so
        /// Serie "A" with Number 15 gives "A-15".
        /// </summary>
        protected override XDeliveryNote GetItem(XElement element)
        {
            var deliveryNote = new XDeliveryNote
            {
                Serie = element.Required<string>("Serie"),
                Number = element.Required<int>("Number"),
                Status = element.Required<string>("Status"),
                Notes = GetNotes(element),
                Ticket = GetXTicket(element, string.Format("{0}-{1}", element.Required<string>("Serie"), element.Required<int>("Number"))),
            };
            // The customer is attached after the initializer because it goes on the ticket created
            // inside it. The message for a missing customer element names the note by its series
            // and number.
            deliveryNote.Ticket.Customer = XOptionalNullable<XCustomer>.Found("Customer", GetXCustomer(element, Localize.Text(Res.Msg.MSG_DELIVERY_NOTE_WITHOUT_CUSTOMER_ELEMENT, new Object[] { element.Required<string>("Serie"), element.Required<string>("Number"), })));
			return deliveryNote;
        }
		
		/// <summary>
		/// Eviction runs after every single save, not once per batch.
		/// </summary>
		protected override void SaveItem(XDeliveryNote xDeliveryNote, GlobalData global)
		{
			SaveDeliveryNote(xDeliveryNote, global);
			EvictAllDocuments();
		}

        /// <summary>
        /// Groups the imported notes by series and sets LastNumber to the largest number in each
        /// group, so numbers 3, 7 and 5 in series "B" give 7. Single throws unless exactly one
        /// series in global has that name. Each series is saved and flushed inside the loop.
        /// </summary>
        protected override XmlImportResult AfterSaveItems(IEnumerable<XDeliveryNote> items, GlobalData global)
        {
            items.GroupBy(x => x.Serie).Each(group =>
            {
                var serie = global.Series.Single(x => x.Name == group.Key);
                serie.LastNumber = group.Max(i => i.Number);
                UnitOfWork.CurrentSession.SaveOrUpdate(serie);
                UnitOfWork.CurrentSession.Flush();
            });
            return XmlImportResult.Valid();
        }

        protected override Func<XDeliveryNote, object> SortExpression
        {
            get { return x => x.Ticket.Date; }
        }

        protected override string FormatErrorMessage(XDeliveryNote item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_SALES_ORDER, item.Serie, item.Number);
        }
    }
}
