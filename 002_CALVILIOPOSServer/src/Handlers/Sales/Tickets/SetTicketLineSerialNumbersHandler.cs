/*
 * Replaces the serial numbers on one ticket line. A missing ticket raises TicketNotFoundException.
 * Otherwise the line is found by id and the request's serial numbers are set through the ticket.
 * The audit event is written only when the request carries a serial number collection.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketLineSerialNumbersHandler : AutoCommitMessageHandler<SetTicketLineSerialNumbersRequest>
    {
        private readonly IAuditEventDAO audit;
        private readonly ITicketRepository repository;

        public SetTicketLineSerialNumbersHandler(IAuditEventDAO audit, ITicketRepository repository)
        {
            this.audit = audit;
            this.repository = repository;
        }

        protected override AbstractMessage Process(SetTicketLineSerialNumbersRequest request)
        {
            var ticket = repository.GetForModification(request.TicketId);

            if (ticket == null)
                throw new TicketNotFoundException(request.TicketId);

            var line = ticket.GetLineById(request.TicketLineId);
            // Called even when SerialNumbers is null; in that case only the audit below is
            // skipped.
            ticket.SetSerialNumbers(line, request.SerialNumbers);

            // An empty but non-null collection passes this test and is still logged.
            if (request.SerialNumbers != null)
                this.audit.Register(Audit.Event(AuditEventType.TICKET_SET_LINE_SERIAL_NUMBERS, request.Sender).Text(Msg.MSG_TICKET_SET_LINE_SERIAL_NUMBERS, Audit.String(line)).Details(Msg.MSG_TICKET_LINE_SERIAL_NUMBERS, Audit.Details(request.SerialNumbers)));

            return new SetTicketLineSerialNumbersResponse();
        }
    }
}
