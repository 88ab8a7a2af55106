/*
 * Checks an emailing draft and returns a notification that lists problems per property. The only
 * rule is that the subject must not be empty after trimming, and a valid draft yields an empty
 * message array.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;



namespace CALVILIO.POS.Server.Handlers.Mailing
{
    public class ValidateEmailingHandler : AutoCommitMessageHandler<ValidateEmailingRequest>
    {
        protected override AbstractMessage Process(ValidateEmailingRequest request)
        {
            var messages = new List<NotificationMessageDTO>();

            // Trimming first means a subject made only of spaces, such as "   ", becomes "" and is
            // reported the same way as a blank one.
            if (String.IsNullOrEmpty(request.Data.Subject.Trim())) 
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Subject",
                    MessageText = Localize.Text(Res.Msg.MSG_EMAIL_SUBJECT_CANNOT_BE_EMPTY),
                });
            }

            return new ValidateEmailingResponse
            {
                Notification = new NotificationDTO
                {
                    Messages = messages.ToArray(),
                }
            };
        }
    }
}
