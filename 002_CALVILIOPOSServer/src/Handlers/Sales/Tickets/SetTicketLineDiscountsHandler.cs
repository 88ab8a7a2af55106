/*
 * Sets the cash and percentage discounts of one ticket line and audits each change. The line's
 * earlier discount state is captured before the ticket is modified. Both setters are then handed
 * to the line's IsChangedIntoFreeAfter check. Each discount kind gets at most one audit event:
 * established when the request gives a nonzero value, or removed when it gives zero but the line
 * had one before.
 */
using System;
using System.Runtime.CompilerServices;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketLineDiscountsHandler : AutoCommitMessageHandler<SetTicketLineDiscountsRequest>
    {
        private readonly ITicketRepository repository;
        private readonly IAuditEventDAO auditory;

        public SetTicketLineDiscountsHandler(ITicketRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SetTicketLineDiscountsRequest request)
        {
            Ticket ticket = this.repository.GetForModification(request.TicketId);
            TicketLine line = ticket.GetLineById(request.TicketLineId);
            // Captured before the setters run. Afterwards the line holds the requested values, and
            // a removal could no longer be told apart from a line that never had a discount.
            bool hadCashDiscount = line.CashDiscount != 0.000M;
            bool hadDiscountPercentage = line.DiscountPercentage != 0.000M;

            // Both setter calls are passed as one callback. When IsChangedIntoFreeAfter returns
            // true, an extra on-the-house event is logged ahead of the discount events.
            if (line.IsChangedIntoFreeAfter(() =>
            {
                ticket.SetCashDiscount(line, request.CashDiscount);
                // The request carries a percentage and the ticket takes a fraction, so 15 becomes
                // 0.15.
                ticket.SetDiscountRate(line, request.DiscountPercentage / 100m);
            }))
            {
                this.auditory.Register(Audit.Event(AuditEventType.TICKET_LINE_ON_THE_HOUSE, request, request.TicketId).Text(Msg.MSG_TICKET_LINE_WAS_ON_THE_HOUSE, Audit.String(line)));
            }

            // Example: the line had a cash discount of 2 and the request sends 0. This test fails,
            // hadCashDiscount is true, and a removal event is logged. With 0 before and 0 now,
            // nothing is logged.
            if (request.CashDiscount != 0.000M)
            {
                this.auditory.Register(Audit.Event(AuditEventType.TICKET_LINE_CASH_DISCOUNT, request, ticket.Id).Text(Msg.MSG_TICKET_LINE_CASH_DISCOUNT_ESTABLISHED, request.CashDiscount, Audit.String(line)));
            }
            else if (hadCashDiscount)
            {
                this.auditory.Register(Audit.Event(AuditEventType.TICKET_LINE_CASH_DISCOUNT, request, ticket.Id).Text(Msg.MSG_TICKET_LINE_DISCOUNT_REMOVED, Audit.String(line)));
            }

            if (request.DiscountPercentage != 0.000M)
            {
                // The audit text shows the percentage as sent, for example 15, not the stored
                // 0.15.
                this.auditory.Register(Audit.Event(AuditEventType.TICKET_LINE_PERCENTAGE_DISCOUNT, request, ticket.Id).Text(Msg.MSG_TICKET_LINE_PERCENTAGE_DISCOUNT_ESTABLISHED, request.DiscountPercentage, Audit.String(line)));
            }
            else if (hadDiscountPercentage)
            {
                this.auditory.Register(Audit.Event(AuditEventType.TICKET_LINE_PERCENTAGE_DISCOUNT, request, ticket.Id).Text(Msg.MSG_TICKET_LINE_DISCOUNT_REMOVED, Audit.String(line)));
            }

            return new SetTicketLineDiscountsResponse();
        }
    }
}
