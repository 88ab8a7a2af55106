namespace CALVILIO.POS.Persistence.Services
{
    /// <summary>The native SQL that differs between the full edition's database and the Mini edition's Firebird one.</summary>
    public interface IQueryProvider
    {
        /// <summary>Highest number issued in the serie named :serie (parameter), 0 when none.</summary>
        string MaxExistingNumberInSerie { get; }
    }
}
