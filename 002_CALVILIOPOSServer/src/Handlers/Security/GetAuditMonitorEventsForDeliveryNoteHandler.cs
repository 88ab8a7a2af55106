/*
 * Returns the audit events for one delivery note by loading the note and querying the audit store
 * with the note's ticket id.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class GetAuditMonitorEventsForDeliveryNoteHandler : AutoCommitMessageHandler<GetAuditMonitorEventsForDeliveryNoteRequest>
    {
        readonly IAuditEventDAO dao;
        readonly IDeliveryNoteRepository repository;
        public GetAuditMonitorEventsForDeliveryNoteHandler(IAuditEventDAO dao, IDeliveryNoteRepository repository)
        {
            this.dao = dao;
            this.repository = repository;
        }

        protected override AbstractMessage Process(GetAuditMonitorEventsForDeliveryNoteRequest request)
        {
            // Audit events are stored per ticket, not per note, so the note is loaded only to get
            // its TicketId. A cancellation registered against this ticket therefore shows up here.
            var note = repository.FindById(request.DeliveryNoteId);

            return new GetAuditMonitorEventsForDeliveryNoteResponse
            {
                Events = dao.FindForTickets(new[] { note.TicketId }).ToArray()
            };
        }
    }
}
