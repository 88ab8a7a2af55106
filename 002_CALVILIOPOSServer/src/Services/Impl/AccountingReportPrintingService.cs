/*
 * Renders each accounting report as fixed-width text and prints it on demand. Each Get…Preview
 * method fills a StringBuilder through the static helpers Title, Separator, Line, Payments and
 * Values, all laid out against WIDTH. Each Print… method passes the matching preview to
 * PrintPreview. PrintPreview converts the text to code page 850 bytes with bare line feeds,
 * appends FeedAndCut, and hands the result to the injected printer. The printer is the only
 * instance state, and no preview uses it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Server.Services.Impl
{
    // The accounting reports as plain text for a 42-column receipt printer; printing sends that same text.
    public class AccountingReportPrintingService : IAccountingReportPrintingService
    {
        /// <summary>
        /// Separators are this many dashes, titles are centred in this many columns, and every
        /// label-value line is padded to this width.
        /// </summary>
        private const int WIDTH = 42;
        /// <summary>
        /// These bytes are appended after the text of every printed report.
        /// </summary>
        private static readonly byte[] FeedAndCut = { 0x0A, 0x0A, 0x0A, 0x0A, 0x1D, 0x56, 0x01 };
        private readonly IPrinter printer;

        public AccountingReportPrintingService(IPrinter printer)
        {
            this.printer = printer;
        }

        /// <summary>
        /// Partial and total balance share the Balance layout; only the title differs.
        /// </summary>
        public string GetPartialBalancePrintPreview(BalanceReport report)
        {
            return Balance("PARTIAL BALANCE", report);
        }

        public string GetTotalBalancePrintPreview(BalanceReport report)
        {
            return Balance("TOTAL BALANCE", report);
        }

        public string GetSystemCloseOutPreview(SystemCloseOutReport report)
        {
            var text = new StringBuilder();
            Title(text, "SYSTEM CLOSE-OUT " + report.Number);
            foreach (var summary in report.DocumentSummaries)
            {
                // The label shows the serie, the first and last number and the count in brackets.
                // Line cuts a long label short, so the amount keeps its right-aligned column.
                Line(text, string.Format("{0} {1}-{2} ({3})", summary.Serie, summary.FirstNumber, summary.LastNumber, summary.Counter), summary.NetAmount);
            }
            Separator(text);
            Line(text, "Gross", report.TotalGrossAmount);
            Line(text, "VAT", report.TotalTaxAmount);
            Line(text, "Surcharge", report.TotalSurchargeAmount);
            Line(text, "Net", report.TotalNetAmount);
            // The four payment blocks come in this fixed order, and each appears only if it has
            // entries.
            Payments(text, "Ticket payments", report.TicketPayments);
            Payments(text, "Invoice payments", report.InvoicePayments);
            Payments(text, "Delivery note payments", report.DeliveryNotePayments);
            Payments(text, "Sales order payments", report.SalesOrderPayments);
            return text.ToString();
        }

        public string GetTrainingSessionPreview(TrainingSessionReport report)
        {
            var text = new StringBuilder();
            Title(text, "TRAINING SESSION");
            text.AppendLine(report.PosName);
            // {0:g} prints short date and short time in the current culture, so this line's length
            // varies with that culture.
            text.AppendLine(string.Format("{0:g} - {1:g}", report.OpenDate, report.CloseDate));
            // The count is formatted with the invariant culture and goes through the string
            // overload of Line.
            Line(text, "Documents", report.Documents.ToString(CultureInfo.InvariantCulture));
            Line(text, "Payments", report.Payments);
            return text.ToString();
        }

        public string GetCashControlStatusPreview(CashControlStatusReport report)
        {
            var text = new StringBuilder();
            Title(text, "CASH CONTROL");
            text.AppendLine(report.FiscalName).AppendLine(report.Cif);
            text.AppendLine(string.Format("{0:g}", report.Date)).AppendLine(report.PosName).AppendLine(report.UserName);
            // Coins and notes each list their denominations highest first.
            Values(text, "Coins", report.CoinsValues);
            Values(text, "Notes", report.NotesValues);
            Separator(text);
            Line(text, "Remaining change", report.RemainingChange);
            Line(text, "Total", report.TotalValues);
            return text.ToString();
        }

        public void PrintPartialBalance(BalanceReport report, string printerName)
        {
            PrintPreview(printerName, GetPartialBalancePrintPreview(report));
        }

        public void PrintTotalBalance(BalanceReport report, string printerName)
        {
            PrintPreview(printerName, GetTotalBalancePrintPreview(report));
        }

        public void PrintSystemCloseOutReport(SystemCloseOutReport report, string printerName)
        {
            PrintPreview(printerName, GetSystemCloseOutPreview(report));
        }

        public void PrintTrainingSessionReport(TrainingSessionReport report, string printerName)
        {
            PrintPreview(printerName, GetTrainingSessionPreview(report));
        }

        public void PrintCashControlStatus(CashControlStatusReport report, string printerName)
        {
            PrintPreview(printerName, GetCashControlStatusPreview(report));
        }

        /// <summary>
        /// Being public, it can print any ready-made text the same way. A null preview prints only
        /// the FeedAndCut bytes.
        /// </summary>
        public void PrintPreview(string printerName, string preview)
        {
            // AppendLine writes Environment.NewLine, which is \r\n on Windows; collapsing it
            // leaves one line feed per line. Code page 850 then gives one byte per character.
            var text = Encoding.GetEncoding(850).GetBytes((preview ?? string.Empty).Replace("\r\n", "\n"));
            // The text and FeedAndCut are joined into one array, so they go out in a single Print
            // call.
            printer.Print(printerName, text.Concat(FeedAndCut).ToArray());
        }

        /// <summary>
        /// The layout runs: title, till and user, period, document count, then base, VAT and any
        /// surcharge for each tax rate. After those come the total, payments, cash movements and
        /// the drawer figures.
        /// </summary>
        private static string Balance(string title, BalanceReport report)
        {
            var text = new StringBuilder();
            Title(text, title);
            text.AppendLine(report.PosName).AppendLine(report.UserName);
            text.AppendLine(string.Format("{0:g} - {1:g}", report.From, report.To));
            Line(text, "Documents", report.DocumentsCount.ToString(CultureInfo.InvariantCulture));
            foreach (var tax in report.Taxes)
            {
                // Rates are fractions scaled to percent with up to two decimals: 0.21 gives "Base
                // 21%" and 0.105 gives "Base 10.5%". Unlike the amounts, this text uses the
                // current culture.
                Line(text, string.Format("Base {0:0.##}%", tax.VatRate * 100), tax.Gross);
                Line(text, string.Format("VAT {0:0.##}%", tax.VatRate * 100), tax.Tax);
                // A surcharge line is printed only for a rate whose surcharge amount is non-zero.
                if (tax.Surcharge != 0)
                    Line(text, string.Format("Surcharge {0:0.##}%", tax.SurchargeRate * 100), tax.Surcharge);
            }
            Line(text, "Total", report.NetAmount);
            Payments(text, "Payments", report.Payments);
            Payments(text, "Cash movements", report.CashTransactions);
            Separator(text);
            Line(text, "Initial amount", report.InitialAmount);
            Line(text, "Expected in drawer", report.ExpectedAmount);
            // The counted and discrepancy lines appear only once a counted amount is present.
            if (report.CountedAmount.HasValue)
            {
                Line(text, "Counted", report.CountedAmount.Value);
                Line(text, "Discrepancy", report.DiscrepancyAmount.Value);
            }
            return text.ToString();
        }

        private static void Payments(StringBuilder text, string title, IEnumerable<PaymentSummary> payments)
        {
            // The list is built once, so the empty check and the loop don't enumerate the source
            // twice.
            var list = (payments ?? Enumerable.Empty<PaymentSummary>()).ToList();
            // An empty block prints nothing at all, not even its separator or heading.
            if (list.Count == 0)
                return;
            Separator(text);
            text.AppendLine(title);
            foreach (var payment in list)
                Line(text, payment.Description, payment.Amount);
        }

        /// <summary>
        /// Keys are face values and values are counts. For example, {2.00: 3} prints "3 x 2.00"
        /// with 6.00 on the right. A null or empty dictionary prints nothing.
        /// </summary>
        private static void Values(StringBuilder text, string title, IDictionary<decimal, int> values)
        {
            if (values == null || values.Count == 0)
                return;
            Separator(text);
            text.AppendLine(title);
            foreach (var value in values.OrderByDescending(x => x.Key))
                Line(text, string.Format(CultureInfo.InvariantCulture, "{0} x {1:0.00}", value.Value, value.Key), value.Key * value.Value);
        }

        private static void Title(StringBuilder text, string title)
        {
            // Padding to (WIDTH + length) / 2 centres the title. "CASH CONTROL" (12 characters)
            // pads to 27, leaving 15 spaces on each side. "TOTAL BALANCE" (13) pads to 27 as well,
            // so the odd spare space falls to the right. A title longer than WIDTH is left as it
            // is.
            text.AppendLine(title.PadLeft((WIDTH + title.Length) / 2));
            Separator(text);
        }

        private static void Separator(StringBuilder text)
        {
            text.AppendLine(new string('-', WIDTH));
        }

        private static void Line(StringBuilder text, string label, decimal amount)
        {
            // Amounts always show two decimals and a point, whatever the culture, so -12.5 becomes
            // "-12.50".
            Line(text, label, amount.ToString("0.00", CultureInfo.InvariantCulture));
        }

        private static void Line(StringBuilder text, string label, string value)
        {
            label = label ?? string.Empty;
            // The label may use at most WIDTH - value.Length - 1 characters, which keeps a space
            // before the value, but never fewer than one.
            var room = Math.Max(WIDTH - value.Length - 1, 1);
            if (label.Length > room)
                label = label.Substring(0, room);
            // For the value "1234.50" (7 characters), the room is 34. The label is padded to 35,
            // and the value fills the last 7 of the 42 columns.
            text.AppendLine(label.PadRight(WIDTH - value.Length) + value);
        }
    }
}
