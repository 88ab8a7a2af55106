/*
 * Closes an open ticket by creating an invoice from it and returns that invoice mapped as a
 * last-sale DTO. Process registers two reactions before touching the domain. A printer failure
 * becomes a PrintError. Invoice creation is audited, with a second audit entry if the point of
 * sale's cash amount ends up negative. It then loads the ticket for modification and lets it
 * refresh its customer CIF for the requested invoice type. Finally it maps the request parameters
 * and builds the invoice from both with Invoice.Create.
 */
using System;

using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

using CALVILIO.POS.Bus.Common.Errors;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class CloseTicketHandler : AutoCommitMessageHandler<CloseTicketRequest>
    {

        readonly ITicketRepository ticketRepository;
        readonly ILastSaleMapper saleMapper;
        readonly IMapper<CreateInvoiceParamsDTO, CreateInvoiceParams> paramsMapper;
        readonly IAuditEventDAO auditory;
        readonly ICustomerRepository customerRepository;

        public CloseTicketHandler(
            ITicketRepository ticketRepository,
            IAuditEventDAO auditory,
            ILastSaleMapper saleMapper,
            IMapper<CreateInvoiceParamsDTO, CreateInvoiceParams> paramsMapper,
            ICustomerRepository customerRepository)
        {
            this.paramsMapper = paramsMapper;
            this.customerRepository = customerRepository;
            this.saleMapper = saleMapper;
            this.auditory = auditory;
            this.ticketRepository = ticketRepository;
        }

        protected override AbstractMessage Process(CloseTicketRequest request)
        {
            // Registered ahead of Invoice.Create, which is the call these events can come from.
            On<PrinterFailedEvent>(x => FailWith<PrintError>(e => e.Message = x.ErrorMessage));
            On<InvoiceCreatedEvent>(x => AuditInvoiceCreated(request, x.Invoice));

            var ticket = ticketRepository.GetForModification(request.TicketId);
            // Runs before the invoice is built, so the ticket that Invoice.Create reads already
            // carries any customer update made for this invoice type.
            ticket.UpdateCustomerCifIfNeeded(request.Params.InvoiceType, customerRepository);
            var parameters = paramsMapper.Map(request.Params);

            // The invoice is made from the mapped parameters and the modified ticket. The handler
            // does not save it explicitly.
            var invoice = Invoice.Create(parameters, ticket);

            return new CloseTicketResponse { Sale = saleMapper.Map(invoice) };
        }

        void AuditInvoiceCreated(CloseTicketRequest message, Invoice invoice)
        {
            // Records the closed ticket's id, the invoice text and its net amount, with the
            // payments as details.
            auditory.Register(Audit
               .Event(AuditEventType.CloseTicket, message, message.TicketId)
               .Text(Msg.MSG_TICKET_CLOSED, Audit.String(invoice), invoice.Amount.Net)
               .Details(Audit.Details(invoice.Payments)));

            // Only strictly negative balances are flagged. For example, a CurrentAmount of -5 adds
            // an InvalidAmount entry naming the point of sale, the -5 and the invoice, while 0
            // adds nothing.
            if (invoice.Pos.CurrentAmount < 0)
            {
                auditory.Register(Audit
                    .Event(AuditEventType.InvalidAmount, message)
                    .Text(Msg.MSG_NEGATIVE_AMOUNT_CAUSED_BY_CLOSED_TICKET,
                          Audit.String(invoice.Pos), invoice.Pos.CurrentAmount, Audit.String(invoice)));
            }
        }
    }
}
