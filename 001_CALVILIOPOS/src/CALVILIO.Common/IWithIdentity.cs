namespace CALVILIO.Common
{
    /// <summary>An object identified by a numeric id (entities sorted or looked up by Id).</summary>
    public interface IWithIdentity
    {
        int Id { get; }
    }
}
