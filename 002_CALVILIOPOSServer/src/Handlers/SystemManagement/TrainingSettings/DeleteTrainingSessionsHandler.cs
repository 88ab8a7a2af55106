/*
 * Deletes the training sessions whose ids are in the request in one repository call. It then
 * registers an audit event whose text carries the number of ids. That number is the length of the
 * request array, not a count reported back by the repository.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.TrainingSettings
{
    public class DeleteTrainingSessionsHandler : AutoCommitMessageHandler<DeleteTrainingSessionsRequest>
    {
        private readonly ITrainingSessionRepository repository;
        private readonly IAuditEventDAO audit;

        public DeleteTrainingSessionsHandler(ITrainingSessionRepository repository, IAuditEventDAO audit)
        {
            this.repository = repository;
            this.audit = audit;
        }

        protected override AbstractMessage Process(DeleteTrainingSessionsRequest request)
        {
            repository.DeleteAll(request.Ids);
            audit.Register(Audit.Event(AuditEventType.DELETE_TRAINING_SESSIONS, request).Text(Res.Msg.MSG_DELETED_TRAINING_SESSIONS, request.Ids.Length));
            return new DeleteTrainingSessionsResponse();
        }
    }
}
