/*
 * Declares a manager with Start and Stop operations, named for Dibal communications.
 */
namespace CALVILIO.POS.Server.ScaleSystem {
	public interface IDibalComManager {
		void Stop();
		void Start();
	}
}
