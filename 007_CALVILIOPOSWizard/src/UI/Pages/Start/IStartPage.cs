/*
 * Contracts for the start page; the page declares a parameterless LanguageChanged event.
 */
using System;
namespace CALVILIO.POS.Wizard.UI.Pages.Start
{
    public interface IStartPage : IWizardPage
    {
        event Action LanguageChanged;
    }

    public interface IStartPagePresenter : IWizardPagePresenter
    {
    }
}
