/*
 * Version and change log of the upgrade a notifier last recorded.
 */
namespace CALVILIO.POS.Infrastructure.Update
{
    public class PendingUpgrade
    {
        public string Version { get; set; }
        public string ChangeLog { get; set; }
    }
}
