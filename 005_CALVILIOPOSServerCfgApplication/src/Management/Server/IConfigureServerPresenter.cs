/*
 * Presenter contract for the server configuration dialog: Save receives database settings, server
 * settings and default language, and the result carries a ConfigureNextAction.
 */
using CALVILIO.POS.ApplicationCore.Backup;
using CALVILIO.POS.ApplicationCore.Presenters;
using CALVILIO.POS.Infrastructure.Configuration;

namespace CALVILIO.POS.ServerCfgApplication.Management.Server
{
	public interface IConfigureServerPresenter : IPresenter<Result<ConfigureNextAction>>
	{
		void Save(HibernateSettings hibernateSettings, ServerSettings serverSettings, string defaultLanguage);
		void CheckConnection(HibernateSettings hibernateSettings);
		void Cancel();
	}
}
