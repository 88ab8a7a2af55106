/*
 * Presenter contract for the server monitor screen, with a Result outcome from IPresenter;
 * UpdateApplication takes the PendingUpgrade type that ServerMonitorModel also carries.
 */
using CALVILIO.POS.ApplicationCore.Presenters;
using CALVILIO.POS.Infrastructure.Update;

namespace CALVILIO.POS.ServerCfgApplication.Management.Monitor
{
	public interface IServerMonitorPresenter : IPresenter<Result>
	{
		void ConfigureServer();
		void CreateOrProgamBackup();
		void RestoreBackup();
		void UpdateState();
		void UpdateApplication(PendingUpgrade pendingUpgrade);
		void RestartService();
		void ConfigureData();
		void ShowAbout();
		void ShowHelp();
		void ActivateApplicationLicense();
		void LaunchRemoteSupport();
		void ActivateModules();
		void PrepareLogFiles();
	}
}
