/*
 * Turns a text element into the shared element DTO, flattening its Format flags onto the DTO.
 * Format must be non-null. ImageData is set to an empty string, and Type Text makes the reverse
 * mapper rebuild a TextElement with the same flags and text.
 */
using System;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos.Elements;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class TextElementToTemplateElementDTOMapper : IMapper<TextElement, TemplateElementDTO>
    {
        public TemplateElementDTO Map(TextElement source)
        {
            return new TemplateElementDTO
                       {
                           Bold = source.Format.Bold,
                           DoubleHeight = source.Format.DoubleHeight,
                           DoubleWidth = source.Format.DoubleWidth,
                           ImageData = "",
                           Text = source.Text,
                           Type = TemplateElementType.Text,
                           Underlined = source.Format.Underlined
                       };
        }
    }
}
