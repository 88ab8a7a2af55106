/*
 * Appointment states. Each member has an explicit value, so reordering the members keeps their
 * numbers.
 */
namespace CALVILIO.POS.Common
{
    public enum AppointmentStatus
    {
        Pending = 0,
        Open = 1,
        Closed = 2,
        Canceled = 3
    }
}
