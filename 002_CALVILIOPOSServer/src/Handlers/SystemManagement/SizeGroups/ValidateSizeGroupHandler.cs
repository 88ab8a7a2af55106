/*
 * Checks a size group DTO before saving and returns any problems as notification messages keyed by
 * property name. An empty message array means the data is valid. The name is checked for being
 * blank and, if it is not, for clashing with another group. The values are checked separately, so
 * one response can carry both a Name and a Values message.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SizeGroups
{
    public class ValidateSizeGroupHandler : AutoCommitMessageHandler<ValidateSizeGroupRequest>
	{
        private readonly ISizeGroupRepository sizeGroupRepository;

        public ValidateSizeGroupHandler(ISizeGroupRepository sizeGroupRepository)
        {
            this.sizeGroupRepository = sizeGroupRepository;
        }

        protected override AbstractMessage Process(ValidateSizeGroupRequest request)
        {
            var messages = new List<NotificationMessageDTO>();

            // A name made only of spaces counts as empty after Trim. Name must not be null, since
            // Trim is called on it directly.
            if (string.IsNullOrEmpty(request.Data.Name.Trim()))
            {
                messages.Add(new NotificationMessageDTO() { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_SIZE_GROUP_NAME_CANNOT_BE_EMPTY) });
            }
            else if (sizeGroupRepository.FindAll().Any(c => c.Name.ToLower() == request.Data.Name.ToLower().Trim() && !(request.Data.Id == c.Id)))
            {
                // The match ignores case and the spaces around the request name, and skips the
                // group with the same Id. For an existing group "Cups" with id 5, a request named
                // "cups " with id 0 is a duplicate, while the same request with id 5 is not.
                messages.Add(new NotificationMessageDTO() { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_SIZE_GROUP_NAME_DUPLICATED) });
            }

            // Values must not be null, since Length is read from it; an empty array produces the
            // Values message.
            if (request.Data.Values.Length == 0)
            {
                messages.Add(new NotificationMessageDTO() { PropertyName = "Values", MessageText = Localize.Text(Res.Msg.MSG_SIZE_GROUP_CANNOT_BE_EMPTY) });
            }

            return new ValidateSizeGroupResponse() { Notification = new NotificationDTO() { Messages = messages.ToArray() } };
		}
	}
}
