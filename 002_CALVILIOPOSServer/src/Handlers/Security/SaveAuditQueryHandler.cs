/*
 * Saves an audit query sent as a DTO. It copies the DTO's name and event list into a
 * CustomAuditQuery and passes it to the DAO's AddOrUpdate together with the query's original name.
 * It then registers an audit event describing the saved query.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class SaveAuditQueryHandler : AutoCommitMessageHandler<SaveAuditQueryRequest>
    {
        private readonly IAuditEventDAO auditory;
        private readonly IAuditQueryDAO dao;

        public SaveAuditQueryHandler(IAuditEventDAO auditory, IAuditQueryDAO dao)
        {
            this.auditory = auditory;
            this.dao = dao;
        }

        protected override AbstractMessage Process(SaveAuditQueryRequest request)
        {
            CustomAuditQuery query = GetQuery(request.Query);
            // The key handed to the DAO is OriginalName, not the new Name, so the two may differ
            // within one request.
            dao.AddOrUpdate(request.Query.OriginalName, query);
            auditory.Register(
                Audit.Event(AuditEventType.AuditQuerySaved, request)
                    .Text(Res.Msg.MSG_AUDIT_QUERY_SAVED, Audit.String(query))
                    .Details(Audit.Details(query)));
            return new SaveAuditQueryResponse();
        }

        /// <summary>
        /// Only Name and Events are carried into the stored query; OriginalName is used solely as
        /// the key above.
        /// </summary>
        private CustomAuditQuery GetQuery(AuditQueryDTO query)
        {
            return new CustomAuditQuery
            {
                Name = query.Name,
                Events = query.Events
            };
        }
    }
}
