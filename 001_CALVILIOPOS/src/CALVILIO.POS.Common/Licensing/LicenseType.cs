namespace CALVILIO.POS.Common.Licensing
{
    /// <summary>The licence the server holds or grants: None when no licence is available.</summary>
    public enum LicenseType
    {
        None = 0,
        Universal = 1
    }
}
