/*
 * Periodically sends a statistics snapshot and pending notification messages to the My Ágora web
 * service on a background thread. Start creates the thread, which first waits up to 60 seconds and
 * then repeats a send cycle every 10 minutes. Awake cuts a wait short, and Stop sets the exit flag
 * and wakes the thread. Each cycle runs inside one unit of work and transaction, and every payload
 * is sent once per configured user, encrypted to Base64 with that user's credentials.
 */
using System;
using System.Threading;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Crypto;
using CALVILIO.POS.Infrastructure.Licensing;
using CALVILIO.POS.Infrastructure.Proxies;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Model;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common.Extensions;
using log4net;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class MyAgoraManager : IMyAgoraManager
    {
        /// <summary>
        /// Shared by Awake, Stop and Run. It is an auto-reset event, so each Set releases one
        /// pending or next wait and then clears.
        /// </summary>
        private readonly AutoResetEvent waitEvent;
        private readonly IStatsDAO statsDao;
        private readonly IMessageNotificationDAO messagesDAO;
        private readonly IObjectPersister<ServerSettings> serverSettingsProvider;
        private readonly ICryptoServiceProvider cryptoProvider;
        private readonly IObjectPersister<ResellerSettings> resellerSettingsProvider;
        private readonly ICompanyRepository companyRepository;
        private readonly LicenseContainer licenseContainer;
        private readonly ILog log;
        /// <summary>
        /// Read by Run between cycles. Stop sets it before signalling, so the woken loop ends
        /// instead of sending again.
        /// </summary>
        private bool exit;
        private Thread thread;

        public MyAgoraManager(ILog log, IStatsDAO statsDao, IMessageNotificationDAO messagesDAO, 
            IObjectPersister<ServerSettings> serverSettingsProvider, 
            ICryptoServiceProvider cryptoProvider, 
            IObjectPersister<ResellerSettings> resellerSettingsProvider, 
            ICompanyRepository companyRepository, 
            LicenseContainer licenseContainer)
        {
            this.log = log;
            this.companyRepository = companyRepository;
            this.licenseContainer = licenseContainer;
            this.resellerSettingsProvider = resellerSettingsProvider;
            this.cryptoProvider = cryptoProvider;
            this.serverSettingsProvider = serverSettingsProvider;
            this.messagesDAO = messagesDAO;
            this.statsDao = statsDao;
            waitEvent = new AutoResetEvent(false);
        }

        public void Start()
        {
            // A second Start while a thread exists throws. Once Stop clears the field, a new
            // thread can be started.
            if (thread != null)
                throw new InvalidOperationException("Sólo se puede iniciar una hebra para enviar las estad´sitcas a My Ágora");
            exit = false;
            thread = new Thread(Run) { IsBackground = true, Name = "Ágora - My Ágora" };
            thread.Start();
        }

        public void Awake()
        {
            log.Debug("Despertando hebra de envío de estadísticas a My Ágora");
            waitEvent.Set();
        }

        public void Stop()
        {
            if (thread == null)
                return;
            exit = true;
            waitEvent.Set();
            // Waits up to 30 seconds for the loop to finish its current cycle and aborts the
            // thread if it does not. Clearing the field afterwards lets Start run again.
            if (!thread.Join(TimeSpan.FromSeconds(30)))
            { thread.Abort(); }
            thread = null;
        }

        private void Run()
        {
            // Despierta cada 10 minutos, para envíar estadísticas a My Ágora
            waitEvent.WaitOne(TimeSpan.FromSeconds(60), false);
            while (!exit)
            {
                SendStats();
                // Checked again after sending, so a Stop that arrived during the send ends the
                // thread without entering another wait.
                if (exit)
                    return;
                TimeSpan timeout = TimeSpan.FromMinutes(10);
                waitEvent.WaitOne(timeout, true);
            }
        }

        private void SendStats()
        {
            // Any exception from loading settings, opening the transaction, the proxy or either
            // send is logged as a warning and swallowed, so one failed cycle does not end the
            // loop. The commit is reached only when both sends return.
            try
            {
                ServerSettings serverSettings = serverSettingsProvider.Load();
                using (IUnitOfWork unitOfWork = UnitOfWork.Start())
                using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
                using (var proxy = new MyAgoraWebServiceProxy(serverSettings.MyAgoraServiceUrl))
                {
                    ResellerSettings resellerSettings = resellerSettingsProvider.Load();

                    Company company = companyRepository.Get();
                    // Stats go first, then messages, and both use the same proxy and transaction.
                    SendStats(company, resellerSettings, proxy);
                    SendMessages(company, resellerSettings, proxy);
                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                log.Warn("No se pudo establecer la conexión con My Ágora", ex);
            }
        }
        private void SendMessages(Company company, ResellerSettings resellerSettings, MyAgoraWebServiceProxy proxy)
        {
            // Obsolete messages are discarded before the next batch is fetched. An empty batch
            // means there is nothing to publish.
            messagesDAO.DiscardObseleteMessages();
            var batch = messagesDAO.GetNextMessageBatch();
            if (batch.Messages.Length == 0)
            {
                return;
            }
            bool success = this.TryPublish(company, resellerSettings, batch, proxy.PublishMessageBatch);
            // The batch is deleted only if publishing succeeded for every user. Otherwise it is
            // left in place, so users that already received it may get it again later.
            if (success)
            {
                messagesDAO.Delete(batch);
            }
        }
        private void SendStats(Company company, ResellerSettings resellerSettings, MyAgoraWebServiceProxy proxy)
        {
            StatusNotification statusMessage = statsDao.GetStats();
            // The success result is ignored, because GetStats is called again on the next cycle.
            this.TryPublish(company, resellerSettings, statusMessage, proxy.PublishStatus);
        }
        private bool TryPublish<T>(Company company, 
                                   ResellerSettings resellerSettings,
                                   T message,
                                   Action<string> sendAction)
                      where T: IMessageWithCredentials
        {
            // Starts as true, so with no configured users the method reports success and a message
            // batch is deleted without being sent.
            bool isCompleted = true;
            serverSettingsProvider.Load().AllMyAgoraUsers.Each(user =>
            {
                // The display name falls back from BusinessName to FiscalName when BusinessName is
                // null or empty.
                string name = String.IsNullOrEmpty(company.BusinessName) ? company.FiscalName : company.BusinessName;
                DateTime? myAgoraExpirationDate = licenseContainer.GetMaxExpirationDate("MyAgora");
                MessageCredentials myAgoraCredentials = 
                    new MessageCredentials(user.Email, user.Password, name, resellerSettings.ResellerCode, licenseContainer.InstallationDate, myAgoraExpirationDate);
                // The same message object is reused. Its credentials are overwritten for each user
                // before encryption, so each encrypted payload carries only that user's
                // credentials.
                message.SetCredentials(myAgoraCredentials);
                string content = cryptoProvider.EncryptXmlToBase64(message);
                // Only the send is guarded. A failed send marks the result false, but the
                // remaining users are still tried. Exceptions from building credentials or
                // encrypting escape to the catch in SendStats.
                try
                {
                    sendAction(content);
                }
                catch (Exception e)
                {
                    isCompleted = false;
                    log.Warn("No se pudo establecer la conexión con My Ágora", e);
                }
            });
            return isCompleted;
        }
    }
}
