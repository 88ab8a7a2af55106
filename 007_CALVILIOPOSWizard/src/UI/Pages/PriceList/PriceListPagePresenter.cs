using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.POS.Wizard.Services;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.PriceList
{
    /// <summary>
    /// Adds no behaviour of its own; the page logic lives in the view and its validator.
    /// </summary>
    public class PriceListPagePresenter : WizardPagePresenter, IPriceListPagePresenter
    {
        public PriceListPagePresenter(IPriceListPage page, IMessageBoxProvider messageBox) : base(page, messageBox)
        {

        }

    }
}
