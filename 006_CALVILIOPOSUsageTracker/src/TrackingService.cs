/*
 * Maps installer and program events to tracking updates: install writes a fresh record only if
 * none exists, uninstall stamps the date, and each run of the POS, admin or wizard part increments
 * its count, records today's date and clears the uninstall date.
 */
using System;

namespace CALVILIO.POS.UsageTracker
{
    public class TrackingService
    {
        private readonly TrackingPersister persister;

        public TrackingService()
        {
            persister = new TrackingPersister();
        }

        public void Installed()
        {
            persister.Initialize(Tracking.CreateNew());
        }

        public void Uninstalled()
        {
            // A later run of any part clears this date again.
            persister.UpdateTracking(x => x.Uninstallation = DateTime.Today);
        }

        public void PosRun()
        {
            persister.UpdateTracking(x =>
            {
                x.Uninstallation = null;
                x.PosRunCount++;
                x.PosLastRun = DateTime.Today;
            });
        }

        public void AdminRun()
        {
            persister.UpdateTracking(x =>
            {
                x.Uninstallation = null;
                x.AdminRunCount++;
                x.AdminLastRun = DateTime.Today;
            });
        }

        public void WizardRun()
        {
            persister.UpdateTracking(x =>
            {
                x.Uninstallation = null;
                x.WizardRunCount++;
                x.WizardLastRun = DateTime.Today;
            });
        }
    }
}
