/*
 * Declares a backup manager with Start, Stop, and failure and success events.
 */
using System;

namespace CALVILIO.POS.Server.Services {
    public interface IBackupManager {
        void Start();
        void Stop();
        event Action<Exception> BackupFailure;
        event Action BackupSuccess;
    }
}
