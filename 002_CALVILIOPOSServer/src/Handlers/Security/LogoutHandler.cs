/*
 * Records a logout. The user named in the request is looked up by id, and a USER_LOGGED_OUT audit
 * event naming that user is registered. Nothing about the user is changed here, and an empty
 * response is returned.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class LogoutHandler : AutoCommitMessageHandler<LogoutRequest>
    {
        private readonly IAuditEventDAO audit;
        private readonly IUserRepository repository;

        public LogoutHandler(IAuditEventDAO audit, IUserRepository repository)
        {
            this.audit = audit;
            this.repository = repository;
        }

        protected override AbstractMessage Process(LogoutRequest request)
        {
            // The user is read only so that the audit text can carry its readable form through
            // Audit.String.
            User user = repository.FindById(request.UserId);
            audit.Register(Audit.Event(AuditEventType.USER_LOGGED_OUT, request).Text(Res.Msg.MSG_USER_LOGGED_OUT, Audit.String(user)));
            return new LogoutResponse();
        }
    }
}
