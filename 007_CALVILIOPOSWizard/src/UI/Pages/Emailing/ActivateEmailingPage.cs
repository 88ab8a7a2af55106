/*
 * Lets the user turn the e-mailing module on and enter the SMTP account, then send a test message.
 * ConfigureView binds the WizardState e-mailing fields to the controls and attaches the validator.
 * It also shows or hides the account panel as the checkbox changes, and routes the test button to
 * SendTest. SendTest writes the form back into the model and hands the model to the page's
 * presenter. BindTo re-syncs the panel whenever a state is loaded.
 */
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.Services;
using CALVILIO.POS.Wizard.UI.Appearance;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI.Pages.Emailing
{
    public partial class ActivateEmailingPage : WizardInnerPage, IActivateEmailingPage
    {
        /// <summary>
        /// Null when the parameterless constructor is used, since only the two-argument constructor
        /// assigns it.
        /// </summary>
        private readonly IWizardStateEmailingValidator validator;
        
        /// <summary>
        /// Builds the controls only: no bindings, validation or event handlers are set up, because
        /// ConfigureView is not called.
        /// </summary>
        public ActivateEmailingPage() 
        {
            InitializeComponent();
        }

        public ActivateEmailingPage(IErrorProvider errorProvider, IWizardStateEmailingValidator validator): base(errorProvider)
        {
            this.validator = validator;
            InitializeComponent();
            // Must follow InitializeComponent, because the bindings and handlers refer to controls
            // that exist only after it runs.
            ConfigureView();
        }

        /// <summary>
        /// Replaces the designer's fixed Spanish texts with localized ones for every visible label,
        /// checkbox and button on the page.
        /// </summary>
        public override void Translate()
        {
            Caption = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_CAPTION_LBL);
            Preface = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_PREFACE_LBL);
            lblInfo.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_INFO_LBL);
            chkEnableEmailingModule.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_ENABLE_MODULE_CHK);
            lblConfigureInfo.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_CONFIGURE_INFO_LBL);
            lblAddress.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_ADDRESS_LBL);
            lblSmtp.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_SERVER_LBL);
            lblPort.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_PORT_LBL);
            lblUser.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_USER_LBL);
            lblPassword.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_PASSWORD_LBL);
            chkEnableSsl.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_ENABLE_SSL_CHK);
            btnTest.Text = Localize.Text(Res.Cfg.ACTIVATE_EMAILING_PAGE_TEST_CONFIGURATION_LBL);
        }

        private void ConfigureView()
        {
            Configure.The<WizardState>(Binder)

                .And.BindProperty(x => x.EnableEmailingModule).To(chkEnableEmailingModule)
                .And.BindProperty(x => x.SmtpHost).To(txtSmtp)
                .And.BindProperty(x => x.SmtpPort).To(txtSmtpPort)
                .And.BindProperty(x => x.SmtpUser).To(txtSmtpUser)
                .And.BindProperty(x => x.SmtpPassword).To(txtSmtpPassword)
                .And.BindProperty(x => x.EmailAddress).To(txtEmail)
                .And.BindProperty(x => x.SmtpEnableSsl).To(chkEnableSsl)

                .And.ValidateWith(validator);

            // The panel mirrors the checkbox, so the SMTP fields are hidden while the module is
            // off.
            Configure.TheScreen()
                .And.On(chkEnableEmailingModule).CheckedChanged.Do(() =>
                {
                    pnlMailingConfiguration.Visible = chkEnableEmailingModule.Checked;
                })
                .And.On(btnTest).Click.Do(() => SendTest()); 
        }

        /// <summary>
        /// CheckedChanged fires only when the value changes, so a loaded state that leaves the
        /// checkbox as it was would not update the panel. This line syncs the panel after
        /// base.BindTo has run.
        /// </summary>
        public override void BindTo(WizardState state)
        {
            base.BindTo(state);
            pnlMailingConfiguration.Visible = chkEnableEmailingModule.Checked;
        }

        private void SendTest()
        {
            // Throws InvalidCastException if the page is driven by a presenter that does not
            // implement IActivateEmailingPagePresenter.
            var presenter = (IActivateEmailingPagePresenter) Presenter;
            // Nothing is sent unless UpdateModel returns true, so a form that cannot be written
            // back to the model never reaches the presenter.
            if (Binder.UpdateModel())
            {
                With.WaitCursor(() => presenter.SendTest(Binder.GetModel())).Invoke();
            }
        }
    }
}
