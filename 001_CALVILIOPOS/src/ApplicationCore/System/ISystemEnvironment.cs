namespace CALVILIO.POS.Infrastructure.System
{
    /// <summary>The running application and the machine it runs on.</summary>
    public interface ISystemEnvironment
    {
        string ApplicationLocation { get; }
        string ApplicationName { get; }
        string ApplicationVersion { get; }
        string ProductName { get; }
        string MachineName { get; }
        bool IsCurrentUserInAdminRole { get; }
        bool CanWriteToAppLocation { get; }
    }

    /// <summary>Whether this machine runs the server's components or is only a client.</summary>
    public interface IServerFunctionalityEnabler
    {
        bool IsServerFunctionalityEnabled();
    }
}
