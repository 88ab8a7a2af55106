/*
 * Checks the licence container and manager against a private temporary folder of licence files in
 * three cases: no files, the demo file, and a file signed with a key other than the vendor's. The
 * static SystemTime clock is moved to test when the demo expires and is put back in Dispose,
 * because other code reads the same clock.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Licensing;
using CALVILIO.POS.Infrastructure.Licensing;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own empty folder, which is
    /// deleted with its contents afterwards.
    /// </summary>
    public class LicensingTests : IDisposable
    {
        private const string DEMO_FILE = "lic_00000-00000-00000-00000-00000.xml";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "licences-" + Guid.NewGuid().ToString("N"));

        public LicensingTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // Restores the shared clock to real time so a moved clock does not leak into other
            // tests.
            SystemTime.Now = () => DateTime.Now;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Without_licence_files_there_is_no_licence_and_no_seat()
        {
            var container = new LicenseContainer(folder);
            var manager = new LicenseManager(container);

            Assert.Equal(LicenseType.None, container.LicenseType);
            Assert.Empty(container.GetLicenses());
            Assert.Empty(container.GetModuleNames());
            Assert.Null(container.GetMaxExpirationDate(ModuleNames.POS));
            Assert.Equal(LicenseType.None, manager.RequestLicense(ModuleNames.POS, "MACHINE-1"));
            // With no licence, the scale module has zero seats.
            Assert.Equal(0, manager.GetTotalLicenses(ModuleNames.SCALE_SYSTEM));
        }

        [Fact]
        public void The_demo_file_licenses_every_module_to_any_machine_for_thirty_days()
        {
            var file = Path.Combine(folder, DEMO_FILE);
            File.WriteAllText(file, "<License />");
            // The demo period counts from the file's last write time, so the test sets that time
            // explicitly.
            var installed = new DateTime(2024, 3, 1, 10, 0, 0);
            File.SetLastWriteTime(file, installed);
            // On day 30 the demo is still valid; it expires at midnight of the install date plus
            // 30 days.
            SystemTime.Now = () => installed.AddDays(30);

            var container = new LicenseContainer(folder);
            var manager = new LicenseManager(container);

            Assert.Equal(LicenseType.Universal, container.LicenseType);
            Assert.True(container.GetLicenses().All(x => x.IsDemo && x.Serial == LicenseContainer.DEMO_SERIAL));
            Assert.Equal(ModuleNames.ALL.OrderBy(x => x), container.GetModuleNames().OrderBy(x => x));
            Assert.Equal(installed.Date.AddDays(30), container.GetMaxExpirationDate(ModuleNames.POS));
            // Demo licences are not tied to a machine, so two different machines both get
            // Universal.
            Assert.Equal(LicenseType.Universal, manager.RequestLicense(ModuleNames.POS, "MACHINE-1"));
            Assert.Equal(LicenseType.Universal, manager.RequestLicense(ModuleNames.POS, "MACHINE-2"));

            // One day later the same container reports no licence and no modules without being
            // rebuilt, so it reads the clock on each call.
            SystemTime.Now = () => installed.AddDays(31);
            Assert.Equal(LicenseType.None, container.LicenseType);
            Assert.Empty(container.GetModuleNames());
            Assert.Equal(LicenseType.None, manager.RequestLicense(ModuleNames.POS, "MACHINE-1"));
        }

        [Fact]
        public void A_licence_not_signed_by_the_vendor_is_ignored()
        {
            // The licence data is well formed and expires far in the future, so only the signature
            // decides the outcome.
            var data = Encoding.UTF8.GetBytes("<License Serial=\"11111-22222-33333-44444-55555\" Type=\"Universal\" InstallationDate=\"2024-01-01T00:00:00\">" +
                                              "<Module Name=\"POS\" Machine=\"\" ExpirationDate=\"2099-12-31T00:00:00\" /></License>");
            byte[] signature;
            // A freshly generated key signs the data, so the check against the vendor's key fails
            // and the file is treated as if it were not there.
            using (var someoneElsesKey = new RSACryptoServiceProvider(1024))
                signature = someoneElsesKey.SignData(data, "SHA256");
            File.WriteAllText(Path.Combine(folder, "lic_11111-22222-33333-44444-55555.xml"),
                              "<LicenseFile><Data>" + Convert.ToBase64String(data) + "</Data><Signature>" + Convert.ToBase64String(signature) + "</Signature></LicenseFile>");

            var container = new LicenseContainer(folder);

            Assert.Equal(LicenseType.None, container.LicenseType);
            Assert.Empty(container.GetLicenses());
            Assert.Equal(LicenseType.None, new LicenseManager(container).RequestLicense(ModuleNames.POS, "MACHINE-1"));
        }
    }
}
