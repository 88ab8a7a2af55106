/*
 * Tests sale-document printing at three levels: a ticket preview requested through the in-process
 * Bus, the template builder and ESC/POS converter on their own, and the report printing service
 * writing to a recording printer. Each test gets its own container over the shared test database.
 * The constructor prepares that database and Dispose releases the container. The preview test
 * commits its data in a separate unit of work before calling the Bus.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Printing;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.Server.Services.Impl;
using CALVILIO.Stack.Persistence;
using Castle.Windsor;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>Previews and printouts of sale documents, sent through the server's Bus over the test database.</summary>
    public class PrintingTests : IDisposable
    {
        private readonly IBus bus;

        public PrintingTests()
        {
            ServerEnvironment.Prepare();
            ServerEnvironment.EnsureSchema();
            // Prepare writes the Hibernate settings file that is loaded here, so it must run
            // first, and EnsureSchema brings the tables up to date before the container opens
            // sessions.
            IoC.InitializeFromTest(new WindsorContainer(), new HibernateSettingsStore().Load().ToNHibernateConfiguration());
            bus = IoC.Resolve<IBus>();
        }

        public void Dispose()
        {
            if (IoC.Container != null)
                IoC.Dispose();
        }

        [Fact]
        public void GetDocumentPreview_renders_a_ticket_with_its_lines_and_total()
        {
            int posId, ticketId;
            using (UnitOfWork.Start())
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var session = UnitOfWork.CurrentSession;
                // The random suffix keeps names distinct because the database is created once per
                // run and keeps rows from earlier tests.
                var pos = new Pos("TPV " + Guid.NewGuid().ToString("N").Substring(0, 6)) { Group = new PosGroup("Grupo") };
                session.Save(pos.Group);
                var user = new User("Cajero");
                var priceList = new PriceList("General " + Guid.NewGuid().ToString("N").Substring(0, 6), TicketType.Ticket);
                session.Save(pos);
                session.Save(user);
                session.Save(priceList);
                var ticket = new Ticket(pos, user, DateTime.Today, priceList);
                // Two coffees at 1.50 make a 3.00 line, and one toast at 2.25 follows, so the
                // expected total is 5.25.
                ticket.AddLine(0, 0, new SoldProduct(1, "Café con leche", 1.50m, 1, 0.10m, 0m, new ProductAttributes()), 2, null, false);
                ticket.AddLine(0, 0, new SoldProduct(2, "Tostada", 2.25m, 1, 0.10m, 0m, new ProductAttributes()), 1, null, false);
                session.Save(ticket);
                // The data is committed and the unit of work closed before the request, and only
                // the ids leave the block, so the handler reads the ticket from the database.
                tx.Commit();
                posId = pos.Id;
                ticketId = ticket.Id;
            }

            var request = ServerEnvironment.Request<GetDocumentPreviewRequest>();
            request.PosId = posId;
            request.TicketId = ticketId;
            var preview = ServerEnvironment.Response<GetTicketPreviewResponse>(bus.Process(request)).Preview;

            Assert.Equal(PrintTemplateType.EscPos, preview.TemplateType);
            Assert.Equal(42, preview.EscPosNumberOfColumns);
            var lines = preview.EscPosPreview.Replace("\r", "").Split('\n');
            // Amounts are formatted in the current UI language's culture, so the checks hold
            // whichever decimal separator that culture uses.
            Func<decimal, string> amount = x => x.ToString("0.00", CultureInfo.GetCultureInfo(Localize.CurrentLanguageCode));
            Assert.Contains("TICKET", lines);
            Assert.Contains(lines, l => l.Contains("Café con leche") && l.TrimEnd().EndsWith(amount(3m)));
            Assert.Contains(lines, l => l.StartsWith("TOTAL") && l.TrimEnd().EndsWith(amount(5.25m)));
            Assert.DoesNotContain("<b>", preview.EscPosPreview);
        }

        [Fact]
        public void The_document_builder_fills_fields_blocks_and_loops_and_keeps_unknown_fields()
        {
            var data = new { Title = "Caja", Total = 12.5m, Empty = new string[0], Items = new[] { new { Name = "Agua mineral", Qty = 2 }, new { Name = "Pan", Qty = 1 } } };
            var content = "{Title,-6}|{Total,8:0.00}\n{#each Items}\n{Name,-5}{Qty,3}{Title}\n{/each}\n{#if Empty}none{/if}{#if !Empty}empty{/if} {Unknown} {data.Total:0}\n";

            var text = new TemplateDocumentBuilder().BuildFromContent(content, "en", new DocumentDataSource("data", data));

            // Traced: "Caja" is padded to six characters and 12.50 right-aligned in eight. Each
            // item's name is cut to five ("Agua mineral" becomes "Agua "), its quantity is
            // right-aligned in three, and the outer Title is still reachable inside the loop.
            // Lines holding only block markers leave no blank line. An empty array counts as false
            // for #if. The unknown field stays as written, and 12.5 formatted with "0" gives 13.
            Assert.Equal("Caja  |   12.50\nAgua   2Caja\nPan    1Caja\nempty {Unknown} 13\n", text);
        }

        [Fact]
        public void The_escpos_converter_turns_markup_into_print_modes_and_cuts()
        {
            var bytes = new EscPosDocumentConverter().Convert("<b>A</b>\n");

            // The whole expected byte stream is fixed, so any change to the leading bytes, the
            // sequences around the bold text, the number of trailing line feeds or the final bytes
            // fails this test.
            Assert.Equal(new byte[] { 0x1B, 0x40, 0x1B, 0x21, 0x08, (byte)'A', 0x1B, 0x21, 0x00, 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x1D, 0x56, 0x01 }, bytes);
        }

        [Fact]
        public void The_invoice_summary_report_prints_from_its_template_file()
        {
            var printer = new RecordingPrinter();
            // The builder and converter are real and only the printer is replaced, so the
            // assertions see the exact bytes the service would send.
            var service = new EscPosReportPrintingService(new TemplateDocumentBuilder(), new EscPosDocumentConverter(), printer);
            var invoices = new[] { new Bus.SystemManagement.DTOs.InvoiceInListDTO { Serie = new Bus.Sales.Restaurant.DTOs.SerieDTO { Name = "F" }, Number = 7, Type = Common.Documents.DocumentType.StandardInvoice, GrossAmount = 10m, NetAmount = 12.10m } };
            var summary = new Bus.Reporting.DTOs.InvoicesSummaryDTO { FromBusinessDay = DateTime.Today, ToBusinessDay = DateTime.Today, TotalNetAmount = 12.10m, StandardInvoicesCount = 1, IncludeSummaryTickets = true, Descriptions = new string[0] };

            service.PrintTicketLogBook(new Services.InvoicesReportPrintData(invoices, summary), "caja");

            var text = Encoding.GetEncoding(850).GetString(printer.Document);
            Assert.Equal("caja", printer.Name);
            Assert.Contains(text.Split('\n'), l => l.StartsWith("Invoices") && l.EndsWith(" 1"));
            // The TOTAL line is expected to begin and end with the converter's escape sequences,
            // with the 12.10 net amount in the UI culture just before the closing one.
            Assert.Contains(text.Split('\n'), l => l.StartsWith("\u001b!\bTOTAL") && l.EndsWith(12.10m.ToString("0.00", CultureInfo.GetCultureInfo(Localize.CurrentLanguageCode)) + "\u001b!\0"));
        }

        /// <summary>
        /// Keeps the printer name and bytes of the last Print call instead of printing.
        /// </summary>
        private class RecordingPrinter : IPrinter
        {
            public string Name;
            public byte[] Document;

            public void Print(string printerName, byte[] document)
            {
                Name = printerName;
                Document = document;
            }
        }
    }
}
