/*
 * Builds a ServerMonitorModel in three steps: last reports from IServerState and IBackupState,
 * then, only when the server reports started, a live GetLicenseContainerRequest over the bus, and
 * finally a pending-upgrade lookup that runs regardless. Failures each step catches become model
 * text or a logged warning.
 */
using CALVILIO.POS.ApplicationCore.Services;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Licensing.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.Update;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.ServerCfgApplication.Model;
using log4net;
using System;
using System.IO;

namespace CALVILIO.POS.ServerCfgApplication.Services.Impl
{
	public class ServerMonitorService : IServerMonitorService
	{
		private readonly IBus bus;
		private readonly ISystemEnvironment environment;
		private readonly IMessageFactory factory;
		private readonly IServerState serverState;
		private readonly IBackupState backupState;
		private readonly IUpgradeAvailableNotifier notifier; 
		private readonly ILog log;

		public ServerMonitorService(IBus bus, IMessageFactory factory, IServerState serverState, IBackupState backupState, 
			IUpgradeAvailableNotifier notifier, ILog log, ISystemEnvironment environment)
		{
			this.bus = bus;
			this.environment = environment;
			this.log = log;
			this.notifier = notifier;
			this.backupState = backupState;
			this.serverState = serverState;
			this.factory = factory;
		}

		public ServerMonitorModel GetStatus()
		{
			var model = new ServerMonitorModel { ApplicationVersion = environment.ApplicationVersion};
			if (CheckInitializationState(model))
			{
				CheckServerState(model);
			}
			CheckAvailableUpdates(model);

			return model;
		}

		protected internal virtual bool CheckInitializationState(ServerMonitorModel model)
		{
			try
			{
				// If GetLastReport throws IOException, IsStarted and the backup report are
				// skipped, leaving BackupState null and the server not running.
				model.ServerState = serverState.GetLastReport();
				model.ServerIsRunning = serverState.IsStarted();
				// GetBackupState catches its own IOException, so a backup report failure does not
				// mark the server down.
				model.BackupState = GetBackupState();
			}
			catch (IOException e)
			{
				model.ServerState = e.Message;
				model.ServerIsRunning = false;
			}

			return model.ServerIsRunning;
		}

		private string GetBackupState()
		{
			try
			{
				return backupState.GetLastReport();
			}
			catch (IOException e)
			{
				return e.Message;
			}
		}

		protected internal virtual void CheckServerState(ServerMonitorModel model)
		{
			try
			{
				// A successful bus round trip overwrites ServerState from the report; any
				// exception sets the error text and ServerIsRunning back to false.
				GetLicenseContainerRequest req = factory.Create<GetLicenseContainerRequest>();
				bus.Process(req);
				model.ServerState = Localize.Text(Res.Msg.MSG_SERVER_STATE_SERVER_OK);
				model.ServerIsRunning = true;
			}
			catch (Exception e)
			{
				model.ServerState = Localize.Text(Res.Msg.MSG_SERVER_STATE_SERVER_ERROR, e.Message);
				model.ServerIsRunning = false;
			}
		}

		protected internal virtual void CheckAvailableUpdates(ServerMonitorModel model)
		{
			try
			{
				// Runs even when the server is down; on failure PendingUpgrade stays null and only
				// a warning is logged.
				model.PendingUpgrade = notifier.GetPendingUpgrade();
			}
			catch (Exception e)
			{
				log.Warn("No ha sido posible comprobar si hay actualizaciones pendientes", e);
			}
		}
	}
}
