/*
 * Applies the training settings by setting each user's IsTrainee flag from the request's list of
 * training users. It then registers an audit event with the request settings as details.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.TrainingSettings
{
    public class SetTrainingSettingsHandler : AutoCommitMessageHandler<SetTrainingSettingsRequest>
    {
        private readonly IUserRepository repository;
        private readonly IAuditEventDAO audit;

        public SetTrainingSettingsHandler(IUserRepository repository, IAuditEventDAO audit)
        {
            this.repository = repository;
            this.audit = audit;
        }

        protected override AbstractMessage Process(SetTrainingSettingsRequest request)
        {
            var users = repository.FindAll();
            // Every user is rewritten: a user is a trainee only if its Id appears in
            // TrainingUsers. Users left out of the list are set to false, and ids with no matching
            // user are ignored. The request therefore replaces the current trainees rather than
            // adding to them.
            users.Each(user => user.IsTrainee = request.Settings.TrainingUsers.Any(x => x.Id == user.Id));
            audit.Register(Audit.Event(AuditEventType.CONFIGURE_TRAINING, request).Text(Res.Msg.MSG_TRAINING_CONFIGURE).Details(Audit.Details(request.Settings)));
            return new SetTrainingSettingsResponse();
        }
    }
}
