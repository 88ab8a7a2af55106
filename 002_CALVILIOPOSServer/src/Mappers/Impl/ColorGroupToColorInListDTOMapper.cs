/*
 * Builds a list row for a color group. GroupSummary joins the color names with ", ", so Red and
 * Blue give "Red, Blue", and a group with no colors gives an empty string.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ColorGroupToColorInListDTOMapper : IMapper<ColorGroup, ColorGroupInListDTO>
    {
        public ColorGroupInListDTO Map(ColorGroup source)
        {
            return new ColorGroupInListDTO
            {
                Id = source.Id,
                Name = source.Name,
                GroupSummary = string.Join(", ", source.GetValues().Select(x => x.Name).ToArray())
            };
        }
    }
}
