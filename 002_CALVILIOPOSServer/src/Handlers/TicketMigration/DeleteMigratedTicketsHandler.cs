/*
 * Deletes tickets migrated from a given business day through the migration DAO, then records an
 * audit event carrying that day. The event type used is RestoreMigratedTicket.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.TicketMigration.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.TicketMigration
{
    public class DeleteMigratedTicketsHandler : AutoCommitMessageHandler<DeleteMigratedTicketsRequest>
    {
        private readonly IMigrationDAO dao;
        private readonly IAuditEventDAO auditory;

        public DeleteMigratedTicketsHandler(IMigrationDAO dao,IAuditEventDAO auditory)
        {
            this.dao = dao;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteMigratedTicketsRequest message)
        {
            dao.DeleteMigratedFrom(message.FromBusinessDay);
            // The audit entry is registered only after the DAO call returns, so if the deletion
            // throws, no event is written.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.RestoreMigratedTicket, message)
                .Text(Res.Msg.MSG_MIGRATED_TICKETS_DELETED,message.FromBusinessDay));
            return new DeleteMigratedTicketsResponse();
        }
    
    }
}
