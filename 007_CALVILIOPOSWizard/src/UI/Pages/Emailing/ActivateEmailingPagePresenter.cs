/*
 * Sends a test e-mail using the SMTP settings held in a WizardState and reports the outcome in a
 * message box. The EmailTester is injected through the constructor.
 */
using System;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Mailing;
using CALVILIO.POS.Infrastructure.Mailing.Impl;
using CALVILIO.POS.Wizard.UI.Appearance;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.Emailing
{
    public class ActivateEmailingPagePresenter : WizardPagePresenter, IActivateEmailingPagePresenter
    {
        private readonly IEmailTester tester;

        public ActivateEmailingPagePresenter(IActivateEmailingPage page, IMessageBoxProvider messageBox, IEmailTester tester)
            : base(page, messageBox)
        {
            this.tester = tester;
        }

        /// <summary>
        /// Any exception from the tester is caught and shown, so a failed test never propagates to
        /// the page.
        /// </summary>
        public void SendTest(WizardState wizardState)
        {
            try
            {
                tester.SendTestEmail(wizardState.EmailAddress, wizardState.SmtpHost, wizardState.SmtpPort, wizardState.SmtpUser,
                                     wizardState.SmtpPassword, wizardState.SmtpEnableSsl);
                // On success the message includes the target address, so the user knows which
                // inbox to check; the icon is Asterisk.
                MessageBox.Show(Localize.Text(Res.Msg.MSG_EMAILING_TEST_CHECK_YOUR_INCOMING_MESSAGE, wizardState.EmailAddress),
                                Localize.Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // On failure the exception is turned into text by EmailTester.FormatEmailException
                // and shown inside the configuration-error message, with the Hand icon.
                MessageBox.Show(Localize.Text(Res.Msg.MSG_EMAILING_TEST_ERROR_CHECK_YOUR_CONFIGURATION, EmailTester.FormatEmailException(ex)), 
                                Localize.Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }
    }
}
