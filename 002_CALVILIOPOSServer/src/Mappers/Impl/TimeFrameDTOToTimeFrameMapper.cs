/*
 * Builds a TimeFrame by passing the DTO's name, start and end to its constructor, in that order.
 */
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class TimeFrameDTOToTimeFrameMapper : IMapper<TimeFrameDTO, TimeFrame>
    {
        public TimeFrame Map(TimeFrameDTO source)
        {
            return new TimeFrame(source.Name, source.Start, source.End);
        }
    }
}
