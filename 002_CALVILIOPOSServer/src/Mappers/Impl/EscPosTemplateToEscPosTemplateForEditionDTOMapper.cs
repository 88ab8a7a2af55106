/*
 * Builds the data for the template edit screen from an EscPosTemplate. Along with the template's
 * own values it adds lookup lists: every stored configuration, the available languages as display
 * names and the installed printers. These come from fresh repository, provider and printer-manager
 * calls on each Map. Header and footer elements are sent by their runtime class to the injected
 * text or image mapper, in their stored order. An element of any other class stops the whole
 * mapping with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos.Elements;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Printing;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class EscPosTemplateToEscPosTemplateForEditionDTOMapper : IMapper<EscPosTemplate, EscPosTemplateForEditionDTO>
    {
        /// <summary>
        /// The same configuration mapper shapes both the selected configuration and each entry of
        /// ExistingConfigurations, so the selected item has the same DTO type and Id as the list
        /// entries.
        /// </summary>
        private readonly IMapper<TemplateConfiguration, TemplateConfigurationInListDTO> configurationMapper;
        private readonly IMapper<TextElement, TemplateElementDTO> textElementMapper;
        private readonly IMapper<ImageElement, TemplateElementDTO> imageElementMapper;
        private readonly IPrinterManager printerManager;
        private readonly ILanguageNameConverter converter;
        private readonly ILanguageProvider languageProvider;
        private readonly IEscPosTemplateConfigurationRepository repository;

        public EscPosTemplateToEscPosTemplateForEditionDTOMapper(IEscPosTemplateConfigurationRepository repository, IMapper<TemplateConfiguration, TemplateConfigurationInListDTO> configurationMapper, IMapper<TextElement, TemplateElementDTO> textElementMapper, IMapper<ImageElement, TemplateElementDTO> imageElementMapper, IPrinterManager printerManager, ILanguageNameConverter converter, ILanguageProvider languageProvider)
        {
            this.repository = repository;
            this.languageProvider = languageProvider;
            this.converter = converter;
            this.printerManager = printerManager;
            this.imageElementMapper = imageElementMapper;
            this.textElementMapper = textElementMapper;
            this.configurationMapper = configurationMapper;
        }

        public EscPosTemplateForEditionDTO Map(EscPosTemplate source)
        {
            // Codes are turned into names with the same converter used for Language below, so the
            // template's current language appears in the same form as the list entries.
            var languages = languageProvider.GetAvailableLanguageCodes().Select(x => converter.GetName(x)).ToArray();
            
            return new EscPosTemplateForEditionDTO
                       {
                           Id = source.Id,
                           Configuration = configurationMapper.Map(source.Configuration),
                           ExistingConfigurations = repository.FindAll().Select(b => configurationMapper.Map(b)).ToArray(),
                           Footer = GetTemplateElements(source.Footer),
                           Header = GetTemplateElements(source.Header),
                           Name = source.Name,
                           AvailableLanguages = languages,
                           Language = converter.GetName(source.LanguageCode),
                           ShowTicketNotPaid = source.Parameters.ShowTicketNotPaid,
                           ShowFreeLines = source.Parameters.ShowFreeLines,
                           InstalledPrinters = printerManager.GetInstalledPrinters(),
                           ShowTime = source.Parameters.ShowTime,
                           ShowVatDetail = source.Parameters.ShowVatDetail,
                           ShowMajorGroups = source.Parameters.ShowMajorGroups,
                           ConsolidateLines = source.Parameters.ConsolidateLines,
                           ShowTicketId = source.Parameters.ShowTicketId,
                           ShowBarcode = source.Parameters.ShowBarcode,
                           ShowReference = source.Parameters.ShowReference,
                           ShowQrCode = source.Parameters.ShowQrCode
                       };
        }

        /// <summary>
        /// Keeps the input order; the result is an array even when the input is empty.
        /// </summary>
        private TemplateElementDTO[] GetTemplateElements(IEnumerable<ITemplateElement> elements)
        {
            var dtos = new List<TemplateElementDTO>();

            foreach (var element in elements)
            {
                // The as casts yield null for a non-matching class, so exactly one branch below
                // runs per element, and TextElement is checked first.
                var textElement = element as TextElement;
                var imageElement = element as ImageElement;

                if (textElement != null)
                {
                    dtos.Add(textElementMapper.Map(textElement));
                }
                else if (imageElement != null)
                {
                    dtos.Add(imageElementMapper.Map(imageElement));
                }
                else
                {
                    // Anything that is neither text nor image aborts the mapping with the
                    // element's runtime type in the message.
                    throw new ArgumentException(string.Format("No se esperaban elementos del tipo {0}", element.GetType()));
                }
            }
            
            return dtos.ToArray();
        }
    }
}
