namespace CALVILIO.POS.ApplicationCore.Backup
{
    /// <summary>What the monitor does after a configuring presenter completes.</summary>
    public enum ConfigureNextAction
    {
        None,
        RestartService
    }
}
