/*
 * Contract that classifies a connection attempt into a CheckConnectionResult.
 */
using CALVILIO.POS.ServerCfgApplication.Model;

namespace CALVILIO.POS.ServerCfgApplication.Services
{
	public interface IConnectionChecker
	{
		CheckConnectionResult Check(string connectionString);
	}
}
