/*
 * Modal dialog built entirely in code. Its controls are created with the form, laid out at fixed
 * pixel positions and given localized texts at construction. The OK click hands the trimmed e-mail
 * and the password to the manager and sets DialogResult only when that call returns true, so a
 * failed attempt leaves the fields filled for another try.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.MenuApplication.Mini
{
    /// <summary>
    /// Asks for the My Ágora e-mail and password and registers them. It closes only when the
    /// registration succeeds or on cancel; MyAgoraManager itself shows any warning.
    /// </summary>
    public class MyAgoraForm : Form
    {
        private readonly Label lblPreface = new Label();
        private readonly Label lblEmail = new Label();
        private readonly TextBox txtEmail = new TextBox();
        private readonly Label lblPassword = new Label();
        private readonly TextBox txtPassword = new TextBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();

        public MyAgoraForm()
        {
            InitializeComponent();
            LocalizeView();
        }

        private void LocalizeView()
        {
            Text = Localize.Text(Res.Cfg.ACTIVATE_MY_AGORA_PAGE_CAPTION_LBL);
            lblPreface.Text = Localize.Text(Res.Cfg.ACTIVATE_MY_AGORA_PAGE_PREFACE_LBL);
            lblEmail.Text = Localize.Text(Res.Cfg.ACTIVATE_MY_AGORA_PAGE_EMAIL_LBL);
            lblPassword.Text = Localize.Text(Res.Cfg.ACTIVATE_MY_AGORA_PAGE_PASSWORD_LBL);
            btnOk.Text = Localize.Text(Res.Common.OK_BTN);
            btnCancel.Text = Localize.Text(Res.Common.CANCEL_BTN);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The registration call runs on the UI thread, so the wait cursor shows while it
            // works; finally restores the cursor even if the call throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                // Only the e-mail is trimmed; the password goes exactly as typed, spaces included.
                if (MyAgoraManager.EnableMyAgora(txtEmail.Text.Trim(), txtPassword.Text))
                    DialogResult = DialogResult.OK;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// OK has no DialogResult of its own, so Enter (the AcceptButton) runs btnOk_Click instead
        /// of closing the form, while Cancel and Escape close it with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            lblPreface.Font = new Font("Lucida Sans Unicode", 9.75F, FontStyle.Bold);
            lblPreface.SetBounds(12, 12, 336, 24);
            lblEmail.SetBounds(12, 48, 336, 16);
            txtEmail.SetBounds(12, 66, 336, 20);
            txtEmail.TabIndex = 0;
            lblPassword.SetBounds(12, 96, 336, 16);
            txtPassword.SetBounds(12, 114, 336, 20);
            txtPassword.TabIndex = 1;
            txtPassword.UseSystemPasswordChar = true;

            btnOk.SetBounds(192, 152, 75, 23);
            btnOk.TabIndex = 2;
            btnOk.Click += btnOk_Click;
            btnCancel.SetBounds(273, 152, 75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.DialogResult = DialogResult.Cancel;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(360, 187);
            Controls.AddRange(new Control[] { lblPreface, lblEmail, txtEmail, lblPassword, txtPassword, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "MyAgoraForm";

            ResumeLayout(false);
            PerformLayout();
        }
    }
}
