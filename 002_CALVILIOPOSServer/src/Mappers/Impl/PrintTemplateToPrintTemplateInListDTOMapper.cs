/*
 * Makes a list-row DTO for a print template. A null template gives an empty DTO instead of an
 * exception, so callers can map a missing template. The template's Description is placed in
 * BodyTemplate.
 */
using System;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PrintTemplateToPrintTemplateInListDTOMapper : IMapper<PrintTemplate, PrintTemplateInListDTO>
    {
        public PrintTemplateInListDTO Map(PrintTemplate source)
        {
            if (source == null)
            {
                return new PrintTemplateInListDTO();
            }

            return new PrintTemplateInListDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           BodyTemplate = source.Description,
                           Type = source.Type
                       };
        }
    }
}
