/*
 * Contract between wizard pages and presenters: BindTo shows the shared WizardState,
 * UpdateWizardState copies input back and reports validity, which the base presenter's CanMoveNext
 * returns.
 */
using System.Windows.Forms;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.UI.Pages
{
    public interface IWizardPage
    {
        void SetPresenter(IWizardPagePresenter presenter);
        void BindTo(WizardState state);
        bool UpdateWizardState();
        UserControl AsUserControl();
        void Translate();
    }

    public interface IWizardPagePresenter
    {
        void Activate(IWizardView view, WizardState state);
        void Deactivate(IWizardView view);
        bool CanMoveNext { get; }
        bool CanMoveBack { get; }
        bool CanClose();
    }
}
