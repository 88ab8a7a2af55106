/*
 * Lifecycle contract for the upgrade manager, exposing only Start and Stop.
 */
namespace CALVILIO.POS.Server.Services
{
    public interface IUpgradeManager
    {
        void Start();
        void Stop();
    }
}
