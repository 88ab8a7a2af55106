/*
 * Copies an emailing's id, subject, content and header and footer images into the DTO used to edit
 * it. Dates, state and delivery records are left out; the list and stats mappers carry those.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.Mailing.DTOs;
    using Domain.Mailing;

    public class EmailingToEmailingForEditionDTOMapper : IMapper<Emailing, EmailingForEditionDTO>
    {
        public EmailingForEditionDTO Map(Emailing source)
        {
            return new EmailingForEditionDTO
                       {
                           Id = source.Id,
                           Content = source.Content,
                           FooterImage = source.FooterImage,
                           HeaderImage = source.HeaderImage,
                           Subject = source.Subject,
                       };
        }
    }
}
