/*
 * Contracts for the save-changes page; the page adds ShowStatusFromAnyThread for status text.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.SaveChanges
{
    public interface ISaveChangesPage : IWizardPage
    {
        void ShowStatusFromAnyThread(string status);
    }

    public interface ISaveChangesPagePresenter : IWizardPagePresenter
    {
    }
}
