/*
 * Runs automatic backups on a dedicated background thread. Start creates the thread, which calls
 * CreateBackup at once and then again every minute until Stop sets the exit flag and signals the
 * event to cut the wait short. Each pass reloads the server settings, so changes to the folder,
 * interval or retention count apply from the next pass. Results are published through
 * BackupSuccess and BackupFailure, and CreateBackup catches every exception instead of letting it
 * end the thread.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    using System;
    using System.Threading;
    using CALVILIO.Common.System;
    using log4net;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Common.Localization.Res;
    using CALVILIO.POS.Infrastructure.Backup;
    using CALVILIO.POS.Infrastructure;
    using CALVILIO.POS.Infrastructure.Configuration;
    using CALVILIO.POS.Infrastructure.System;
    using System.IO;

    public class BackupManager : IBackupManager
    {
        private readonly IBackupService backupService;
        /// <summary>
        /// Signalled by Stop to wake ThreadProc from its one-minute wait. As an AutoResetEvent it
        /// releases a single wait and then resets itself.
        /// </summary>
        private readonly AutoResetEvent exitEvent;
        private readonly ILog logger;
        private readonly IFileSystem system;
        private readonly IObjectPersister<ServerSettings> settingsStore;
        private bool exit;
        private Thread thread;

        public BackupManager(ILog logger, IBackupService backupService, IObjectPersister<ServerSettings> settingsStore, IFileSystem system)
        {
            this.logger = logger;
            this.system = system;
            this.backupService = backupService;
            this.settingsStore = settingsStore;

            exitEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Evento producido cuando se produce un fallo al hacer la copia de seguridad
        /// </summary>
        public event Action<Exception> BackupFailure;

        /// <summary>
        /// Evento producido cuando se ha realizado correctamente una copia de seguridad
        /// </summary>
        public event Action BackupSuccess;

        public void Start()
        {
            // Only one backup thread may run at a time. Stop sets thread back to null, which lets
            // the manager be started again.
            if (thread != null)
                throw new InvalidOperationException("Sólo se puede iniciar una hebra para realizar backups");
            exit = false;
            thread = new Thread(ThreadProc) { IsBackground = true, Name = "Ágora - BackupManager" };
            thread.Start();
        }

        public void Stop()
        {
            exit = true;
            exitEvent.Set();
            // Waits up to 30 seconds for a backup pass in progress to finish, then aborts the
            // thread.
            if (thread.Join(TimeSpan.FromSeconds(30)) == false)
                thread.Abort();
            thread = null;
        }

        private void ThreadProc()
        {
            while (exit == false)
            {
                CreateBackup();
                // When Stop sets the event the wait ends early, and the loop condition then sees
                // exit as true and leaves the loop.
                exitEvent.WaitOne(TimeSpan.FromMinutes(1), true);
            }
        }

        internal void CreateBackup()
        {
            try
            {
                ServerSettings settings = settingsStore.Load();
                system.EnsureFolderExists(settings.BackupFolder);
                // Old automatic backups are pruned on every pass, even when automatic creation is
                // off, using MaxRollBackupsNumber as the limit given to the backup service.
                backupService.DeleteLastAutomaticBackupsFrom(settings.BackupFolder, settings.MaxRollBackupsNumber);
                // A backup is created only when AutoCreateBackup is on and the service reports
                // that BackupInterval has elapsed for that folder. Otherwise the pass only prunes.
                if (settings.AutoCreateBackup && backupService.IsNecessaryToCreateBacukpIn(settings.BackupFolder, settings.BackupInterval))
                {
                    logger.Debug("Creando backup automático...");
                    backupService.Create(Path.Combine(settings.BackupFolder, backupService.GetFileNameForAutomatic()));
                    logger.Debug("Creado backup automático.");
                    if (BackupSuccess != null)
                        BackupSuccess();
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading settings, creating the folder, pruning or creating the
                // backup is logged here. It is then raised as an ApplicationException that wraps
                // the original, with a localized message that includes ex.Message.
                logger.WarnFormat("Ocurrió on error al crear un backup.\r\nError: {0}", ex);
                if (BackupFailure != null)
                    BackupFailure(new ApplicationException(Localize.Text(Msg.MSG_AUTOMATIC_BACKUP_ERROR, ex.Message), ex));
            }
        }
    }
}
