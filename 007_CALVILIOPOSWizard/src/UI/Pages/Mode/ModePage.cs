/*
 * Wizard page where the user picks one of three setup modes with radio buttons, each tied to a
 * WizardMode value in WizardState.Mode through the base page's Binder. The constructor that takes
 * an error provider builds the controls and then binds them. The parameterless constructor only
 * builds the controls, so no binding exists in that case. Translate replaces the design-time texts
 * with localized ones.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Wizard.UI.Controls;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI.Pages.Mode
{
	public class ModePage: WizardInnerPage, IModePage
	{
        private IContainer components;
        private Label lblInfo;
        private RadioButton rbtDemo;
        private RadioButton rbtCustom;
        private Label lblCustomInfo;
        private Label lblDemoInfo;
        private RadioButton rbtMini;

        public ModePage()
		{
			InitializeComponent();
		}

        public ModePage(IErrorProvider errorProvider)
            : base(errorProvider)
		{
			InitializeComponent();
			// ConfigureView reads the radio button fields, so it must run after
			// InitializeComponent has created them.
			ConfigureView();
		}

        public override void Translate()
        {
            Caption = Localize.Text(Cfg.MODE_PAGE_CAPTION_LBL);
            Preface = Localize.Text(Cfg.MODE_PAGE_PREFACE_LBL);
            lblInfo.Text = Localize.Text(Cfg.MODE_PAGE_INFO_LBL);
            rbtCustom.Text = Localize.Text(Cfg.MODE_PAGE_CUSTOM_MODE_RTB);
            lblCustomInfo.Text = Localize.Text(Cfg.MODE_PAGE_CUSTOM_MODE_INFO_LBL);
            rbtDemo.Text = Localize.Text(Cfg.MODE_PAGE_DEMO_MODE_RTB);
            lblDemoInfo.Text = Localize.Text(Cfg.MODE_PAGE_DEMO_MODE_INFO_LBL);
            rbtMini.Text = Localize.Text(Cfg.MODE_PAGE_MINI_MODE_RTB);
        }

		private void ConfigureView()
		{
			// Choosing a button writes its mapped value to Mode; rbtMini maps to
			// WizardMode.Import.
			Configure.The<WizardState>(Binder)
				.BindProperty(x => x.Mode).ToRadioButtons()
				.RadioButton(rbtDemo).Is(WizardMode.Demo)
				.RadioButton(rbtCustom).Is(WizardMode.Custom)
                .RadioButton(rbtMini).Is(WizardMode.Import);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModePage));
            this.lblInfo = new System.Windows.Forms.Label();
            this.rbtDemo = new System.Windows.Forms.RadioButton();
            this.rbtCustom = new System.Windows.Forms.RadioButton();
            this.lblCustomInfo = new System.Windows.Forms.Label();
            this.lblDemoInfo = new System.Windows.Forms.Label();
            this.rbtMini = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(20, 76);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(448, 44);
            this.lblInfo.TabIndex = 5;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            // 
            // rbtDemo
            // 
            this.rbtDemo.AutoSize = true;
            this.rbtDemo.Location = new System.Drawing.Point(32, 204);
            this.rbtDemo.Name = "rbtDemo";
            this.rbtDemo.Size = new System.Drawing.Size(146, 17);
            this.rbtDemo.TabIndex = 6;
            this.rbtDemo.TabStop = true;
            this.rbtDemo.Text = "Utililizar datos de ejemplo.";
            this.rbtDemo.UseVisualStyleBackColor = true;
            // 
            // rbtCustom
            // 
            this.rbtCustom.AutoSize = true;
            this.rbtCustom.Location = new System.Drawing.Point(32, 128);
            this.rbtCustom.Name = "rbtCustom";
            this.rbtCustom.Size = new System.Drawing.Size(209, 17);
            this.rbtCustom.TabIndex = 7;
            this.rbtCustom.TabStop = true;
            this.rbtCustom.Text = "Personalizar la configuración de Ágora.";
            this.rbtCustom.UseVisualStyleBackColor = true;
            // 
            // lblCustomInfo
            // 
            this.lblCustomInfo.Location = new System.Drawing.Point(48, 152);
            this.lblCustomInfo.Name = "lblCustomInfo";
            this.lblCustomInfo.Size = new System.Drawing.Size(420, 44);
            this.lblCustomInfo.TabIndex = 8;
            this.lblCustomInfo.Text = "Esta opción le permitirá decidir qué datos incorporar a Ágora. Posteriormente, pod" +
                "rá realizar cambios adicionales desde la Administración de Ágora para ajustar lo" +
                "s datos a su negocio.";
            // 
            // lblDemoInfo
            // 
            this.lblDemoInfo.Location = new System.Drawing.Point(48, 228);
            this.lblDemoInfo.Name = "lblDemoInfo";
            this.lblDemoInfo.Size = new System.Drawing.Size(420, 44);
            this.lblDemoInfo.TabIndex = 9;
            this.lblDemoInfo.Text = resources.GetString("lblDemoInfo.Text");
            // 
            // rbtMini
            // 
            this.rbtMini.AutoSize = true;
            this.rbtMini.Location = new System.Drawing.Point(32, 280);
            this.rbtMini.Name = "rbtMini";
            this.rbtMini.Size = new System.Drawing.Size(163, 17);
            this.rbtMini.TabIndex = 10;
            this.rbtMini.TabStop = true;
            this.rbtMini.Text = "Importar datos de Ágora Mini.";
            this.rbtMini.UseVisualStyleBackColor = true;
            // 
            // ModePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Caption = "Tipo de configuración";
            this.Controls.Add(this.rbtMini);
            this.Controls.Add(this.lblDemoInfo);
            this.Controls.Add(this.lblCustomInfo);
            this.Controls.Add(this.rbtCustom);
            this.Controls.Add(this.rbtDemo);
            this.Controls.Add(this.lblInfo);
            this.Name = "ModePage";
            this.Preface = "Seleccione el tipo de configuración que desea realizar";
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.Controls.SetChildIndex(this.rbtDemo, 0);
            this.Controls.SetChildIndex(this.rbtCustom, 0);
            this.Controls.SetChildIndex(this.lblCustomInfo, 0);
            this.Controls.SetChildIndex(this.lblDemoInfo, 0);
            this.Controls.SetChildIndex(this.rbtMini, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
