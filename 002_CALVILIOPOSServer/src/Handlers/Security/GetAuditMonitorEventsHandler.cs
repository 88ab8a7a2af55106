/*
 * Returns the audit events that match the filter options sent by the client. The options are
 * passed as they are to the audit store, and the result is turned into an array for the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class GetAuditMonitorEventsHandler : AutoCommitMessageHandler<GetAuditMonitorEventsRequest>
    {
        private readonly IAuditEventDAO dao;

        public GetAuditMonitorEventsHandler(IAuditEventDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetAuditMonitorEventsRequest message)
        {
            return new GetAuditMonitorEventsResponse
            {
                Events = dao.FindByMonitorOptions(message.Options).ToArray()
            };
        }
    }
}
