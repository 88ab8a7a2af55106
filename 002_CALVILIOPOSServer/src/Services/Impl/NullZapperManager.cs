/*
 * An IZapperManager whose Start and Stop do nothing.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    public class NullZapperManager : IZapperManager
    {
        public void Start()
        {            
        }

        public void Stop()
        {   
        }
    }
}
