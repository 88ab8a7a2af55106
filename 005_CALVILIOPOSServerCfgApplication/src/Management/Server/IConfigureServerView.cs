/*
 * View contract for the server configuration dialog, with three BindTo overloads for server
 * settings, database settings, and default plus available languages.
 */
using System.Windows.Forms;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.ServerCfgApplication.Management.Server
{
	public interface IConfigureServerView : IView<IConfigureServerPresenter>, IWin32Window
	{
		void BindTo(ServerSettings serverSettings);
		void BindTo(HibernateSettings hibernateSettings);
		void BindTo(string defaultLanguage, string[] availableLanguages);
	}
}
