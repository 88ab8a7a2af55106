/*
 * Imports XML files dropped into a configured folder through the XML integration service. Imports
 * are driven by a timer firing every 30 seconds and, on fixed local drives, by file-creation and
 * rename notifications. The enabled flag and folder path are read from server settings once, in
 * the constructor. Nothing runs until Start is called, and Stop halts both triggers. Each file is
 * renamed to .tmp and imported inside a unit-of-work transaction, then renamed to .ok on success
 * or to .error, with a .error-details text file, on failure. A lock on the timer object keeps
 * timer and watcher callbacks from importing files at the same time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.IntegrationServices;
using CALVILIO.Stack.Persistence;
using log4net;
using ILog = log4net.ILog;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class IntegrationServicesAutoImportManager : IIntegrationServicesAutoImportManager
    {
        private readonly Timer timer;
        private readonly bool enabled;
        private readonly string path;
        private readonly IFileSystem fileSystem;
        private readonly ILog log;
        private readonly IXmlIntegrationService integrationService;
        private readonly FileSystemWatcher watcher;

        public IntegrationServicesAutoImportManager(
            IObjectPersister<ServerSettings> settingsStore,
            ILog log,
            IFileSystem fileSystem,
            IXmlIntegrationService integrationService)
        {
            this.log = log;
            this.fileSystem = fileSystem;
            this.integrationService = integrationService;

            var settings = settingsStore.Load();
            
            enabled = settings.EnableIntegrationServicesAutoImport;
            path = settings.IntegrationServicesAutoImportFolder;

            timer = new Timer(AutoImport);
            // The watcher is created switched off; Start decides whether to turn it on.
            watcher = new FileSystemWatcher(path, "*.xml") {EnableRaisingEvents = false};
            watcher.Created += (x, y) => OnChangeDetected();
            watcher.Renamed += (x, y) => OnChangeDetected();
        }

        public void Start()
        {
            if (enabled)
            {
                // The first tick fires immediately, then every 30 seconds.
                timer.Change(TimeSpan.Zero, TimeSpan.FromSeconds(30));
            }
            else
            {
                log.Debug("No se iniciará la importación automática a través de servicios de integración porque no está activada");
            }

            // This runs even when auto-import is disabled, but the method re-checks the flag, so
            // the watcher stays off in that case.
            EnableWatcherOnlyIfIsLocalPath();
        }

        private void EnableWatcherOnlyIfIsLocalPath()
        {
            try
            {
                // For example, "C:\Import" gives the root "C:\". A relative path gives an empty
                // root, which makes DriveInfo throw; the empty catch then leaves the watcher off.
                var drive = Path.GetPathRoot(path);
                var driveInfo = new DriveInfo(drive ?? "");

                watcher.EnableRaisingEvents = enabled &&
                    driveInfo.DriveType == DriveType.Fixed;
            }
            catch
            {

            }
        }

        public void Stop()
        {
            // -1 is Timeout.Infinite for both due time and period, which stops further ticks.
            timer.Change(-1, -1);
            watcher.EnableRaisingEvents = false;
        }

        private void OnChangeDetected()
        {
            // Blocks the watcher's callback thread for 500 ms, then rescans the whole folder
            // rather than only the file that raised the event.
            Thread.Sleep(TimeSpan.FromMilliseconds(500));
            AutoImport(null);
        }

        private void AutoImport(object state)
        {
            try
            {
                // An exception from any file ends the whole pass and is logged, so the remaining
                // files wait for the next tick.
                var files = Directory.GetFiles(path, "*.xml");

                foreach (var file in files)
                {
                    ImportFile(file);
                }
            }
            catch (Exception ex)
            {
                log.Error("No ha sido posible importar datos", ex);
            }
        }

        private void ImportFile(string file)
        {
            // TryEnter does not wait: if another callback holds the lock, this file is skipped and
            // stays as .xml for a later pass.
            if (Monitor.TryEnter(timer))
            {
                try
                {
                    log.DebugFormat("Importando datos del fichero {0}", file);

                    // For "in/a.xml" the working file is "in/a.tmp". Because of the extension
                    // change, later scans for *.xml no longer list it.
                    var tempFile = Path.ChangeExtension(file, ".tmp");
                    fileSystem.MoveFile(file, tempFile, true);
                    var content = fileSystem.ReadAllText(tempFile);

                    using (UnitOfWork.Start())
                    using (var transaction = UnitOfWork.Current.BeginTransaction())
                    {
                        var result = integrationService.Import(content);
                        if (result.Success)
                        {
                            // The commit happens before the rename to .ok, so an .ok file always
                            // corresponds to committed data.
                            transaction.Commit();

                            fileSystem.MoveFile(tempFile, Path.ChangeExtension(file, ".ok"), true);
                        }
                        else
                        {
                            // Without a commit the transaction is disposed uncommitted, and the
                            // file's data is written only as the error report.
                            log.WarnFormat("Error al procesar fichero {0}: {1}", file, result.FailureMessage);
                            fileSystem.MoveFile(tempFile, Path.ChangeExtension(file, ".error"), true);
                            fileSystem.WriteAllText(Path.ChangeExtension(file, ".error-details"), BuildErrorDetails(file, result));
                        }
                    }
                }
                finally
                {
                    log.DebugFormat("Finalizada importación del fichero {0}", file);
                    Monitor.Exit(timer);
                }
            }
        }

        /// <summary>
        /// Builds the .error-details text: the file name, the failure message, a blank line, then a
        /// details section.
        /// </summary>
        private string BuildErrorDetails(string file, XmlImportResult result)
        {
            var builder = new StringBuilder();
            builder.AppendFormat("Error al procesar fichero: {0}", file).AppendLine();
            builder.AppendFormat("Mensaje de error: {0}", result.FailureMessage).AppendLine().AppendLine();
            builder.AppendFormat("Detalles:").AppendLine();

            // When the result has no exception a placeholder is written, otherwise the exception's
            // full ToString text.
            result.Exception.Match(
                () => builder.AppendFormat("<No hay detalles disponibles>"),
                ex => builder.Append(ex.ToString()));

            builder.AppendLine();
            return builder.ToString();
        }
    }
}
