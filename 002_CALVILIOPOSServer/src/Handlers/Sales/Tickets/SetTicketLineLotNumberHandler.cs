/*
 * Assigns a warehouse lot to a ticket line. The ticket is loaded for modification and the lot by
 * id, and a missing ticket raises TicketNotFoundException. The line is then found on the ticket
 * and the lot set through it. An audit event records the line and the lot number.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketLineLotNumberHandler : AutoCommitMessageHandler<SetTicketLineLotNumberRequest>
    {
        private readonly IAuditEventDAO audit;
        private readonly ITicketRepository ticketRepository;
        private readonly ILotRepository lotRepository;

        public SetTicketLineLotNumberHandler(IAuditEventDAO audit, ITicketRepository ticketRepository, ILotRepository lotRepository)
        {
            this.audit = audit;
            this.ticketRepository = ticketRepository;
            this.lotRepository = lotRepository;
        }

        protected override AbstractMessage Process(SetTicketLineLotNumberRequest request)
        {
            var ticket = ticketRepository.GetForModification(request.TicketId);
            var lot = lotRepository.FindById(request.LotId);

            // Only the ticket is checked for null here; the lot is used as returned by FindById.
            if (ticket == null)
                throw new TicketNotFoundException(request.TicketId);

            var line = ticket.GetLineById(request.TicketLineId);
            ticket.SetLot(line, lot);

            // The event is built from request.Sender without a ticket id. lot.Number goes into a
            // details entry rather than into the text.
            this.audit.Register(Audit.Event(AuditEventType.TICKET_SET_LINE_LOT, request.Sender).Text(Msg.MSG_TICKET_SET_LINE_LOT, Audit.String(line)).Details(Msg.MSG_TICKET_LINE_LOT_NUMBER, lot.Number));

            return new SetTicketLineLotNumberResponse();
        }
    }
}
