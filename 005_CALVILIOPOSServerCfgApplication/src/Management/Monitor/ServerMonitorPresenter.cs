/*
 * Drives the server monitor window. Execute stops early if server features are disabled or an
 * existing monitor window can be brought forward. Otherwise it attaches itself to the view, binds
 * the current status and runs the view. Each action resolves its own presenter through the service
 * locator and runs it. Actions that return a Result of ConfigureNextAction restart the service
 * only when that result succeeds with RestartService, and every restart rebinds the status
 * afterwards.
 */
namespace CALVILIO.POS.ServerCfgApplication.Management.Monitor {
    using log4net;

    using CALVILIO.POS.ApplicationCore.Backup;
    using CALVILIO.POS.ApplicationCore.License;
    using CALVILIO.POS.ApplicationCore.Modules;
    using CALVILIO.POS.ApplicationCore.PrepareLogFiles;
    using CALVILIO.POS.ApplicationCore.Presenters;
    using CALVILIO.POS.ApplicationCore.RemoteSupport;
    using CALVILIO.POS.ApplicationCore.ShowAbout;
    using CALVILIO.POS.ApplicationCore.ShowHelp;
    using CALVILIO.POS.ApplicationCore.UpdateApplication;
    using CALVILIO.POS.ApplicationCore.Wizard;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Infrastructure.Configuration;
    using CALVILIO.POS.Infrastructure.System;
    using CALVILIO.POS.Infrastructure.Update;
    using CALVILIO.POS.ServerCfgApplication.Management.Server;
    using CALVILIO.POS.ServerCfgApplication.Management.Service;
    using CALVILIO.POS.ServerCfgApplication.Model;
    using CALVILIO.POS.ServerCfgApplication.Services;


    public class ServerMonitorPresenter : Presenter, IServerMonitorPresenter {
        private readonly IServerMonitorService monitorService;
        private readonly IServerMonitorView view;
        private readonly IServiceLocator serviceLocator;
        private readonly ILog log;
        private readonly IServerFunctionalityEnabler enabler;

        public ServerMonitorPresenter(IServerMonitorView view, 
            IServerMonitorService monitorService, 
            ILog log, 
            IServerFunctionalityEnabler enabler,
            IServiceLocator serviceLocator) {
            this.view = view;
            this.serviceLocator = serviceLocator;
            this.enabler = enabler;
            this.log = log;
            this.monitorService = monitorService;
        }

        /// <summary>
        /// Searches for the window by its localized server monitor title with a null first
        /// argument. Execute treats a true result as an instance already running.
        /// </summary>
        public virtual bool TryRestoreExistingInstance() {
            return Win32Window.BringToFrontAndRestore(null, Localize.Text(Res.Cfg.SERVER_MONITOR));
        }

        public override void Execute() {
            // When server features are disabled, the presenter only logs a warning and marks
            // itself completed, so the view is never attached or shown.
            if (!enabler.IsServerFunctionalityEnabled()) {
                log.Warn("Los componentes de servidor están deshabilitados en este equipo porque sólo se utiliza como equipo cliente.");
                SetCompleted();
                return;
            }

            if (TryRestoreExistingInstance()) {
                SetCompleted();
                return;
            }

            // Attaching must come before UpdateState binds the status and before the view runs.
            view.AttachPresenter(this);
            UpdateState();

            // Run is called last, and this path of Execute does not call SetCompleted.
            view.Run();
        }

        public void ConfigureServer() {
            var result = serviceLocator.Resolve<IConfigureServerPresenter>().Run();
            RestartServiceIfNeeded(result);
        }

        public void CreateOrProgamBackup() {
            var result = serviceLocator.Resolve<ICreateBackupPresenter>().Run();
            RestartServiceIfNeeded(result);
        }

        public void RestoreBackup() {
            var result = serviceLocator.Resolve<IRestoreBackupPresenter>().Run();
            RestartServiceIfNeeded(result);
        }

        /// <summary>
        /// A failed result returns without restarting. A success whose value is anything other than
        /// RestartService also leaves the service untouched.
        /// </summary>
        private void RestartServiceIfNeeded(Result<ConfigureNextAction> result) {
            if (result.IsFailure) {
                return;
            }
            if (result.Value == ConfigureNextAction.RestartService) {
                RestartService();
            }
        }

        public virtual void UpdateState() {
            var status = monitorService.GetStatus();
            view.BindTo(status);
        }

        #region Acciones

        public void UpdateApplication(PendingUpgrade pendingUpgrade) {
            // Unlike the configuration, backup, license and module actions, this one does not
            // check the presenter's result, and no restart follows.
            serviceLocator.Resolve<IApplyPendingUpgradePresenter>().Run(pendingUpgrade);
        }

        public void RestartService() {
            serviceLocator.Resolve<IRestartServicePresenter>().Run();
            // The status is rebound after the restart presenter returns, so the view shows the
            // service state after the restart.
            UpdateState();
        }

        public void ConfigureData() {
            serviceLocator.Resolve<IWizardPresenter>().Run(WizardPresenterMode.ConfigureGameLayer);
        }


        


        public void ShowAbout() {
            serviceLocator.Resolve<IShowAboutPresenter>().Run();
        }

        public void ShowHelp() {
            serviceLocator.Resolve<IShowHelpPresenter>().Run();
        }

        public void ActivateApplicationLicense() {
            var result = serviceLocator.Resolve<IActivateLicensePresenter>().Run();
            RestartServiceIfNeeded(result);
        }

        public void LaunchRemoteSupport() {
            serviceLocator.Resolve<IRemoteSupportPresenter>().Run();
        }

        public void ActivateModules() {
            var result = serviceLocator.Resolve<IActivateModulesPresenter>().Run();
            RestartServiceIfNeeded(result);
        }

        public void PrepareLogFiles() {
            serviceLocator.Resolve<IPrepareLogFilesPresenter>().Run();
        }
        #endregion Acciones
    }
}
