/*
 * Runs the application as a Windows service. StartApplication hands a fresh instance to
 * ServiceBase.Run. That instance's OnStart stops the service with a localized reason if the
 * process lacks administrator rights or server functionality is disabled; otherwise it starts the
 * ApplicationController on a thread-pool thread. The stop message is kept in a field, so the
 * reason given to StopApplication reaches the controller when OnStop runs.
 */
using System.ServiceProcess;
using System.Threading;
using CALVILIO.POS.ApplicationCore;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using log4net;

namespace CALVILIO.POS.Server.Services.Impl {
    public class WindowsServiceApplicationHost : ServiceBase, IApplicationHost {
        private static readonly ILog log = LogManager.GetLogger(typeof(WindowsServiceApplicationHost));

        private readonly ApplicationController applicationController;
        private readonly IServerFunctionalityEnabler serverFunctionalityEnabler;
        private readonly ISystemEnvironment systemEnvironment;
		private string stopMessage = Localize.Text(Res.Msg.MSG_SERVER_STOPPED_SUCCESSFULLY);

        public WindowsServiceApplicationHost() {
            InitializeComponent();
            systemEnvironment = new SystemEnvironment();
            applicationController = new ApplicationController(this, new EnvironmentChecker());
            serverFunctionalityEnabler = new ServerFunctionalityEnabler(systemEnvironment, new CALVILIO.Common.System.Impl.FileSystem(), LogManager.GetLogger(typeof(ServerFunctionalityEnabler)));
        }

        protected override void OnStart(string[] args) {
            if (!systemEnvironment.IsCurrentUserInAdminRole) {
                log.Warn("El servicio de Ágora no será ejecutado porque se está ejecutando sin permisos de Administrador");
                StopApplication(Localize.Text(Res.Msg.MSG_AGORA_SERVER_REQUIRE_ADMIN_PRIVILIGES));
                return;
            }

            if (!serverFunctionalityEnabler.IsServerFunctionalityEnabled()) {
                log.Warn("El servicio se detendrá automáticamente porque está deshabilitado");
                StopApplication(Localize.Text(Res.Msg.MSG_SERVER_DISABLED_BY_USER));
                return;
            }

            // Starting on the thread pool lets OnStart return promptly to the service control
            // manager while the controller starts up.
            ThreadPool.QueueUserWorkItem(_ => applicationController.Start());
        }

        protected override void OnStop() {
            applicationController.Stop(stopMessage);
            log.Info("Deteniendo servicio de windows de Ágora");
        }

        private void InitializeComponent() {
            ServiceName = "Ágora Retail";
        }

        public void StartApplication() {
            // The service that runs is this new instance, not the object on which StartApplication
            // is called.
            var servicesToRun = new ServiceBase[] { new WindowsServiceApplicationHost() };
			stopMessage = Localize.Text(Res.Msg.MSG_SERVER_STOPPED_SUCCESSFULLY);
            Run(servicesToRun);
        }

        public void StopApplication(string stopMessage) {
            // The message is stored before Stop, so the OnStop call that Stop triggers passes it
            // to the controller.
            this.stopMessage = stopMessage;
            Stop();
        }
    }
}
