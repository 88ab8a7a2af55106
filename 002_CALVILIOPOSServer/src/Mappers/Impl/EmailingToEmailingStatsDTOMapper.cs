/*
 * Summarizes an emailing's delivery outcomes for a statistics view. Besides the subject, dates and
 * state, it counts the deliveries for each result and turns every delivery into a per-recipient
 * row through the private MapDelivery helper. Counts and rows come from the same Emails
 * collection, so the rows match the totals.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using System.Linq;
    using Bus.Mailing.DTOs;
    using Common.Mailing;
    using Domain.Mailing;

    public class EmailingToEmailingStatsDTOMapper : IMapper<Emailing, EmailingStatsDTO>
    {
        public EmailingStatsDTO Map(Emailing source)
        {
            // Emails is enumerated four times: once for each count and once for the rows. A
            // delivery whose Result is not Pending, Error or Sent still appears in Deliveries but
            // adds to no count.
            return new EmailingStatsDTO
                       {
                           EndDate = source.EndDate,
                           StartDate = source.StartDate,
                           State = source.State,
                           Subject = source.Subject,
                           PendingCount = source.Emails.Count(x => x.Result == EmailDeliveryResult.Pending),
                           ErrorCount = source.Emails.Count(x => x.Result == EmailDeliveryResult.Error),
                           SentCount = source.Emails.Count(x => x.Result == EmailDeliveryResult.Sent),
                           Deliveries = source.Emails.Select(x => MapDelivery(x)).ToArray()
                       };
        }

        /// <summary>
        /// Static because it needs no injected state. It copies the recipient, result, send date
        /// and error message of one delivery.
        /// </summary>
        private static EmailDeliveryDTO MapDelivery(EmailDelivery delivery)
        {
            return new EmailDeliveryDTO
                       {
                           CustomerEmail = delivery.CustomerEmail,
                           CustomerFiscalName = delivery.CustomerFiscalName,
                           ErrorMessage = delivery.ErrorMessage,
                           SendDate = delivery.SendDate,
                           Result = delivery.Result,
                       };
        }
    }
}
