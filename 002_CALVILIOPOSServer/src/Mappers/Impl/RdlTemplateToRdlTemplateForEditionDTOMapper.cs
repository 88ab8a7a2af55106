/*
 * Prepares an RDL template for the editing screen. Besides copying the template's own fields and
 * print parameters, it adds the choices the editor offers: every stored body, every available
 * language by display name, and the installed printers. Language codes are turned into names
 * through the converter, both for the template's own language and for the available list.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Printing;

namespace CALVILIO.POS.Server.Mappers.Impl
{
 /// <summary>
/// Maps RdlTemplate to RdlTemplateForEditionDTO.
/// </summary>
public class RdlTemplateToRdlTemplateForEditionDTOMapper :
    IMapper<RdlTemplate, RdlTemplateForEditionDTO>
    {
    private readonly IRdlBodyRepository repository;
    private readonly IPrinterManager printerManager;
    private readonly ILanguageNameConverter converter;
    private readonly ILanguageProvider languageProvider;
    private readonly IMapper<RdlBody, RdlBodyDTO> bodyMapper;

    public RdlTemplateToRdlTemplateForEditionDTOMapper(IRdlBodyRepository repository, 
        IPrinterManager printerManager, 
        ILanguageNameConverter converter,
        ILanguageProvider languageProvider,
        IMapper<RdlBody,RdlBodyDTO> bodyMapper)
        {
        this.repository = repository;
        this.languageProvider = languageProvider;
        this.bodyMapper = bodyMapper;
        this.converter = converter;
        this.printerManager = printerManager;
        }
    /// <summary>
    /// Maps from RdlTemplate to RdlTemplateForEditionDTO.
    /// </summary>
    /// <param name="source">The source object.</param>
    /// <returns>A new instance of RdlTemplateForEditionDTO.</returns>
    public RdlTemplateForEditionDTO Map(RdlTemplate source)
        {
        // Each available language code is converted to its display name, the same form used for
        // Language, so the current language can be matched against this list.
        var availableLanguages = languageProvider.GetAvailableLanguageCodes().Select(x => converter.GetName(x)).ToArray();

        // Body is built directly from the template's Description and its body's FileName, while
        // ExistingBodies maps every stored body through bodyMapper. The chosen body is identified
        // by FileName, which the reverse mapper uses to look it up again.
        return new RdlTemplateForEditionDTO
            {
            Id = source.Id,
            Body = new RdlBodyDTO 
                {
                Description = source.Description,
                FileName = source.Body.FileName
                },
            ExistingBodies = repository.FindAll().Select(x => bodyMapper.Map(x)).ToArray(),
            Name = source.Name,
            Language = converter.GetName(source.LanguageCode),
            AvailableLanguages = availableLanguages.ToArray(),
            RdlFooterXmlContent = source.Footer.Content,
            RdlHeaderXmlContent = source.Header.Content,
            ShowFreeLines = source.Parameters.ShowFreeLines,
            ShowTime = source.Parameters.ShowTime,
            ShowTicketId = source.Parameters.ShowTicketId,
            ShowReference = source.Parameters.ShowReference,
            ConsolidateLines = source.Parameters.ConsolidateLines,
            InstalledPrinters = printerManager.GetInstalledPrinters()
            };
        }
    }
}
