/*
 * Removes one line from a ticket and audits the removal. The line is looked up on the ticket
 * loaded for modification. The ticket removes it, and the audit entry describes the removed line
 * and its total amount under the ticket's id.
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
    public class RemoveTicketLineHandler : AutoCommitMessageHandler<RemoveTicketLineRequest>
    {
        readonly ITicketRepository ticketRepository;
        readonly IAuditEventDAO auditory;

        public RemoveTicketLineHandler(ITicketRepository ticketRepository, IAuditEventDAO auditory)
        {
            this.ticketRepository = ticketRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(RemoveTicketLineRequest request)
        {
            var ticket = ticketRepository.GetForModification(request.TicketId);

            // The line object is kept after removal so the audit below can still describe it.
            var line = ticket.GetLineById(request.TicketLineId);

            ticket.RemoveLine(line);

            // Audit.String(line) and line.TotalAmount are read after RemoveLine, from the same
            // object that was taken off the ticket.
            auditory.Register(Audit.Event(
                    AuditEventType.RemoveLineTicketDetailSale, request, ticket.Id)
                    .Text(Msg.MSG_TICKET_LINE_REMOVED,
                    Audit.String(line), line.TotalAmount));

            return new RemoveTicketLineResponse();
        }
    }
}
