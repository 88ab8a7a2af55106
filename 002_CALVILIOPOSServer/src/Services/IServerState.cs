/*
 * Tracks server status: free-text reports, a started mark and a stop with its reason. Callers can
 * query whether the server is started and read the latest report.
 */
namespace CALVILIO.POS.Server.Services
{
    public interface IServerState
    {
        void Report(string message);

        void Started();

        void Stopped(string reason);

        bool IsStarted();

        string GetLastReport();
    }
}
