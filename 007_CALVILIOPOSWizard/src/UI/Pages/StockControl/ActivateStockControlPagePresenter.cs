/*
 * Presenter for the stock control page, adding nothing to the base wizard page presenter.
 */
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.StockControl
{
	public class ActivateStockControlPagePresenter : WizardPagePresenter, IActivateStockControlPagePresenter
	{
		public ActivateStockControlPagePresenter(IActivateStockControlPage page, IMessageBoxProvider messageBox) : base(page, messageBox)
		{
		}
	}
}
