/*
 * Contracts for the import page and its presenter, with no extra members.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.ImportDB
{
    public interface IImportDBPage : IWizardPage
    {
    }

    public interface IImportDBPagePresenter : IWizardPagePresenter
    {
    }
}
