/*
 * Adds payments to an open ticket and audits the change. Process loads the ticket with
 * GetForModification, maps the payment DTOs to CollectAmount values and loads the POS. It builds
 * the payments with PaymentsBuilder at the current time truncated to seconds and adds them to the
 * ticket. The sign of PrepayAmount chooses between a payment-added and a payment-removed audit
 * event. The response carries the ticket mapped as the last sale.
 */
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class AddTicketPaymentsHandler : AutoCommitMessageHandler<AddTicketPaymentsRequest>
    {
        private readonly ITicketRepository repository;
        private readonly IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper;
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;
        private readonly ILastSaleMapper saleMapper;

        public AddTicketPaymentsHandler(ITicketRepository repository,
            IAuditEventDAO auditory,
            IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper,
            IPosRepository posRepository,
            ILastSaleMapper saleMapper)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.paymentsMapper = paymentsMapper;
            this.posRepository = posRepository;
            this.saleMapper = saleMapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(AddTicketPaymentsRequest request)
        {
            Ticket ticket = repository.GetForModification(request.TicketId);
            CollectAmount[] payments = paymentsMapper.Map(request.Payments);
            var pos = posRepository.FindById(request.PosId);
            var pb = new PaymentsBuilder(pos, SystemTime.NowTruncToSeconds(), request.PrepayAmount, payments, true);
            // The payments are added before auditing, so the recorded amount matches what the
            // ticket received.
            ticket.AddPayments(pb.Build());
            // Zero or positive logs TicketPaymentAdded and negative logs TicketPaymentRemoved. For
            // example, 10 is added and -10 is removed. These events hold only the ticket id and
            // the amount, with no details.
            if (request.PrepayAmount >= 0)
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.TicketPaymentAdded, request, ticket.Id)
                        .Text(
                            Res.Msg.MSG_TICKET_PAYMENT_ADDED,
                            request.PrepayAmount));
            }
            else
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.TicketPaymentRemoved, request, ticket.Id)
                        .Text(
                            Res.Msg.MSG_TICKET_PAYMENT_REMOVED,
                            request.PrepayAmount));
            }

            // The sale mapper gets both the updated ticket and the request.
            return new AddTicketPaymentsResponse { Sale = saleMapper.Map(ticket, request) };
        }
    }
}
