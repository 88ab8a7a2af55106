/*
 * Runs a borderless launcher whose buttons start the POS or admin program from the launcher's own
 * folder and then close the launcher. The constructor fills the version label and shows the trial
 * note only in demo mode, using Segoe Print for it when that font is installed. It also shows the
 * My Ágora banner only while that service is off. The remaining-days text is filled on Load.
 * Dragging the background moves the window, using the same isMouseDown and moveFrom pair as
 * ExpiredDemoForm.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common;
using System.IO;
using System.Linq;

namespace CALVILIO.POS.MenuApplication.Mini
{
    public class MainForm : Form
    {
        private Point moveFrom;
        private bool isMouseDown;
       
        public MainForm()
        {
            InitializeComponent();
            
            lblVersion.Text = Application.ProductVersion;

            // lblDays and linkBuy are children of postItDemo, so they are hidden with it outside
            // demo mode.
            postItDemo.Visible = DemoManager.IsDemo;
            UpdateMyAgoraBannerVisibility();

            // Both fonts keep their designer size and only change family: Segoe Print if
            // installed, otherwise Lucida Sans Unicode.
            var isSegoePrintInstalled = FontFamily.Families.Any(x => x.Name == "Segoe Print");
            lblDays.Font = isSegoePrintInstalled ? new Font("Segoe Print", lblDays.Font.Size) : new Font("Lucida Sans Unicode", lblDays.Font.Size);
            linkBuy.Font = isSegoePrintInstalled ? new Font("Segoe Print", linkBuy.Font.Size) : new Font("Lucida Sans Unicode", linkBuy.Font.Size);

            // The days text is computed when the form loads, not at construction.
            Load += (x, y) =>
                        {
                            DoubleBuffered = true;
                            ConfigureView();
                        };
        }

        private void UpdateMyAgoraBannerVisibility()
        {
            // The banner picture and the link share one visibility and are shown only while My
            // Ágora is not enabled.
            pbActivateMyAgora.Visible = lnkActivateMyAgora.Visible = !MyAgoraManager.IsMyAgoraEnabled;
        }

        // Disable tears
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // ORs one extended style bit into the parameters the base class built, keeping
                // every other bit already set there.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        private void ConfigureView()
        {
            lblDays.Text = GetExpirationDayText(DemoManager.DaysToExpire);
        }

        /// <summary>
        /// 0 maps to the today message and 1 to the tomorrow message. Any other value, such as 12,
        /// is passed as the argument of the few-days message; negative counts also take that
        /// branch.
        /// </summary>
        private static string GetExpirationDayText(int daysToExpire)
        {
            switch (daysToExpire)
            {
                case 0:
                    return Localize.Text(Res.Msg.MSG_DEMO_EXPIRES_TODAY);
                case 1:
                    return Localize.Text(Res.Msg.MSG_DEMO_EXPIRES_TOMORROW);
                default:
                    return Localize.Text(Res.Msg.MSG_DEMO_EXPIRES_IN_FEW_DAYS, daysToExpire);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnAdmin_Click(object sender, EventArgs e)
        {
            Start("AgoraAdmin.exe");
        }

        private void btnPos_Click(object sender, EventArgs e)
        {
            Start("Agora.exe");
        }

        private void Start(string program)
        {
            // Resolved against the application base directory rather than the current working
            // directory; "Agora.exe" becomes BaseDirectory joined with Agora.exe.
            var execAssemblyFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program);
            Process.Start(execAssemblyFolder);
            // Reached only if Process.Start returns without throwing, so a failed launch leaves
            // the launcher open.
            Close();
        }

        private void linkBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DemoManager.BuyLicense();
        }

        private void ActivateMyAgora(object sender, EventArgs e)
        {
            // The dialog is modal, so visibility is rechecked only after it closes; enabling My
            // Ágora inside it hides the banner.
            new MyAgoraForm().ShowDialog();
            UpdateMyAgoraBannerVisibility();
        }

        #region Behaviors

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                isMouseDown = true;
                moveFrom = new Point(e.X, e.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
                isMouseDown = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            // The form moves by the cursor's offset from the grab point recorded on press, so the
            // grabbed spot stays under the cursor.
            if (isMouseDown)
                Location = new Point(Left + (e.X - moveFrom.X), Top + (e.Y - moveFrom.Y));
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.lblVersion = new System.Windows.Forms.Label();
            this.lnkActivateMyAgora = new System.Windows.Forms.LinkLabel();
            this.pbActivateMyAgora = new System.Windows.Forms.PictureBox();
            this.postItDemo = new PostIt();
            this.lblDays = new System.Windows.Forms.Label();
            this.linkBuy = new System.Windows.Forms.LinkLabel();
            this.btnPos = new CoolButton();
            this.btnExit = new CoolButton();
            this.btnAdmin = new CoolButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbActivateMyAgora)).BeginInit();
            this.postItDemo.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = System.Drawing.Color.DimGray;
            this.lblVersion.Location = new System.Drawing.Point(512, 366);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(123, 13);
            this.lblVersion.TabIndex = 3;
            this.lblVersion.Text = "label1";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // lnkActivateMyAgora
            // 
            this.lnkActivateMyAgora.BackColor = System.Drawing.Color.Transparent;
            this.lnkActivateMyAgora.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkActivateMyAgora.Location = new System.Drawing.Point(500, 352);
            this.lnkActivateMyAgora.Name = "lnkActivateMyAgora";
            this.lnkActivateMyAgora.Size = new System.Drawing.Size(140, 22);
            this.lnkActivateMyAgora.TabIndex = 9;
            this.lnkActivateMyAgora.TabStop = true;
            this.lnkActivateMyAgora.Text = "Activar My Ágora";
            this.lnkActivateMyAgora.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lnkActivateMyAgora.Click += new System.EventHandler(this.ActivateMyAgora);
            // 
            // pbActivateMyAgora
            // 
            this.pbActivateMyAgora.BackColor = System.Drawing.Color.Transparent;
            this.pbActivateMyAgora.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbActivateMyAgora.Image = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.MyAgoraBanner;
            this.pbActivateMyAgora.Location = new System.Drawing.Point(480, 168);
            this.pbActivateMyAgora.Name = "pbActivateMyAgora";
            this.pbActivateMyAgora.Size = new System.Drawing.Size(158, 212);
            this.pbActivateMyAgora.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbActivateMyAgora.TabIndex = 12;
            this.pbActivateMyAgora.TabStop = false;
            this.pbActivateMyAgora.Click += new System.EventHandler(this.ActivateMyAgora);
            // 
            // postItDemo
            // 
            this.postItDemo.BackColor = System.Drawing.Color.Transparent;
            this.postItDemo.Controls.Add(this.lblDays);
            this.postItDemo.Controls.Add(this.linkBuy);
            this.postItDemo.Location = new System.Drawing.Point(8, 8);
            this.postItDemo.Name = "postItDemo";
            this.postItDemo.Size = new System.Drawing.Size(172, 160);
            this.postItDemo.TabIndex = 9;
            this.postItDemo.Text = "postItDemo";
            // 
            // lblDays
            // 
            this.lblDays.Font = new System.Drawing.Font("Lucida Sans Unicode", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDays.Location = new System.Drawing.Point(12, 36);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(148, 80);
            this.lblDays.TabIndex = 8;
            this.lblDays.Text = "El periodo de prueba termina dentro de 29 días.";
            this.lblDays.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // linkBuy
            // 
            this.linkBuy.BackColor = System.Drawing.Color.Transparent;
            this.linkBuy.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkBuy.Location = new System.Drawing.Point(16, 112);
            this.linkBuy.Name = "linkBuy";
            this.linkBuy.Size = new System.Drawing.Size(141, 26);
            this.linkBuy.TabIndex = 8;
            this.linkBuy.TabStop = true;
            this.linkBuy.Text = "Comprar licencia";
            this.linkBuy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBuy_LinkClicked);
            // 
            // btnPos
            // 
            this.btnPos.BackColor = System.Drawing.Color.Transparent;
            this.btnPos.BackgroundImage = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Pos;
            this.btnPos.BackgroundImageHover = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Pos_Hover;
            this.btnPos.BackgroundImagePushed = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Pos_Pushed;
            this.btnPos.Location = new System.Drawing.Point(205, 96);
            this.btnPos.Name = "btnPos";
            this.btnPos.Size = new System.Drawing.Size(230, 83);
            this.btnPos.TabIndex = 0;
            this.btnPos.Click += new System.EventHandler(this.btnPos_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.BackgroundImage = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Exit;
            this.btnExit.BackgroundImageHover = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Exit_Hover;
            this.btnExit.BackgroundImagePushed = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Exit_Pushed;
            this.btnExit.Location = new System.Drawing.Point(205, 256);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(230, 83);
            this.btnExit.TabIndex = 2;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnAdmin
            // 
            this.btnAdmin.BackColor = System.Drawing.Color.Transparent;
            this.btnAdmin.BackgroundImage = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Admin;
            this.btnAdmin.BackgroundImageHover = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Admin_Hover;
            this.btnAdmin.BackgroundImagePushed = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Admin_Pushed;
            this.btnAdmin.Location = new System.Drawing.Point(205, 176);
            this.btnAdmin.Name = "btnAdmin";
            this.btnAdmin.Size = new System.Drawing.Size(230, 83);
            this.btnAdmin.TabIndex = 1;
            this.btnAdmin.Click += new System.EventHandler(this.btnAdmin_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.BackgroundImage = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.Background;
            this.ClientSize = new System.Drawing.Size(640, 380);
            this.Controls.Add(this.lnkActivateMyAgora);
            this.Controls.Add(this.pbActivateMyAgora);
            this.Controls.Add(this.postItDemo);
            this.Controls.Add(this.btnPos);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnAdmin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ágora Mini";
            ((System.ComponentModel.ISupportInitialize)(this.pbActivateMyAgora)).EndInit();
            this.postItDemo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private CoolButton btnPos;
        private CoolButton btnAdmin;
        private CoolButton btnExit;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.LinkLabel linkBuy;
        private PostIt postItDemo;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.LinkLabel lnkActivateMyAgora;
        private System.Windows.Forms.PictureBox pbActivateMyAgora;

        #endregion
    }
}
