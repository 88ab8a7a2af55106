/*
 * Contracts for the wizard's page flow. A controller is started with a WizardState and moved by
 * Next, Back and Exit. A view receives its controller, shows or hides pages and sets its buttons.
 * A generic workflow steps through items for a given state.
 */
using CALVILIO.POS.Wizard.UI.Pages;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.UI
{
    public interface IWizardController
    {
        void Start(WizardState state);
        void Next();
        void Back();
        bool Exit();
    }

    public interface IWizardView
    {
        void SetController(IWizardController controller);
        void Start();
        void Stop();
        void Next();
        void Show(IWizardPage page);
        void Hide(IWizardPage page);
        bool EnableBackButton { set; }
        bool EnableNextButton { set; }
        bool EnableCancelButton { set; }
        string NextButtonText { set; }
    }

    public interface IWorkFlow<T, S> where T : class where S : class
    {
        T Current { get; }
        T MoveNext(S state);
        T MoveBack(S state);
        T Last(S state);
        bool IsFirst { get; }
        bool IsLast { get; }
    }
}
