/*
 * Sets a percentage discount on one ticket line and audits it. The request's percentage is divided
 * by 100 and handed to ticket.SetDiscountRate inside line.IsChangedIntoFreeAfter. When that
 * reports the line became free, an on-the-house audit entry is added. A second entry always
 * records the discount: removed when the percentage is zero, otherwise set, with the percentage as
 * the user entered it.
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
    public class SetTicketLineDiscountPercentageHandler : AutoCommitMessageHandler<SetTicketLineDiscountPercentageRequest>
    {
        readonly ITicketRepository repository;
        readonly IAuditEventDAO auditory;

        public SetTicketLineDiscountPercentageHandler(ITicketRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SetTicketLineDiscountPercentageRequest request)
        {
            var ticket = repository.GetForModification(request.TicketId);
            TicketLine line = ticket.GetLineById(request.TicketLineId);

            // The rate is applied only inside this delegate, so the discount change and the
            // free-line check happen together.
            if (line.IsChangedIntoFreeAfter(() => 
                    ticket.SetDiscountRate(line, request.Percentage/100)))
            {
                auditory.Register(Audit
                    .Event(AuditEventType.ModifyTicketLineMakesLineFree, request, request.TicketId)
                    .Text(Msg.MSG_TICKET_LINE_WAS_ON_THE_HOUSE, Audit.String(line)));
            }
            
            // Zero means the discount was cleared, so the removed message is logged instead of the
            // established one.
            if (request.Percentage == 0){
                auditory.Register(Audit
                    .Event(AuditEventType.SetTicketLineDiscountPercentage, request, ticket.Id)
                    .Text(Msg.MSG_TICKET_LINE_DISCOUNT_REMOVED, Audit.String(line)));
            }
            else {
                auditory.Register(Audit
                    .Event(AuditEventType.SetTicketLineDiscountPercentage, request, ticket.Id)
                    .Text(Msg.MSG_TICKET_LINE_PERCENTAGE_DISCOUNT_ESTABLISHED, request.Percentage, Audit.String(line)));
            }

            return new SetTicketLineDiscountPercentageResponse();
        }
    }
}
