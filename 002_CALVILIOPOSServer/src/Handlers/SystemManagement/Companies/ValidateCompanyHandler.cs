/*
 * Checks a company DTO for a blank Cif and a blank fiscal name, returning one notification message
 * for each field that fails; it reads no repository and opens no transaction.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using Res = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Companies
{
    public class ValidateCompanyHandler : AbstractMessageHandler<ValidateCompanyRequest>
    {
        public override AbstractMessage Handle(ValidateCompanyRequest message)
        {
            var messages = new List<NotificationMessageDTO>();

            // Trim comes first, so a Cif made only of spaces counts as empty and yields a message
            // for the "Cif" property.
            if (string.IsNullOrEmpty(message.Data.Cif.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Cif",
                    MessageText = Localize.Text(Res.MSG_CIF_CANNOT_BE_EMPTY)
                });
            }

            // The two checks are independent, so a DTO with both fields blank gets two messages.
            if (string.IsNullOrEmpty(message.Data.FiscalName.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "FiscalName",
                    MessageText = Localize.Text(Res.MSG_FISCAL_NAME_CANNOT_BE_EMPTY)
                });
            }

            // An empty Messages array means the company passed validation.
            return new ValidateCompanyResponse
            {
                Notification = new NotificationDTO
                {
                    Messages = messages.ToArray()
                }
            };
        }
    }
}
