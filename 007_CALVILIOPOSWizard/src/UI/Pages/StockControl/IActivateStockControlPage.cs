/*
 * Contracts for the stock control page and its presenter, with no extra members.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.StockControl
{
    public interface IActivateStockControlPage : IWizardPage
    {
    }

    public interface IActivateStockControlPagePresenter : IWizardPagePresenter
    {
    }
}
