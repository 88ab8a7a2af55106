/*
 * Runs a background worker that sends queued emailings in batches. Start creates the single
 * thread, and Run loops calling SendMails. SendMails, in its own unit of work and transaction,
 * sends one batch of the first emailing found in sending or cancelling state. The loop then waits
 * one second if mail is still pending, or one minute otherwise. Awake signals the shared event to
 * end that wait early, and Stop sets the exit flag, signals and joins the thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Mailing;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Communications.Impl.Emailing;
using CALVILIO.Stack.Persistence;
using log4net;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class EmailingManager : IEmailingManager
    {
        /// <summary>
        /// Auto-reset, so one Set releases one wait and then clears itself.
        /// </summary>
        private readonly AutoResetEvent waitEvent;

        private readonly IEmailingRepository repository;
        private readonly IEmailSender emailSender;
        private readonly ILog log;

        private bool exit;
        private Thread thread;

        public EmailingManager(IEmailingRepository repository, IEmailSender emailSender, ILog log)
        {
            this.repository = repository;
            this.emailSender = emailSender;
            this.log = log;
            waitEvent = new AutoResetEvent(false);
        }

        public void Start()
        {
            // A second Start without Stop throws; Stop sets thread back to null, which allows a
            // later restart.
            if (thread != null) throw new InvalidOperationException("Sólo se puede iniciar una hebra para enviar emails");

            exit = false;
            // A background thread does not keep the process alive on shutdown.
            thread = new Thread(Run)
                         {
                             IsBackground = true, 
                             Name = "Ágora - Emailing",
                         };
            thread.Start();
        }

        public void Awake()
        {
            log.Debug("Despertando hebra de envío de emailing");
            waitEvent.Set();
        }

        public void Stop()
        {
            if (thread == null) return;

            exit = true;
            waitEvent.Set();
            // Waits up to 30 seconds for the current pass to finish before aborting the thread.
            if (!thread.Join(TimeSpan.FromSeconds(30))) 
                thread.Abort();
            thread = null;
        }

        private void Run()
        {
            while (!exit)
            {
                bool stillPending;
                SendMails(out stillPending);
                // Checked again after sending so Stop does not have to sit through another delay.
                if (exit) return;

                var delay = stillPending ? TimeSpan.FromSeconds(1) : TimeSpan.FromMinutes(1);
                // Returns true when Awake or Stop signalled before the delay ran out.
                if (waitEvent.WaitOne(delay, true))
                    log.Debug("Despertada hebra de emailing antes de 1 minuto");
            }
        }

        private void SendMails(out bool stillPending)
        {
            // Stays false on failure or an empty queue, so the next wait is a full minute.
            stillPending = false;
            try
            {
                using (var uow = UnitOfWork.Start())
                using (var tx = UnitOfWork.Current.BeginTransaction())
                {
                    IEnumerable<Emailing> emailing = repository.FindSendingOrCancelling();
                    if (emailing.Any())
                    {
                        Emailing next = emailing.First();
                        log.DebugFormat("Enviando siguiente paquete del correo: {0}/{1}", next.Id, next.Subject);
                        next.SendBatch(emailSender, 5);
                        // Only the first emailing is handled per pass; the one-second delay lets
                        // its remaining batches and later emailings follow quickly.
                        stillPending = next.PendingCount > 0;
                    }

                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so the loop keeps running; the commit is skipped
                // in that case.
                log.Error("No se han podido procesar los emailing", ex);
            }
        }
    }
}
