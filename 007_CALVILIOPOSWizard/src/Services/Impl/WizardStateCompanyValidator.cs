/*
 * Checks the company step of the wizard state. Each required field is tested on its own, so a
 * state with both the fiscal name and the CIF empty gets two messages. Each message is keyed by
 * the WizardState property name it concerns.
 */
using CALVILIO.Common.Validation;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class WizardStateCompanyValidator : IWizardStateCompanyValidator
    {
        public Notification Validate(WizardState entity)
        {
            Notification notification = new Notification();

            // IsNullOrEmpty treats null and "" the same, but a name of only spaces passes.
            if (string.IsNullOrEmpty(entity.CompanyFiscalName))
            {
                notification.AddMessage("CompanyFiscalName", Localize.Text(Res.Msg.MSG_FISCAL_NAME_CANNOT_BE_EMPTY));
            }

            if (string.IsNullOrEmpty(entity.CompanyCif))
            {
                notification.AddMessage("CompanyCif", Localize.Text(Res.Msg.MSG_CIF_CANNOT_BE_EMPTY));
            }

            return notification;
            
        }
    }
}
