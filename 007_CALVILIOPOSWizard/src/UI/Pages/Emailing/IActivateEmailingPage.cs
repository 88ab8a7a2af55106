/*
 * Contracts for the emailing page; its presenter adds SendTest, which takes the whole wizard
 * state.
 */
using CALVILIO.POS.Wizard.ViewModel;
namespace CALVILIO.POS.Wizard.UI.Pages.Emailing
{
    public interface IActivateEmailingPage : IWizardPage
    {
    }

    public interface IActivateEmailingPagePresenter : IWizardPagePresenter
    {
        void SendTest(WizardState wizardState);
    }
}
