/*
 * Contracts for the MyAgora page; its presenter adds TryRegisterUserIfNeeded, which returns a bool
 * for the given state.
 */
using CALVILIO.POS.Wizard.ViewModel;
namespace CALVILIO.POS.Wizard.UI.Pages.MyAgora
{
    public interface IActivateMyAgoraPage : IWizardPage
    {
    }

    public interface IActivateMyAgoraPagePresenter : IWizardPagePresenter
    {
        bool TryRegisterUserIfNeeded(WizardState state);
    }
}
