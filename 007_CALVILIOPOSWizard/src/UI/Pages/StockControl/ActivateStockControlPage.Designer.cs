using System.ComponentModel;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Wizard.UI.Pages.StockControl
{
	partial class ActivateStockControlPage
	{
		private System.ComponentModel.IContainer components = null;
		private Label lblInfo;
		private CheckBox chkEnableStockModule;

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
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ActivateStockControlPage));
			this.lblInfo = new Label();
			this.chkEnableStockModule = new CheckBox();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(20, 76);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(444, 64);
			this.lblInfo.TabIndex = 23;
			this.lblInfo.Text = resources.GetString("lblInfo.Text");
			// 
			// chkEnableStockModule
			// 
			this.chkEnableStockModule.AutoSize = true;
			this.chkEnableStockModule.Location = new System.Drawing.Point(52, 144);
			this.chkEnableStockModule.Name = "chkEnableStockModule";
			this.chkEnableStockModule.Size = new System.Drawing.Size(192, 17);
			this.chkEnableStockModule.TabIndex = 24;
			this.chkEnableStockModule.Text = "Activar control de compras y stock.";
			this.chkEnableStockModule.UseVisualStyleBackColor = true;
			// 
			// ActivateStockControlPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Caption = "Activar control de stock";
			this.Controls.Add(this.chkEnableStockModule);
			this.Controls.Add(this.lblInfo);
			this.Name = "ActivateStockControlPage";
			this.Preface = "Seleccione si va a realizar control de compras y stock.";
			this.Controls.SetChildIndex(this.lblInfo, 0);
			this.Controls.SetChildIndex(this.chkEnableStockModule, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
