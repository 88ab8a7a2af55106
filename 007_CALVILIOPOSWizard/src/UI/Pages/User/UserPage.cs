/*
 * Wizard page where up to four extra user names are typed, each text box bound to one slot of the
 * wizard state's Users list and checked by the injected validator. The constructor that takes the
 * validator builds the controls first and wires the bindings only afterwards, because the binding
 * refers to the text boxes. Translate later replaces the designer's fixed texts with localized
 * ones.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CALVILIO.Common.Validation;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Wizard.Services;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI.Pages.User {
	public class UserPage : WizardInnerPage, IUserPage {
		private readonly IWizardStateUsersValidator validator;
		private IContainer components;
		private Label lblUser1;
		private TextBox txtUser0;
		private Label lblInfo1;
		private Label lblInfo2;
		private TextBox txtUser1;
		private Label lblUser2;
		private TextBox txtUser2;
		private Label lblUser3;
		private TextBox txtUser3;
		private Label lblUser4;

		/// <summary>
		/// Builds the controls only, with no bindings and no validator.
		/// </summary>
		public UserPage() {
			InitializeComponent();
		}
		public UserPage(IWizardStateUsersValidator validator, IErrorProvider errorProvider) : base(errorProvider) {
			this.validator = validator;
			InitializeComponent();
			ConfigureView();
		}
		public override void Translate() {
			Caption = Localize.Text(Cfg.USER_PAGE_CAPTION_LBL);
			Preface = Localize.Text(Cfg.USER_PAGE_PREFACE_LBL);
			lblInfo1.Text = Localize.Text(Cfg.USER_PAGE_INFO1_LBL);
			lblInfo2.Text = Localize.Text(Cfg.USER_PAGE_INFO2_LBL);
			lblUser1.Text = Localize.Text(Cfg.USER_PAGE_USER_LBL);
			lblUser2.Text = Localize.Text(Cfg.USER_PAGE_USER_LBL);
			lblUser3.Text = Localize.Text(Cfg.USER_PAGE_USER_LBL);
			lblUser4.Text = Localize.Text(Cfg.USER_PAGE_USER_LBL);
		}
		/// <summary>
		/// Labels are numbered from 1 and boxes from 0: txtUser0 sits beside lblUser1, and so on,
		/// covering Users[0] to Users[3].
		/// </summary>
		private void ConfigureView() {
			Configure.The<WizardState>(Binder)
				.And.BindProperty("Users[0]").To(txtUser0)
				.And.BindProperty("Users[1]").To(txtUser1)
				.And.BindProperty("Users[2]").To(txtUser2)
				.And.BindProperty("Users[3]").To(txtUser3)
				.And.ValidateWith(validator);
		}
		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.lblUser1 = new System.Windows.Forms.Label();
			this.txtUser0 = new System.Windows.Forms.TextBox();
			this.lblInfo1 = new System.Windows.Forms.Label();
			this.lblInfo2 = new System.Windows.Forms.Label();
			this.txtUser1 = new System.Windows.Forms.TextBox();
			this.lblUser2 = new System.Windows.Forms.Label();
			this.txtUser2 = new System.Windows.Forms.TextBox();
			this.lblUser3 = new System.Windows.Forms.Label();
			this.txtUser3 = new System.Windows.Forms.TextBox();
			this.lblUser4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblUser1
			// 
			this.lblUser1.Location = new System.Drawing.Point(56, 164);
			this.lblUser1.Name = "lblUser1";
			this.lblUser1.Size = new System.Drawing.Size(160, 13);
			this.lblUser1.TabIndex = 4;
			this.lblUser1.Text = "Usuario:";
			this.lblUser1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtUser0
			// 
			this.txtUser0.Location = new System.Drawing.Point(222, 160);
			this.txtUser0.Name = "txtUser0";
			this.txtUser0.Size = new System.Drawing.Size(100, 20);
			this.txtUser0.TabIndex = 0;
			// 
			// lblInfo1
			// 
			this.lblInfo1.Location = new System.Drawing.Point(20, 76);
			this.lblInfo1.Name = "lblInfo1";
			this.lblInfo1.Size = new System.Drawing.Size(464, 32);
			this.lblInfo1.TabIndex = 4;
			this.lblInfo1.Text = "Al instalar Ágora se crea automáticamente un usuario con nombre \"admin\" y clave " +
    "\"123\". Puede crear más usuarios introduciendo su nombre.";
			// 
			// lblInfo2
			// 
			this.lblInfo2.Location = new System.Drawing.Point(20, 116);
			this.lblInfo2.Name = "lblInfo2";
			this.lblInfo2.Size = new System.Drawing.Size(464, 32);
			this.lblInfo2.TabIndex = 6;
			this.lblInfo2.Text = "Estos usuarios serán creados sin clave de acceso. Si desa establecer una clave de " +
    "acceso para los usuarios, puede hacerlo de la Administración de Ágora.";
			// 
			// txtUser1
			// 
			this.txtUser1.Location = new System.Drawing.Point(222, 188);
			this.txtUser1.Name = "txtUser1";
			this.txtUser1.Size = new System.Drawing.Size(100, 20);
			this.txtUser1.TabIndex = 1;
			// 
			// lblUser2
			// 
			this.lblUser2.Location = new System.Drawing.Point(56, 192);
			this.lblUser2.Name = "lblUser2";
			this.lblUser2.Size = new System.Drawing.Size(160, 13);
			this.lblUser2.TabIndex = 7;
			this.lblUser2.Text = "Usuario:";
			this.lblUser2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtUser2
			// 
			this.txtUser2.Location = new System.Drawing.Point(222, 216);
			this.txtUser2.Name = "txtUser2";
			this.txtUser2.Size = new System.Drawing.Size(100, 20);
			this.txtUser2.TabIndex = 2;
			// 
			// lblUser3
			// 
			this.lblUser3.Location = new System.Drawing.Point(56, 220);
			this.lblUser3.Name = "lblUser3";
			this.lblUser3.Size = new System.Drawing.Size(160, 13);
			this.lblUser3.TabIndex = 9;
			this.lblUser3.Text = "Usuario:";
			this.lblUser3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtUser3
			// 
			this.txtUser3.Location = new System.Drawing.Point(222, 244);
			this.txtUser3.Name = "txtUser3";
			this.txtUser3.Size = new System.Drawing.Size(100, 20);
			this.txtUser3.TabIndex = 3;
			// 
			// lblUser4
			// 
			this.lblUser4.Location = new System.Drawing.Point(56, 248);
			this.lblUser4.Name = "lblUser4";
			this.lblUser4.Size = new System.Drawing.Size(160, 13);
			this.lblUser4.TabIndex = 11;
			this.lblUser4.Text = "Usuario:";
			this.lblUser4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// UserPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Caption = "Crear usuarios";
			this.Controls.Add(this.txtUser3);
			this.Controls.Add(this.lblUser4);
			this.Controls.Add(this.txtUser2);
			this.Controls.Add(this.lblUser3);
			this.Controls.Add(this.txtUser1);
			this.Controls.Add(this.lblUser2);
			this.Controls.Add(this.lblInfo2);
			this.Controls.Add(this.lblInfo1);
			this.Controls.Add(this.txtUser0);
			this.Controls.Add(this.lblUser1);
			this.Name = "UserPage";
			this.Preface = "Introduzca los usuarios que desea crear en Ágora.";
			this.Controls.SetChildIndex(this.lblUser1, 0);
			this.Controls.SetChildIndex(this.txtUser0, 0);
			this.Controls.SetChildIndex(this.lblInfo1, 0);
			this.Controls.SetChildIndex(this.lblInfo2, 0);
			this.Controls.SetChildIndex(this.lblUser2, 0);
			this.Controls.SetChildIndex(this.txtUser1, 0);
			this.Controls.SetChildIndex(this.lblUser3, 0);
			this.Controls.SetChildIndex(this.txtUser2, 0);
			this.Controls.SetChildIndex(this.lblUser4, 0);
			this.Controls.SetChildIndex(this.txtUser3, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
