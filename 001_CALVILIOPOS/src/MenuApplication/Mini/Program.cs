/*
 * Starts the Windows Forms application. It sets up localization with the default language first,
 * exits early when the installation wizard is launched, and otherwise runs the main form or the
 * expired-demo form.
 */
namespace CALVILIO.POS.MenuApplication.Mini
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    using CALVILIO.Common.System.Impl;
    using CALVILIO.POS.ApplicationCore.Common;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Common.Localization.Impl;

    #endregion


    internal static class Program
    {
        #region Methods

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var provider = new LanguageProvider(new LocalizationParser());
            var localizer = new Localizer(provider);

            var store = new DefaultApplicationLanguageStore(new FileSystem());
            localizer.SetLanguageCode(store.GetDefaultLanguageCode());

            // This must be registered before any form is created, because forms and messages get
            // their text through Localize.
            Localize.Configure(() => localizer);

            if (InstallationChecker.WizardIsLaunched())
            {
                return;
            }

            // The main form opens for a non-demo install or for a demo with zero or more days
            // left; a demo with DaysToExpire of -1 gets ExpiredDemoForm.
            Form form = DemoManager.DaysToExpire >= 0 || !DemoManager.IsDemo ? 
                (Form)new MainForm() : new ExpiredDemoForm();

            Application.Run(form);
        }

        #endregion
    }
}
