namespace CALVILIO.POS.Wizard.UI.Pages
{
    partial class WizardOuterPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPreface = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPreface
            // 
            this.lblPreface.BackColor = System.Drawing.Color.Transparent;
            this.lblPreface.Location = new System.Drawing.Point(176, 108);
            this.lblPreface.Name = "lblPreface";
            this.lblPreface.Size = new System.Drawing.Size(308, 192);
            this.lblPreface.TabIndex = 4;
            this.lblPreface.Text = "Preface";
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(176, 24);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(308, 52);
            this.lblCaption.TabIndex = 3;
            this.lblCaption.Text = "Caption";
            // 
            // WizardOuterPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPreface);
            this.Controls.Add(this.lblCaption);
            this.MaximumSize = new System.Drawing.Size(493, 312);
            this.MinimumSize = new System.Drawing.Size(493, 312);
            this.Name = "WizardOuterPage";
            this.Size = new System.Drawing.Size(493, 312);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblPreface;
        private System.Windows.Forms.Label lblCaption;
    }
}
