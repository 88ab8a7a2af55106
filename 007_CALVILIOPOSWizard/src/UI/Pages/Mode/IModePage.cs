/*
 * Contracts for the mode page and its presenter, with no extra members.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.Mode
{
    public interface IModePage : IWizardPage
    {
    }

    public interface IModePagePresenter : IWizardPagePresenter
    {
    }
}
