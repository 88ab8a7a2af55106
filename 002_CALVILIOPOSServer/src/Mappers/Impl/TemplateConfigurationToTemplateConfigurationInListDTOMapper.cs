/*
 * Makes a list entry with a configuration's id, description and column count. The template edition
 * mapper uses it for the selected configuration and for the choices, and the reverse mapper later
 * reads back only its Id.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class TemplateConfigurationToTemplateConfigurationInListDTOMapper : IMapper<TemplateConfiguration, TemplateConfigurationInListDTO>
    {
        public TemplateConfigurationInListDTO Map(TemplateConfiguration source)
        {
            return new TemplateConfigurationInListDTO
                       {
                           Id = source.Id,
                           Description = source.Description,
                           NumberOfColumns = source.NumberOfColumns
                       };
        }
    }
}
