using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Common.Licensing;

namespace CALVILIO.POS.Infrastructure.Licensing
{
    /// <summary>
    /// Hands out the seats of the licence container: a machine keeps the seat bound to it (in the
    /// licence or by an earlier request); otherwise it takes a free one, while any is left. The demo
    /// licence serves every machine.
    /// </summary>
    public class LicenseManager : ILicenseManager
    {
        private readonly LicenseContainer container;
        private readonly Dictionary<License, string> taken = new Dictionary<License, string>();
        private readonly object sync = new object();

        public LicenseManager(LicenseContainer container)
        {
            this.container = container;
        }

        public LicenseType RequestLicense(string module, string machineId)
        {
            lock (sync)
            {
                var seats = container.GetValidLicenses().Where(x => x.Module == module).ToArray();
                bool granted = seats.Any(x => x.IsDemo || x.Machine == machineId || IsTakenBy(x, machineId));
                if (!granted)
                {
                    var free = seats.FirstOrDefault(x => string.IsNullOrEmpty(x.Machine) && !taken.ContainsKey(x));
                    if (free != null)
                    {
                        taken[free] = machineId;
                        granted = true;
                    }
                }
                return granted ? container.LicenseType : LicenseType.None;
            }
        }

        public int GetTotalLicenses(string module)
        {
            return container.GetValidLicenses().Count(x => x.Module == module);
        }

        private bool IsTakenBy(License license, string machineId)
        {
            string machine;
            return taken.TryGetValue(license, out machine) && string.Equals(machine, machineId, StringComparison.Ordinal);
        }
    }
}
