/*
 * Builds the edit form for a style from its back colour and text, plus the bytes of its image,
 * which is looked up through the image DAO by the style's ImageId.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class StyleToStyleForEditionDTOMapper : IMapper<Style, StyleForEditionDTO>
    {
        private readonly IImageDAO dao;

        public StyleToStyleForEditionDTOMapper(IImageDAO dao)
        {
            this.dao = dao;
        }

        public StyleForEditionDTO Map(Style source)
        {
            var image = this.dao.FindById(source.ImageId);
            // If no image is found, ImageContent gets an empty byte array instead of null, so code
            // that reads it needs no null check.
            return new StyleForEditionDTO
                       {
                           BackColor = source.BackColor, Text = source.Text, ImageContent = image == null ? new byte[0] : image.Content
                       };
        }
    }
}
