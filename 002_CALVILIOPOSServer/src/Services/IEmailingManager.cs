/*
 * Declares an emailing manager with Start, Awake and Stop operations.
 */
namespace CALVILIO.POS.Server.Services {
	public interface IEmailingManager {
		void Start();
		void Awake();
		void Stop();
	}
}
