/*
 * Lifecycle contract for the zapper manager, exposing only Start and Stop.
 */
namespace CALVILIO.POS.Server.Services
{
    public interface IZapperManager
    {
        void Start();
        void Stop();
    }
}
