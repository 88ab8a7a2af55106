/*
 * Converts an image element into the shared element DTO. The text formatting flags are set to
 * false and the text to an empty string, so the unused fields always hold defined values. Type
 * Image tells the reverse mapper's switch to rebuild an ImageElement from ImageData.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos.Elements;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ImageElementToTemplateElementDTOMapper : IMapper<ImageElement, TemplateElementDTO>
    {
        public TemplateElementDTO Map(ImageElement source)
        {
            return new TemplateElementDTO
                       {
                           Bold = false,
                           DoubleHeight = false,
                           DoubleWidth = false,
                           Underlined = false,
                           Text = "",
                           ImageData = source.ImageData,
                           Type = TemplateElementType.Image
                       };
        }
    }
}
