/*
 * Refunds a plain ticket that has no invoice and returns the refund mapped as the latest sale.
 * Process loads the ticket through GetForModification, maps the refund parameters and subscribes
 * to printer-failure and invoice-created events. Invoice.Refund then builds the refund from the
 * ticket. Creating the refund triggers a RefundCreated audit entry, using the message for refunds
 * made without an invoice.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class RefundTicketHandler : AutoCommitMessageHandler<RefundTicketRequest>
    {
        readonly ITicketRepository ticketRepository;
        readonly IMapper<Bus.Sales.Tickets.DTOs.CreateInvoiceParamsDTO, CreateRefundParams> paramsMapper;
        readonly ILastSaleMapper saleMapper;
        readonly IAuditEventDAO auditory;

        public RefundTicketHandler(ITicketRepository ticketRepository, IMapper<Bus.Sales.Tickets.DTOs.CreateInvoiceParamsDTO, CreateRefundParams> paramsMapper, ILastSaleMapper saleMapper, IAuditEventDAO auditory)
        {
            this.ticketRepository = ticketRepository;
            this.auditory = auditory;
            this.saleMapper = saleMapper;
            this.paramsMapper = paramsMapper;
        }

        protected override AbstractMessage Process(RefundTicketRequest request)
        {
            // GetForModification is used here, unlike the plain FindById in the invoice refund
            // handler, because the ticket itself is the document being refunded.
            var ticket = ticketRepository.GetForModification(request.TicketId);
            var parameters = paramsMapper.Map(request.Params);

            this.On<Domain.Events.PrinterFailedEvent>(x =>
            {
                this.FailWith<PrintError>(e =>
                {
                    e.Message = x.ErrorMessage;
                });
            });

            // The closure captures the loaded ticket and passes it to the audit helper together
            // with the created refund.
            this.On<Domain.Events.InvoiceCreatedEvent>(x =>
            {
                AuditInvoiceCreated(request, x.Invoice, ticket);
            });

            // The subscriptions above are already in place, so events raised while the refund is
            // built are handled.
            var refund = Invoice.Refund(parameters, ticket);
            return new RefundTicketResponse
            {
                Sale = saleMapper.Map(refund)
            };
        }

        /// <summary>
        /// The entry is keyed to the refund's first ticket id and describes only the refund,
        /// because there is no source invoice to name. First throws if the refund reports no
        /// tickets.
        /// </summary>
        void AuditInvoiceCreated(RefundTicketRequest message, Invoice refund, Ticket ticket)
        {
            auditory.Register(Audit
                .Event(Bus.Security.DTOs.AuditEventType.RefundCreated, message, refund.GetTicketIds().First())
                .Text(Res.Msg.MSG_REFUND_CREATED_WITHOUT_INVOICE, Audit.String(refund))
                .Details(Audit.Details(refund.Payments)));
        }
    }
}
