/*
 * Declares a price list manager with Start and Stop operations.
 */
namespace CALVILIO.POS.Server.Services {
	public interface IPriceListManager {
		void Start();
		void Stop();
	}
}
