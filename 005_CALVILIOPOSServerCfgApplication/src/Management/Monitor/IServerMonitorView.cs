/*
 * View contract that also serves as an IWin32Window owner; BindTo accepts a ServerMonitorModel
 * snapshot.
 */
using CALVILIO.POS.ServerCfgApplication.Model;
using System.Windows.Forms;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.ServerCfgApplication.Management.Monitor
{
	public interface IServerMonitorView : IView<IServerMonitorPresenter>, IWin32Window
	{
		void Run();
		void Exit();
		void BindTo(ServerMonitorModel model);
	}
}
