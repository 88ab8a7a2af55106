/*
 * Checks the emailing step, but only when the emailing module is enabled. When it is enabled, the
 * address, SMTP host, user, password and port are each tested on their own, so one call can add up
 * to five messages. Each message is keyed by its property name.
 */
using CALVILIO.Common.Validation;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class WizardStateEmailingValidator : IWizardStateEmailingValidator
    {
        public Notification Validate(WizardState entity)
        {
            Notification notification = new Notification();

            // With the module disabled, no field is checked, so blank SMTP settings are accepted.
            if(entity.EnableEmailingModule)
            {
                if (string.IsNullOrEmpty(entity.EmailAddress))
                {
                    notification.AddMessage("EmailAddress", Localize.Text(Res.Msg.MSG_EMAIL_CANNOT_BE_EMPTY));
                }

                if (string.IsNullOrEmpty(entity.SmtpHost))
                {
                    notification.AddMessage("SmtpHost", Localize.Text(Res.Msg.MSG_SMTP_SERVER_CANNOT_BE_EMPTY));
                }

                if(string.IsNullOrEmpty(entity.SmtpUser))
                {
                    notification.AddMessage("SmtpUser", Localize.Text(Res.Msg.MSG_SMTP_USER_CANNOT_BE_EMPTY));
                }

                if (string.IsNullOrEmpty(entity.SmtpPassword))
                {
                    notification.AddMessage("SmtpPassword", Localize.Text(Res.Msg.MSG_SMTP_PASSWORD_CANNOT_BE_EMPTY));
                }

                // The valid TCP port range is 1 to 65535. For example, 0 or 70000 adds the
                // message, while 25 or 587 does not.
                if(entity.SmtpPort < 1 || entity.SmtpPort > 65535)
                {
                    notification.AddMessage("SmtpPort", Localize.Text(Res.Msg.MSG_IP_PORT_MUST_BE_IN_RANGE));
                }

            }
            
            return notification;

        }
    }
}
