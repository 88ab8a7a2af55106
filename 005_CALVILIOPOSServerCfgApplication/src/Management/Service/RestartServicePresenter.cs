/*
 * Restarts the server service behind a progress view. Execute refuses, with a warning and
 * SetFailed, when the user is not an administrator or a process named wizard is running. Otherwise
 * RestartService gives the view a callback that checks installation, stops and starts the service,
 * then polls IServerState until it reports started, updating the dynamic message at each stage.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using CALVILIO.POS.ApplicationCore.Presenters;
using CALVILIO.POS.ApplicationCore.UI;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Services;
using log4net;
using static CALVILIO.POS.Common.Localization.Localize;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.ServerCfgApplication.Management.Service
{
	public class RestartServicePresenter : Presenter, IRestartServicePresenter
	{
		private readonly IProgressView view;
		private readonly IServiceControlManager serviceControlManager;
		private readonly ISystemEnvironment environment;
		private readonly IServerState state;
		private readonly ILog logger;

		public RestartServicePresenter(IProgressView view, IServiceControlManager serviceControlManager, IServerState state, ISystemEnvironment environment, ILog logger)
		{
			this.view = view;
			this.logger = logger;
			this.environment = environment;
			this.serviceControlManager = serviceControlManager;
			this.state = state;
		}

		public override void Execute()
		{
			// Both guards run before any progress view appears, so a refused restart never touches
			// the service.
			if (!environment.IsCurrentUserInAdminRole)
			{
				MessageBox.Show(Text(Res.Msg.MSG_USER_MUST_BE_IN_ADMIN_ROLE_TO_RESTART_SERVICE), Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Warning);
				SetFailed();
				return;
			}

			if (IsWizardRunning())
			{
				MessageBox.Show(Text(Res.Msg.MSG_WIZARD_CANNOT_BE_RUNNING_DURING_SERVICE_RESTART), Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Warning);
				SetFailed();
				return;
			}

			RestartService();
		}

		private void RestartService()
		{
			view.Show(Text(Res.Msg.MSG_RESTART_SERVICE), Text(Res.Msg.MSG_SERVICE_IS_RESTARTING_PLEASE_WAIT),
				v =>
				{
					v.DynamicMessage = Text(Res.Msg.MSG_RESTARTING_SERVICE_GETTING_STATUS);
					try
					{
						// A missing service becomes an exception so it reaches the same catch as
						// stop or start failures.
						if (!serviceControlManager.IsInstalled("Ágora Retail"))
						{
							throw new InvalidOperationException(Text(Res.Msg.MSG_SERVICE_IS_NOT_INSTALLED_IN_THIS_MACHINE));
						}

						v.DynamicMessage = Text(Res.Msg.MSG_RESTARTING_SERVICE_STOPPING);
						// Stop and start each receive a two-minute timeout.
						serviceControlManager.StopService("Ágora Retail", TimeSpan.FromMinutes(2));

						v.DynamicMessage = Text(Res.Msg.MSG_RESTARTING_SERVICE_STARTING);
						serviceControlManager.StartService("Ágora Retail", TimeSpan.FromMinutes(2));

						// The deadline is two minutes after the start call returns; the loop
						// checks IServerState every 100 ms and, once past it, shows a timeout
						// error and leaves the loop.
						var limit = DateTime.Now;
						while (!state.IsStarted())
						{
							Thread.Sleep(100);
							if (DateTime.Now > limit.AddMinutes(2))
							{
								v.ShowMessageBox(
									Text(Res.Msg.MSG_RESTARTING_SERVICE_TIMEOUT),
									Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Error);
								break;
							}
						}

						v.DynamicMessage = Text(Res.Msg.MSG_RESTARTING_SERVICE_RESTARTED);
						v.ShowMessageBox(Text(Res.Msg.MSG_RESTARTING_SERVICE_RESTARTED), Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Information);

						SetCompleted();
					}
					catch (Exception ex)
					{
						// Any failure in the callback, including the not-installed case, is logged
						// with its exception and shown with its message before SetFailed.
						logger.Error("No se pudo reiniciar el servicio de Ágora Retail", ex);
						v.ShowMessageBox(Text(Res.Msg.MSG_RESTARTING_SERVICE_ERROR, ex.Message), Text(Res.Common.ERROR), System.Windows.Forms.MessageBoxIcon.Error);
						SetFailed();
					}
				});
		}

		/// <summary>
		/// Exact match after lower-casing, so "Wizard" counts but "Wizard2" does not; virtual, so a
		/// derived class can replace the check.
		/// </summary>
		public virtual bool IsWizardRunning()
		{
			return Process.GetProcesses().Any(p => p.ProcessName.ToLower() == "wizard");
		}
	}
}
