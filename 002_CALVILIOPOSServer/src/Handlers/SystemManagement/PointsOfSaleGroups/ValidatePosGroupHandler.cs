/*
 * Checks a point-of-sale group's proposed name and returns any problems as notification messages
 * instead of throwing. Process loads every stored group, reports a name that is blank after
 * trimming, and otherwise reports a name that matches a different group's name ignoring case. At
 * most one message is produced, always for the "Name" property, and an empty Messages array means
 * the name passed.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointsOfSaleGroups
{
    public class ValidatePosGroupHandler : AutoCommitMessageHandler<ValidatePosGroupRequest>
    {
        private readonly IPosGroupRepository posGroupRepository;

        public ValidatePosGroupHandler(IPosGroupRepository posGroupRepository)
        {
            this.posGroupRepository = posGroupRepository;
        }

        #region Overrides of AbstractMessageHandler<ValidatePosGroupRequest>

        protected override Bus.Common.Messages.AbstractMessage Process(ValidatePosGroupRequest request)
        {
            var messages = new List<NotificationMessageDTO>();
            var dto = request.Data;
            var posGroups = posGroupRepository.FindAll();

            // Name must be non-null here because Trim is called on it first, and a name of only
            // spaces such as "   " counts as empty.
            if (string.IsNullOrEmpty(dto.Name.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Name",
                    MessageText = Localize.Text(Res.Msg.MSG_NAME_CANNOT_BE_EMPTY)
                });
            }
            else if (posGroups.Any(x => x.Name.ToLower() == dto.Name.Trim().ToLower() && dto.Id != x.Id))
            {
                // The dto.Id != x.Id test excludes the group being edited. For example, renaming
                // group 4 from "Bar" to " bar " passes, but the same name sent with any other Id
                // is reported when group 4 exists.
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Name",
                    MessageText = Localize.Text(Res.Msg.MSG_NAME_MUST_BE_UNIQUE)
                });
            }

            // The response always carries a Notification, even when there are no messages, so the
            // caller checks the array's length rather than testing for null.
            return new ValidatePosGroupResponse
            {
                Notification = new NotificationDTO
                {
                    Messages = messages.ToArray()
                }
            };
        }

        #endregion
    }
}
