using CALVILIO.POS.Common.Licensing;

namespace CALVILIO.POS.Infrastructure.Licensing
{
    public interface ILicenseManager
    {
        /// <summary>The licence type granted to the machine for the module; None when no seat is left.</summary>
        LicenseType RequestLicense(string module, string machineId);

        /// <summary>How many valid seats the licences hold for the module.</summary>
        int GetTotalLicenses(string module);
    }
}
