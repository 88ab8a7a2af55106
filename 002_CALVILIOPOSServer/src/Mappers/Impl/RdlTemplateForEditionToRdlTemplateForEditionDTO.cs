/*
 * Turns an edited RDL template DTO into an RdlTemplate entity. An id of 0 creates a new entity;
 * any other id loads the existing template from the template repository. The body is looked up by
 * file name in the body repository. Header, footer, name and the three display parameters are then
 * overwritten from the DTO, and the entity is returned for the caller to store.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class RdlTemplateForEditionToRdlTemplateForEditionDTO : IMapper<RdlTemplateForEditionDTO, RdlTemplate>
    {
        private readonly IPrintTemplateRepository templateRepository;
        private readonly IRdlBodyRepository bodyRepository;

        public RdlTemplateForEditionToRdlTemplateForEditionDTO(IRdlBodyRepository bodyRepository, IPrintTemplateRepository templateRepository)
        {
            this.bodyRepository = bodyRepository;
            this.templateRepository = templateRepository;
        }


        public RdlTemplate Map(RdlTemplateForEditionDTO dto)
        {
            // Id 0 marks a template that has not been stored yet. For example, dto.Id = 5 loads
            // template 5, and the steps below modify it in place.
            var entity = dto.Id == 0
                ? new RdlTemplate()
                : templateRepository.FindById<RdlTemplate>(dto.Id);

            // When no body matches dto.Body.FileName, a new empty RdlBody is attached instead of
            // null. dto.Body itself must not be null.
            entity.Body = bodyRepository.FindByFileName(dto.Body.FileName) ?? new RdlBody();

            // Header and footer are replaced with new sections on every call rather than having
            // their existing content updated.
            entity.Footer = new RdlSection { Content = dto.RdlFooterXmlContent };
            entity.Header = new RdlSection { Content = dto.RdlHeaderXmlContent };
            // Leading and trailing whitespace is trimmed from the name, so "  Ticket " is stored
            // as "Ticket". A null Name throws.
            entity.Name = dto.Name.Trim();
            // Parameters is written through rather than replaced, so the entity must already hold
            // a Parameters object.
            entity.Parameters.ShowFreeLines = dto.ShowFreeLines;
            entity.Parameters.ShowTime = dto.ShowTime;
            entity.Parameters.ConsolidateLines = dto.ConsolidateLines;

            return entity;
        }
    }
}
