/*
 * Provides a single call that returns server statistics as a StatusNotification.
 */
using CALVILIO.POS.Infrastructure.Proxies;

namespace CALVILIO.POS.Server.Services
{
    public interface IStatsDAO
    {
        StatusNotification GetStats();
    }
}
