/*
 * Turns a client's RDL template DTO back into a domain template. The template is new for id 0;
 * otherwise the stored one is loaded and overwritten. Its body is looked up by file name, header
 * and footer are rebuilt from the DTO's XML, and the language name is converted to a code.
 */
using System;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Infrastructure.Printing;

namespace CALVILIO.POS.Server.Mappers.Impl
{
 /// <summary>
/// Maps RdlTemplateForEditionDTO to RdlTemplate.
/// </summary>
public class RdlTemplateForEditionDTOToRdlTemplateMapper :
    IMapper<RdlTemplateForEditionDTO, RdlTemplate>
    {
    private readonly IPrintTemplateRepository templateRepository;
    private readonly IRdlBodyRepository bodyRepository;
    private readonly ILanguageNameConverter converter;

    public RdlTemplateForEditionDTOToRdlTemplateMapper(IRdlBodyRepository bodyRepository, 
        IPrintTemplateRepository templateRepository, 
        ILanguageNameConverter converter)
        {
        this.bodyRepository = bodyRepository;
        this.converter = converter;
        this.templateRepository = templateRepository;
        }

    /// <summary>
    /// Maps from RdlTemplateForEditionDTO to RdlTemplate.
    /// </summary>
    /// <param name="dto">The source object.</param>
    /// <returns>A new instance of RdlTemplate.</returns>
    public RdlTemplate Map(RdlTemplateForEditionDTO dto)
        {
        // Id 0 means a new template. For any other id, the stored entity is fetched and its fields
        // are overwritten in place below.
        var template = dto.Id == 0 ? new RdlTemplate() : templateRepository.FindById<RdlTemplate>(dto.Id);

        // When no stored body has that file name, an empty RdlBody is assigned rather than null.
        template.Body = bodyRepository.FindByFileName(dto.Body.FileName) ?? new RdlBody();

        // Header and footer are replaced with new sections each time rather than edited.
        template.Footer = new RdlSection() { Content = dto.RdlFooterXmlContent };
        template.Header = new RdlSection() { Content = dto.RdlHeaderXmlContent };

        template.Name = dto.Name.Trim();
        // The DTO carries a display name, so it is converted back to a language code before being
        // stored.
        template.LanguageCode = converter.GetCode(dto.Language);

        template.Parameters.ShowFreeLines = dto.ShowFreeLines;
        template.Parameters.ShowTime = dto.ShowTime;
        template.Parameters.ConsolidateLines = dto.ConsolidateLines;
        template.Parameters.ShowTicketId = dto.ShowTicketId;
        template.Parameters.ShowReference = dto.ShowReference;

        return template;
        }
    }
}
