using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Wizard.UI.Pages.Start
{
	partial class StartPage
	{
		private System.ComponentModel.IContainer components = null;
		private Label lblLanguage;
		private ListBox lstLanguages;
		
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
      ComponentResourceManager resources = new ComponentResourceManager(typeof(StartPage));
			this.lblLanguage = new Label();
			this.lstLanguages = new ListBox();
			this.SuspendLayout();
			// 
			// lblLanguage
			// 
			this.lblLanguage.BackColor = Color.Transparent;
			this.lblLanguage.Location = new System.Drawing.Point(176, 184);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(288, 13);
			this.lblLanguage.TabIndex = 5;
			this.lblLanguage.Text = "Por favor seleccione un idioma:";
			// 
			// lstLanguages
			// 
			this.lstLanguages.FormattingEnabled = true;
			this.lstLanguages.Location = new System.Drawing.Point(179, 202);
			this.lstLanguages.Name = "lstLanguages";
			this.lstLanguages.Size = new System.Drawing.Size(297, 82);
			this.lstLanguages.TabIndex = 6;
			// 
			// StartPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Caption = "Bienvenido al Asistente de Configuración de Ágora";
			this.Controls.Add(this.lstLanguages);
			this.Controls.Add(this.lblLanguage);
			this.Name = "StartPage";
			this.Preface = resources.GetString("$this.Preface");
			this.Controls.SetChildIndex(this.lblLanguage, 0);
			this.Controls.SetChildIndex(this.lstLanguages, 0);
			this.ResumeLayout(false);
		}
	}
}
