/*
 * Defines the print template model: an abstract PrintTemplate with shared option flags, and two
 * kinds of template, ESC/POS (header and footer elements around a generated body) and RDL (a body
 * plus header and footer text). To print, a template passes itself, a printer name, a
 * DocumentPrintData and a copy count to an ITicketPrintJobExecutor, which returns a PrintJob that
 * either prints or gives a PrintPreview. DefaultPrintTemplates builds starter templates, and
 * CompanyLines feeds the company data into both the ESC/POS header and the RDL header.
 * DocumentPrintData carries an invoice, or an already built PrintedDocument, together with its
 * template. InvoicePrintData adds ESC/POS-only extras and the copy flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Printing;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Printing.Data;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos.Elements;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Domain.Printing.Tickets
{
    public abstract class PrintPreview
    {
        public abstract PrintTemplateType Type { get; }

        /// <summary>
        /// A plain cast, so asking for the wrong subtype throws InvalidCastException instead of
        /// returning null. PrintJob.As behaves the same way.
        /// </summary>
        public T As<T>() where T : PrintPreview
        {
            return (T)this;
        }
    }

    /// <summary>
    /// Jobs are created by an ITicketPrintJobExecutor through PrintTemplate.CreatePrintJob. Print
    /// sends the job, and GetPrintPreview returns a preview object instead.
    /// </summary>
    public abstract class PrintJob
    {
        public abstract void Print();
        public abstract PrintPreview GetPrintPreview();

        public T As<T>() where T : PrintJob
        {
            return (T)this;
        }
    }

    /// <summary>
    /// Each flag defaults to false. The ESC/POS body template reads ShowTime and ShowVatDetail as
    /// Template.Parameters.ShowTime and Template.Parameters.ShowVatDetail.
    /// </summary>
    public class TemplateParameters
    {
        public virtual bool ConsolidateLines { get; set; }
        public virtual bool ShowBarcode { get; set; }
        public virtual bool ShowFreeLines { get; set; }
        public virtual bool ShowMajorGroups { get; set; }
        public virtual bool ShowQrCode { get; set; }
        public virtual bool ShowReference { get; set; }
        public virtual bool ShowTicketId { get; set; }
        public virtual bool ShowTicketNotPaid { get; set; }
        public virtual bool ShowTime { get; set; }
        public virtual bool ShowVatDetail { get; set; }
    }

    public abstract class PrintTemplate : Entity<PrintTemplate>
    {
        /// <summary>
        /// Parameters starts out non-null, so a new template can be read for flags without a null
        /// check.
        /// </summary>
        protected PrintTemplate()
        {
            Parameters = new TemplateParameters();
        }

        public virtual string Name { get; set; }
        public virtual string LanguageCode { get; set; }
        public virtual TemplateParameters Parameters { get; set; }
        public abstract PrintTemplateType Type { get; }
        public abstract string Description { get; }

        /// <summary>
        /// Hands itself to the executor, which builds the job. The method is virtual so that one
        /// template kind can create its job differently.
        /// </summary>
        public virtual PrintJob CreatePrintJob(string printerName, DocumentPrintData data, int copies, ITicketPrintJobExecutor executor)
        {
            return executor.CreateJob(this, printerName, data, copies);
        }
    }

    public static class DefaultPrintTemplates
    {
        // The receipt configuration without company data, as the ESC/POS configuration catalogue names it.
        public static readonly global::System.Guid ESCPOS_CONFIGURATION_RECEIPT_NO_COMPANY_ID = new global::System.Guid("00000000-0000-0000-0000-000000000001");

        /// <summary>
        /// Configuration is left null, so BuildContent falls back to 42 columns and Description is
        /// empty until a configuration is assigned.
        /// </summary>
        public static EscPosTemplate CreateDefaultEscPosTemplate(string languageCode)
        {
            var template = new EscPosTemplate { Name = "Ticket", LanguageCode = languageCode };
            template.Parameters.ShowTime = true;
            template.Parameters.ShowVatDetail = true;
            return template;
        }

        public static EscPosTemplate CreateDefaultEscPosTemplate(Company company, string languageCode)
        {
            var template = CreateDefaultEscPosTemplate(languageCode);
            // Company lines go into the header unfiltered, so null or empty fields become blank
            // text elements. The RDL header, by contrast, drops them.
            foreach (var line in CompanyLines(company))
                template.Header.Add(new TextElement { Text = line });
            return template;
        }

        public static RdlTemplate CreateDefaultRdlTemplate(Company company, string languageCode)
        {
            // Body is left null, so Description stays empty until a body is assigned. The footer
            // starts as an empty string.
            var template = new RdlTemplate { Name = "A4", LanguageCode = languageCode };
            template.Header = new RdlSection { Content = RdlTemplate.GetDefaultHeaderContent(company) };
            template.Footer = new RdlSection { Content = string.Empty };
            return template;
        }

        /// <summary>
        /// A lazy iterator, so the company is read again on every enumeration. A null company
        /// yields nothing. Otherwise the lines come in this order: business name, fiscal name, Cif,
        /// then street and postcode with city when an address exists, then telephone.
        /// </summary>
        internal static IEnumerable<string> CompanyLines(Company company)
        {
            if (company == null)
                yield break;
            yield return company.BusinessName;
            yield return company.FiscalName;
            yield return company.Cif;
            if (company.Address != null)
            {
                yield return company.Address.Street;
                // Trimming removes the joining space when one part is missing. A null zip code
                // with a city gives " City", which trims to "City".
                yield return (company.Address.ZipCode + " " + company.Address.City).Trim();
            }
            yield return company.Telephone;
        }
    }
}

namespace CALVILIO.POS.Domain.Printing.Tickets.EscPos.Elements
{
    /// <summary>
    /// A marker shared by text, image and list elements. It has no members, so callers must test
    /// the concrete type.
    /// </summary>
    public interface ITemplateElement
    {
    }

    public class TextFormat
    {
        public virtual bool Bold { get; set; }
        public virtual bool Underlined { get; set; }
        public virtual bool DoubleWidth { get; set; }
        public virtual bool DoubleHeight { get; set; }
    }

    public class TextElement : ITemplateElement
    {
        public TextElement()
        {
            Format = new TextFormat();
        }

        public virtual string Text { get; set; }
        public virtual TextFormat Format { get; set; }
    }

    public class ImageElement : ITemplateElement
    {
        public virtual string ImageData { get; set; }
    }

    /// <summary>
    /// Being both a list and an element lets lists nest inside each other. BuildContent reads only
    /// top-level TextElements, so images and nested lists add nothing to the stored content.
    /// </summary>
    public class ListElement : List<ITemplateElement>, ITemplateElement
    {
    }
}

namespace CALVILIO.POS.Domain.Printing.Tickets.EscPos
{
    public class TemplateConfiguration
    {
        public virtual Guid Id { get; set; }
        public virtual string Description { get; set; }
        public virtual int NumberOfColumns { get; set; }
    }

    public class EscPosTemplate : PrintTemplate
    {
        public EscPosTemplate()
        {
            Header = new ListElement();
            Footer = new ListElement();
        }

        public virtual TemplateConfiguration Configuration { get; set; }
        public virtual ListElement Header { get; set; }
        public virtual ListElement Footer { get; set; }

        public override PrintTemplateType Type
        {
            get { return PrintTemplateType.EscPos; }
        }

        public override string Description
        {
            get { return Configuration != null ? Configuration.Description : string.Empty; }
        }

        // Plain-text content of the header and footer, the form the template is stored in.
        public virtual string BuildContent()
        {
            // The content is built in a fixed order: header text lines, then the document body,
            // then footer text lines. The body ends with a line break of its own, so the footer
            // starts on a new line.
            var builder = new StringBuilder();
            foreach (var text in Header.OfType<TextElement>())
                builder.AppendLine(Formatted(text));
            // A missing configuration, or a column count of zero or less, falls back to 42
            // columns.
            builder.Append(PrintedDocument.BodyTemplate(Configuration != null && Configuration.NumberOfColumns > 0 ? Configuration.NumberOfColumns : 42));
            foreach (var text in Footer.OfType<TextElement>())
                builder.AppendLine(Formatted(text));
            return builder.ToString();
        }

        // The text's format as the printer markup that the ESC/POS converter reads (<b>, <u>, <dh>, <dw>).
        private static string Formatted(TextElement text)
        {
            // A missing format counts as plain text, so no tags are written.
            var format = text.Format ?? new TextFormat();
            // Each enabled style contributes a name, and the closing tags are written in reverse
            // order so they nest. Bold plus DoubleHeight on "Hi" gives "<b><dh>Hi</dh></b>".
            var tags = (format.Bold ? "b," : "") + (format.Underlined ? "u," : "") + (format.DoubleHeight ? "dh," : "") + (format.DoubleWidth ? "dw," : "");
            var names = tags.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Concat(names.Select(n => "<" + n + ">")) + text.Text + string.Concat(names.Reverse().Select(n => "</" + n + ">"));
        }
    }

    public class EscPosPrintPreview : PrintPreview
    {
        /// <summary>
        /// Holds the rendered preview text together with the paper width it was laid out for.
        /// </summary>
        public EscPosPrintPreview(string preview, int numberOfColumns)
        {
            Preview = preview;
            NumberOfColumns = numberOfColumns;
        }

        public string Preview { get; private set; }
        public int NumberOfColumns { get; private set; }

        public override PrintTemplateType Type
        {
            get { return PrintTemplateType.EscPos; }
        }
    }
}

namespace CALVILIO.POS.Domain.Printing.Tickets.Rdl
{
    /// <summary>
    /// The numeric values are explicit, so reordering the members does not change them.
    /// </summary>
    public enum RdlPaperType
    {
        A4 = 0,
        ESC_POS = 1
    }

    public enum RdlPrintPreviewType
    {
        PrintTicket = 0,
        PDF = 1
    }

    public class RdlBody
    {
        public virtual string FileName { get; set; }
        public virtual string Description { get; set; }
        public virtual RdlPaperType PaperType { get; set; }
    }

    public class RdlSection
    {
        public virtual string Content { get; set; }
    }

    public class RdlTemplate : PrintTemplate
    {
        public RdlTemplate()
        {
            Header = new RdlSection();
            Footer = new RdlSection();
        }

        public virtual RdlBody Body { get; set; }
        public virtual RdlSection Header { get; set; }
        public virtual RdlSection Footer { get; set; }

        public override PrintTemplateType Type
        {
            get { return PrintTemplateType.Rdl; }
        }

        public override string Description
        {
            get { return Body != null ? Body.Description : string.Empty; }
        }

        public static string GetDefaultHeaderContent(Company company)
        {
            // Unlike the ESC/POS header, this drops null and empty company fields. The lines are
            // joined with Environment.NewLine, so the separator depends on the platform the code
            // runs on.
            return string.Join(Environment.NewLine, DefaultPrintTemplates.CompanyLines(company).Where(l => !string.IsNullOrEmpty(l)));
        }
    }

    public class RdlPrintPreview : PrintPreview
    {
        public RdlPrintPreview(string[] base64Images)
        {
            Base64Images = base64Images;
        }

        public string[] Base64Images { get; private set; }

        public override PrintTemplateType Type
        {
            get { return PrintTemplateType.Rdl; }
        }
    }

    public class PdfPrintPreview : PrintPreview
    {
        public PdfPrintPreview(byte[] content)
        {
            Content = content;
        }

        public byte[] Content { get; private set; }

        /// <summary>
        /// Reports the same Rdl type as RdlPrintPreview. Its content is raw bytes rather than an
        /// array of base64 images, so callers need a type check or As to tell the two apart.
        /// </summary>
        public override PrintTemplateType Type
        {
            get { return PrintTemplateType.Rdl; }
        }
    }

    public abstract class RdlPrintJob : PrintJob
    {
        public RdlPrintPreviewType PrintPreviewType { get; set; }
    }
}

namespace CALVILIO.POS.Domain.Printing.Labels
{
    public class EplLabel : Entity<EplLabel>
    {
        public virtual string Name { get; set; }
        public virtual string EplContent { get; set; }
    }
}

namespace CALVILIO.POS.Domain.Printing.Data
{
    using CALVILIO.POS.Domain.Printing.Tickets;

    public class DocumentPrintData
    {
        public DocumentPrintData(Invoice invoice, PrintTemplate template, bool printingTestPage)
        {
            Invoice = invoice;
            Template = template;
            PrintingTestPage = printingTestPage;
            // Document is built eagerly from the invoice, and a null invoice leaves Document null.
            Document = invoice != null ? PrintedDocument.From(invoice) : null;
        }

        // A document that is not an invoice (ticket, delivery note, sales order, cancellation) printed with a template.
        public DocumentPrintData(PrintedDocument document, PrintTemplate template)
        {
            // On this path Invoice stays null and PrintingTestPage stays false.
            Template = template;
            Document = document;
        }

        /// <summary>
        /// Protected setter, so subclasses can replace the document built by the base constructors.
        /// </summary>
        public PrintedDocument Document { get; protected set; }

        public Invoice Invoice { get; private set; }
        public PrintTemplate Template { get; private set; }
        public bool PrintingTestPage { get; private set; }
    }

    public class MajorGroupInTicketPrintData
    {
        public MajorGroupInTicketPrintData(string name, decimal amount)
        {
            Name = name;
            Amount = amount;
        }

        public string Name { get; private set; }
        public decimal Amount { get; private set; }
    }

    public class InvoicePrintData : DocumentPrintData
    {
        /// <summary>
        /// Needs a non-null invoice. The base constructor builds Document from it, and this
        /// constructor then writes Document.IsCopy, which would throw on a null Document. Only
        /// ESC/POS templates are accepted.
        /// </summary>
        public InvoicePrintData(Invoice invoice, EscPosTemplate template, bool printingTestPage, MajorGroupInTicketPrintData[] majorGroups,
            Company company, bool isCopy, Func<string, string> translate)
            : base(invoice, template, printingTestPage)
        {
            MajorGroups = majorGroups;
            Company = company;
            IsCopy = isCopy;
            // Copied onto the document so the body template's "(COPY)" marker follows the flag.
            Document.IsCopy = isCopy;
            Translate = translate;
        }

        public MajorGroupInTicketPrintData[] MajorGroups { get; private set; }
        public Company Company { get; private set; }
        public bool IsCopy { get; private set; }
        public Func<string, string> Translate { get; private set; }
    }
}
