/*
 * Runs Zapper work on two timers that stay idle until Start validates the account status. They
 * then fire at once and repeat, SendPayments every five minutes and UpdatePayments every twenty
 * seconds, until Stop halts them. Tx runs an operation in its own unit of work and transaction,
 * logs and swallows errors, and skips an operation while another is still running.
 */
using System;
using System.Threading;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Zapper;
using CALVILIO.Stack.Persistence;
using log4net;

namespace CALVILIO.POS.Server.Services.Impl
{
    public partial class ZapperManager : IZapperManager
    {
		private readonly ILog log;
        private readonly IZapperService zapperService;
        private readonly IZapperControlService zapperControlService;
        private readonly Timer sendOperationsTimer;
        private readonly Timer updatePaymentsTimer;
        /// <summary>
        /// Shared by every Tx call on this instance whatever the operation name, so while one runs
        /// any other is discarded, not queued.
        /// </summary>
        private bool processingTimer;

        public ZapperManager(IZapperControlService zapperControlService, IZapperService zapperService, ILog log)
        {
        	this.log = log;
            this.zapperService = zapperService;
            this.zapperControlService = zapperControlService;
            sendOperationsTimer = new Timer(x => SendPayments(), null, Timeout.Infinite, Timeout.Infinite);
            updatePaymentsTimer = new Timer(x => UpdatePayments(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
		{
			// Validation runs before the timers are scheduled, so if it throws, neither timer
			// starts.
			zapperControlService.ValidateAccountStatus();
            sendOperationsTimer.Change(TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(5));
            updatePaymentsTimer.Change(TimeSpan.FromMinutes(0), TimeSpan.FromSeconds(20));
		}

        public void Stop()
        {
            sendOperationsTimer.Change(Timeout.Infinite, Timeout.Infinite);
            updatePaymentsTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

		private void Tx(string operation, Action action)
		{
			if (processingTimer)
			{
				log.WarnFormat("Descartando proceso de {0} porque el proceso anterior aún no ha terminado", operation);
				return;
			}
			
			processingTimer = true;
			log.DebugFormat("Iniciando: {0}", operation);

			try
			{
				using (IUnitOfWork uow = UnitOfWork.Start())
				{
                    using (var tx = UnitOfWork.CurrentSession.BeginTransaction())
					{
						action();
						tx.Commit();
					}
				}

				log.DebugFormat("Finalizado: {0}", operation);
			}
			catch (Exception e)
			{
				log.Error("Error al ejecutar: {0}".F(operation), e);
			}
			finally
			{
				// Reset in finally so that a failed operation does not block later ones.
				processingTimer = false;
			}
        }
    }
}
