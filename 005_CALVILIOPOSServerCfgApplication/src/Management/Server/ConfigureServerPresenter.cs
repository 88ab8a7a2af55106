/*
 * Runs a modal dialog for editing the server's database connection settings, listening port and
 * default language. Execute fills the view from the stored settings and the available language
 * names, then shows the dialog, and the view calls back into CheckConnection, Cancel and Save.
 * Save first records a failure result and checks the database connection and write access to the
 * application location. It then compares the new values with the stored ones to decide whether the
 * service needs a restart, saves everything and closes the dialog with OK. The view works with
 * language display names, which the name converter maps to and from language codes.
 */
namespace CALVILIO.POS.ServerCfgApplication.Management.Server
{
    using System.Linq;
    using CALVILIO.POS.ApplicationCore.Backup;
    using CALVILIO.POS.ApplicationCore.Presenters;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Infrastructure.Configuration;
    using CALVILIO.POS.Infrastructure.Localization;
    using CALVILIO.POS.Infrastructure.System;
    using CALVILIO.POS.ServerCfgApplication.Model;
    using CALVILIO.POS.ServerCfgApplication.Services;
    using CALVILIO.Windows.Forms;

    public class ConfigureServerPresenter : Presenter<ConfigureNextAction>, IConfigureServerPresenter
    {
        private readonly IConfigureServerView view;
        private readonly IObjectPersister<HibernateSettings> hibernateSettingsStore;
        private readonly IObjectPersister<ServerSettings> serverSettingsStore;
        private readonly ICheckConnectionController connectionController;
        private readonly IConnectionChecker connectionChecker;
        private readonly ISystemEnvironment environment;
        private readonly ILanguageNameConverter converter;
        private readonly IDefaultApplicationLanguageStore languageStore;
        private readonly ILanguageProvider languageProvider;
        private readonly ILocalizerFactory localizerFactory;

        public ConfigureServerPresenter(IConfigureServerView view, 
            IObjectPersister<HibernateSettings> hibernateSettingsStore, 
            ICheckConnectionController connectionController, IConnectionChecker connectionChecker, 
            IObjectPersister<ServerSettings> serverSettingsStore, ISystemEnvironment environment, 
            ILanguageNameConverter converter, IDefaultApplicationLanguageStore languageStore, 
            ILanguageProvider languageProvider, ILocalizerFactory localizerFactory)
        {
            this.view = view;
            this.localizerFactory = localizerFactory;
            this.languageProvider = languageProvider;
            this.languageStore = languageStore;
            this.converter = converter;
            this.environment = environment;
            this.serverSettingsStore = serverSettingsStore;
            this.connectionChecker = connectionChecker;
            this.connectionController = connectionController;
            this.hibernateSettingsStore = hibernateSettingsStore;
        }

        public override void Execute()
        {
            // Codes become display names here, and Save maps the chosen name back to a code with
            // GetCode.
            var availableLanguageNames = languageProvider.GetAvailableLanguageCodes().Select(x => converter.GetName(x)).ToArray();
            // The presenter is attached before binding and showing, so the view can call back into
            // it while the modal dialog is open.
            view.AttachPresenter(this);
            view.BindTo(converter.GetName(languageStore.GetDefaultLanguageCode()), availableLanguageNames);
            view.BindTo(serverSettingsStore.Load());
            view.BindTo(hibernateSettingsStore.Load());
            view.ShowDialog();
        }

        public void CheckConnection(HibernateSettings hibernateSettings)
        {
            connectionController.Execute(hibernateSettings);
        }

        public void Cancel()
        {
            // A failure result tells the caller that nothing was saved.
            Result = Result<ConfigureNextAction>.Failure();
            view.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        public bool CanConnectToDataBase(HibernateSettings settings)
        {
            // Any result other than OK counts as a failure, whatever the cause; the user gets a
            // warning and the method returns false.
            if (connectionChecker.Check(settings.ConnectionString) != CheckConnectionResult.OK)
            {
                MessageBox.Show(Localize.Text(Res.Msg.MSG_INVALID_DATABASE_PARAMETERS), Localize.Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        public bool ServiceMustBeRestarted(HibernateSettings newHibernateSettings, ServerSettings newServerSettings, string defaultLanguage)
        {
            var existingHibernateSettings = hibernateSettingsStore.Load();
            var existingServerSettings = serverSettingsStore.Load();
            var existingDefaultLanguageCode = languageStore.GetDefaultLanguageCode();
            var newDefaultLanguageCode = converter.GetCode(defaultLanguage);

            // Only the listening port is compared on the server settings, while hibernate settings
            // are compared with Equals. For example, if only the port changes from 8080 to 8081
            // and the database and language stay the same, this returns true.
            return !existingHibernateSettings.Equals(newHibernateSettings)
                || existingServerSettings.ListeningPort != newServerSettings.ListeningPort
                || existingDefaultLanguageCode != newDefaultLanguageCode;
        }

        public void Save(HibernateSettings nhSettings, ServerSettings serverSettings, string defaultLanguage)
        {
            // The result starts as a failure, so each early return below leaves the caller seeing
            // that nothing was saved.
            Result = Result<ConfigureNextAction>.Failure();

            if (!CanConnectToDataBase(nhSettings)) return;

            if (!environment.CanWriteToAppLocation)
            {
                MessageBox.Show(Localize.Text(Res.Msg.MSG_USER_CAN_NOT_WRITE_TO_APP_LOCATION), Localize.Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            // The restart decision must come before the saves below, because
            // ServiceMustBeRestarted reloads the stored values. Run after saving, it would compare
            // the new values with themselves and always yield None.
            var nextAction = ServiceMustBeRestarted(nhSettings, serverSettings, defaultLanguage) ? ConfigureNextAction.RestartService : ConfigureNextAction.None;
            Result = Result<ConfigureNextAction>.Completed(nextAction);

            hibernateSettingsStore.Save(nhSettings);
            serverSettingsStore.Save(serverSettings);

            SetDefaultLanguage(defaultLanguage);

            view.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void SetDefaultLanguage(string defaultLanguage)
        {
            var code = converter.GetCode(defaultLanguage);
            languageStore.SetDefaultLanguageCode(code);
            // Besides storing the default, this switches the current thread's localizer, so later
            // text on this thread uses the new language straight away.
            localizerFactory.GetCurrentThreadLocalizer().SetLanguageCode(code);
        }

    }
}
