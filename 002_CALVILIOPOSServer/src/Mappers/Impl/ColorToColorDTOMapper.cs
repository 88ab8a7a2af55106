/*
 * Copies a Color's Id, Name and Value into a new ColorDTO.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ColorToColorDTOMapper : IMapper<Color, ColorDTO>
    {
        public ColorDTO Map(Color source)
        {
            return new ColorDTO
            {
                Id = source.Id,
                Name = source.Name,
                Value = source.Value
            };
        }
    }
}
