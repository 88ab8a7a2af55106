/*
 * Presenter for the end page that turns off both forward and backward navigation, so the wizard
 * cannot leave this page.
 */
using CALVILIO.POS.Common.Localization;
using System.Windows.Forms;
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Wizard.UI.Appearance;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.UI.SkinnableControls;

namespace CALVILIO.POS.Wizard.UI.Pages.End
{
    public class EndPagePresenter : WizardPagePresenter, IEndPagePresenter
    {
        public EndPagePresenter(IEndPage page, IMessageBoxProvider messageBox)
            : base(page, messageBox)
        {
        }

        /// <summary>
        /// Always false, since there is no page after the end page.
        /// </summary>
        public override bool CanMoveNext
        {
            get { return false; }
        }

        /// <summary>
        /// Always false, so a finished or cancelled run cannot be reopened from here.
        /// </summary>
        public override bool CanMoveBack
        {
            get { return false; }
        }
    }
}
