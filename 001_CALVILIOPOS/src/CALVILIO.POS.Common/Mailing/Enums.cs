/*
 * Numbered states of a mailing and of one email's delivery result.
 */
namespace CALVILIO.POS.Common.Mailing
{
    public enum EmailingState
    {
        Draft = 0,
        Sending = 1,
        Cancelling = 2,
        Cancelled = 3,
        Finished = 4
    }

    public enum EmailDeliveryResult
    {
        Pending = 0,
        Sent = 1,
        Error = 2
    }
}
