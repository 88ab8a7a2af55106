/*
 * Starts and stops a fixed set of nine background managers as one unit. The constructor only
 * stores the managers and subscribes to the backup manager's success and failure events, so that
 * each backup result is written to the backup state with the current time. Start reports a
 * localized progress message before starting each manager in a set order, then marks the instance
 * as started. Stop stops all of the managers, but only after Start has run to completion.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    using System;
    using ScaleSystem;
    using ApplicationCore.Services;
    using BL;
    using CALVILIO.Common.System;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Common.Localization.Res;

    public class BackgroundServiceManager : IBackgroundServiceManager
    {
        private readonly IUpgradeManager upgradeManager;
        private readonly IBackupManager backupManager;
        private readonly IMyAgoraManager myAgoraManager;
        private readonly IEmailingManager emailingManager;
        private readonly IPriceListManager priceListManager;
        private readonly IScaleSystemManager scaleSystemManager;
        private readonly ISystemDayManager systemDayManager;
        private readonly IIntegrationServicesAutoImportManager autoImportManager;
        private readonly IZapperManager zapperManager;
        /// <summary>
        /// Set only after every Start call in Start has returned. If any manager throws while
        /// starting, this stays false and Stop returns without stopping anything.
        /// </summary>
        private bool started;

        public BackgroundServiceManager(IUpgradeManager upgradeManager, 
                                        IBackupState backupState, IBackupManager backupManager, 
                                        IMyAgoraManager myAgoraManager,
                                        IEmailingManager emailingManager,
                                        IPriceListManager priceListManager,
                                        ISystemDayManager systemDayManager,
                                        IIntegrationServicesAutoImportManager autoImportManager,
                                        IScaleSystemManager scaleSystemManager,
                                        IZapperManager zapperManager)
        {
            this.upgradeManager = upgradeManager;
            this.scaleSystemManager = scaleSystemManager;
            this.systemDayManager = systemDayManager;
            this.autoImportManager = autoImportManager;
            this.zapperManager = zapperManager;
            this.priceListManager = priceListManager;
            this.backupManager = backupManager;
            this.myAgoraManager = myAgoraManager;
            this.emailingManager = emailingManager;
            // SystemTime.Now() and, on failure, the exception message are passed as format
            // arguments to Report, which formats them into the localized message. The backupState
            // instance is not stored, so these two subscriptions are its only use.
            backupManager.BackupSuccess += () => backupState.Report(Localize.Text(Msg.MSG_BACKUP_CREATED_SUCCESFULLY), SystemTime.Now());
            backupManager.BackupFailure += ex => backupState.Report(Localize.Text(Msg.MSG_BACKUP_CREATED_WITH_ERROR), SystemTime.Now(), ex.Message);
        }

        /// <summary>
        /// report receives each localized step message before the matching Start call. A caller can
        /// therefore show which subsystem was being started if one of them throws.
        /// </summary>
        public void Start(Action<string> report)
        {
            report(Localize.Text(Msg.MSG_INITIALIZATING_BACKUP_SYSTEM));
            backupManager.Start();
            report(Localize.Text(Msg.MSG_INITIALIZATING_UPDATE_SYSTEM));
            upgradeManager.Start();
            report(Localize.Text(Msg.MSG_INITIALIZATING_EMAILING_SYSTEM));
            emailingManager.Start();
            report(Localize.Text(Msg.MSG_INITIALIZANTING_MY_AGORA_SYSTEM));
            myAgoraManager.Start();
            report(Localize.Text(Msg.MSG_INITIALIZATING_PRICE_LIST_SYSTEM));
            priceListManager.Start();
            report(Localize.Text(Msg.MSG_INITIALIZATING_CLOSE_DAY_SYSTEM));
            systemDayManager.Start();
            report(Localize.Text(Msg.MSG_INITIALIZATING_AUTO_IMPORT_SYSTEM));
            autoImportManager.Start();
            report(Localize.Text(Msg.MSG_INITIALIZATING_SCALE_SYSTEM));
            scaleSystemManager.Start();
            report(Localize.Text(Msg.MSG_INITIALIZATING_ZAPPER_CONTROL_SYSTEM));
            zapperManager.Start();
            started = true;
        }

        /// <summary>
        /// Stops the managers in an order that differs slightly from Start: upgrade before backup,
        /// and scale before auto-import. Resetting started makes a second Stop a no-op.
        /// </summary>
        public void Stop()
        {
            if (!started) return;
            upgradeManager.Stop();
            backupManager.Stop();
            myAgoraManager.Stop();
            emailingManager.Stop();
            priceListManager.Stop();
            systemDayManager.Stop();
            scaleSystemManager.Stop();
            autoImportManager.Stop();
            zapperManager.Stop();
            started = false;
        }
    }
}
