/*
 * Contracts for the price list page and its presenter, with no extra members.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.PriceList
{
    public interface IPriceListPage : IWizardPage
    {
    }

    public interface IPriceListPagePresenter : IWizardPagePresenter
    {
    }
}
