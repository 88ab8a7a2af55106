/*
 * Wizard view model filled along the pages: option lists fixed at construction, the user's picks
 * among them, company details, module and SMTP settings, and paths into the older edition's
 * folder. The constructor presets printer, printer type and demo data set to the first or a fixed
 * choice, while SelectedSkin stays null.
 */
using System.IO;
using CALVILIO.POS.Common.Printing;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.UI.SkinnableControls;

namespace CALVILIO.POS.Wizard.ViewModel
{
    /// <summary>
    /// Everything the user chooses along the wizard's pages; the DB creators read it at the end.
    /// </summary>
    public class WizardState
    {
        /// <summary>
        /// File names inside the older edition's folder, joined to AgoraMiniFolder by
        /// InAgoraMiniFolder.
        /// </summary>
        const string AGORA_MINI_DB_FILE = "igtposretail.fdb";
        const string AGORA_MINI_SERVER_SETTINGS_FILE = "server.settings.xml";
        const string AGORA_MINI_SKIN_FILE = "skin.default";

        public WizardState(string[] printers, SkinInfo[] skins, DemoDataSet[] demoDataSets, string languageCode, string[] languageCodes)
        {
            Printers = printers;
            Skins = skins;
            DemoDataSets = demoDataSets;
            LanguageCode = languageCode;
            LanguageCodes = languageCodes;

            // Both template types are offered; EscPos is preselected whatever printers exist.
            ExistingPrinterTypes = new[] { PrintTemplateType.EscPos, PrintTemplateType.Generic_Driver };
            SelectedPrinterType = PrintTemplateType.EscPos;
            // A null or empty printer list leaves SelectedPrinter null; otherwise the first entry
            // is preselected, and likewise for demo data sets.
            SelectedPrinter = printers != null && printers.Length > 0 ? printers[0] : null;
            SelectedDemoDataSet = demoDataSets != null && demoDataSets.Length > 0 ? demoDataSets[0] : null;

            // Four fixed slots each; the setters are private but the elements are not, so entries
            // can be overwritten in place while the length stays 4.
            Users = new[] { string.Empty, string.Empty, string.Empty, string.Empty };
            PriceLists = new[] { string.Empty, string.Empty, string.Empty, string.Empty };
            // Default SMTP port unless set later.
            SmtpPort = 25;
        }

        /// <summary>
        /// Until set, Mode is Custom, the enum's first member with value 0.
        /// </summary>
        public WizardMode Mode { get; set; }
        public bool IsCancelled { get; set; }

        public string LanguageCode { get; set; }
        public string[] LanguageCodes { get; private set; }

        public string[] Printers { get; private set; }
        public string SelectedPrinter { get; set; }
        public PrintTemplateType[] ExistingPrinterTypes { get; private set; }
        public PrintTemplateType SelectedPrinterType { get; set; }

        public SkinInfo[] Skins { get; private set; }
        public SkinInfo SelectedSkin { get; set; }

        public DemoDataSet[] DemoDataSets { get; private set; }
        public DemoDataSet SelectedDemoDataSet { get; set; }

        public string[] Users { get; private set; }
        public bool CreatePriceLists { get; set; }
        public string[] PriceLists { get; private set; }

        public string CompanyFiscalName { get; set; }
        public string CompanyBusinessName { get; set; }
        public string CompanyCif { get; set; }
        public string CompanyStreet { get; set; }
        public string CompanyCity { get; set; }
        public string CompanyZipCode { get; set; }
        public string CompanyRegion { get; set; }
        public string CompanyTelephone { get; set; }
        public string CompanyEmail { get; set; }
        public string CompanyWeb { get; set; }

        public bool EnableStockModule { get; set; }

        public bool EnableEmailingModule { get; set; }
        public string EmailAddress { get; set; }
        public string SmtpHost { get; set; }
        public int SmtpPort { get; set; }
        public string SmtpUser { get; set; }
        public string SmtpPassword { get; set; }
        public bool SmtpEnableSsl { get; set; }

        public bool EnableMyAgoraModule { get; set; }
        public string MyAgoraUser { get; set; }
        public string MyAgoraPassword { get; set; }
        public string MyAgoraPasswordConfirmation { get; set; }

        public string AgoraMiniFolder { get; set; }

        /// <summary>
        /// For example, with AgoraMiniFolder D:\Mini this gives D:\Mini\igtposretail.fdb; with it
        /// null or empty, just igtposretail.fdb, relative to the current directory.
        /// </summary>
        public string AgoraMiniDBFile
        {
            get { return InAgoraMiniFolder(AGORA_MINI_DB_FILE); }
        }

        public string AgoraMiniServerSettingsFile
        {
            get { return InAgoraMiniFolder(AGORA_MINI_SERVER_SETTINGS_FILE); }
        }

        public string AgoraMiniSkinFile
        {
            get { return InAgoraMiniFolder(AGORA_MINI_SKIN_FILE); }
        }

        /// <summary>
        /// The company as the custom route stores it (the single company has id 1).
        /// </summary>
        public Company GetCompany()
        {
            // Built anew on each call from the current company fields; fields never filled go in
            // as null.
            return new Company(1, CompanyCif, CompanyFiscalName, CompanyBusinessName, CompanyWeb, CompanyEmail, CompanyTelephone,
                               new Address(CompanyStreet, CompanyCity, CompanyRegion, CompanyZipCode));
        }

        /// <summary>
        /// Embedded Firebird connection to a database file of the older (Mini) edition.
        /// </summary>
        public string GetAgoraMiniConnectionString(string dbFile)
        {
            // Credentials are fixed; only the database file varies between calls.
            return "ServerType=1;User=SYSDBA;Password=<db-password>;Database=" + dbFile + ";";
        }

        string InAgoraMiniFolder(string fileName)
        {
            return string.IsNullOrEmpty(AgoraMiniFolder) ? fileName : Path.Combine(AgoraMiniFolder, fileName);
        }
    }
}
