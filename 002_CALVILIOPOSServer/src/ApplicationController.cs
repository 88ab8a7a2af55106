using System;
using CALVILIO.Common.DBC;
using CALVILIO.Common.System.Impl;
using CALVILIO.POS.ApplicationCore.Services;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Impl;
using log4net;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server
{
    /// <summary>
    /// Controlador de la aplicacion
    /// </summary>
    /// <remarks>
    /// El controlador de la aplicacion es el encargado de controlar el ciclo de vida de la aplicacion
    /// y de sus diferentes componentes
    /// 
    /// El controlador de la aplicacion maneja al servidor <see cref="host"/> y es el encargado
    /// de crear instancias de los servicios de aplicacion y registrarlos.
    /// </remarks>
    public class ApplicationController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ApplicationController));
        private readonly IApplicationHost host;
        private readonly IEnvironmentChecker environmentChecker;
        private readonly IServerState serverState;

        private IServerHost serverHost;
        private IBackgroundServiceManager backgroundServiceManager;

        public ApplicationController(IApplicationHost host, IEnvironmentChecker environmentChecker)
        {
            this.host = host;
            this.environmentChecker = environmentChecker;
            // Built here rather than resolved from the container, because Start reports through it
            // before SetupDependencies runs.
            this.serverState = new ServerState(new FileSystem());
        }

        /// <summary>
        /// Configura las dependencias 
        /// </summary>
        private void SetupDependencies()
        {
            // Resolved only after the environment check has passed. Stop treats a null serverHost
            // as "not started", so this must run before anything Stop depends on.
            serverHost = IoC.Resolve<IServerHost>();
            backgroundServiceManager = IoC.Resolve<IBackgroundServiceManager>();
        }


        #region Startup services
        /// <summary>Levanta la aplicacion y los servicios que esta utilice.</summary>
        public void Start()
        {
            try
            {
                serverState.Stopped(Localize.Text(Msg.MSG_INITIALIZATING_SERVER));

                serverState.Report(Localize.Text(Msg.MSG_CHECKING_ENVIRONMENT));
                // The environment check sends its progress messages to the same state reporter.
                environmentChecker.CheckInitialEnvironment(serverState.Report);

                // Se configuran las dependencias del Server
                SetupDependencies();

                serverState.Report(Localize.Text(Msg.MSG_INITIALIZATING_BUS));

                // Se inicia el servidor de integacion
                serverHost.Start();
                serverState.Report(Localize.Text(Msg.MSG_CHECKING_BUS_CONNECTIVITY));
                environmentChecker.CheckBusConnectivity();

                backgroundServiceManager.Start(serverState.Report);

                serverState.Report(Localize.Text(Msg.MSG_SERVER_INITIALIZATED_WITH_SUCCESS));
                serverState.Started();
            }
            catch (Exception ex)
            {
                // Any failure, including one from the environment or connectivity checks, is
                // logged, recorded as the stop reason and ends the application. Start never
                // rethrows.
                log.Fatal("No es posible iniciar el servidor", ex);
                serverState.Stopped(ex.Message);
                host.StopApplication(ex.Message);
            }
        }
        #endregion Startup services

        #region Shutdown services
        /// <summary>Detiene la aplicacion y los servicios que esta utilice.</summary>
        public void Stop(string stopMessage)
        {
            // A null serverHost means Start never reached SetupDependencies or Stop has already
            // run, so a repeated call does nothing.
            if (serverHost == null)
                return; // El servidor no esta iniciado

            // Background services stop before the host, the reverse of the start order.
            backgroundServiceManager.Stop();
            serverHost.Stop();

            serverState.Stopped(stopMessage);
            // The container is disposed only after the services it resolved have stopped. Clearing
            // serverHost makes a second Stop return early.
            IoC.Dispose();
            serverHost = null;
        }
        #endregion Shutdown services
    }
}
