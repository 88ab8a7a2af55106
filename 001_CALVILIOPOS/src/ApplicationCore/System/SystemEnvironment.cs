/*
 * Reads facts about the running process and machine from the AppDomain, the entry assembly, the
 * WinForms Application and the Windows identity. Each property is computed again every time it is
 * read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

namespace CALVILIO.POS.Infrastructure.System.Impl
{
    public class SystemEnvironment : ISystemEnvironment
    {
        public string ApplicationLocation
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>The entry assembly's name (e.g. CALVILIO.POS.Server).</summary>
        public string ApplicationName
        {
            get
            {
                var entry = Assembly.GetEntryAssembly();
                // GetEntryAssembly returns null when the process was not started from a managed
                // entry point, so the AppDomain's friendly name is used instead.
                return entry == null ? AppDomain.CurrentDomain.FriendlyName : entry.GetName().Name;
            }
        }

        /// <summary>The product version, the one client and server compare on the bus.</summary>
        public string ApplicationVersion
        {
            get { return Application.ProductVersion; }
        }

        public string ProductName
        {
            get { return Application.ProductName; }
        }

        public string MachineName
        {
            get { return Environment.MachineName; }
        }

        public bool IsCurrentUserInAdminRole
        {
            // Checked against the current Windows identity each time the property is read.
            get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
        }

        public bool CanWriteToAppLocation
        {
            get
            {
                // Write access is tested by really writing and then deleting a uniquely named
                // empty file. Any failure, including a failure of the delete, reads as false, and
                // in that case the probe file can be left behind.
                var probe = Path.Combine(ApplicationLocation, Guid.NewGuid().ToString("N") + ".tmp");
                try
                {
                    File.WriteAllText(probe, string.Empty);
                    File.Delete(probe);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
