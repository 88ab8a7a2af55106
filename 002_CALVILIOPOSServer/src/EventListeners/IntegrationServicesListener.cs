/*
 * Reacts to domain events about invoices, delivery notes, sales orders, cash transactions and day
 * close-outs by passing the affected documents to the XML integration service's ExportToFile.
 * Every Notify first calls EnsureDataIsPersisted, which flushes the current unit of work, and only
 * then exports, so pending changes are sent to the database before any export runs. Invoice
 * creation fans out into several exports. A cancelled delivery note exports two documents, and
 * each other event exports one.
 */
using System.Linq;
using CALVILIO.POS.Domain.EventListeners;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.IntegrationServices;
using CALVILIO.Stack.Persistence;
using log4net;

namespace CALVILIO.POS.Server.EventListeners
{
    public class IntegrationServicesListener : 
        IDomainEventListener<InvoiceCreatedEvent>,
        IDomainEventListener<InvoicePaymentChangedEvent>,
        IDomainEventListener<DayClosedEvent>, 
        IDomainEventListener<SystemDayClosedEvent>,
        IDomainEventListener<CashTransactionRegisteredEvent>,
        IDomainEventListener<DeliveryNoteCreatedEvent>,
        IDomainEventListener<DeliveryNoteCancelledEvent>,
        IDomainEventListener<DeliveryNotePaymentAddedEvent>,
        IDomainEventListener<SalesOrderCreatedEvent>,
        IDomainEventListener<SalesOrderPaymentAddedEvent>,
        IDomainEventListener<SalesOrderCancelledEvent>
    {
        private readonly IXmlIntegrationService service;
        private readonly ISalesOrderRepository salesOrderRepository;

        /// <summary>
        /// salesOrderRepository is used only to find the sales orders that belong to an invoice's
        /// ticket ids.
        /// </summary>
        public IntegrationServicesListener(IXmlIntegrationService service, ISalesOrderRepository salesOrderRepository)
        {
            this.service = service;
            this.salesOrderRepository = salesOrderRepository;
        }

        public void Notify(InvoiceCreatedEvent args)
        {
            EnsureDataIsPersisted();
            // When the invoice's content is delivery notes, each item is cast to DeliveryNote and
            // exported before the invoice itself. The cast requires every item to be a
            // DeliveryNote.
            if (args.Invoice.ContentType == Common.Documents.InvoiceContentType.DeliveryNote)
                args.Invoice.Items.Cast<Domain.Documents.DeliveryNote>().ToList().ForEach(service.ExportToFile);

            // envia las sales order de la invoice al server manager
            args.Invoice.GetTicketIds()
                .Select(id => this.salesOrderRepository.GetByTicketId(id))
                .Where(x => x != null)
                .ToList()
                .ForEach(service.ExportToFile);
            // The invoice is exported last, after its delivery notes and its sales orders. Ticket
            // ids whose lookup returns null are dropped by the Where above, so they produce no
            // export.
            service.ExportToFile(args.Invoice);
        }

        /// <summary>
        /// Al pagarse una venta hay que enviar el archivo correspondiente
        /// </summary>
        /// <param name="args">Argumentos</param>
        public void Notify(InvoicePaymentChangedEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.Invoice);
        }

        public void Notify(DayClosedEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.CloseOut);
        }

        public void Notify(SystemDayClosedEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.CloseOut);
        }

        public void Notify(CashTransactionRegisteredEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.Transaction);
        }

        public void Notify(DeliveryNoteCreatedEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.DeliveryNote);
        }

        public void Notify(DeliveryNotePaymentAddedEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.DeliveryNote);
        }

        public void Notify(DeliveryNoteCancelledEvent args)
        {
            EnsureDataIsPersisted();
            // The original note is exported before its cancellation note.
            service.ExportToFile(args.OriginalNote);
            service.ExportToFile(args.CancellationNote);
        }

        public void Notify(SalesOrderCreatedEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.SalesOrder);
        }

        public void Notify(SalesOrderPaymentAddedEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.SalesOrder);
        }

        public void Notify(SalesOrderCancelledEvent args)
        {
            EnsureDataIsPersisted();
            service.ExportToFile(args.SalesOrder);
        }

        /// <summary>
        /// Requires UnitOfWork.Current to be set when an event arrives, because every Notify calls
        /// this before exporting.
        /// </summary>
        protected void EnsureDataIsPersisted()
        {
            UnitOfWork.Current.Flush();
        }
    }
}
