/*
 * Checks a color group from the edit form and returns each failed rule as a notification message
 * keyed by property name. An empty message array means no rule failed. The name must not be blank
 * and must not clash with another stored group. Independently of the name rules, the group must
 * contain at least one value.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ColorGroups
{
    public class ValidateColorGroupHandler : AutoCommitMessageHandler<ValidateColorGroupRequest>
    {
        private readonly IColorGroupRepository sizeGroupRepository;

        public ValidateColorGroupHandler(IColorGroupRepository sizeGroupRepository)
        {
            this.sizeGroupRepository = sizeGroupRepository;
        }

        protected override AbstractMessage Process(ValidateColorGroupRequest request)
        {
            IList<NotificationMessageDTO> notificationMessages = new List<NotificationMessageDTO>();

            // A name of only spaces trims to empty and fails here.
            if (string.IsNullOrEmpty(request.Data.Name.Trim()))
            {
                notificationMessages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_COLOR_GROUP_NAME_CANNOT_BE_EMPTY) });
            }
            else if (this.sizeGroupRepository.FindAll().Any(c => c.Name.ToLower() == request.Data.Name.ToLower().Trim() && request.Data.Id != c.Id))
            {
                notificationMessages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_COLOR_GROUP_NAME_DUPLICATED) });
            }

            if (request.Data.Values.Length == 0)
            {
                notificationMessages.Add(new NotificationMessageDTO { PropertyName = "Values", MessageText = Localize.Text(Res.Msg.MSG_COLOR_GROUP_CANNOT_BE_EMPTY) });
            }

            return new ValidateColorGroupResponse { Notification = new NotificationDTO { Messages = notificationMessages.ToArray() } };
        }
    }
}
