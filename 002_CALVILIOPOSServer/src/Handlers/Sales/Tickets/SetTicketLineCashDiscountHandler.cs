/*
 * Applies a cash discount to one ticket line and audits it. The discount is applied inside
 * line.IsChangedIntoFreeAfter, which receives the change as a delegate. When that returns true, an
 * extra audit entry marks the line as given on the house. A second entry always follows. It
 * records the discount as removed when the requested amount is zero, or as set otherwise, with its
 * amount.
 */
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketLineCashDiscountHandler : AutoCommitMessageHandler<SetTicketLineCashDiscountRequest>
    {
        readonly ITicketRepository repository;
        readonly IAuditEventDAO auditory;

        public SetTicketLineCashDiscountHandler(ITicketRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SetTicketLineCashDiscountRequest message)
        {
            var ticket = repository.GetForModification(message.TicketId);
            TicketLine line = ticket.GetLineById(message.TicketLineId);

            // SetCashDiscount runs only through this delegate. The discount is applied as part of
            // evaluating the condition, not in a separate statement.
            if(line.IsChangedIntoFreeAfter(() => ticket.SetCashDiscount(line, message.Discount)))
            {
                auditory.Register(Audit
                    .Event(AuditEventType.ModifyTicketLineMakesLineFree, message, message.TicketId)
                    .Text(Msg.MSG_TICKET_LINE_WAS_ON_THE_HOUSE, Audit.String(line)));
            }

            // An exact-zero comparison picks the message. For example, 0 logs the discount as
            // removed, while 2.5 logs it as established with 2.5 and the line's text.
            if (message.Discount == 0) {
                auditory.Register(Audit
                    .Event(AuditEventType.SetTicketLineCashDiscount, message, ticket.Id)
                    .Text(Msg.MSG_TICKET_LINE_DISCOUNT_REMOVED, Audit.String(line)));
            }
            else {
                auditory.Register(Audit
                    .Event(AuditEventType.SetTicketLineCashDiscount, message, ticket.Id)
                    .Text(Msg.MSG_TICKET_LINE_CASH_DISCOUNT_ESTABLISHED, message.Discount, Audit.String(line)));
            }

            return new SetTicketLineCashDiscountResponse();
        }
    }
}
