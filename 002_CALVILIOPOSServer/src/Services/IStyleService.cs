/*
 * Reconciles an existing domain Style with an edited StyleForEditionDTO passed in alongside it.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Domain;

namespace CALVILIO.POS.Server.Services
{
    public interface IStyleService
    {
        void Synchronize(StyleForEditionDTO newStyle, Style existingStyle);
    }
}
