/*
 * Presenter for the skin selection page; it only passes the page and message box provider to the
 * base presenter.
 */
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.Skin
{
    public class SelectSkinPagePresenter : WizardPagePresenter, ISelectSkinPagePresenter
    {
        public SelectSkinPagePresenter(ISelectSkinPage page, IMessageBoxProvider messageBox) : base(page, messageBox)
        {

        }
    }
}
