namespace CALVILIO.POS.Infrastructure.Update
{
    /// <summary>Passes an upgrade offered by the update server on to the configuration tool.</summary>
    public interface IUpgradeAvailableNotifier
    {
        void Notify(string version, string changeLog);

        /// <summary>The upgrade last notified; null when there is none.</summary>
        PendingUpgrade GetPendingUpgrade();
    }
}
