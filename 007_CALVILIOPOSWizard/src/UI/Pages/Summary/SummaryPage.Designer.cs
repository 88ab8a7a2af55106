using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Wizard.UI.Pages.Summary
{
	partial class SummaryPage
	{
		private System.ComponentModel.IContainer components = null;
		private RichTextBox rtbSummary;
		private Label lblWarningInfo;
		private Label lblWarning;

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
			this.rtbSummary = new RichTextBox();
			this.lblWarningInfo = new Label();
			this.lblWarning = new Label();
			this.SuspendLayout();
			// 
			// rtbSummary
			// 
			this.rtbSummary.BackColor = Color.White;
			this.rtbSummary.Location = new System.Drawing.Point(20, 136);
			this.rtbSummary.Name = "rtbSummary";
			this.rtbSummary.ReadOnly = true;
			this.rtbSummary.Size = new System.Drawing.Size(452, 160);
			this.rtbSummary.TabIndex = 5;
			this.rtbSummary.Text = "";
			this.rtbSummary.WordWrap = false;
			// 
			// lblWarningInfo
			// 
			this.lblWarningInfo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblWarningInfo.ForeColor = Color.DarkRed;
			this.lblWarningInfo.Location = new System.Drawing.Point(20, 92);
			this.lblWarningInfo.Name = "lblWarningInfo";
			this.lblWarningInfo.Size = new System.Drawing.Size(452, 44);
			this.lblWarningInfo.TabIndex = 0;
			this.lblWarningInfo.Text = "Recuerde que al continuar se perderán TODOS los datos que existieran previamente en Ágora y se sustuirán por la información recogida en este asistente.";
			//
			// lblWarning
			//
			this.lblWarning.AutoSize = true;
			this.lblWarning.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblWarning.ForeColor = Color.DarkRed;
			this.lblWarning.Location = new System.Drawing.Point(20, 72);
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Size = new System.Drawing.Size(57, 13);
			this.lblWarning.TabIndex = 6;
			this.lblWarning.Text = "Atención";
			// 
			// SummaryPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Caption = "Resumen";
			this.Controls.Add(this.rtbSummary);
			this.Controls.Add(this.lblWarning);
			this.Controls.Add(this.lblWarningInfo);
			this.Name = "SummaryPage";
			this.Preface = "Compruebe que los datos que ha introducido son correctos antes de continuar";
			this.Controls.SetChildIndex(this.lblWarningInfo, 0);
			this.Controls.SetChildIndex(this.lblWarning, 0);
			this.Controls.SetChildIndex(this.rtbSummary, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
