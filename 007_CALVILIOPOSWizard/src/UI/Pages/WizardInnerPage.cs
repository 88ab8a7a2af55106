/*
 * A fixed-size 493×312 wizard page whose top 58-pixel panel holds a bold caption label and a
 * preface label over the current skin's WizardTop image. A 2-pixel-high group box below the panel
 * draws the divider line. The Caption and Preface overrides read and write those labels directly,
 * replacing the base class's empty defaults.
 */
using System.Windows.Forms;
using CALVILIO.UI.SkinnableControls;

namespace CALVILIO.POS.Wizard.UI.Pages
{
    public class WizardInnerPage : WizardPageBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public WizardInnerPage()
        {
            InitializeComponent();
            
            // This must follow InitializeComponent, because pnlTop only exists after that call.
            // The image is read from whichever skin is current when the page is built.
            this.pnlTop.BackgroundImage = SkinManager.CurrentSkin.Icons.WizardTop;
        }

        /// <summary>
        /// The base constructor runs first, so the injected error provider and screen binder exist
        /// before this page's controls are created.
        /// </summary>
        public WizardInnerPage(CALVILIO.Windows.Forms.IErrorProvider errorProvider) : base(errorProvider)
        {
            InitializeComponent();

            this.pnlTop.BackgroundImage = SkinManager.CurrentSkin.Icons.WizardTop;
        }

        /// <summary>
        /// The caption is shown in lblCaption at the top of the page, and any set value replaces
        /// the designer's placeholder text.
        /// </summary>
        public override string Caption
        {
            get
            {
                return this.lblCaption.Text;
            }
            set
            {
                this.lblCaption.Text = value;
            }
        }

        public override string Preface
        {
            get
            {
                return this.lblPreface.Text;
            }
            set
            {
                this.lblPreface.Text = value;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCaption = new System.Windows.Forms.Label();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblPreface = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(12, 8);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(50, 13);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Caption";
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.Transparent;
            this.pnlTop.Controls.Add(this.lblPreface);
            this.pnlTop.Controls.Add(this.lblCaption);
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(493, 58);
            this.pnlTop.TabIndex = 2;
            // 
            // lblPreface
            // 
            this.lblPreface.AutoSize = true;
            this.lblPreface.Location = new System.Drawing.Point(28, 28);
            this.lblPreface.Name = "lblPreface";
            this.lblPreface.Size = new System.Drawing.Size(44, 13);
            this.lblPreface.TabIndex = 2;
            this.lblPreface.Text = "Preface";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(493, 2);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // WizardInnerPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pnlTop);
            this.MaximumSize = new System.Drawing.Size(493, 312);
            this.MinimumSize = new System.Drawing.Size(493, 312);
            this.Name = "WizardInnerPage";
            this.Size = new System.Drawing.Size(493, 312);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblPreface;
        /// <summary>
        /// The group box sits at y 58, right where the 58-pixel top panel ends. With a height of 2
        /// it draws a horizontal rule under the caption and preface instead of a framed box.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;

    }
}
