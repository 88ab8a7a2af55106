/*
 * Declares an automatic integration import manager with Start and Stop operations.
 */
using CALVILIO.POS.Common.Integration;
using CALVILIO.POS.Server.IntegrationServices;

namespace CALVILIO.POS.Server.Services {
	public interface IIntegrationServicesAutoImportManager {
		void Start();
		void Stop();
	}
}
