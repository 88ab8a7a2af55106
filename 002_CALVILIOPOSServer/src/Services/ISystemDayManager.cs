/*
 * Lifecycle contract for the system-day manager, exposing only Start and Stop.
 */
namespace CALVILIO.POS.Server.Services
{
    public interface ISystemDayManager
    {
        void Start();
        void Stop();
    }
}
