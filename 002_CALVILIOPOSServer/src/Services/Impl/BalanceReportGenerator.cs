/*
 * Builds the POS balance reports, partial and total, from the business day's invoices and cash
 * transactions. It also builds the system close-out report from the day's invoices and delivery
 * notes, fetched through the three repositories. The public balance entry points differ only in
 * the partial flag and the counted amount they pass to Generate. Generate sets the report's time
 * window from the POS state and then filters everything by that POS and window. Payments are
 * summed per method by Summarize, which both kinds of report share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Server.Services.Impl
{
    // Balances are worked out from the invoices, payments and cash movements of the open business day.
    public class BalanceReportGenerator : IBalanceReportGenerator
    {
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IDeliveryNoteRepository deliveryNoteRepository;
        private readonly ICashTransactionRepository cashTransactionRepository;

        public BalanceReportGenerator(IInvoiceRepository invoiceRepository, IDeliveryNoteRepository deliveryNoteRepository,
            ICashTransactionRepository cashTransactionRepository)
        {
            this.invoiceRepository = invoiceRepository;
            this.deliveryNoteRepository = deliveryNoteRepository;
            this.cashTransactionRepository = cashTransactionRepository;
        }

        /// <summary>
        /// A partial balance starts at the last partial balance when that is later than the POS
        /// opening.
        /// </summary>
        public BalanceReport GeneratePartial(Pos pos, User user)
        {
            return Generate(pos, user, true, null);
        }

        /// <summary>
        /// A total balance counts from the POS opening and carries no counted amount.
        /// </summary>
        public BalanceReport GenerateTotal(Pos pos, User user)
        {
            return Generate(pos, user, false, null);
        }

        /// <summary>
        /// countedAmount is stored as given, next to ExpectedAmount, which comes from the POS's
        /// current amount.
        /// </summary>
        public BalanceReport GenerateTotal(Pos pos, User user, decimal? countedAmount)
        {
            return Generate(pos, user, false, countedAmount);
        }

        public SystemCloseOutReport GenerateSystem(SystemCloseOut closeOut, User user)
        {
            // Unlike Generate, this takes every invoice of the business day from every POS, with
            // no time window.
            var invoices = invoiceRepository.FindByBusinessDay(closeOut.BusinessDay);
            var report = new SystemCloseOutReport { Number = closeOut.Number };
            // There is one summary per serie, sorted by serie name. First and last are the lowest
            // and highest numbers present in that serie, and Counter is how many invoices it has.
            foreach (var serie in invoices.GroupBy(x => x.SerialNumber.SerieName).OrderBy(x => x.Key))
            {
                report.DocumentSummaries.Add(new DocumentSummary
                    {
                        Serie = serie.Key,
                        FirstNumber = serie.Min(x => x.SerialNumber.Number),
                        LastNumber = serie.Max(x => x.SerialNumber.Number),
                        Counter = serie.Count(),
                        NetAmount = serie.Sum(x => x.Amount.Net)
                    });
            }
            // Basic invoices and basic refunds count as tickets; every other document type goes to
            // the invoice payments.
            Func<Invoice, bool> isTicket = x => x.Type == DocumentType.BasicInvoice || x.Type == DocumentType.BasicRefund;
            report.TicketPayments = Summarize(invoices.Where(isTicket).SelectMany(x => x.Payments));
            report.InvoicePayments = Summarize(invoices.Where(x => !isTicket(x)).SelectMany(x => x.Payments));
            // Delivery notes feed only this payment summary, not the amount totals below.
            report.DeliveryNotePayments = Summarize(deliveryNoteRepository.FindByBusinessDay(closeOut.BusinessDay).SelectMany(x => x.Payments));
            // These totals cover all the day's invoices, whatever their serie or POS.
            report.TotalGrossAmount = invoices.Sum(x => x.Amount.Gross);
            report.TotalTaxAmount = invoices.Sum(x => x.Amount.Tax);
            report.TotalSurchargeAmount = invoices.Sum(x => x.Amount.Surcharge);
            report.TotalNetAmount = invoices.Sum(x => x.Amount.Net);
            return report;
        }

        private BalanceReport Generate(Pos pos, User user, bool partial, decimal? countedAmount)
        {
            // With no user the name is empty. With no open date the window starts now, so From and
            // To almost coincide.
            var report = new BalanceReport
                {
                    IsPartial = partial,
                    PosName = pos.Name,
                    UserName = user != null ? user.Name : string.Empty,
                    BusinessDay = pos.BusinessDay,
                    From = pos.OpenDate ?? SystemTime.Now(),
                    To = SystemTime.Now(),
                    InitialAmount = pos.InitialAmount,
                    ExpectedAmount = pos.CurrentAmount,
                    CountedAmount = countedAmount
                };
            // Example: a POS opened at 09:00 with a partial balance at 13:00. A partial report
            // starts at 13:00, while a total one still starts at 09:00. A last partial earlier
            // than the opening is ignored.
            if (partial && pos.LastPartialBalanceDate.HasValue && pos.LastPartialBalanceDate.Value > report.From)
                report.From = pos.LastPartialBalanceDate.Value;
            // With no business day, the report keeps its header and the POS amounts, but no
            // documents, taxes or payments.
            if (!pos.BusinessDay.HasValue)
                return report;

            var day = pos.BusinessDay.Value;
            // Invoices without a POS, or created before From, are left out.
            var invoices = invoiceRepository.FindByBusinessDay(day)
                .Where(x => x.Pos != null && x.Pos.Id == pos.Id && x.CreationDate >= report.From).ToList();
            report.DocumentsCount = invoices.Count;
            // Only the non-zero tax lines are used. The report's amount totals below are summed
            // from these same lines rather than from the invoice amounts.
            var taxes = invoices.SelectMany(x => x.Amount.NonZeroTaxes).ToList();
            // There is one line per pair of VAT and surcharge rates, ordered by VAT rate.
            report.Taxes = taxes.GroupBy(x => new { x.VatRate, x.SurchargeRate }).OrderBy(x => x.Key.VatRate)
                .Select(x => new TaxSummary
                    {
                        VatRate = x.Key.VatRate,
                        SurchargeRate = x.Key.SurchargeRate,
                        Gross = x.Sum(t => t.Gross),
                        Tax = x.Sum(t => t.Tax),
                        Surcharge = x.Sum(t => t.Surcharge)
                    }).ToList();
            report.GrossAmount = taxes.Sum(x => x.Gross);
            report.TaxAmount = taxes.Sum(x => x.Tax);
            report.SurchargeAmount = taxes.Sum(x => x.Surcharge);
            report.NetAmount = taxes.Sum(x => x.Net);
            // Payments are filtered again on their own date, so an earlier payment on an invoice
            // inside the window is not counted.
            report.Payments = Summarize(invoices.SelectMany(x => x.Payments).Where(x => x.Date >= report.From));
            // Passing day twice limits cash movements to that one business day. They are then
            // grouped by description, and a missing description counts as empty.
            report.CashTransactions = cashTransactionRepository.FindBetweenBusinessDay(day, day)
                .Where(x => x.Pos != null && x.Pos.Id == pos.Id && x.Date >= report.From)
                .GroupBy(x => x.Description ?? string.Empty)
                .Select(x => new PaymentSummary { Description = x.Key, Amount = x.Sum(t => t.Amount) }).ToList();
            return report;
        }

        // Collected amount per payment method (paid less change given).
        private static IList<PaymentSummary> Summarize(IEnumerable<DocumentPayment> payments)
        {
            // Example: paid 50.00 with 12.30 change counts as 37.70. A payment without a method is
            // grouped under an empty name, and groups are ordered by name.
            return payments.GroupBy(x => x.Method != null ? x.Method.Name : string.Empty).OrderBy(x => x.Key)
                .Select(x => new PaymentSummary { Description = x.Key, Amount = x.Sum(p => p.PaidAmount - p.ChangeAmount) }).ToList();
        }
    }
}
