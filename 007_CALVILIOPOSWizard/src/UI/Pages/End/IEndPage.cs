/*
 * Contracts for the final page and its presenter, with no extra members.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.End
{
    public interface IEndPage : IWizardPage
    {
    }

    public interface IEndPagePresenter : IWizardPagePresenter
    {
    }
}
