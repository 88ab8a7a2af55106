/*
 * Contracts for the user page and its presenter, with no extra members.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.User
{
    public interface IUserPage : IWizardPage
    {
    }

    public interface IUserPagePresenter : IWizardPagePresenter
    {
    }
}
