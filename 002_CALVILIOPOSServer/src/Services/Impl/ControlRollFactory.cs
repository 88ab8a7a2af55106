/*
 * Produces an ESC/POS control roll of invoices as one byte array. Create loads the company once
 * and builds a single template whose header holds the fiscal name, the tax ID and a dashed rule.
 * Each invoice is then rendered through the document builder and the converter, and its bytes are
 * appended. Invoices are ordered by series name and then by number, so the output order does not
 * depend on the input order, and an empty input gives an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Printing.Data;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos.Elements;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.Localization;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class ControlRollFactory : IControlRollFactory
    {
        private readonly IDocumentBuilder documentBuilder;
        private readonly ICompanyRepository companyRepository;
        private readonly ITextFileDocumentConverter documentConverter;
        private readonly IDefaultApplicationLanguageStore languageStore;
        private readonly IEscPosTemplateConfigurationRepository templateConfigurationRepository;

        public ControlRollFactory(IDocumentBuilder documentBuilder, ICompanyRepository companyRepository, ITextFileDocumentConverter documentConverter, IDefaultApplicationLanguageStore languageStore, IEscPosTemplateConfigurationRepository templateConfigurationRepository)
        {
            this.documentBuilder = documentBuilder;
            this.templateConfigurationRepository = templateConfigurationRepository;
            this.languageStore = languageStore;
            this.documentConverter = documentConverter;
            this.companyRepository = companyRepository;
        }

        public byte[] Create(IEnumerable<Invoice> invoices)
        {
            var bytesResponse = new List<byte>();
            Company company = companyRepository.Get();
            EscPosTemplate template = CreateTemplate(company);
            // For example, all invoices of series A come before those of series B, and each series
            // is sorted by its number.
            foreach (var invoice in invoices.OrderBy(x => x.SerialNumber.SerieName).ThenBy(x => x.SerialNumber.Number))
            {
                bytesResponse.AddRange(ConvertInvoiceToByteArray(invoice, company, template));
            }
            return bytesResponse.ToArray();
        }

        private IEnumerable<byte> ConvertInvoiceToByteArray(Invoice invoice, Company company, EscPosTemplate template)
        {
            // Each invoice gets its own print data but shares the template and company loaded once
            // in Create.
            InvoicePrintData printData = GetPrintData(invoice, template, company);
            string finalText = documentBuilder.BuildFromContent(
                                                template.BuildContent(),
                                                template.LanguageCode,
                                                new DocumentDataSource("data", printData));
            return documentConverter.ConvertToPrinterDocument(finalText);
        }

        private InvoicePrintData GetPrintData(Invoice invoice, EscPosTemplate template, Company company)
        {
            // Every invoice uses the same fixed options: two false flags, an empty major-group
            // array, and a function that returns an empty string for any input.
            return new InvoicePrintData(invoice,
                                        template,
                                        false,
                                        new MajorGroupInTicketPrintData[0],
                                        company,
                                        false,
                                        x => "");
        }

        private EscPosTemplate CreateTemplate(Company company)
        {
            // FindById must return a configuration, because its NumberOfColumns sizes the dashed
            // rule in the header below.
            var template = new EscPosTemplate
            {
                LanguageCode = languageStore.GetDefaultLanguageCode(),
                Configuration = templateConfigurationRepository.FindById(DefaultPrintTemplates.ESCPOS_CONFIGURATION_RECEIPT_NO_COMPANY_ID)

            };
            template.Header = new ListElement
            {
                new TextElement { Text = company.FiscalName, Format = { DoubleHeight = true }},
                new TextElement { Text = Localize.Text(Doc.ESCPOS_NIF_CIF_L8) + company.Cif },
                new TextElement { Text = new string('-', template.Configuration.NumberOfColumns) }
            };
            // Hides the time on every invoice printed in the roll.
            template.Parameters.ShowTime = false;
            return template;
        }
    }
}
