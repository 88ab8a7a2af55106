/*
 * Holds the usage record that is stored as XML: an id, install and uninstall dates, last-run dates
 * and run counts for three program parts, plus values read live from the running application and
 * its folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CALVILIO.POS.UsageTracker 
{
    public class Tracking 
    {
        /// <summary>
        /// Both factories go through here, so each record they build gets a fresh Id and today's
        /// date as Installation.
        /// </summary>
        private Tracking()
        {
            this.Id = Guid.NewGuid();
            this.Installation = DateTime.Today;
        }

        public static Tracking CreateLegacy()
        {
            return new Tracking { Legacy = true };
        }

        public static Tracking CreateNew()
        {
            return new Tracking
            {
                WizardLastRun = DateTime.Today,
                WizardRunCount = 1,
                Legacy = false
            };
        }

        public Guid Id { get; set; }
        /// <summary>
        /// Like ProductVersion and LicenseCount, the empty setter keeps this property read/write so
        /// XmlSerializer writes it; any value read back from XML is dropped, so each save stores
        /// the current value.
        /// </summary>
        public string Product { get { return Application.ProductName; } set { } }
        public string ProductVersion { get { return Application.ProductVersion; } set { } }
        public bool Legacy { get; set; }

        public DateTime Installation { get; set; }
        public DateTime? AdminLastRun { get; set; }
        public DateTime? PosLastRun { get; set; }
        public DateTime? WizardLastRun { get; set; }
        public DateTime? Uninstallation { get; set; }

        public int PosRunCount { get; set; }
        public int AdminRunCount { get; set; }
        public int WizardRunCount { get; set; }

        public int LicenseCount 
        {
            // Counts lic_*.xml files in the application folder, skipping any whose path contains
            // the fixed marker; it is recomputed on every read.
            get { return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "lic_*.xml").Count(x => !x.Contains("00000-00000-00000-00000-00000")); } 
            set { }
        }
    }
}
