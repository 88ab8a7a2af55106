/*
 * Start and Stop do nothing, so no timers, files or processes are involved.
 */
namespace CALVILIO.POS.Server.ScaleSystem
{
    public class NullScaleSystemManager : IScaleSystemManager
    {
        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
