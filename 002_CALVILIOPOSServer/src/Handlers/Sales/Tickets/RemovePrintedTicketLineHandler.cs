/*
 * Removes a line that has already been printed from a ticket and records the removal in the audit
 * log. The ticket is loaded for modification, the line is found by its id and passed to the
 * ticket's RemovePrintedLine, and an audit event naming the line and its total amount is then
 * registered.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Services;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using SaleMapper = CALVILIO.POS.ApplicationCore.Shared.Mappers.Sales.SaleMapper;
using CALVILIO.POS.Common.EntityHelpers.Payment.Interfaces;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class RemovePrintedTicketLineHandler : AutoCommitMessageHandler<RemovePrintedTicketLineRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly IAuditEventDAO auditory;


        public RemovePrintedTicketLineHandler(ITicketRepository ticketRepository, IAuditEventDAO auditory)
        {
            this.ticketRepository = ticketRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(RemovePrintedTicketLineRequest request)
        {
            var ticket = ticketRepository.GetForModification(request.TicketId);
            var line = ticket.GetLineById(request.TicketLineId);
            ticket.RemovePrintedLine(line);
            // The audit runs only after RemovePrintedLine returns, so a removal that throws leaves
            // no audit entry. The line object fetched earlier is still available here to describe
            // the removed line and give its TotalAmount.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.TicketPrintedLineRemoved, request, ticket.Id).
                                    Text(Res.Msg.MSG_PRINTED_TICKET_LINE_REMOVED, Audit.String(line), line.TotalAmount));
            return new RemovePrintedTicketLineResponse();
        }
    }
}
