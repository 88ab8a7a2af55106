/*
 * Copies a TimeFrame's name, start and end into a new DTO, the reverse of
 * TimeFrameDTOToTimeFrameMapper, so a round trip keeps all three values.
 */
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class TimeFrameToTimeFrameDTOMapper : IMapper<TimeFrame, TimeFrameDTO>
    {
        public TimeFrameDTO Map(TimeFrame source)
        {
            return new TimeFrameDTO
                       {
                           Name = source.Name,
                           Start = source.Start,
                           End = source.End
                       };
        }
    }
}
