/*
 * Contracts for the printer page; its presenter adds PrintTest, taking a printer name, template
 * type and language code.
 */
using CALVILIO.POS.Common.Printing;
namespace CALVILIO.POS.Wizard.UI.Pages.Printer
{
    public interface IPrinterPage : IWizardPage
    {
    }

    public interface IPrinterPagePresenter : IWizardPagePresenter
    {
        void PrintTest(string printerName, PrintTemplateType printTemplateType, string languageCode);
    }
}
