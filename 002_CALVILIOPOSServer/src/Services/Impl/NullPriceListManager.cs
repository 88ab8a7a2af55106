/*
 * Price list manager whose Start and Stop do nothing, leaving price lists unchanged.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    public class NullPriceListManager : IPriceListManager
    {
        public void Start()
        {
            //NADA
        }

        public void Stop()
        {
            //NADA
        }
    }
}
