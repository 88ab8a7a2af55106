/*
 * Checks a proposed action display profile name and returns the problems as notifications on the
 * "Name" property. An empty message array means the name is accepted. The name is trimmed and
 * written back into the request, so callers see the cleaned value. At most one message is
 * produced, because the empty check comes before the uniqueness check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Infrastructure;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class ValidateActionDisplayProfileHandler : AutoCommitMessageHandler<ValidateActionDisplayProfileRequest>
    {
        private readonly IActionDisplayProfileRepository repository;

        public ValidateActionDisplayProfileHandler(IActionDisplayProfileRepository repository)
        {
            this.repository = repository;
        }

        protected override AbstractMessage Process(ValidateActionDisplayProfileRequest request)
        {
            var profiles = repository.FindAll();
            var notifications = new List<NotificationMessageDTO>();
            var actionDisplayProfile = request.Data;
            // A null name is treated as empty, so it fails the empty check instead of throwing on
            // Trim.
            var profileName = actionDisplayProfile.Name ?? "";
            request.Data.Name = profileName.Trim();

            // Uniqueness is checked only for a non-empty name. It ignores case under the current
            // culture and skips the profile with the same Id, so renaming a profile to its own
            // name passes. For example, " Bar " becomes "Bar" and is rejected if another profile
            // is called "bar".
            if (String.IsNullOrEmpty(request.Data.Name))
            {
                notifications.Add(new NotificationMessageDTO() { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_ACTION_DISPLAY_PROFILE_NAME_CANNOT_BE_EMPTY) });
            }
            else if (profiles.Any(x => x.Id != request.Data.Id && String.Compare(x.Name, request.Data.Name, StringComparison.CurrentCultureIgnoreCase) == 0))
            {
                notifications.Add(new NotificationMessageDTO() { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_ACTION_DISPLAY_PROFILE_NAME_MUST_BE_UNIQUE) });
            }

            return new ValidateActionDisplayProfileResponse()
            {
                Notification = new NotificationDTO() { Messages = notifications.ToArray() }
            };
        }
    }
}
