/*
 * Flattens an offer into a row DTO for offer lists by copying its summary fields one to one.
 * Unlike the edition mapper, it makes no repository calls and leaves out strategy details and
 * products.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Offers;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class OfferToOfferInListDTOMapper : IMapper<Offer, OfferInListDTO>
    {
        public OfferInListDTO Map(Offer source)
        {
            return new OfferInListDTO()
                       {
                           Id = source.Id,
                           Name = source.Name,
                           Code = source.Code,
                           From = source.FromDate,
                           To = source.ToDate,
                           ScheduleDescription = source.ScheduleDescription,
                           Type = source.Type,
                           ApplicationMode = source.ApplicationMode
                       };
        }
    }
}
