/*
 * Implements the auto-import manager's Start and Stop as empty methods, so nothing is imported.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    public class NullIntegrationServicesAutoImportManager : IIntegrationServicesAutoImportManager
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
