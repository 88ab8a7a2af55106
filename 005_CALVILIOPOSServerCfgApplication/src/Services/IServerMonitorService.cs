/*
 * Contract producing a fresh ServerMonitorModel snapshot of server, backup and update state.
 */
using CALVILIO.POS.ServerCfgApplication.Model;

namespace CALVILIO.POS.ServerCfgApplication.Services
{
	public interface IServerMonitorService
	{
		ServerMonitorModel GetStatus();
	}
}
