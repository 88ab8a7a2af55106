/*
 * Holds a read-only snapshot of an invoice report for printing. It copies totals, counts, filter
 * descriptions and the include flag from the summary, and wraps each listed invoice for the print
 * layout. Value equality and a hash code let two snapshots be compared.
 */
using System;
using System.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.Services {
    public class InvoicesReportPrintData {
        /// <summary>
        /// Neither argument may be null: summary is dereferenced directly, and LINQ's OrderBy
        /// throws ArgumentNullException on a null source.
        /// </summary>
        public InvoicesReportPrintData(InvoiceInListDTO[] invoices, InvoicesSummaryDTO summary) {
            FromBusinessDay = summary.FromBusinessDay;
            ToBusinessDay = summary.ToBusinessDay;
            TotalGrossAmount = summary.TotalGrossAmount;
            TotalNetAmount = summary.TotalNetAmount;
            TotalTaxAmount = summary.TotalTaxAmount;
            TotalSurchargeAmount = summary.TotalSurchargeAmount;

            StandardInvoiceCount = summary.StandardInvoicesCount;
            BasicInvoiceCount = summary.BasicInvoicesCount;
            BasicRefundCount = summary.BasicRefundCount;
            StandardRefundCount = summary.StandardRefundCount;

            AppliedFilters = summary.Descriptions;
            IncludeInvoices = summary.IncludeSummaryTickets;
            // Invoices are ordered by series and then by number before wrapping, so the printed
            // list keeps each series together with its numbers in order.
            Invoices = invoices.OrderBy(x => x.Serie).ThenBy(x => x.Number).Select(t => new InvoiceInInvoicesReportPrintData(t)).ToArray();
        }

        public bool IncludeInvoices { get; private set; }
        public DateTime FromBusinessDay { get; private set; }
        public DateTime ToBusinessDay { get; private set; }
        public decimal TotalGrossAmount { get; private set; }
        public decimal TotalNetAmount { get; private set; }
        public decimal TotalTaxAmount { get; private set; }
        public decimal TotalSurchargeAmount { get; private set; }
        public int StandardInvoiceCount { get; private set; }
        public int BasicInvoiceCount { get; private set; }
        public int BasicRefundCount { get; private set; }
        public int StandardRefundCount { get; private set; }
        public string[] AppliedFilters { get; private set; }
        public InvoiceInInvoicesReportPrintData[] Invoices { get; private set; }

        /// <summary>
        /// Compares the include flag, both business days, the gross and net totals, the standard
        /// and basic invoice counts, and the filter and invoice arrays through StrictEquals. The
        /// tax and surcharge totals and the refund counts are not compared.
        /// </summary>
        public bool Equals(InvoicesReportPrintData obj) {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj.IncludeInvoices.Equals(IncludeInvoices) && obj.FromBusinessDay.Equals(FromBusinessDay) && obj.ToBusinessDay.Equals(ToBusinessDay) &&
                   obj.TotalGrossAmount == TotalGrossAmount && obj.TotalNetAmount == TotalNetAmount && obj.StandardInvoiceCount == StandardInvoiceCount &&
                   obj.BasicInvoiceCount == BasicInvoiceCount && obj.AppliedFilters.StrictEquals(AppliedFilters) && obj.Invoices.StrictEquals(Invoices);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type check, so an instance of a derived type never equals an
            // InvoicesReportPrintData.
            if (obj.GetType() != typeof(InvoicesReportPrintData))
                return false;
            return Equals((InvoicesReportPrintData) obj);
        }

        public override int GetHashCode() {
            // Each step multiplies the running value by 397 and XORs in the next field's hash. For
            // example, a running value of 1 combined with a count of 3 gives 397 ^ 3 = 398.
            int result = IncludeInvoices.GetHashCode();
            result = (result * 397) ^ FromBusinessDay.GetHashCode();
            result = (result * 397) ^ ToBusinessDay.GetHashCode();
            result = (result * 397) ^ TotalGrossAmount.GetHashCode();
            result = (result * 397) ^ TotalNetAmount.GetHashCode();
            result = (result * 397) ^ StandardInvoiceCount;
            result = (result * 397) ^ BasicInvoiceCount;
            result = (result * 397) ^ BasicRefundCount;
            result = (result * 397) ^ StandardRefundCount;
            // Arrays contribute their own GetHashCode, and a null array contributes 0.
            result = (result * 397) ^ (AppliedFilters != null ? AppliedFilters.GetHashCode() : 0);
            result = (result * 397) ^ (Invoices != null ? Invoices.GetHashCode() : 0);
            return result;
        }
    }
}
