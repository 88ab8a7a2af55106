/*
 * Builds a print preview for whichever document is linked to a ticket and returns it mapped to a
 * DTO. Process loads the point of sale and then looks for a cancellation, an invoice, a delivery
 * note and a sales order for the ticket, in that order. The first one found wins, and the ticket
 * itself is the fallback. Each branch passes the document to the matching CreatePrintJob overload
 * of the print job factory and asks the job for its preview. The preview then goes through
 * CreateResponse, so every outcome returns the same response type.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetDocumentPreviewHandler : AutoCommitMessageHandler<GetDocumentPreviewRequest>
    {
		private readonly IPrintJobFactory printJobFactory;
        private readonly ITicketRepository ticketRepository;
        private readonly IPosRepository posRepository;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IDeliveryNoteRepository deliveryNoteRepository;
        private readonly ICancellationRepository cancellationRepository;
        private readonly ISalesOrderRepository salesOrderRepository;
        private readonly IMapper<PrintPreview, PrintPreviewDTO> mapper;

        public GetDocumentPreviewHandler(ITicketRepository ticketRepository, IPosRepository posRepository, IMapper<PrintPreview, PrintPreviewDTO> mapper, IPrintJobFactory printJobFactory, IInvoiceRepository invoiceRepository, IDeliveryNoteRepository deliveryNoteRepository, ICancellationRepository cancellationRepository, ISalesOrderRepository salesOrderRepository)
        {
            this.ticketRepository = ticketRepository;
            this.salesOrderRepository = salesOrderRepository;
            this.cancellationRepository = cancellationRepository;
            this.deliveryNoteRepository = deliveryNoteRepository;
            this.invoiceRepository = invoiceRepository;
            this.printJobFactory = printJobFactory;
            this.mapper = mapper;
            this.posRepository = posRepository;
        }
		
		/// <summary>
		/// The order of the checks sets the priority. A ticket with both a cancellation and an
		/// invoice gets the cancellation preview. The plain ticket preview is reached only when all
		/// four lookups come back null.
		/// </summary>
		protected override AbstractMessage Process(GetDocumentPreviewRequest message)
        {
	        Pos pos = posRepository.FindById(message.PosId);
            Cancellation cancellation = this.cancellationRepository.FindByTicketId(message.TicketId);
            if (cancellation != null)
            {
                return CreateResponse(CreateCancellationPreview(pos, cancellationRepository.FindByTicketId(message.TicketId)));
            }
            // The invoice lookup is narrowed by the request's InvoiceProfile. An invoice under
            // another profile does not match, and the search moves on to delivery notes.
            Invoice invoice = invoiceRepository.FindByTicketId(message.TicketId,message.InvoiceProfile);
            if (invoice != null)
            {
                return CreateResponse(CreateInvoicePreview(pos, invoice));
            }
            DeliveryNote note = deliveryNoteRepository.FindByTicketId(message.TicketId);
            if (note != null)
            {
                return CreateResponse(CreateDeliveryNotePreview(pos, note));
            }
            SalesOrder salesOrder = salesOrderRepository.GetByTicketId(message.TicketId);
            if (salesOrder != null)
            {
                return CreateResponse(CreateSalesCreateOrderPreview(pos, salesOrder));
            }

            Ticket ticket = ticketRepository.GetForReadOnly(message.TicketId);
            return CreateResponse(CreateTicketPreview(pos, ticket));

        }

        /// <summary>
        /// All five branches share this wrapper. A preview of any document type comes back in a
        /// GetTicketPreviewResponse that carries the DTO produced by the injected mapper.
        /// </summary>
        private GetTicketPreviewResponse CreateResponse(PrintPreview preview)
        {
            return new GetTicketPreviewResponse { Preview = mapper.Map(preview) };
        }

        private PrintPreview CreateCancellationPreview(Pos pos, Cancellation cancellation)
        {
            return printJobFactory.CreatePrintJob(pos, cancellation).GetPrintPreview();
        }
        
        private PrintPreview CreateSalesCreateOrderPreview(Pos pos, SalesOrder salesOrder)
        {
            return printJobFactory.CreatePrintJob(pos, salesOrder).GetPrintPreview();
        }

        private PrintPreview CreateDeliveryNotePreview(Pos pos, DeliveryNote note)
        {
            return printJobFactory.CreatePrintJob(pos, note).GetPrintPreview();
        }

        private PrintPreview CreateInvoicePreview(Pos pos, Invoice invoice)
        {
            // Only the invoice overload takes an extra argument, and it is passed as false here.
            return printJobFactory.CreatePrintJob(pos, invoice, false).GetPrintPreview();
        }

        private PrintPreview CreateTicketPreview(Pos pos, Ticket ticket)
        {
            return printJobFactory.CreatePrintJob(pos, ticket).GetPrintPreview();
        }
    }
}
