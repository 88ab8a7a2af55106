/*
 * Periodically asks the update web service whether a newer version is available for the contract,
 * and passes any available version and its change log to the notifier. The proxy's URL is read
 * from the server settings once, at construction. A timer ticks every minute after a three-minute
 * delay, but a real check runs only when six hours have passed since the previous one.
 */
using System;
using System.Threading;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Proxies;
using CALVILIO.POS.Infrastructure.System;
using log4net;
using CALVILIO.POS.Infrastructure.Update;

using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Services.Impl {
    public class UpgradeManager : IUpgradeManager {
        private readonly ILog log;
        private readonly ControlWebServiceProxy proxy;
        private readonly IContractInformationProvider contractInformationProvider;
        private readonly IUpgradeAvailableNotifier notifier;
        private Timer timer;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first tick always runs a check.
        /// </summary>
        private DateTime lastUpgradeCheck = DateTime.MinValue;

        public UpgradeManager(IObjectPersister<ServerSettings> settingsPersister, IContractInformationProvider contractInformationProvider, ILog log, IUpgradeAvailableNotifier notifier) {
            this.log = log;
            this.notifier = notifier;
            this.contractInformationProvider = contractInformationProvider;

            string url = settingsPersister.Load().AgoraUpdateUrl;
            proxy = new ControlWebServiceProxy(url);
        }

        public void Start() {
            if (timer != null) throw new InvalidOperationException("UpgradeManager ya ha sido iniciado");
			
            TimeSpan dueTime = TimeSpan.FromMinutes(3);
            timer = new Timer(x => OnTimerTick(), null, dueTime, TimeSpan.FromMinutes(1));
        }
        
        public void Stop() {
            timer.Dispose();
            timer = null;
        }

        private void OnTimerTick() {
            if (timer == null) return; // puede haberse parado el timer, pero ha lugar a que su tick se genere justo en ese momento.
            if ((DateTime.Now - lastUpgradeCheck).TotalHours < 6) return;
            CheckUpgrades();
        }

        private void CheckUpgrades() {
            // Set before the call, so a failed check also waits the full six hours before the next
            // attempt.
            lastUpgradeCheck = DateTime.Now;
            try {
                // The contract information is read and the result handled inside a unit of work,
                // whose transaction is committed only when every step succeeds. Any exception is
                // logged with its message and not rethrown.
                using (UnitOfWork.Start())
                using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction()) {
                    var encryptedContractInformation = contractInformationProvider.GetEncryptedInformation();
                    GetStateResult result = proxy.GetState(encryptedContractInformation);
                    WriteUpdateAvailable(result);
                    transaction.Commit();
                }
            }
            catch (Exception ex) {
                log.WarnFormat("No ha sido posible comprobar si hay actualizaciones de aplicación: {0}", ex.Message);
            }
        }

        private void WriteUpdateAvailable(GetStateResult result) {
            if (!result.IsUpgradeAvailable) return;
            notifier.Notify(result.UpgradeVersion, result.UpgradeChangeLogContent);
        }
    }
}
