using System;

namespace CALVILIO.POS.ApplicationCore.Services
{
    /// <summary>Starts and stops the background subsystems of the server as one unit.</summary>
    public interface IBackgroundServiceManager
    {
        void Start(Action<string> report);
        void Stop();
    }
}
