/*
 * Deletes one action display profile by id and records an ActionDisplayProfileDeleted audit event
 * that describes the deleted profile.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class DeleteActionDisplayProfileHandler : AutoCommitMessageHandler<DeleteActionDisplayProfileRequest>
    {
        readonly IAuditEventDAO audit;
        readonly IActionDisplayProfileRepository repository;

        public DeleteActionDisplayProfileHandler(IAuditEventDAO audit, IActionDisplayProfileRepository repository)
        {
            this.audit = audit;
            this.repository = repository;
        }

        protected override AbstractMessage Process(DeleteActionDisplayProfileRequest request)
        {
            // The profile is loaded before deletion so it can be passed to Delete. The same loaded
            // instance is then used to write the audit text after the profile has been removed.
            var existing = repository.FindById(request.Id);
            this.repository.Delete(existing);
            this.audit.Register(Audit
                .Event(AuditEventType.ActionDisplayProfileDeleted, request)
                .Text(Res.Msg.MSG_ACTION_DISPLAY_PROFILE_DELETED, Audit.String(existing)));

            return new DeleteActionDisplayProfileResponse();
        }
    }
}
