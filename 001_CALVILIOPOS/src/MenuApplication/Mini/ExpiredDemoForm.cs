/*
 * Shows a borderless window once the trial is over, with links to buy a license, activate one,
 * rerun the demo setup, or close. The constructor builds the controls and then replaces their
 * designer texts with localized strings. Each link handler closes the form and hands the chosen
 * action to DemoManager; reactivation first asks the user to confirm. With no title bar, the
 * window is moved by dragging its background: the three mouse overrides share isMouseDown and
 * moveFrom.
 */
using System.Drawing;
using System.Windows.Forms;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.MenuApplication.Mini
{
    public class ExpiredDemoForm : Form
    {
        /// <summary>
        /// True only between a left-button press and its release on the form's own surface; presses
        /// on child controls go to those controls and do not start a drag.
        /// </summary>
        private bool isMouseDown;
        /// <summary>
        /// Point inside the client area where the drag was grabbed, in client coordinates.
        /// </summary>
        private Point moveFrom;

        public ExpiredDemoForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the labels and links it sets; it
            // overwrites the designer texts.
            LocalizeView();
        }

        private void LocalizeView()
        {
            lblExpiredDemo.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_HEADER_LBL);
            lblPeriodHasExpired.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_PERIOD_EXPIRED_LBL);
            lnkBuy.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_BUY_LICENSE_LNK);
            lblBuyLicense.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_BUY_LICENSE_LBL);
            lnkActivateLicense.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_ACTIVATE_LICENSE_LNK);
            lblActivateLicense.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_ACTIVATE_LICENSE_LBL);
            lnkReactivateDemo.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_REACTIVATE_DEMO_LNK);
            lblReactivateDemo.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_REACTIVATE_DEMO_LBL);
            lnkExit.Text = Localize.Text(Res.Menu.EXPIRED_DEMO_EXIT_LNK);
        }

        private void lnkBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The form is asked to close before the DemoManager action starts; the activate and
            // reactivate handlers use the same order.
            Close();
            DemoManager.BuyLicense();
        }

        private void lnkReactivateDemo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The default button is the second one (No), so pressing Enter declines; nothing
            // happens unless Yes is chosen.
            if (MessageBox.Show(
                Localize.Text(Res.Msg.MSG_CONFIRM_WIZARD_EXECUTION), 
                "Ágora Mini", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Warning, 
                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                Close();
                DemoManager.ReactivateDemo();
            }
        }

        private void lnkActivateLicense_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Close();
            DemoManager.ActivateLicense();
        }

        private void lnkExit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Close();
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
            // Owned components are released only on an explicit Dispose, not when disposing is
            // false.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpiredDemoForm));
            this.lnkBuy = new System.Windows.Forms.LinkLabel();
            this.lnkReactivateDemo = new System.Windows.Forms.LinkLabel();
            this.lblExpiredDemo = new System.Windows.Forms.Label();
            this.lblPeriodHasExpired = new System.Windows.Forms.Label();
            this.lblBuyLicense = new System.Windows.Forms.Label();
            this.lblActivateLicense = new System.Windows.Forms.Label();
            this.lnkActivateLicense = new System.Windows.Forms.LinkLabel();
            this.lblReactivateDemo = new System.Windows.Forms.Label();
            this.lnkExit = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lnkBuy
            // 
            this.lnkBuy.BackColor = System.Drawing.Color.Transparent;
            this.lnkBuy.Font = new System.Drawing.Font("Lucida Sans Unicode", 9.75F);
            this.lnkBuy.Location = new System.Drawing.Point(116, 168);
            this.lnkBuy.Name = "lnkBuy";
            this.lnkBuy.Size = new System.Drawing.Size(141, 20);
            this.lnkBuy.TabIndex = 9;
            this.lnkBuy.TabStop = true;
            this.lnkBuy.Text = "Comprar licencia";
            this.lnkBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkBuy_LinkClicked);
            // 
            // lnkReactivateDemo
            // 
            this.lnkReactivateDemo.BackColor = System.Drawing.Color.Transparent;
            this.lnkReactivateDemo.Font = new System.Drawing.Font("Lucida Sans Unicode", 9.75F);
            this.lnkReactivateDemo.Location = new System.Drawing.Point(116, 272);
            this.lnkReactivateDemo.Name = "lnkReactivateDemo";
            this.lnkReactivateDemo.Size = new System.Drawing.Size(141, 20);
            this.lnkReactivateDemo.TabIndex = 10;
            this.lnkReactivateDemo.TabStop = true;
            this.lnkReactivateDemo.Text = "Reactivar Demo";
            this.lnkReactivateDemo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReactivateDemo_LinkClicked);
            // 
            // lblExpiredDemo
            // 
            this.lblExpiredDemo.BackColor = System.Drawing.Color.Transparent;
            this.lblExpiredDemo.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExpiredDemo.Location = new System.Drawing.Point(116, 88);
            this.lblExpiredDemo.Name = "lblExpiredDemo";
            this.lblExpiredDemo.Size = new System.Drawing.Size(400, 24);
            this.lblExpiredDemo.TabIndex = 11;
            this.lblExpiredDemo.Text = "El periodo de prueba ha terminado";
            this.lblExpiredDemo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblPeriodHasExpired
            // 
            this.lblPeriodHasExpired.BackColor = System.Drawing.Color.Transparent;
            this.lblPeriodHasExpired.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPeriodHasExpired.Location = new System.Drawing.Point(116, 124);
            this.lblPeriodHasExpired.Name = "lblPeriodHasExpired";
            this.lblPeriodHasExpired.Size = new System.Drawing.Size(400, 32);
            this.lblPeriodHasExpired.TabIndex = 12;
            this.lblPeriodHasExpired.Text = "Han pasado 30 días desde que empezaste a probar Ágora Mini. Ahora tienes tres opc" +
                "iones:";
            // 
            // lblBuyLicense
            // 
            this.lblBuyLicense.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyLicense.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F);
            this.lblBuyLicense.Location = new System.Drawing.Point(136, 188);
            this.lblBuyLicense.Name = "lblBuyLicense";
            this.lblBuyLicense.Size = new System.Drawing.Size(400, 32);
            this.lblBuyLicense.TabIndex = 13;
            this.lblBuyLicense.Text = "Puedes comprar una licencia de Ágora Mini y seguir utilizándolo para siempre.";
            // 
            // lblActivateLicense
            // 
            this.lblActivateLicense.BackColor = System.Drawing.Color.Transparent;
            this.lblActivateLicense.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F);
            this.lblActivateLicense.Location = new System.Drawing.Point(136, 240);
            this.lblActivateLicense.Name = "lblActivateLicense";
            this.lblActivateLicense.Size = new System.Drawing.Size(400, 20);
            this.lblActivateLicense.TabIndex = 14;
            this.lblActivateLicense.Text = "Si ya tienes una licencia de Ágora Mini puedes activarla.";
            // 
            // lnkActivateLicense
            // 
            this.lnkActivateLicense.BackColor = System.Drawing.Color.Transparent;
            this.lnkActivateLicense.Font = new System.Drawing.Font("Lucida Sans Unicode", 9.75F);
            this.lnkActivateLicense.Location = new System.Drawing.Point(116, 220);
            this.lnkActivateLicense.Name = "lnkActivateLicense";
            this.lnkActivateLicense.Size = new System.Drawing.Size(141, 20);
            this.lnkActivateLicense.TabIndex = 15;
            this.lnkActivateLicense.TabStop = true;
            this.lnkActivateLicense.Text = "Activar licencia";
            this.lnkActivateLicense.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkActivateLicense_LinkClicked);
            // 
            // lblReactivateDemo
            // 
            this.lblReactivateDemo.BackColor = System.Drawing.Color.Transparent;
            this.lblReactivateDemo.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F);
            this.lblReactivateDemo.Location = new System.Drawing.Point(136, 292);
            this.lblReactivateDemo.Name = "lblReactivateDemo";
            this.lblReactivateDemo.Size = new System.Drawing.Size(400, 32);
            this.lblReactivateDemo.TabIndex = 16;
            this.lblReactivateDemo.Text = "Puedes ejecutar el asistente de configuración. Perderás todos tus datos, pero pod" +
                "rás seguir probando Ágora Mini.";
            // 
            // lnkExit
            // 
            this.lnkExit.BackColor = System.Drawing.Color.Transparent;
            this.lnkExit.Font = new System.Drawing.Font("Lucida Sans Unicode", 9.75F);
            this.lnkExit.Location = new System.Drawing.Point(492, 356);
            this.lnkExit.Name = "lnkExit";
            this.lnkExit.Size = new System.Drawing.Size(141, 20);
            this.lnkExit.TabIndex = 17;
            this.lnkExit.TabStop = true;
            this.lnkExit.Text = "Salir";
            this.lnkExit.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lnkExit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkExit_LinkClicked);
            // 
            // ExpiredDemoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::CALVILIO.POS.MenuApplication.Mini.Properties.Resources.ExpiredDemo;
            this.ClientSize = new System.Drawing.Size(640, 380);
            this.Controls.Add(this.lnkExit);
            this.Controls.Add(this.lblReactivateDemo);
            this.Controls.Add(this.lnkActivateLicense);
            this.Controls.Add(this.lblActivateLicense);
            this.Controls.Add(this.lblBuyLicense);
            this.Controls.Add(this.lblPeriodHasExpired);
            this.Controls.Add(this.lblExpiredDemo);
            this.Controls.Add(this.lnkReactivateDemo);
            this.Controls.Add(this.lnkBuy);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ExpiredDemoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ágora Mini";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.LinkLabel lnkBuy;
        private System.Windows.Forms.LinkLabel lnkReactivateDemo;
        private System.Windows.Forms.Label lblExpiredDemo;
        private System.Windows.Forms.Label lblPeriodHasExpired;
        private System.Windows.Forms.Label lblBuyLicense;
        private System.Windows.Forms.Label lblActivateLicense;
        private System.Windows.Forms.LinkLabel lnkActivateLicense;
        private System.Windows.Forms.Label lblReactivateDemo;
        private System.Windows.Forms.LinkLabel lnkExit;

        #endregion
    }
}
