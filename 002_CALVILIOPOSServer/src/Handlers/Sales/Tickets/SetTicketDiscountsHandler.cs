/*
 * Replaces a ticket's cash and percentage discounts with the request's values and registers audit
 * events saying which discounts were set or cleared. Before overwriting, it notes whether each old
 * discount was non-zero, because the "removed" events depend on those previous values.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketDiscountsHandler : AutoCommitMessageHandler<SetTicketDiscountsRequest>
    {
        private readonly ITicketRepository repository;
        private readonly IAuditEventDAO auditory;

        public SetTicketDiscountsHandler(ITicketRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SetTicketDiscountsRequest request)
        {
            Ticket ticket = repository.GetForModification(request.TicketId);

            // Both flags must be computed before the assignments below, since they read the
            // ticket's previous discounts. A non-zero percentage counts as changed only when it
            // did not come from the default discount.
            bool cashDiscountChanged = ticket.CashDiscount != 0;
            bool discountPercentageChanged = ticket.DiscountPercentage != 0 && !ticket.IsDefaultDiscountApplied;

            ticket.CashDiscount = request.CashDiscount;
           
            // The request carries a percentage and the ticket stores a rate, hence the division by
            // 100.
            ticket.DiscountRate = request.DiscountPercentage/100;

            // A non-zero cash discount is audited as established. Zero is audited as removed only
            // when the ticket previously had a cash discount, so clearing an already empty
            // discount logs nothing; both branches use the TicketCashDiscountEstablished event
            // type with different messages.
            if (request.CashDiscount!=0)
            {
                auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.TicketCashDiscountEstablished,request, request.TicketId)
                    .Text(Res.Msg.MSG_TICKET_CASH_DISCOUNT_ESTABLISHED, ticket.CashDiscount));
            }
            else if (cashDiscountChanged)
            {
                auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.TicketCashDiscountEstablished,request, request.TicketId)
                    .Text(Res.Msg.MSG_TICKET_CASH_DISCOUNT_REMOVED, ticket.CashDiscount));
            }

            // Only a positive requested percentage on a ticket without the default discount is
            // audited as established. Otherwise a removal is logged only if the earlier
            // non-default percentage was non-zero.
            if (request.DiscountPercentage>0 && !ticket.IsDefaultDiscountApplied)
            {
                auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.TicketPercentageDiscountEstablished,
                    request, request.TicketId)
                    .Text(Res.Msg.MSG_TICKET_PERCENTAGE_DISCOUNT_ESTABLISHED, request.DiscountPercentage));
            }
            else if (discountPercentageChanged)
            {
                auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.TicketPercentageDiscountEstablished,
                    request, request.TicketId)
                    .Text(Res.Msg.MSG_TICKET_PERCENTAGE_DISCOUNT_REMOVED));
            }

            return new SetTicketDiscountsResponse();
        }
    }
}
