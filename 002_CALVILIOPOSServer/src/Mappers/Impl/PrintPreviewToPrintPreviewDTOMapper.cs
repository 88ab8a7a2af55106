/*
 * Converts a print preview into one DTO that can carry either kind of preview. The Type value
 * picks the subclass cast and the overload to use, so Type must match the object's real class or
 * the cast throws InvalidCastException. Each overload fills only the fields of its own kind and
 * leaves the other kind's fields at their defaults. An unknown Type throws
 * ArgumentOutOfRangeException.
 */
using System;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PrintPreviewToPrintPreviewDTOMapper : IMapper<PrintPreview, PrintPreviewDTO>
    {
        public PrintPreviewDTO Map(PrintPreview source)
        {
            switch (source.Type)
            {
                case Common.Printing.PrintTemplateType.EscPos:
                    return Map((EscPosPrintPreview)source);
                case Common.Printing.PrintTemplateType.Rdl:
                    return Map((RdlPrintPreview)source);
                default:
                    throw new ArgumentOutOfRangeException("source");
            }
        }

        /// <summary>
        /// ESC/POS previews carry the preview and its column count.
        /// </summary>
        private static PrintPreviewDTO Map(EscPosPrintPreview source)
        {
            return new PrintPreviewDTO
            {
                TemplateType = Common.Printing.PrintTemplateType.EscPos,
                EscPosPreview = source.Preview,
                EscPosNumberOfColumns = source.NumberOfColumns
            };
        }

        /// <summary>
        /// RDL previews carry only their images as Base64 strings.
        /// </summary>
        private static PrintPreviewDTO Map(RdlPrintPreview source)
        {
            return new PrintPreviewDTO
            {
                TemplateType = Common.Printing.PrintTemplateType.Rdl,
                RdlBase64Images = source.Base64Images
            };
        }
    }
}
