/*
 * Starts the external exporter program whose path is in server settings, unless a process with the
 * same name is already running. The name is the file name without its extension. A call while the
 * program runs does nothing.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    public class ScaleSystemServiceController : IScaleSystemServiceController
    {
        private readonly IObjectPersister<ServerSettings> settingsStore;

        public ScaleSystemServiceController(IObjectPersister<ServerSettings> settingsStore)
        {
            this.settingsStore = settingsStore;
        }

        public void LaunchExportProcess()
        {
            // Settings are loaded on every call, so a changed exporter path takes effect at the
            // next launch.
            string externalControllerExecutablePath = settingsStore.Load().ScaleSystemExporterPath;
            string processName = Path.GetFileNameWithoutExtension(externalControllerExecutablePath);

            if (Process.GetProcesses().Any(x => x.ProcessName == processName))
                return;
            string folder = Path.GetDirectoryName(externalControllerExecutablePath);
            Process.Start(new ProcessStartInfo() { FileName = processName, WorkingDirectory = folder });
        }
    }
}
