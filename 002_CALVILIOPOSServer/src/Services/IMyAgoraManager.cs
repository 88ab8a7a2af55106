/*
 * Declares a manager with Start, Awake and Stop operations.
 */
namespace CALVILIO.POS.Server.Services {
	public interface IMyAgoraManager {
		void Start();
		void Awake();
		void Stop();
	}
}
