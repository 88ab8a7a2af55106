/*
 * Sets a new unit price on one ticket line and audits it. The price change runs inside
 * line.IsChangedIntoFreeAfter. When the line turns out free afterwards, an on-the-house audit
 * entry is written. A price-change entry with the requested price is always written after it, zero
 * included.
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
    public class SetTicketLinePriceHandler : AutoCommitMessageHandler<SetTicketLinePriceRequest>
    {
        readonly ITicketRepository repository;
        readonly IAuditEventDAO auditory;

        public SetTicketLinePriceHandler(ITicketRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SetTicketLinePriceRequest request)
        {
            var ticket = repository.GetForModification(request.TicketId);
            TicketLine line = ticket.GetLineById(request.TicketLineId);
            
            // SetNewPrice is executed by this delegate; the surrounding check only decides whether
            // the extra free-line audit is written.
            if(line.IsChangedIntoFreeAfter(() => ticket.SetNewPrice(line, request.Price)))
            {
                auditory.Register(Audit
                    .Event(AuditEventType.ModifyTicketLineMakesLineFree, request, request.TicketId)
                    .Text(Msg.MSG_TICKET_LINE_WAS_ON_THE_HOUSE, Audit.String(line)));
            }

            // Written for every request, including a price that made the line free, so that case
            // produces two entries.
            auditory.Register(Audit
                .Event(AuditEventType.TicketLineChangePrice, request, ticket.Id)
                .Text(Msg.MSG_TICKET_LINE_PRICE_ESTABLISHED, request.Price, Audit.String(line)));

            return new SetTicketLinePriceResponse();
        }
    }
}
