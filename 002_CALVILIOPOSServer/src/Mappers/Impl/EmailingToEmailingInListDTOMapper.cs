/*
 * Builds the list row for an emailing from its id, subject, start and end dates and state. It
 * leaves out the content and images, so the row's size does not depend on the message body.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.Mailing.DTOs;
    using Domain.Mailing;

    public class EmailingToEmailingInListDTOMapper : IMapper<Emailing, EmailingInListDTO>
    {
        public EmailingInListDTO Map(Emailing source)
        {
            return new EmailingInListDTO
                       {
                           Id = source.Id,
                           EndDate = source.EndDate,
                           StartDate = source.StartDate,
                           State = source.State,
                           Subject = source.Subject
                       };
        }
    }
}
