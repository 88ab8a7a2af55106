using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace CALVILIO.POS.Infrastructure.System.Impl
{
    /// <summary>
    /// The identifier of this machine for licensing: a hash of the machine name and its network
    /// adapters' hardware addresses, as five groups of five digits. Reading the adapters is slow,
    /// so the programs start it at launch with BeginBackgroundGeneration.
    /// </summary>
    public static class MachineIdGenerator
    {
        private static readonly object sync = new object();
        private static Task<string> generation;

        public static void BeginBackgroundGeneration()
        {
            lock (sync)
            {
                if (generation == null)
                    generation = Task.Run(() => Compute());
            }
        }

        /// <summary>The machine id, waiting for the background generation if it is still running.</summary>
        public static string Generate()
        {
            BeginBackgroundGeneration();
            return generation.Result;
        }

        private static string Compute()
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(x => x.GetPhysicalAddress().ToString())
                .Where(x => x.Length > 0)
                .OrderBy(x => x, StringComparer.Ordinal);
            var source = Environment.MachineName.ToUpperInvariant() + "|" + string.Join("|", addresses);
            using (var sha = SHA1.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                var groups = Enumerable.Range(0, 5)
                    .Select(i => (BitConverter.ToUInt32(hash, i * 4) % 100000).ToString("00000"));
                return string.Join("-", groups);
            }
        }
    }
}
