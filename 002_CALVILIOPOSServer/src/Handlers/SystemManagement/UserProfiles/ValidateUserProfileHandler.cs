/*
 * Checks a user profile name before saving and returns notification messages for the Name
 * property. A blank trimmed name gives one message. Otherwise, a clash with another profile's
 * name, ignoring case, gives one. An empty message array means the name is acceptable.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.UserProfiles
{
    public class ValidateUserProfileHandler : AutoCommitMessageHandler<ValidateUserProfileRequest>
    {
        private readonly IUserProfileRepository repository;

        public ValidateUserProfileHandler(IUserProfileRepository repository)
        {
            this.repository = repository;
        }

        protected override AbstractMessage Process(ValidateUserProfileRequest request)
        {
            IList<NotificationMessageDTO> messages = new List<NotificationMessageDTO>();

            // Trimming first makes a whitespace-only name count as empty, and the duplicate check
            // below is then skipped.
            if (string.IsNullOrEmpty(request.Data.Name.Trim()))
            {
                messages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_USER_PROFILE_NANE_CANNOT_BE_EMPTY) });
            }
            else if (repository.FindAll().Any(c => c.Name.ToLower() == request.Data.Name.Trim().ToLower() && !(request.Data.Id == c.Id)))
            {
                // The comparison lowercases the stored name and the trimmed request name, and it
                // skips the profile whose id equals the request id. So re-saving profile 5 as
                // "Admin " passes when profile 5 itself is "admin".
                messages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_USER_PROFILE_NAME_DUPLICATED) });
            }

            return new ValidateUserProfileResponse { Notification = new NotificationDTO { Messages = messages.ToArray() } };
        }
    }
}
