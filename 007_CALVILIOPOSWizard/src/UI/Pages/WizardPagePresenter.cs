using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages
{
    /// <summary>
    /// Shows its page in the wizard frame, bound to the wizard state. Moving on first copies the
    /// page's values into the state, which fails while the page's validation fails.
    /// </summary>
    public class WizardPagePresenter : IWizardPagePresenter
    {
        private readonly IWizardPage page;
        private readonly IMessageBoxProvider messageBox;

        public WizardPagePresenter(IWizardPage page, IMessageBoxProvider messageBox)
        {
            this.page = page;
            this.messageBox = messageBox;
            page.SetPresenter(this);
        }

        protected IMessageBoxProvider MessageBox
        {
            get { return messageBox; }
        }

        public virtual void Activate(IWizardView view, WizardState state)
        {
            page.BindTo(state);
            view.Show(page);
        }

        public virtual void Deactivate(IWizardView view)
        {
            view.Hide(page);
        }

        public virtual bool CanMoveNext
        {
            get { return page.UpdateWizardState(); }
        }

        public virtual bool CanMoveBack
        {
            get { return true; }
        }

        /// <summary>
        /// Asks the user to confirm that the wizard is interrupted.
        /// </summary>
        public virtual bool CanClose()
        {
            return messageBox.ShowYesNo(Localize.Text(Res.Msg.MSG_CONFIRM_WIZARD_CANCELLATION),
                                        Localize.Text(Res.Common.WARNING), MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
