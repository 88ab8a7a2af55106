/*
 * Implements the emailing manager lifecycle with empty methods, so starting, waking or stopping
 * does nothing.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    public class NullEmailingManager : IEmailingManager
    {
        public void Start()
        {
            //NADA
        }

        public void Awake()
        {
            //NADA
        }

        public void Stop()
        {
            //NADA
        }
    }
}
