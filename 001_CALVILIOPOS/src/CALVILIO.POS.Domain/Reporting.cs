/*
 * Holds plain report shapes for balances of a point of sale, cash drawer counts and training
 * sessions, with no behaviour except the derived discrepancy. IBalanceReportGenerator produces
 * BalanceReports, and IAccountingReportPrintingService turns each report kind into preview text or
 * sends it to a named printer.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Domain.Accounting
{
    // The balance of one point of sale: the whole open day (total) or the part since the last partial balance.
    public class BalanceReport
    {
        /// <summary>
        /// The lists start empty rather than null, so a generator can add to them straight away.
        /// </summary>
        public BalanceReport()
        {
            Payments = new List<PaymentSummary>();
            Taxes = new List<TaxSummary>();
            CashTransactions = new List<PaymentSummary>();
        }

        public bool IsPartial { get; set; }
        public string PosName { get; set; }
        public string UserName { get; set; }
        public DateTime? BusinessDay { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public int DocumentsCount { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal SurchargeAmount { get; set; }
        public decimal NetAmount { get; set; }
        public IList<TaxSummary> Taxes { get; set; }
        public IList<PaymentSummary> Payments { get; set; }
        public IList<PaymentSummary> CashTransactions { get; set; }
        public decimal InitialAmount { get; set; }
        public decimal ExpectedAmount { get; set; }
        /// <summary>
        /// Null means no count was entered, which also makes DiscrepancyAmount null.
        /// </summary>
        public decimal? CountedAmount { get; set; }

        public decimal? DiscrepancyAmount
        {
            // Counted minus expected, so a shortfall is negative. Counted 95 against expected 100
            // gives -5; counted 102 gives 2.
            get { return CountedAmount.HasValue ? CountedAmount.Value - ExpectedAmount : (decimal?)null; }
        }
    }

    public class TaxSummary
    {
        public decimal VatRate { get; set; }
        public decimal SurchargeRate { get; set; }
        public decimal Gross { get; set; }
        public decimal Tax { get; set; }
        public decimal Surcharge { get; set; }
    }

    // Snapshot of the drawer counted at the client (denomination → units).
    public class CashControlStatusReport
    {
        public string FiscalName { get; set; }
        public string Cif { get; set; }
        public DateTime Date { get; set; }
        public string UserName { get; set; }
        public string PosName { get; set; }
        /// <summary>
        /// Keys are denominations and values are unit counts, kept separately for coins and notes.
        /// </summary>
        public IDictionary<decimal, int> CoinsValues { get; set; }
        public IDictionary<decimal, int> NotesValues { get; set; }
        public decimal RemainingChange { get; set; }
        public decimal TotalValues { get; set; }
    }

    public class TrainingSessionReport
    {
        public string PosName { get; set; }
        public DateTime? BusinessDay { get; set; }
        public DateTime OpenDate { get; set; }
        public DateTime CloseDate { get; set; }
        public int Documents { get; set; }
        public decimal Payments { get; set; }
    }
}

namespace CALVILIO.POS.Domain.Services
{
    /// <summary>
    /// GenerateTotal has a second overload that also takes an optional counted amount. Partial and
    /// total generation both work per point of sale and user.
    /// </summary>
    public interface IBalanceReportGenerator
    {
        SystemCloseOutReport GenerateSystem(SystemCloseOut closeOut, User user);
        BalanceReport GeneratePartial(Pos pos, User user);
        BalanceReport GenerateTotal(Pos pos, User user);
        BalanceReport GenerateTotal(Pos pos, User user, decimal? countedAmount);
    }

    /// <summary>
    /// Every report kind has a pair of methods: one returns preview text and one prints to a named
    /// printer.
    /// </summary>
    public interface IAccountingReportPrintingService
    {
        string GetPartialBalancePrintPreview(BalanceReport report);
        string GetTotalBalancePrintPreview(BalanceReport report);
        string GetSystemCloseOutPreview(SystemCloseOutReport report);
        string GetTrainingSessionPreview(TrainingSessionReport report);
        string GetCashControlStatusPreview(CashControlStatusReport report);
        void PrintPartialBalance(BalanceReport report, string printerName);
        void PrintTotalBalance(BalanceReport report, string printerName);
        void PrintSystemCloseOutReport(SystemCloseOutReport report, string printerName);
        void PrintTrainingSessionReport(TrainingSessionReport report, string printerName);
        void PrintCashControlStatus(CashControlStatusReport report, string printerName);
        /// <summary>
        /// Prints preview text, the same string type the Get...Preview methods return, to the named
        /// printer.
        /// </summary>
        void PrintPreview(string printerName, string preview);
    }
}
