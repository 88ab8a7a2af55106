// Printing of sale documents and reports.
// ESC/POS: a template's content (EscPosTemplate.BuildContent, the Report_* files) is filled with the document's data
// by TemplateDocumentBuilder and turned into printer bytes by EscPosDocumentConverter; the preview is the same text
// without the printer markup.
// RDL: a real Report Definition Language renderer can't be had here. An RDL job prints the plainest working form:
// the text of the header's and footer's RDL text boxes (or their plain text) around the document's body, rendered
// as text lines into a minimal PDF (PDF previews, printing) or into page images (the PrintTicket preview). The RDL
// body file named by the template is not rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Printing.Data;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Server.Services.Impl
{
    // Fills a template with data: {path} or {path,width:format} or {"text",width} writes a value (a negative width
    // aligns left; values longer than the width are cut), {#if path}…{/if} and {#if !path}…{/if} keep their part when
    // the value is (not) set, {#each path}…{/each} repeats its part for every item, whose properties come first. Paths
    // go through public properties, from the innermost item out to the data (or to the data source's name). A field
    // that names nothing stays as written; {.} is the item itself. A line holding only a block tag leaves no line.
    public class TemplateDocumentBuilder : IDocumentBuilder
    {
        /// <summary>
        /// A line holding only indentation, one block tag and its line break is replaced by the tag
        /// alone (group 1). This drops the indentation and the newline around it. Multiline lets ^
        /// match at the start of every line, not only the first.
        /// </summary>
        private static readonly Regex BlockLine = new Regex(@"^[ \t]*(\{(?:#if|#each|/if|/each)[^{}]*\})[ \t]*\r?\n", RegexOptions.Multiline);
        /// <summary>
        /// Group 1 is the block keyword, empty for a value field; group 2 is the argument.
        /// Arguments can't contain braces, so text such as "{{x}}" matches only its inner "{x}".
        /// </summary>
        private static readonly Regex Token = new Regex(@"\{(#if|#each|/if|/each)?\s*([^{}]*)\}");
        /// <summary>
        /// Either a quoted literal (no quotes inside) or a path ("." or dotted names), then an
        /// optional ",width" and an optional ":format" that runs to the end. For example,
        /// "Total,10:0.00" gives path Total, width 10 and format 0.00.
        /// </summary>
        private static readonly Regex Field = new Regex(@"^(?:""(?<text>[^""]*)""|(?<path>\.|[A-Za-z_][\w.]*))(?:,(?<width>-?\d+))?(?::(?<format>.*))?$");
        /// <summary>
        /// Sentinel for "this path names nothing", kept apart from a property whose value is null.
        /// Missing leaves the token as written; null writes empty text.
        /// </summary>
        private static readonly object Missing = new object();

        /// <summary>
        /// The template is tokenized once and rendered in a single pass from the outermost scope.
        /// With no closing tag to wait for, a stray top-level {/if} or {/each} is copied into the
        /// output as text.
        /// </summary>
        public string BuildFromContent(string content, string languageCode, DocumentDataSource dataSource)
        {
            var culture = Culture(languageCode);
            var text = BlockLine.Replace(content ?? string.Empty, "$1");
            var tokens = Token.Matches(text).Cast<Match>().ToList();
            var output = new StringBuilder();
            var index = 0;
            var position = 0;
            // The scope list starts with the data alone; each #each adds its item. The data
            // source's name is kept so that paths may begin with it.
            Render(text, tokens, ref index, ref position, null, new List<object> { dataSource.Data }, dataSource.Name, culture, output, true);
            // Render only copies the text lying before each token, so the text after the last
            // token is added here.
            output.Append(text.Substring(position));
            return output.ToString();
        }

        /// <summary>
        /// A null or empty code, or a name the runtime doesn't know, falls back to the invariant
        /// culture instead of failing.
        /// </summary>
        private static CultureInfo Culture(string languageCode)
        {
            try
            {
                return string.IsNullOrEmpty(languageCode) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(languageCode);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        // Renders tokens until the closing tag of the block being rendered; with write false it only skips them.
        private static void Render(string text, List<Match> tokens, ref int index, ref int position, string closing, List<object> scopes, string name,
            CultureInfo culture, StringBuilder output, bool write)
        {
            // index and position are shared by ref with nested calls, so a block's own Render
            // moves its caller's cursor past the block. position is where the last consumed token
            // ends in the text.
            while (index < tokens.Count)
            {
                var token = tokens[index++];
                // Text between tokens is written only in write mode, but position still advances,
                // so a skipped block leaves nothing behind.
                if (write)
                    output.Append(text, position, token.Index - position);
                position = token.Index + token.Length;
                var tag = token.Groups[1].Value;
                var argument = token.Groups[2].Value.Trim();
                if (tag == "/if" || tag == "/each")
                {
                    // The token that closes this block ends the call without being written. A
                    // closing tag of the other kind, such as {/each} inside an #if, is copied as
                    // text and rendering goes on.
                    if (tag == closing)
                        return;
                    if (write)
                        output.Append(token.Value);
                }
                else if (tag == "#if")
                {
                    var negate = argument.StartsWith("!", StringComparison.Ordinal);
                    var value = Resolve(argument.TrimStart('!').Trim(), scopes, name);
                    // The body renders only when the parent writes and the test holds. For
                    // example, {#if !Note} with Note "" gives IsSet false, negate true, false !=
                    // true, so the body is written. A path that names nothing is never set.
                    Render(text, tokens, ref index, ref position, "/if", scopes, name, culture, output, write && IsSet(value) != negate);
                }
                else if (tag == "#each")
                {
                    // While skipping, the path isn't resolved. A string, a non-enumerable value or
                    // null gives no items, so the body is skipped.
                    var items = write ? Resolve(argument, scopes, name) as IEnumerable : null;
                    // Each item rewinds to the token and the text just after the #each tag. Each
                    // pass then leaves index and position just past the matching {/each}.
                    int start = index, startPosition = position;
                    var any = false;
                    foreach (var item in items != null && !(items is string) ? items.Cast<object>() : Enumerable.Empty<object>())
                    {
                        any = true;
                        index = start;
                        position = startPosition;
                        // A new list per item: the outer scopes plus the item last, so the item's
                        // properties are found first and the outer scopes' list is left as it was.
                        Render(text, tokens, ref index, ref position, "/each", new List<object>(scopes) { item }, name, culture, output, true);
                    }
                    // With no items the body is walked with write false, only to find its {/each};
                    // an empty list writes nothing.
                    if (!any)
                        Render(text, tokens, ref index, ref position, "/each", scopes, name, culture, output, false);
                }
                else if (write)
                {
                    // A value field. Skipped parts write nothing here.
                    output.Append(Write(token.Value, argument, scopes, name, culture));
                }
            }
        }

        private static string Write(string token, string argument, List<object> scopes, string name, CultureInfo culture)
        {
            // An argument that isn't field syntax, such as "{a b}", is kept as written.
            var field = Field.Match(argument);
            if (!field.Success)
                return token;
            string value;
            if (field.Groups["path"].Success)
            {
                var resolved = Resolve(field.Groups["path"].Value, scopes, name);
                // A path that names nothing leaves the field as written, so unknown fields stay
                // visible in the output.
                if (resolved == Missing)
                    return token;
                var format = field.Groups["format"].Success ? field.Groups["format"].Value : null;
                // Formattable values take the template's format and the language's culture. For
                // example, a decimal 3.5 with format "0.00" under a comma-decimal culture gives
                // "3,50".
                value = resolved == null ? string.Empty
                    : resolved is IFormattable formattable ? formattable.ToString(format, culture) : resolved.ToString();
            }
            else
            {
                value = field.Groups["text"].Value;
            }
            if (!field.Groups["width"].Success)
                return value;
            var width = int.Parse(field.Groups["width"].Value, CultureInfo.InvariantCulture);
            var size = Math.Abs(width);
            // A negative width keeps the start of a long value, a positive one its end. With width
            // 4, "Coffee" gives "ffee"; with -4 it gives "Coff". Shorter values are padded
            // instead: "Tea" at 5 is "  Tea", at -5 "Tea  ".
            if (value.Length > size)
                value = width < 0 ? value.Substring(0, size) : value.Substring(value.Length - size);
            return width < 0 ? value.PadRight(size) : value.PadLeft(size);
        }

        private static object Resolve(string path, List<object> scopes, string name)
        {
            // "." is the innermost scope: the current #each item, or the data at the top level.
            if (path == ".")
                return scopes[scopes.Count - 1];
            var parts = path.Split('.');
            // The first scope, innermost first, through which the whole path leads wins, even when
            // the value it reaches is null.
            for (var i = scopes.Count - 1; i >= 0; i--)
            {
                var value = Follow(scopes[i], parts, 0);
                if (value != Missing)
                    return value;
            }
            // Only when no scope knows the path is the data source's name tried. With name "data",
            // "data.Document.IsCopy" is followed from the outermost scope without its first part,
            // and "data" alone is the data itself.
            if (!string.IsNullOrEmpty(name) && parts[0] == name)
                return parts.Length == 1 ? scopes[0] : Follow(scopes[0], parts, 1);
            return Missing;
        }

        private static object Follow(object value, string[] parts, int from)
        {
            for (var i = from; i < parts.Length; i++)
            {
                // A null scope at the first step means this scope gives nothing, so outer scopes
                // are tried. A null found deeper means the path exists but has no value. For
                // example, "Customer.Name" with Customer null yields null and writes empty text.
                if (value == null)
                    return i == from ? Missing : null;
                // The property is looked up by its exact, case-sensitive name on the runtime type.
                // Indexers can't be followed and count as naming nothing.
                var property = value.GetType().GetProperty(parts[i]);
                if (property == null || property.GetIndexParameters().Length > 0)
                    return Missing;
                value = property.GetValue(value, null);
            }
            return value;
        }

        private static bool IsSet(object value)
        {
            if (value == null || value == Missing)
                return false;
            if (value is bool b)
                return b;
            if (value is string s)
                return s.Length > 0;
            // These number types count as set only when non-zero. They are compared as decimal, so
            // 0, 0L and 0.0 are all unset.
            if (value is decimal || value is int || value is long || value is double || value is float || value is short)
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0m;
            // A collection is set when it has at least one item; strings were handled above, by
            // length.
            if (value is IEnumerable e)
                return e.Cast<object>().Any();
            // Any other object, dates and enum values included, counts as set.
            return true;
        }
    }

    // Turns document text into ESC/POS bytes: initialize, the text in code page 850 with <b>, <u>, <dh> (double height)
    // and <dw> (double width) as print modes, then feed and cut.
    public class EscPosDocumentConverter : IDocumentConverter, ITextFileDocumentConverter
    {
        /// <summary>
        /// Only these lowercase tags without attributes are markup. Any other tag, such as
        /// &lt;B&gt;, stays in the text and is printed as typed.
        /// </summary>
        private static readonly Regex Markup = new Regex("<(/?)(b|u|dh|dw)>");
        /// <summary>
        /// Four line feeds bring the last line past the cutter, then GS V with argument 1 cuts the
        /// paper.
        /// </summary>
        private static readonly byte[] FeedAndCut = { 0x0A, 0x0A, 0x0A, 0x0A, 0x1D, 0x56, 0x01 };

        public byte[] Convert(string document)
        {
            return ConvertToPrinterDocument(document);
        }

        public byte[] ConvertToPrinterDocument(string content)
        {
            // Code page 850 is used for the whole text; the print-mode bytes are added as raw
            // bytes.
            var encoding = Encoding.GetEncoding(850);
            // CRLF becomes LF, so each line ends with a single line feed byte.
            var text = (content ?? string.Empty).Replace("\r\n", "\n");
            // ESC @ starts from the printer's default state, so modes left by an earlier job don't
            // carry over.
            var bytes = new List<byte> { 0x1B, 0x40 };
            // mode holds the ESC ! bits. Every tag sets or clears its bit and resends the whole
            // byte. For example, "<b><dw>X</b>" sends 0x08, then 0x28, then 0x20. There is no
            // nesting count: one closing tag clears its bit however many openings came before.
            var mode = 0;
            var position = 0;
            foreach (Match tag in Markup.Matches(text))
            {
                bytes.AddRange(encoding.GetBytes(text.Substring(position, tag.Index - position)));
                position = tag.Index + tag.Length;
                // The u tag, the only one not named in the switch, gets 0x80, the underline bit of
                // ESC !.
                var bit = ModeBit(tag.Groups[2].Value);
                mode = tag.Groups[1].Value.Length == 0 ? mode | bit : mode & ~bit;
                bytes.AddRange(new byte[] { 0x1B, 0x21, (byte)mode });
            }
            bytes.AddRange(encoding.GetBytes(text.Substring(position)));
            bytes.AddRange(FeedAndCut);
            return bytes.ToArray();
        }

        // The document as it reads on paper, for previews.
        public static string ToText(string document)
        {
            // Only the mode tags are removed; the text and its line breaks stay, as on paper.
            return Markup.Replace(document ?? string.Empty, string.Empty);
        }

        private static int ModeBit(string tag)
        {
            switch (tag)
            {
                case "b":
                    return 0x08;
                case "dh":
                    return 0x10;
                case "dw":
                    return 0x20;
                default:
                    return 0x80;
            }
        }
    }

    // Creates the job a template prints with: ESC/POS text for an EscPosTemplate, the plain RDL job for an RdlTemplate.
    public class TicketPrintJobExecutor : ITicketPrintJobExecutor
    {
        private readonly IDocumentBuilder builder;
        private readonly IDocumentConverter converter;
        private readonly IPrinter printer;

        public TicketPrintJobExecutor(IDocumentBuilder builder, IDocumentConverter converter, IPrinter printer)
        {
            this.builder = builder;
            this.converter = converter;
            this.printer = printer;
        }

        public PrintJob CreateJob(PrintTemplate template, string printerName, DocumentPrintData data, int copies)
        {
            // An ESC/POS document's text is built now, with the data under the name "data". It is
            // turned into bytes only when printed. Copies below 1 become 1.
            if (template is EscPosTemplate escPos)
                return new EscPosPrintJob(escPos, printerName, Math.Max(copies, 1), builder.BuildFromContent(escPos.BuildContent(), escPos.LanguageCode,
                    new DocumentDataSource("data", data)), converter, printer);
            // An RDL job keeps the data and the builder and builds its text each time it prints or
            // previews.
            if (template is RdlTemplate rdl)
                return new PlainRdlPrintJob(rdl, printerName, Math.Max(copies, 1), data, builder, printer);
            // Template kinds other than these two are rejected.
            throw new ArgumentOutOfRangeException("template");
        }
    }

    public class EscPosPrintJob : PrintJob
    {
        private readonly EscPosTemplate template;
        private readonly string printerName;
        private readonly int copies;
        private readonly string document;
        private readonly IDocumentConverter converter;
        private readonly IPrinter printer;

        public EscPosPrintJob(EscPosTemplate template, string printerName, int copies, string document, IDocumentConverter converter, IPrinter printer)
        {
            this.template = template;
            this.printerName = printerName;
            this.copies = copies;
            this.document = document;
            this.converter = converter;
            this.printer = printer;
        }

        public override void Print()
        {
            // The bytes are made once and the same bytes are sent for every copy.
            var bytes = converter.Convert(document);
            for (var i = 0; i < copies; i++)
                printer.Print(printerName, bytes);
        }

        public override PrintPreview GetPrintPreview()
        {
            // The preview width is the template's column count, or 42 when it has none or a value
            // of zero or below.
            var columns = template.Configuration != null && template.Configuration.NumberOfColumns > 0 ? template.Configuration.NumberOfColumns : 42;
            return new EscPosPrintPreview(EscPosDocumentConverter.ToText(document), columns);
        }
    }

    // See the top of the file: the text of an RDL template's header and footer around the document's body, as a
    // PDF of text lines. The printer named "PDF" only gives the PDF.
    public class PlainRdlPrintJob : RdlPrintJob
    {
        /// <summary>
        /// COLUMNS is the width the body template is laid out for. At the PDF's 11-point leading
        /// from y = 800, 64 lines reach down to y = 107.
        /// </summary>
        private const int COLUMNS = 90;
        private const int LINES_PER_PAGE = 64;
        private readonly RdlTemplate template;
        private readonly string printerName;
        private readonly int copies;
        private readonly DocumentPrintData data;
        private readonly IDocumentBuilder builder;
        private readonly IPrinter printer;

        public PlainRdlPrintJob(RdlTemplate template, string printerName, int copies, DocumentPrintData data, IDocumentBuilder builder, IPrinter printer)
        {
            this.template = template;
            this.printerName = printerName;
            this.copies = copies;
            this.data = data;
            this.builder = builder;
            this.printer = printer;
        }

        public override void Print()
        {
            // The pages are rebuilt on each call, so a change to the data shows up in the next
            // print.
            var pdf = PlainPdf.Write(Pages());
            for (var i = 0; i < copies; i++)
                printer.Print(printerName, pdf);
        }

        public override PrintPreview GetPrintPreview()
        {
            // A PDF preview is given when one is asked for or when the printer is "PDF"; otherwise
            // the preview is one image per page.
            if (PrintPreviewType == RdlPrintPreviewType.PDF || printerName == "PDF")
                return new PdfPrintPreview(PlainPdf.Write(Pages()));
            return new RdlPrintPreview(Pages().Select(PageImage).ToArray());
        }

        public IList<string[]> Pages()
        {
            // The body uses the same builder as ESC/POS documents, laid out for 90 columns, with
            // the print markup then stripped.
            var body = EscPosDocumentConverter.ToText(builder.BuildFromContent(PrintedDocument.BodyTemplate(COLUMNS), template.LanguageCode,
                new DocumentDataSource("data", data)));
            // Header, a blank line, body, a blank line, footer, as one list of lines that is then
            // cut into pages.
            var lines = SectionText(template.Header).Concat(new[] { string.Empty }).Concat(Lines(body)).Concat(new[] { string.Empty })
                .Concat(SectionText(template.Footer)).ToList();
            var pages = new List<string[]>();
            // The loop runs at least once, so there is always a page. For example, 130 lines give
            // pages of 64, 64 and 2 lines.
            for (var i = 0; i == 0 || i < lines.Count; i += LINES_PER_PAGE)
                pages.Add(lines.Skip(i).Take(LINES_PER_PAGE).ToArray());
            return pages;
        }

        // The values of the section's RDL text boxes (expressions, which start with '=', can't be evaluated), or
        // the section's text when it is not RDL.
        private static IEnumerable<string> SectionText(RdlSection section)
        {
            var content = section != null ? section.Content : null;
            if (string.IsNullOrWhiteSpace(content))
                return Enumerable.Empty<string>();
            // Wrapping the content in a root element lets a run of several top-level elements
            // parse as one. If the text isn't well-formed XML, it falls through to plain lines.
            if (content.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                try
                {
                    // Matching only the local name finds Value elements in any namespace; those
                    // with child elements are skipped. Well-formed XML without Value elements
                    // gives no lines.
                    return XElement.Parse("<root>" + content + "</root>").Descendants().Where(e => e.Name.LocalName == "Value" && !e.HasElements)
                        .Select(e => e.Value).Where(v => !v.StartsWith("=", StringComparison.Ordinal)).ToList();
                }
                catch (System.Xml.XmlException)
                {
                }
            }
            return Lines(content);
        }

        private static IEnumerable<string> Lines(string text)
        {
            // Trailing line breaks are dropped, so there is no blank tail; empty text still gives
            // one empty line.
            return text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
        }

        private static string PageImage(string[] lines)
        {
            using (var bitmap = new Bitmap(827, 1169))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericMonospace, 9f))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(System.Drawing.Color.White);
                // Lines start 40 pixels from the left and top, 16 pixels apart; 64 lines end near
                // 1048 pixels, inside the 1169-pixel height.
                for (var i = 0; i < lines.Length; i++)
                    graphics.DrawString(lines[i], font, Brushes.Black, 40f, 40f + i * 16f);
                bitmap.Save(stream, ImageFormat.Png);
                // The page goes to the preview as a base64 PNG.
                return System.Convert.ToBase64String(stream.ToArray());
            }
        }
    }

    // A minimal PDF writer: A4 pages of text lines in Courier 9 pt.
    public static class PlainPdf
    {
        public static byte[] Write(IList<string[]> pages)
        {
            // Windows-1252 matches the font's WinAnsiEncoding, and stream lengths and byte offsets
            // are counted in this same encoding.
            var encoding = Encoding.GetEncoding(1252);
            // Objects 1 to 3 are the catalog, the page tree and the font. Page i gets object 4 +
            // 2i and its content 5 + 2i. For example, two pages give kids 4 and 6, contents 5 and
            // 7, and seven objects in all.
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + i * 2) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>"
            };
            for (var i = 0; i < pages.Count; i++)
            {
                // The text block uses font F1 at 9 points with an 11-point leading and starts at
                // (40, 800). Each "Tj T*" shows one line and moves down by the leading.
                var stream = new StringBuilder("BT /F1 9 Tf 11 TL 40 800 Td\n");
                foreach (var line in pages[i])
                    stream.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                stream.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + i * 2) + " 0 R >>");
                // Length is the stream's byte count, which a reader uses to find "endstream".
                objects.Add("<< /Length " + encoding.GetByteCount(stream.ToString()) + " >>\nstream\n" + stream + "\nendstream");
            }
            using (var output = new MemoryStream())
            {
                var offsets = new List<long>();
                Action<string> write = s => { var b = encoding.GetBytes(s); output.Write(b, 0, b.Length); };
                write("%PDF-1.4\n");
                for (var i = 0; i < objects.Count; i++)
                {
                    // The byte offset of each object is recorded before it is written, for the
                    // cross-reference table.
                    offsets.Add(output.Position);
                    write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                var xref = output.Position;
                // Entry 0 is the free head of the table. Each entry is a 10-digit offset, a
                // 5-digit generation, a type and a two-character line end.
                write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (var offset in offsets)
                    write(offset.ToString("0000000000", CultureInfo.InvariantCulture) + " 00000 n \n");
                // Size counts entry 0 as well; startxref gives the byte offset where the xref
                // table begins.
                write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                return output.ToArray();
            }
        }
    }

    // A point of sale prints each kind of document with its own options (template, printer, copies); a ticket,
    // a sales order and a cancellation use the ticket's, an invoice those of its kind (standard or simplified).
    public class PrintJobFactory : IPrintJobFactory
    {
        private readonly ITicketPrintJobExecutor executor;
        private readonly IDocumentPrintDataFactory dataFactory;
        private readonly ICompanyRepository companyRepository;

        public PrintJobFactory(ITicketPrintJobExecutor executor, IDocumentPrintDataFactory dataFactory, ICompanyRepository companyRepository)
        {
            this.executor = executor;
            this.dataFactory = dataFactory;
            this.companyRepository = companyRepository;
        }

        public PrintJob CreatePrintJob(Pos pos, Ticket ticket)
        {
            return Create(pos.TicketOptions, PrintedDocument.From(ticket));
        }

        public PrintJob CreatePrintJob(Pos pos, DeliveryNote deliveryNote)
        {
            return Create(pos.DeliveryNoteOptions, PrintedDocument.From(deliveryNote));
        }

        public PrintJob CreatePrintJob(Pos pos, SalesOrder salesOrder)
        {
            return Create(pos.TicketOptions, PrintedDocument.From(salesOrder));
        }

        public PrintJob CreatePrintJob(Pos pos, Cancellation cancellation)
        {
            return Create(pos.TicketOptions, PrintedDocument.From(cancellation));
        }

        public PrintJob CreatePrintJob(Pos pos, Invoice invoice, bool isCopy)
        {
            // Standard invoices and refunds use the standard options; every other invoice type
            // uses the simplified ones.
            var options = InvoiceOptions(pos, invoice);
            var template = Template(options);
            var data = dataFactory.CreateFor(invoice, template, false);
            // The copy flag must be set before CreateJob, because an ESC/POS job builds its text
            // as it is created.
            data.Document.IsCopy = isCopy;
            return executor.CreateJob(template, options.PrinterName, data, options.NumberOfCopies);
        }

        public PrintJob CreatePrintJob(string printerName, PrintTemplate template, Invoice invoice)
        {
            // An explicit template and printer print a single copy, without the copy or gift
            // markings.
            return executor.CreateJob(template, printerName, dataFactory.CreateFor(invoice, template, false), 1);
        }

        public PrintJob CreatePrintGiftJob(Pos pos, Invoice invoice)
        {
            var options = InvoiceOptions(pos, invoice);
            var template = Template(options);
            var data = dataFactory.CreateFor(invoice, template, false);
            // Marked as a gift before the job is built, for the same reason as the copy flag;
            // always one copy.
            data.Document.AsGift();
            return executor.CreateJob(template, options.PrinterName, data, 1);
        }

        private static DocumentOptions InvoiceOptions(Pos pos, Invoice invoice)
        {
            return invoice.Type == DocumentType.StandardInvoice || invoice.Type == DocumentType.StandardRefund ? pos.StandardInvoiceOptions : pos.BasicInvoiceOptions;
        }

        private PrintJob Create(DocumentOptions options, PrintedDocument document)
        {
            var template = Template(options);
            // Tickets, delivery notes, orders and cancellations get their print data straight from
            // the document and the template, without the data factory.
            return executor.CreateJob(template, options.PrinterName, new DocumentPrintData(document, template), options.NumberOfCopies);
        }

        // Without a template of its own a document prints with the default receipt, headed by the company's data.
        private PrintTemplate Template(DocumentOptions options)
        {
            return options.PrintTemplate ?? DefaultPrintTemplates.CreateDefaultEscPosTemplate(companyRepository.Get(), Localize.CurrentLanguageCode);
        }
    }

    public class InvoicePrintDataFactory : Domain.Factories.DocumentPrintDataFactory
    {
        public InvoicePrintDataFactory(IMajorGroupInTicketPrintDataFactory majorGroupFactory, ICompanyRepository companyRepository,
            IProductRepository productRepository, IZapperService zapperService, ISerieRepository serieRepository)
            : base(majorGroupFactory, companyRepository, productRepository, zapperService, serieRepository)
        {
        }
    }

    // The invoice's sales by the major group of the products' families; products without one are left out.
    public class MajorGroupInTicketPrintDataFactory : IMajorGroupInTicketPrintDataFactory
    {
        private readonly IProductRepository productRepository;

        public MajorGroupInTicketPrintDataFactory(IProductRepository productRepository)
        {
            this.productRepository = productRepository;
        }

        public MajorGroupInTicketPrintData[] CreateFor(Invoice invoice)
        {
            // Lines from all items are gathered; lines without a product are left out.
            var lines = invoice.Items.SelectMany(i => i.Lines).Where(l => l.Product != null).ToList();
            // Products are loaded once per distinct id. Those the repository doesn't return, or
            // whose family or major group is missing, drop out here.
            var groups = productRepository.LoadByIds(lines.Select(l => l.Product.ProductId).Distinct().ToArray())
                .Where(p => p.Family != null && p.Family.MajorGroup != null)
                .ToDictionary(p => p.Id, p => p.Family.MajorGroup.Name);
            // Lines are grouped by the major group's name, so groups sharing a name merge. For
            // example, lines of 2.50 and 4.00 in "Drinks" give one entry, Drinks 6.50.
            return lines.Where(l => groups.ContainsKey(l.Product.ProductId))
                .GroupBy(l => groups[l.Product.ProductId])
                .Select(g => new MajorGroupInTicketPrintData(g.Key, g.Sum(l => l.TotalAmount)))
                .ToArray();
        }
    }

    // The receipt of a cash drawer movement (money put in or taken out), on a 42-column receipt printer.
    public class CashTransactionPrintingService : ICashTransactionPrintingService
    {
        private const int COLUMNS = 42;
        private readonly IDocumentConverter converter;
        private readonly IPrinter printer;

        public CashTransactionPrintingService(IDocumentConverter converter, IPrinter printer)
        {
            this.converter = converter;
            this.printer = printer;
        }

        public string GetCashTransactionPrintPreview(CashTransaction transaction)
        {
            // The preview is the printed text without its bold markup.
            return EscPosDocumentConverter.ToText(Document(transaction));
        }

        public void PrintCashTransaction(CashTransaction transaction, string printerName)
        {
            // One copy is printed, in the same ESC/POS bytes as tickets.
            printer.Print(printerName, converter.Convert(Document(transaction)));
        }

        private static string Document(CashTransaction transaction)
        {
            var culture = CultureInfo.GetCultureInfo(Localize.CurrentLanguageCode);
            var amount = transaction.Amount.ToString("0.00", culture);
            var text = new StringBuilder();
            // Only a negative amount is a cash out; zero prints as cash in. The amount keeps its
            // sign in the total.
            text.AppendLine(transaction.Amount < 0 ? "<b>CASH OUT</b>" : "<b>CASH IN</b>");
            text.AppendLine(transaction.Date.ToString("g", culture));
            text.AppendLine(transaction.Pos != null ? transaction.Pos.Name : string.Empty);
            text.AppendLine(transaction.User != null ? transaction.User.Name : string.Empty);
            text.AppendLine(new string('-', COLUMNS));
            if (!string.IsNullOrEmpty(transaction.Provider))
                text.AppendLine(transaction.Provider);
            text.AppendLine(transaction.Description);
            // The label is padded so that the amount ends at column 42. For example, "-25.00" (6
            // characters) pads TOTAL to 36. The bold tags become printer commands and take no
            // columns.
            text.AppendLine("<b>" + "TOTAL".PadRight(COLUMNS - amount.Length) + amount + "</b>");
            return text.ToString();
        }
    }
}
