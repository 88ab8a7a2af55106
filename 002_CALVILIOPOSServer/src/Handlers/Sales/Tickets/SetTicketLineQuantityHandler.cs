/*
 * Changes the quantity of one ticket line and audits it. The line's description is captured before
 * SetQuantity runs. The audit entry then shows the new quantity next to the line as it was before
 * the change.
 */
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketLineQuantityHandler : AutoCommitMessageHandler<SetTicketLineQuantityRequest>
    {
        readonly ITicketRepository repository;
        readonly IAuditEventDAO auditory;

        public SetTicketLineQuantityHandler(ITicketRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SetTicketLineQuantityRequest request)
        {
            var ticket = repository.GetForModification(request.TicketId);
            var line = ticket.GetLineById(request.TicketLineId);
            // Taken before SetQuantity so the audit text describes the line's previous state.
            // Moving it below would log the already-changed line.
            var lineString = Audit.String(line);
            ticket.SetQuantity(line, request.Quantity);

            // The quantity logged is the requested value, not one read back from the line.
            auditory.Register(Audit.Event(AuditEventType.ModifyTicketLineQuantity, request, ticket.Id)
                .Text(Msg.MSG_TICKET_LINE_QUANTITY_CHANGED, request.Quantity, lineString));

            return new SetTicketLineQuantityResponse();
        }
    }
}
