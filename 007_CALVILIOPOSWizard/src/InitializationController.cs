/*
 * Drives the wizard's start-up behind a splash screen. Start attaches PerformInitialization to the
 * splash's Initialize event and shows the splash modally. PerformInitialization does the admin
 * check for one build type, then a thread-pool work item configures the container, builds the
 * initial database in install mode, checks the environment and configures NHibernate, while the UI
 * thread pumps messages. If everything passes, the wizard runs on a new WizardState and, unless
 * cancelled, either restarts the server service or offers to launch an application.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CALVILIO.POS.Common;
using log4net;
using CALVILIO.POS.ApplicationCore.UI;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Impl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.DB;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.ServerCfgApplication.DataLoaders;
using CALVILIO.Stack.Castle;
using CALVILIO.POS.Wizard.Services;
using CALVILIO.POS.Wizard.UI;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.UsageTracker;
using CALVILIO.Windows.Forms;
using CALVILIO.Common.System;
using CALVILIO.Common.System.Impl;

namespace CALVILIO.POS.Wizard
{
    public class InitializationController
    {
        readonly SplashScreenView splashScreenView;
        readonly HibernateSettingsStore hibernateSettingsStore;
        readonly bool isRunningInInstallMode;
        readonly IProcessManager processManager;
        readonly ISystemEnvironment systemEnvironment;
        readonly IMessageBoxProvider messageBox;
        readonly TrackingService trackingService;
        readonly ILog logger;

        /// <summary>
        /// Set up before anything else so that the later UIThreadChecker.Invoke calls from the
        /// worker thread and from EnvironmentChecker have a checker to use.
        /// </summary>
        public InitializationController(bool isRunningInInstallMode)
        {
            UIThreadChecker.Initialize(new ControlBasedUIThreadChecker());

            this.isRunningInInstallMode = isRunningInInstallMode;
            processManager = new ProcessManager();
            splashScreenView = new SplashScreenView { TopMost = true };
            systemEnvironment = new SystemEnvironment();
            messageBox = new DefaultMessageBoxProvider();
            hibernateSettingsStore = new HibernateSettingsStore();
            trackingService = new TrackingService();
            logger = LogManager.GetLogger(typeof(InitializationController));
        }

        public void Start()
        {
            // Subscribed before ShowDialog so the handler is already attached when the splash
            // raises Initialize.
            splashScreenView.Initialize += PerformInitialization;
            splashScreenView.ShowDialog();
        }

        /// <summary>
        /// When the Windows user lacks the administrator role, shows a warning, hides the splash
        /// and returns false, and PerformInitialization stops.
        /// </summary>
        private bool EnsureUserIsAdmin()
        {
            if (!systemEnvironment.IsCurrentUserInAdminRole)
            {
                messageBox.Show(splashScreenView,
                    Localize.Text(Res.Msg.MSG_ADMIN_PRIVILIGES_ARE_REQUIRED_TO_EXECUTE_WIZARD),
                    Localize.Text(Res.Common.WARNING),
                    MessageBoxIcon.Warning
                );

                splashScreenView.Hide();
                return false;
            }

            return true;
        }

        private void PerformInitialization()
        {
            // Depending on build type, Choose runs either the admin check or a constant true, so
            // only the admin check can end initialization here.
            if (BuildType.Current.Choose(EnsureUserIsAdmin, () => true) == false)
            {
                return;
            }

            // state, controller and readyToStart are written by the work item and read here only
            // after it signals wait.
            var wait = new ManualResetEvent(false);
            WizardState state = null;
            IWizardController controller = null;
            bool readyToStart = false;
            ThreadPool.QueueUserWorkItem(x =>
                                             {
                                                 var defaultLanguageStore = new DefaultApplicationLanguageStore(new FileSystem());
                                                 // The container is not configured yet, so the
                                                 // language store is built by hand to get the
                                                 // language for this first message; later status
                                                 // texts use Localize.Text without a code.
                                                 splashScreenView.UpdateStatusFromAnyThread(Localize.Text(defaultLanguageStore.GetDefaultLanguageCode(), Res.Msg.MSG_LOADING_COMPONENTS));
                                                 var containerConfigurator = new ContainerConfigurator();
                                                 containerConfigurator.Configure();

                                                 // In install mode the database is created and filled
                                                 // before the environment check runs; otherwise only
                                                 // the wizard run is tracked.
                                                 if (isRunningInInstallMode)
                                                 {
                                                     splashScreenView.UpdateStatusFromAnyThread(Localize.Text(Res.Msg.MSG_CREATING_INITIAL_DATABASE));
                                                     CreateInitialDB();
                                                     trackingService.Installed();
                                                 }
                                                 else
                                                 {
                                                     trackingService.WizardRun();
                                                 }

                                                 splashScreenView.UpdateStatusFromAnyThread(Localize.Text(Res.Msg.MSG_CHECKING_ENVIRONMENT));
                                                 var environmentChecker = new EnvironmentChecker(hibernateSettingsStore);
                                                 // On failure Check has already shown its error box;
                                                 // readyToStart stays false and the wizard does not
                                                 // start.
                                                 if (environmentChecker.Check(splashScreenView))
                                                 {
                                                     splashScreenView.UpdateStatusFromAnyThread(Localize.Text(Res.Msg.MSG_CHECKING_DATABASE_CONNECTION));
                                                     var unitOfWorkConfigurator = new UnitOfWorkConfigurator();
                                                     // NHibernate is configured only after the connection
                                                     // test passes, with post-load listeners whose
                                                     // repositories come from the container configured
                                                     // above.
                                                     unitOfWorkConfigurator.Configure(
                                                         HibernateSettingsStore.DefaultNHibernateConfigurationFile,
                                                         new EscPosTemplatePostLoadListener(IoC.Resolve<IEscPosTemplateConfigurationRepository>()),
                                                         new RdlTemplatePostLoadListener(IoC.Resolve<IRdlBodyRepository>()),
                                                         new AdminProfilePostLoadListener(IoC.Resolve<ICustomPermissionRepository>()));

                                                     state = IoC.Resolve<IWizardStateFactory>().Create();
                                                     controller = IoC.Resolve<IWizardController>();

                                                     readyToStart = true;
                                                 }

                                                 // The splash is hidden on the UI thread in every
                                                 // outcome, before wait is signalled.
                                                 UIThreadChecker.Invoke(() => splashScreenView.Hide());
                                                 wait.Set();
                                             });

            // Waits in 25 ms slices and calls Application.DoEvents between them, so the splash can
            // repaint and the status updates, Hide and message boxes marshalled from the worker
            // can run on this thread.
            while (!wait.WaitOne(25, false))
            {
                Application.DoEvents();
            }

            if (!readyToStart)
            {
                return;
            }

            // Runs the wizard with state; afterwards IsCancelled tells whether the user finished
            // it.
            controller.Start(state);

            if (!state.IsCancelled)
            {
                // By build type, either restarts the server service or offers to start an
                // application for the chosen mode.
                BuildType.Current.DoTheRightThing(RestartServer, () => StartApplication(state.Mode));
            }
        }

        /// <summary>
        /// Runs on the worker thread, only in install mode: creates the database from the stored
        /// NHibernate settings, then loads default data in the default application language.
        /// </summary>
        void CreateInitialDB()
        {
            var dbCreator = IoC.Resolve<IDBCreator>();
            var defaultDataLoader = IoC.Resolve<DefaultDataLoader>();

            var defaultLanguageStore = IoC.Resolve<IDefaultApplicationLanguageStore>();
            string languageCode = defaultLanguageStore.GetDefaultLanguageCode();
            var config = hibernateSettingsStore.Load();

            dbCreator.CreateFrom(config);
            defaultDataLoader.LoadData(config, languageCode);
        }

        void StartApplication(WizardMode mode)
        {
            // Nothing is launched outside install mode.
            if (isRunningInInstallMode == false)
            {
                return;
            }

            // Custom mode asks before starting the admin executable and Demo mode asks before
            // starting the main one; any other mode, such as Import, launches nothing.
            if (mode == WizardMode.Custom)
            {
                if (messageBox.ShowYesNo(Localize.Text(Res.Msg.MSG_CONFIRM_ADMIN_MINI_EXECUTION), "Ágora Mini", MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                RunAgoraProgram("AgoraAdmin.exe");
            }
            else if (mode == WizardMode.Demo)
            {
                if (messageBox.ShowYesNo(Localize.Text(Res.Msg.MSG_CONFIRM_EXECUTE_AGORA_MINI), "Ágora Mini", MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                RunAgoraProgram("Agora.exe");
            }
        }

        private void RunAgoraProgram(string exeFile)
        {
            try
            {
                // The executable is looked for in the running application's folder; a failed start
                // is shown as a warning and logged, not rethrown.
                var file = Path.Combine(systemEnvironment.ApplicationLocation, exeFile);
                processManager.Run(file);
            }
            catch (Exception ex)
            {
                messageBox.Show(Localize.Text(Res.Msg.MSG_CANNOT_EXECUTE_ACTION, exeFile),
                    Localize.Text(Res.Common.WARNING),
                    MessageBoxIcon.Warning);

                logger.Error(string.Format("No se ha podido ejecutar: {0}", exeFile), ex);
            }
        }

        void RestartServer()
        { 
            try
            {
                var serviceManager = IoC.Resolve<IServiceControlManager>();
                var state = IoC.Resolve<IServerState>();

                // A missing service throws here, so it is reported through the same catch as any
                // other failure.
                if (!serviceManager.IsInstalled("Ágora Retail"))
                {
                    throw new InvalidOperationException(Localize.Text(Res.Msg.MSG_WINDOWS_SERVICE_NOT_INSTALLED, "Ágora Retail"));
                }

                // The restart call gets a 3-minute limit; IServerState is then polled every 100
                // ms, and the wait gives up once more than 90 seconds have passed since the
                // restart returned.
                serviceManager.RestartService("Ágora Retail", TimeSpan.FromMinutes(3));
                DateTime startTime = DateTime.Now;
                while(!state.IsStarted())
                {
                    Thread.Sleep(100);
                    if((DateTime.Now - startTime).TotalSeconds > 90)
                    {
                        throw new InvalidOperationException(Localize.Text(Res.Msg.WINDOWS_SERVICE_START_TIMEOUT));
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure ends in a message box on the splash screen and a log entry;
                // nothing is rethrown, so the wizard still finishes normally.
                MessageBox.Show(splashScreenView,
                        Localize.Text(Res.Msg.MSG_WINDOWS_SERVICE_CANNOT_BE_RESTARTED, "Ágora Retail", ex.Message),
                        Localize.Text(Res.Common.WARNING),
                        MessageBoxButtons.OK
                    );

                logger.Error("No se ha podido reinicar el servicio", ex);
            }
        }
    }
}
