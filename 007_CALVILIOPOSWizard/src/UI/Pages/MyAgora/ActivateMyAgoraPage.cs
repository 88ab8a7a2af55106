/*
 * Wizard page where the user can enable the My Ágora module and enter a company name, an account
 * email and a password typed twice. These values are bound to WizardState and checked by the
 * injected validator. The panel holding the account fields is visible only while the enable box is
 * checked, both when state is bound and on each change. The conditions link shows an embedded RTF
 * document in the injected view. Committing the page runs the base state update first and only
 * then asks the presenter to register the user.
 */
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CALVILIO.POS.ApplicationCore.UI;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.ViewModel.Login;
using CALVILIO.POS.ViewModel.Wizard;
using CALVILIO.POS.Wizard.Services;
using CALVILIO.POS.Wizard.UI.Controls;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI.Pages.MyAgora
{
    public class ActivateMyAgoraPage : WizardInnerPage, IActivateMyAgoraPage
    {
        /// <summary>
        /// Handed to the binder through ValidateWith, so it judges the bound WizardState values.
        /// </summary>
        private readonly IWizardStateMyAgoraValidator validator;
        private readonly IShowDocumentView view;
        private IContainer components;
        private Label lblInfo;
        private LinkLabel lnkMyAgoraConditions;
        private Label lblAcceptConditions;
        private Panel pnlMyAgoraModule;
        private TextBox txtMyAgoraPasswordConfirmation;
        private TextBox txtMyAgoraPassword;
        private Label lblConfirmPassword;
        private Label lblPassword;
        private TextBox txtMyAgoraUser;
        private Label lblEmail;
        private Label lblMyAgoraInfo;
        private CheckBox chkEnableMyAgora;
        private TextBox txtBusinessName;
        private Label lblCompany;

        /// <summary>
        /// Leaves validator and view null and skips ConfigureView, so this instance has no bindings
        /// and no event handlers.
        /// </summary>
        public ActivateMyAgoraPage()
        {
            InitializeComponent();
        }

        public ActivateMyAgoraPage(IErrorProvider errorProvider, IWizardStateMyAgoraValidator validator, IShowDocumentView view)
            : base(errorProvider)
        {
            this.validator = validator;
            this.view = view;
            InitializeComponent();
            // Runs after InitializeComponent because the bindings and handlers need the control
            // fields to exist.
            ConfigureView();
        }

        public override void Translate()
        {
            Caption = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_CAPTION_LBL);
            Preface = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_PREFACE_LBL);
            lblInfo.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_INFO_LBL);
            chkEnableMyAgora.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_ENABLE_MODULE_CHK);
            lblAcceptConditions.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_ACCEPT_CONDITIONS_LBL);
            lnkMyAgoraConditions.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_SERVICE_CONDITIONS_LNK);
            lblMyAgoraInfo.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_DATA_INFO_LBL);
            lblCompany.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_COMPANY_LBL);
            lblEmail.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_EMAIL_LBL);
            lblPassword.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_PASSWORD_LBL);
            lblConfirmPassword.Text = Localize.Text(Cfg.ACTIVATE_MY_AGORA_PAGE_CONFIRM_PASSWORD_LBL);
        }

        private void ConfigureView()
        {
            Configure.The<WizardState>(Binder)
                .And.BindProperty(x => x.EnableMyAgoraModule).To(chkEnableMyAgora)
                .And.BindProperty(x => x.MyAgoraUser).To(txtMyAgoraUser)
                .And.BindProperty(x => x.MyAgoraPassword).To(txtMyAgoraPassword)
                .And.BindProperty(x => x.MyAgoraPasswordConfirmation).To(txtMyAgoraPasswordConfirmation)
                .And.BindProperty(x => x.CompanyBusinessName).To(txtBusinessName)
                    .FormatWith(x =>
                    {
                        // When the bound business name is null or empty, the text box shows the
                        // model's CompanyFiscalName instead. So a state with no business name
                        // displays the fiscal name.
                        string businessName = (string)x;
                        if (!string.IsNullOrEmpty(businessName))
                            return businessName;
                        return Binder.GetModel().CompanyFiscalName;
                    })
                .And.ValidateWith(validator);

            Configure.TheScreen()
                .And.On(chkEnableMyAgora)
                    .CheckedChanged.Do(() => pnlMyAgoraModule.Visible = chkEnableMyAgora.Checked)
                .And.On(lnkMyAgoraConditions)
                    .Click.Do(ShowConditions);
        }

        private void ShowConditions()
        {
            // Loads the conditions text from a resource embedded in the running assembly under
            // this exact manifest name.
            Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("CALVILIO.POS.Wizard.MyAgoraConditions.rtf");
            // Gives the view a localized title and the RTF stream, then shows it modally.
            view.BindToRtfDocument(Localize.Text(Msg.MSG_SERVICE_CONDITIONS), s);
            view.ShowDialog();
        }
        public override void BindTo(WizardState state)
        {
            base.BindTo(state);
            // The business name can be edited only when the mode is not Custom.
            txtBusinessName.Enabled = state.Mode != WizardMode.Custom;
            // Sets the panel visibility again after base binding, so it matches the checkbox even
            // when no CheckedChanged event was raised.
            pnlMyAgoraModule.Visible = chkEnableMyAgora.Checked;
        }
        public override bool UpdateWizardState()
        {
            // Because && short-circuits, registration is attempted only when the base update
            // returns true. The cast requires the presenter to implement
            // IActivateMyAgoraPagePresenter.
            return base.UpdateWizardState() 
                && ((IActivateMyAgoraPagePresenter) Presenter).TryRegisterUserIfNeeded(Binder.GetModel());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivateMyAgoraPage));
            this.lblInfo = new System.Windows.Forms.Label();
            this.lnkMyAgoraConditions = new System.Windows.Forms.LinkLabel();
            this.lblAcceptConditions = new System.Windows.Forms.Label();
            this.pnlMyAgoraModule = new System.Windows.Forms.Panel();
            this.txtBusinessName = new System.Windows.Forms.TextBox();
            this.lblCompany = new System.Windows.Forms.Label();
            this.txtMyAgoraPasswordConfirmation = new System.Windows.Forms.TextBox();
            this.txtMyAgoraPassword = new System.Windows.Forms.TextBox();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtMyAgoraUser = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblMyAgoraInfo = new System.Windows.Forms.Label();
            this.chkEnableMyAgora = new System.Windows.Forms.CheckBox();
            this.pnlMyAgoraModule.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(20, 76);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(444, 48);
            this.lblInfo.TabIndex = 23;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            // 
            // lnkMyAgoraConditions
            // 
            this.lnkMyAgoraConditions.AutoSize = true;
            this.lnkMyAgoraConditions.Location = new System.Drawing.Point(280, 152);
            this.lnkMyAgoraConditions.Name = "lnkMyAgoraConditions";
            this.lnkMyAgoraConditions.Size = new System.Drawing.Size(123, 13);
            this.lnkMyAgoraConditions.TabIndex = 62;
            this.lnkMyAgoraConditions.TabStop = true;
            this.lnkMyAgoraConditions.Text = "condiciones del servicio.";
            // 
            // lblAcceptConditions
            // 
            this.lblAcceptConditions.Location = new System.Drawing.Point(12, 152);
            this.lblAcceptConditions.Name = "lblAcceptConditions";
            this.lblAcceptConditions.Size = new System.Drawing.Size(268, 16);
            this.lblAcceptConditions.TabIndex = 61;
            this.lblAcceptConditions.Text = "Al activar este módulo, usted acepta las";
            this.lblAcceptConditions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlMyAgoraModule
            // 
            this.pnlMyAgoraModule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMyAgoraModule.Controls.Add(this.txtBusinessName);
            this.pnlMyAgoraModule.Controls.Add(this.lblCompany);
            this.pnlMyAgoraModule.Controls.Add(this.txtMyAgoraPasswordConfirmation);
            this.pnlMyAgoraModule.Controls.Add(this.txtMyAgoraPassword);
            this.pnlMyAgoraModule.Controls.Add(this.lblConfirmPassword);
            this.pnlMyAgoraModule.Controls.Add(this.lblPassword);
            this.pnlMyAgoraModule.Controls.Add(this.txtMyAgoraUser);
            this.pnlMyAgoraModule.Controls.Add(this.lblEmail);
            this.pnlMyAgoraModule.Controls.Add(this.lblMyAgoraInfo);
            this.pnlMyAgoraModule.Location = new System.Drawing.Point(64, 172);
            this.pnlMyAgoraModule.Name = "pnlMyAgoraModule";
            this.pnlMyAgoraModule.Size = new System.Drawing.Size(351, 140);
            this.pnlMyAgoraModule.TabIndex = 60;
            // 
            // txtBusinessName
            // 
            this.txtBusinessName.Location = new System.Drawing.Point(132, 44);
            this.txtBusinessName.Name = "txtBusinessName";
            this.txtBusinessName.Size = new System.Drawing.Size(188, 20);
            this.txtBusinessName.TabIndex = 5;
            // 
            // lblCompany
            // 
            this.lblCompany.Location = new System.Drawing.Point(4, 48);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(124, 13);
            this.lblCompany.TabIndex = 57;
            this.lblCompany.Text = "Empresa:";
            this.lblCompany.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtMyAgoraPasswordConfirmation
            // 
            this.txtMyAgoraPasswordConfirmation.Location = new System.Drawing.Point(132, 116);
            this.txtMyAgoraPasswordConfirmation.Name = "txtMyAgoraPasswordConfirmation";
            this.txtMyAgoraPasswordConfirmation.PasswordChar = '*';
            this.txtMyAgoraPasswordConfirmation.Size = new System.Drawing.Size(188, 20);
            this.txtMyAgoraPasswordConfirmation.TabIndex = 8;
            // 
            // txtMyAgoraPassword
            // 
            this.txtMyAgoraPassword.Location = new System.Drawing.Point(132, 92);
            this.txtMyAgoraPassword.Name = "txtMyAgoraPassword";
            this.txtMyAgoraPassword.PasswordChar = '*';
            this.txtMyAgoraPassword.Size = new System.Drawing.Size(188, 20);
            this.txtMyAgoraPassword.TabIndex = 7;
            // 
            // lblConfirmPassword
            // 
            this.lblConfirmPassword.Location = new System.Drawing.Point(4, 120);
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            this.lblConfirmPassword.Size = new System.Drawing.Size(122, 13);
            this.lblConfirmPassword.TabIndex = 54;
            this.lblConfirmPassword.Text = "Confirmar contraseña:";
            this.lblConfirmPassword.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(4, 96);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(124, 13);
            this.lblPassword.TabIndex = 53;
            this.lblPassword.Text = "Contraseña My Ágora:";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtMyAgoraUser
            // 
            this.txtMyAgoraUser.Location = new System.Drawing.Point(132, 68);
            this.txtMyAgoraUser.Name = "txtMyAgoraUser";
            this.txtMyAgoraUser.Size = new System.Drawing.Size(188, 20);
            this.txtMyAgoraUser.TabIndex = 6;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(4, 72);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(124, 13);
            this.lblEmail.TabIndex = 52;
            this.lblEmail.Text = "Correo eléctronico:";
            this.lblEmail.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMyAgoraInfo
            // 
            this.lblMyAgoraInfo.Location = new System.Drawing.Point(8, 8);
            this.lblMyAgoraInfo.Name = "lblMyAgoraInfo";
            this.lblMyAgoraInfo.Size = new System.Drawing.Size(324, 32);
            this.lblMyAgoraInfo.TabIndex = 4;
            this.lblMyAgoraInfo.Text = "Introduzca su cuenta de My Ágora. Si no existe, se creará una nueva cuenta con los" +
    " datos proporcionados.";
            // 
            // chkEnableMyAgora
            // 
            this.chkEnableMyAgora.AutoSize = true;
            this.chkEnableMyAgora.Location = new System.Drawing.Point(52, 132);
            this.chkEnableMyAgora.Name = "chkEnableMyAgora";
            this.chkEnableMyAgora.Size = new System.Drawing.Size(217, 17);
            this.chkEnableMyAgora.TabIndex = 0;
            this.chkEnableMyAgora.Text = "Activar Módulo de Enlace con My Ágora";
            this.chkEnableMyAgora.UseVisualStyleBackColor = true;
            // 
            // ActivateMyAgoraPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Caption = "Activar My Ágora";
            this.Controls.Add(this.lnkMyAgoraConditions);
            this.Controls.Add(this.lblAcceptConditions);
            this.Controls.Add(this.pnlMyAgoraModule);
            this.Controls.Add(this.chkEnableMyAgora);
            this.Controls.Add(this.lblInfo);
            this.Name = "ActivateMyAgoraPage";
            this.Preface = "Indique si va activar el servicio de My Ágora";
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.Controls.SetChildIndex(this.chkEnableMyAgora, 0);
            this.Controls.SetChildIndex(this.pnlMyAgoraModule, 0);
            this.Controls.SetChildIndex(this.lblAcceptConditions, 0);
            this.Controls.SetChildIndex(this.lnkMyAgoraConditions, 0);
            this.pnlMyAgoraModule.ResumeLayout(false);
            this.pnlMyAgoraModule.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
