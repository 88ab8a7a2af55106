/*
 * Contracts for the skin page and its presenter, with no extra members.
 */
namespace CALVILIO.POS.Wizard.UI.Pages.Skin
{
    public interface ISelectSkinPage : IWizardPage
    {
    }

    public interface ISelectSkinPagePresenter : IWizardPagePresenter
    {
    }
}
