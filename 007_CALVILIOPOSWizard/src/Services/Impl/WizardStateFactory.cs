/*
 * Builds a new WizardState for the wizard from five injected providers. These supply the installed
 * printers, the available skins, the demo data sets, the default language code and the available
 * language codes. The currently selected skin is then set on the new state. Every Create call
 * queries each provider again, so the result reflects the machine's current printers and skins.
 */
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;
using System.Linq;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class WizardStateFactory : IWizardStateFactory
    {
        private readonly IDemoDataSetProvider demoDataSetProvider;
        private readonly IPrinterProvider printerProvider;
        private readonly ISkinProvider skinProvider;
        private readonly IDefaultApplicationLanguageStore languageStore;
        private readonly ILanguageProvider languageProvider;

        public WizardStateFactory(IPrinterProvider printerProvider, ISkinProvider skinProvider, IDemoDataSetProvider demoDataSetProvider,
                                    IDefaultApplicationLanguageStore languageStore, ILanguageProvider languageProvider)
        {
            this.skinProvider = skinProvider;
            this.demoDataSetProvider = demoDataSetProvider;
            this.languageStore = languageStore;
            this.languageProvider = languageProvider;

            this.printerProvider = printerProvider;
        }
       

        public WizardState Create()
        {
            // Constructor arguments are evaluated left to right, so printers are queried first and
            // the language codes last. The available language codes are materialized with ToArray
            // before they are passed in.
            var model = new WizardState(printerProvider.GetSystemPrinters(), 
                                        skinProvider.GetSkins(), 
                                        demoDataSetProvider.GetDataSets(), 
                                        languageStore.GetDefaultLanguageCode(), 
                                        languageProvider.GetAvailableLanguageCodes().ToArray())
                {
                    SelectedSkin = skinProvider.GetSelectedSkin()
                };

            return model;
        }
    }
}
