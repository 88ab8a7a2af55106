using System.IO;
using CALVILIO.Common.System;
using CALVILIO.POS.Infrastructure.System;
using log4net;

namespace CALVILIO.POS.ApplicationCore
{
    /// <summary>
    /// A machine used only as a client has the server's components switched off by the user: the
    /// file server.disabled in the application folder says so.
    /// </summary>
    public class ServerFunctionalityEnabler : IServerFunctionalityEnabler
    {
        public const string DISABLED_FLAG_FILE = "server.disabled";

        private readonly ISystemEnvironment environment;
        private readonly IFileSystem fileSystem;
        private readonly ILog log;

        public ServerFunctionalityEnabler(ISystemEnvironment environment, IFileSystem fileSystem, ILog log)
        {
            this.environment = environment;
            this.fileSystem = fileSystem;
            this.log = log;
        }

        public bool IsServerFunctionalityEnabled()
        {
            bool enabled = !fileSystem.ExistsFile(Path.Combine(environment.ApplicationLocation, DISABLED_FLAG_FILE));
            if (!enabled)
                log.Info("Los componentes de servidor están deshabilitados por el usuario en este equipo");
            return enabled;
        }
    }
}
