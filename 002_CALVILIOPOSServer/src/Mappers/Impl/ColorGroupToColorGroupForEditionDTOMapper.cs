/*
 * Builds the edit DTO of a color group. It copies id and name and converts each color from
 * GetValues, in order, through the injected Color-to-ColorDTO mapper.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ColorGroupToColorGroupForEditionDTOMapper : IMapper<ColorGroup, ColorGroupForEditionDTO>
    {
        private readonly IMapper<Domain.Catalogue.Color, ColorDTO> mapper;
        public ColorGroupToColorGroupForEditionDTOMapper(IMapper<Domain.Catalogue.Color, ColorDTO> mapper)
        {
            this.mapper = mapper;
        }

        public ColorGroupForEditionDTO Map(ColorGroup source)
        {
            return new ColorGroupForEditionDTO
            {
                Id = source.Id,
                Name = source.Name,
                Values = source.GetValues().Select(x => mapper.Map(x)).ToArray()
            };
        }
    }
}
