/*
 * Dialog frame that hosts one wizard page at a time in a panel and forwards its Next, Back and
 * Cancel buttons and the Escape key to the controller. SetController must be called before the
 * buttons are used, since every handler goes through the controller field. Stop is the route the
 * controller uses to actually close the window.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CALVILIO.POS.ApplicationCore.UI;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Wizard.UI.Pages;
using CALVILIO.POS.Wizard.UI.Pages.Start;
using CALVILIO.UI.SkinnableControls;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI {
	public class WizardView : AdminBaseForm, IWizardView {
		private IWizardController controller;
		private bool closing;
		private IContainer components;
		private Panel pnlPage;
		private GroupBox groupBox1;
		private Button btnBack;
		private Button btnNext;
		private Button btnCancel;
		
		public WizardView() {
			InitializeComponent();
			ConfigureView();
			LocalizeView();
		}
		private void LocalizeView() {
			Text = Localize.Text(Cfg.WIZARD);
			btnNext.Text = Localize.Text(Cfg.WIZARD_NEXT_BTN);
			btnCancel.Text = Localize.Text(Common.CANCEL_BTN);
			btnBack.Text = Localize.Text(Cfg.WIZARD_BACK_BTN);
		}
		private void ConfigureView() {
			Configure.TheScreen()
				.And.On(btnNext).Click.Do(() => controller.Next())
				.And.On(btnBack).Click.Do(() => controller.Back())
				.And.On(btnCancel).Click.Do(() => controller.Exit())
				.And.On(this)
				.KeyPress('\u001B').Do(() => controller.Exit())
				.And.On(this).Closing.Do((sender, e) =>
				{
					// A close that Stop did not start is cancelled here. controller.Exit still
					// runs, so on a page that allows closing the wizard moves to its last page
					// instead of shutting.
					if (closing)
					{
						e.Cancel = false;
						return;
					}
					if (controller.Exit())
					{
						e.Cancel = false;
					}

					if (!closing) e.Cancel = true;
				})
				.And.The(this).HasIcon(SkinManager.CurrentSkin.Icons.ApplicationIcon);
		}

		public void Start() {
			ShowDialog();
		}
		public void Stop() {
			// The flag is set before Close so that the Closing handler lets this close through.
			closing = true;
			Close();
		}

		public void Next() {
			controller.Next();
		}
		public void SetController(IWizardController controller) {
			this.controller = controller;
		}
		public bool EnableBackButton {
			set { btnBack.Enabled = value; }
		}
		public bool EnableNextButton {
			set { btnNext.Enabled = value; }
		}
		public bool EnableCancelButton {
			set { btnCancel.Enabled = value; }
		}

		public string NextButtonText {
			set { btnNext.Text = value; }
		}

		public void Show(IWizardPage view) {
			view.Translate(); // Inicialización de los textos traducidos en el primer paint
			// While the start page is shown, its language changes relocalize the frame's title and
			// buttons. Hide removes the handler again so a hidden page no longer triggers it.
			if (view is IStartPage) {
				(view as IStartPage).LanguageChanged += LocalizeView;
			}
			pnlPage.Controls.Add(view.AsUserControl());
		}

		public void Hide(IWizardPage view) {
			if (view is IStartPage) {
				(view as IStartPage).LanguageChanged -= LocalizeView;
			}
			pnlPage.Controls.Remove(view.AsUserControl());
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.pnlPage = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			this.pnlPage.Location = new System.Drawing.Point(0, 0);
			this.pnlPage.Name = "pnlPage";
			this.pnlPage.Size = new System.Drawing.Size(493, 312);
			this.pnlPage.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(2, 312);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(493, 2);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			// 
			// btnBack
			// 
			this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnBack.Location = new System.Drawing.Point(216, 328);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(75, 23);
			this.btnBack.TabIndex = 1;
			this.btnBack.Text = "< Atrás";
			this.btnBack.UseVisualStyleBackColor = true;
			// 
			// btnNext
			// 
			this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnNext.Location = new System.Drawing.Point(296, 328);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "Siguiente >";
			this.btnNext.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.Location = new System.Drawing.Point(408, 328);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancelar";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// WizardView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(493, 359);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "WizardView";
			this.ShowKeyboardButton = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuración Inicial de Ágora";
			this.TopMost = true;
			this.Controls.SetChildIndex(this.pnlPage, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.btnNext, 0);
			this.Controls.SetChildIndex(this.btnBack, 0);
			this.ResumeLayout(false);

		}
	}
}
