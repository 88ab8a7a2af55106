/*
 * Validates the MyAgora settings of a WizardState and returns a Notification whose messages are
 * keyed by the property they refer to.
 */
using CALVILIO.Common.Validation;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    /// <summary>
    /// With the module on, the account needs an e-mail and a password typed twice alike.
    /// </summary>
    public class WizardStateMyAgoraValidator : IWizardStateMyAgoraValidator
    {
        public Notification Validate(WizardState entity)
        {
            Notification notification = new Notification();

            // With the module off, an empty notification is returned and nothing is checked.
            if (!entity.EnableMyAgoraModule)
            {
                return notification;
            }

            // The user and the password are checked independently, so both messages can appear
            // together.
            if (string.IsNullOrEmpty(entity.MyAgoraUser))
            {
                notification.AddMessage("MyAgoraUser", Localize.Text(Res.Msg.MSG_EMAIL_CANNOT_BE_EMPTY));
            }

            if (string.IsNullOrEmpty(entity.MyAgoraPassword))
            {
                notification.AddMessage("MyAgoraPassword", Localize.Text(Res.Msg.MSG_PASSWORD_CANNOT_BE_EMPTY));
            }
            else if (entity.MyAgoraPassword != entity.MyAgoraPasswordConfirmation)
            {
                notification.AddMessage("MyAgoraPasswordConfirmation", Localize.Text(Res.Msg.MSG_PASSWORDS_DO_NOT_MATCH));
            }

            return notification;
        }
    }
}
