/*
 * Snapshot of server, backup, version and pending-upgrade state, filled by
 * ServerMonitorService.GetStatus and accepted by IServerMonitorView.BindTo.
 */
using CALVILIO.POS.Infrastructure.Update;

namespace CALVILIO.POS.ServerCfgApplication.Model
{
	public class ServerMonitorModel
	{
		public bool ServerIsRunning { get; set; }

		public string ServerState { get; set; }

		public string BackupState { get; set; }

		public string ApplicationVersion { get; set; }

		public PendingUpgrade PendingUpgrade { get; set; }

	}
}
