/*
 * Implements the My Ágora manager with empty Start, Awake and Stop, so nothing is ever sent.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    public class NullMyAgoraManager : IMyAgoraManager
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
