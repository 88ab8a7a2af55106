/*
 * Declares a backup state that records a report message with arguments and returns the last one.
 */
namespace CALVILIO.POS.Server.Services {

	public interface IBackupState {
		void Report(string message, params object[] args);
		string GetLastReport();
	}
}
