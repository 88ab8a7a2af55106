/*
 * Turns an edited ESC/POS template DTO back into an EscPosTemplate entity, either a new one or the
 * stored one loaded by id. Map sets the configuration from the repository, falling back to a new
 * one when no match is found. It rebuilds the header and footer element lists, then copies the
 * name, language and display flags. Each element DTO goes through GetElement, which builds a
 * TextElement or an ImageElement from the DTO's Type. The result is the same instance the
 * repository returned, changed in place, so the caller decides whether to persist it.
 */
using System;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos.Elements;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class EscPosTemplateForEditionDTOToEscPosTemplateMapper : IMapper<EscPosTemplateForEditionDTO, EscPosTemplate>
    {
        private readonly IPrintTemplateRepository templateRepository;
        private readonly ILanguageNameConverter codeLanguageConverter;
        private readonly IEscPosTemplateConfigurationRepository configurationRepository;

        public EscPosTemplateForEditionDTOToEscPosTemplateMapper(IPrintTemplateRepository templateRepository, IEscPosTemplateConfigurationRepository configurationRepository, ILanguageNameConverter codeLanguageConverter)
        {
            this.templateRepository = templateRepository;
            this.codeLanguageConverter = codeLanguageConverter;
            this.configurationRepository = configurationRepository;
        }

        public EscPosTemplate Map(EscPosTemplateForEditionDTO dto)
        {
            // An Id of 0 marks a new template; any other id reuses the repository instance, so
            // every assignment below changes that loaded entity.
            var template = dto.Id == 0 ? new EscPosTemplate() : templateRepository.FindById<EscPosTemplate>(dto.Id);
            // dto.Configuration must be non-null because its Id is read here; an unknown id yields
            // a fresh TemplateConfiguration instead of null.
            template.Configuration = configurationRepository.FindById(dto.Configuration.Id) ?? new TemplateConfiguration();
            // Clearing first makes the DTO the full source of truth: elements keep the DTO's
            // order, and without the clear the stored elements would stay in front of the new
            // ones.
            template.Header.Clear();
            foreach (var element in dto.Header)
            {
                template.Header.Add(GetElement(element));
            }
            template.Footer.Clear();
            foreach (var element in dto.Footer)
            {
                template.Footer.Add(GetElement(element));
            }
            // Trim needs a non-null name; surrounding spaces are dropped before the name is
            // stored.
            template.Name = dto.Name.Trim();
            // The DTO carries a language display name, and the converter turns it back into the
            // code kept on the template, the reverse of the GetName call used when building the
            // DTO.
            template.LanguageCode = codeLanguageConverter.GetCode(dto.Language);
            template.Parameters.ShowTicketNotPaid = dto.ShowTicketNotPaid;
            template.Parameters.ShowFreeLines = dto.ShowFreeLines;
            template.Parameters.ShowTime = dto.ShowTime;
            template.Parameters.ShowVatDetail = dto.ShowVatDetail;
            template.Parameters.ShowMajorGroups = dto.ShowMajorGroups;
            template.Parameters.ConsolidateLines = dto.ConsolidateLines;
            template.Parameters.ShowTicketId = dto.ShowTicketId;
            template.Parameters.ShowBarcode = dto.ShowBarcode;
            template.Parameters.ShowReference = dto.ShowReference;
            template.Parameters.ShowQrCode = dto.ShowQrCode;
            return template;
        }

        /// <summary>
        /// Element types other than Text and Image throw, which can leave the template with only
        /// part of its header or footer rebuilt.
        /// </summary>
        private static ITemplateElement GetElement(TemplateElementDTO element)
        {
            switch (element.Type)
            {
                case TemplateElementType.Text:
                    return new TextElement
                               {
                                   Format = new TextFormat
                                                {
                                                    Bold = element.Bold,
                                                    DoubleHeight = element.DoubleHeight,
                                                    DoubleWidth = element.DoubleWidth,
                                                    Underlined = element.Underlined
                                                },
                                   Text = element.Text
                               };
                case TemplateElementType.Image:
                    return new ImageElement { ImageData = element.ImageData };
                default:
                    throw new ArgumentException(string.Format("No se esperaba un elemento del tipo {0}", element.Type));
            }
        }
    }
}
