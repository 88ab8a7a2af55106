/*
 * Copies an edited style onto a stored Style and keeps its image in the image store in step with
 * the edited content.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Domain;

namespace CALVILIO.POS.Server.Services.Impl {
    public class StyleService : IStyleService {
        private readonly IImageDAO dao;
        public StyleService(IImageDAO dao) {
            this.dao = dao;
        }

        public void Synchronize(StyleForEditionDTO newStyle, Style existingStyle) {
            existingStyle.BackColor = newStyle.BackColor;
            existingStyle.Text = newStyle.Text;
            
            if (newStyle.ImageContent == null || newStyle.ImageContent.Length == 0) {
                dao.Remove(existingStyle.ImageId);
                existingStyle.ImageId = Guid.Empty;
            }
            else {
                ImageDTO imageDTO = dao.FindById(existingStyle.ImageId);
                // A new image is stored only when no image is found or its bytes differ. It is
                // added before the old one is removed, so the style's previous image is still in
                // place if Add fails.
                if (imageDTO == null || !imageDTO.Content.SequenceEqual(newStyle.ImageContent)) {
                    imageDTO = new ImageDTO { Content = newStyle.ImageContent };
                    dao.Add(imageDTO);
                    dao.Remove(existingStyle.ImageId);
                    existingStyle.ImageId = imageDTO.Id;
                }
            }
        }
    }
}
