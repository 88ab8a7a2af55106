/*
 * Service contracts for the setup wizard. They create the database from a WizardState with a
 * cancel check, progress messages and a language code, build states and creators, list demo data
 * sets and system printers, and check Firebird versions.
 */
using System;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services
{
    public interface IWizardDBCreator
    {
        void CreateDB(WizardState state, Func<bool> isCancelled, Action<string> notify, string languageCode);
    }

    public interface IWizardDBCreatorFactory
    {
        IWizardDBCreator Create(WizardState state);
    }

    public interface IWizardStateFactory
    {
        WizardState Create();
    }

    public interface IDemoDataSetProvider
    {
        DemoDataSet[] GetDataSets();
    }

    public interface IPrinterProvider
    {
        string[] GetSystemPrinters();
    }

    public interface IFirebirdDBVersionChecker
    {
        bool IsUpgradeableVersion(string connectionString);
    }
}
