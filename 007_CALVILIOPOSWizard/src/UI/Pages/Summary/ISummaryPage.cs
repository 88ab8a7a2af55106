/*
 * Contracts for the summary page and its presenter, with no extra members.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.Summary
{
    public interface ISummaryPage : IWizardPage
    {
    }

    public interface ISummaryPagePresenter : IWizardPagePresenter
    {
    }
}
