/*
 * Deletes a saved audit query by name and registers an audit event that holds the deleted query's
 * text and details.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class DeleteAuditQueryHandler : AutoCommitMessageHandler<DeleteAuditQueryRequest>
    {
        private readonly IAuditQueryDAO queryDAO;
        private readonly IAuditEventDAO auditory;

        public DeleteAuditQueryHandler(IAuditQueryDAO queryDAO, IAuditEventDAO auditory)
        {
            this.queryDAO = queryDAO;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteAuditQueryRequest request)
        {
            // First throws InvalidOperationException when no query has the requested name, so
            // neither the removal nor the audit runs for an unknown name. If several queries share
            // the name, only the first match is removed.
            var query = queryDAO.GetAll().First(x=>x.Name == request.Name);
            queryDAO.Remove(query);

            // The event is built from the query object already loaded in memory, so it still
            // describes the query after Remove has run.
            auditory.Register(
                Audit.Event(AuditEventType.AuditQueryDeleted, request)
                    .Text(Res.Msg.MSG_AUDIT_QUERY_DELETED, Audit.String(query))
                    .Details(Audit.Details(query)));

            return new DeleteAuditQueryResponse();
        }
    }
}
