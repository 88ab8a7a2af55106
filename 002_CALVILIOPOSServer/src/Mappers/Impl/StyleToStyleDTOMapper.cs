/*
 * Copies a Style's text, back color and image id into a new StyleDTO field by field.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Domain;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class StyleToStyleDTOMapper : IMapper<Style, StyleDTO>
    {
        public StyleDTO Map(Style source)
        {
            return new StyleDTO
            {
                Text = source.Text,
                BackColor = source.BackColor,
                ImageId = source.ImageId
            };
        }
    }
}
