/*
 * Deletes a user profile by Id after checking that it is not the administrator profile, then
 * records an audit event naming the deleted profile.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.DBC;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.UserProfiles
{
    public class DeleteUserProfileHandler : Common.AutoCommitMessageHandler<DeleteUserProfileRequest>
    {
        private readonly IUserProfileRepository repository;
        private readonly IAuditEventDAO auditory;

        public DeleteUserProfileHandler( IUserProfileRepository repository, IAuditEventDAO auditory )
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process( DeleteUserProfileRequest request )
        {
            var profile = repository.FindById( request.Id );
            // The admin precondition is checked before Delete, so it is evaluated before the
            // repository is touched.
            Check.Require( !profile.IsAdmin, "No se puede eliminar el perfil de administrador" );

            repository.Delete( profile );

            // The audit text is built from the profile instance loaded before the delete, which is
            // why it is registered after Delete and can still describe the removed record.
            auditory.Register(
                Audit.Event( Bus.Security.DTOs.AuditEventType.UserProfileDeleted, request )
                    .Text( Msg.MSG_USER_PROFILE_DELETED, Audit.String( profile ) )
            );

            return new DeleteUserProfileResponse();
        }
    }
}
