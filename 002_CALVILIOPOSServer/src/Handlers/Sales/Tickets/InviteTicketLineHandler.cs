/*
 * Marks one ticket line as on the house. The ticket is loaded for modification, the line is found
 * by id, and its discount rate is set to 1. An audit event is then registered and an empty
 * response is returned.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class InviteTicketLineHandler : AutoCommitMessageHandler<InviteTicketLineRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly IAuditEventDAO auditory;

        public InviteTicketLineHandler(ITicketRepository ticketRepository, IAuditEventDAO auditory)
        {
            this.ticketRepository = ticketRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(InviteTicketLineRequest request)
        {
            Ticket ticket = ticketRepository.GetForModification(request.TicketId);
            var line = ticket.GetLineById(request.TicketLineId);
            // The discount is set through the ticket, with the line passed in, rather than on the
            // line object itself.
            ticket.SetDiscountRate(line, 1);
            // The audit event is tied to the ticket id, and its text names the line through
            // Audit.String, so the line must already have been found.
            auditory.Register(Audit.Event(AuditEventType.TICKET_LINE_INVITED, request, request.TicketId).Text(Res.Msg.MSG_TICKET_LINE_WAS_ON_THE_HOUSE, Audit.String(line)));
            return new InviteTicketLineResponse();
        }
    }
}
