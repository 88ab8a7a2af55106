/*
 * Declares an application host that starts, and stops with a message.
 */
namespace CALVILIO.POS.Server.Services {
	public interface IApplicationHost {
		void StartApplication();
		void StopApplication(string stopMessage);
	}
}
