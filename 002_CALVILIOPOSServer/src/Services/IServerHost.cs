/*
 * A bare start and stop contract for running the server host.
 */
namespace CALVILIO.POS.Server.Services
{
    public interface IServerHost
    {
        void Start();
        void Stop();
    }
}
