using System.Drawing;
using System.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.SaveChanges
{
	partial class SaveChangesPage
	{
		private System.ComponentModel.IContainer components = null;
		private Label lblInfo;
		private Label lblStatus;
		private ApplicationCore.UI.Controls.ProcessIndicator processIndicator;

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
			this.lblInfo = new Label();
			this.processIndicator = new ApplicationCore.UI.Controls.ProcessIndicator();
			this.lblStatus = new Label();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(20, 76);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(448, 44);
			this.lblInfo.TabIndex = 5;
			this.lblInfo.Text = "A continuación, se creará una nueva base de datos para Ágora con la información que ha introducido en este asistente. Esta operación puede tardar unos minutos, por favor, espere.";
			// 
			// processIndicator
			// 
			this.processIndicator.BorderStyle = Border3DStyle.Flat;
			this.processIndicator.CycleSpeed = 5000;
			this.processIndicator.DrawBorder = true;
			this.processIndicator.ForeColor = Color.FromArgb(140, 47, 137);
			this.processIndicator.Location = new System.Drawing.Point(32, 144);
			this.processIndicator.Name = "processIndicator";
			this.processIndicator.ShapeSize = 7;
			this.processIndicator.ShapeSpacing = 5;
			this.processIndicator.ShapeToDraw = ApplicationCore.UI.Controls.ProcessIndicator.ElementStyle.Cross;
			this.processIndicator.Size = new System.Drawing.Size(428, 23);
			this.processIndicator.TabIndex = 6;
			this.processIndicator.Text = "processIndicator";
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(32, 172);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(428, 44);
			this.lblStatus.TabIndex = 7;
			// 
			// SaveChangesPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Caption = "Creando base de datos";
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.processIndicator);
			this.Controls.Add(this.lblInfo);
			this.Name = "SaveChangesPage";
			this.Preface = "Actualizando base de datos con la información recogida.";
			this.Controls.SetChildIndex(this.lblInfo, 0);
			this.Controls.SetChildIndex(this.processIndicator, 0);
			this.Controls.SetChildIndex(this.lblStatus, 0);
			this.ResumeLayout(false);
		}

	}
}
