using System;
using System.Linq;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.Services {
    /// <summary>
    /// Immutable print model for the delivery-notes report, built once from a summary and the
    /// matching note list.
    /// </summary>
    public class DeliveryNotesReportPrintData {
        /// <summary>Initializes a new instance of the <see cref="DeliveryNotesReportPrintData"/> class.</summary>
        /// <param name="deliveryNotes">List of delivery notes to transfer</param>
        /// <param name="summary">DTO with summary information about the delivery notes</param>
        public DeliveryNotesReportPrintData(DeliveryNoteInListDTO[] deliveryNotes, DeliveryNotesSummaryDTO summary) {
            // Period bounds, totals and counts are copied as given; nothing here recalculates them
            // from the note lines.
            this.FromBusinessDay = summary.FromBusinessDay;
            this.ToBusinessDay = summary.ToBusinessDay;
            this.TotalGrossAmount = summary.TotalGrossAmount;
            this.TotalNetAmount = summary.TotalNetAmount;
            this.TotalTaxAmount = summary.TotalTaxAmount;
            this.TotalSurchargeAmount = summary.TotalSurchargeAmount;
            this.DeliveryNotesCount = summary.DeliveryNotesCount;          
            // When false, the report shows only the summary and leaves out the per-note lines.
            this.IncludeDeliveryNotes = summary.IncludeSummaryDeliveryNotes;
            this.TotalPrepaidAmount = summary.TotalPrepaidAmount;
            this.TotalPendingAmount = summary.TotalPendingAmount;
            // Filter descriptions keep the summary's order so they print as the summary listed
            // them.
            AppliedFilters = summary.Descriptions;
            // Notes are sorted by series, then by number within a series. For example A-2, B-1 and
            // A-10 print as, B-1 when Number is numeric. A null deliveryNotes array
            // throws here.
            DeliveryNotes = deliveryNotes.OrderBy(x => x.Serie).ThenBy(x => x.Number).Select(t => new DeliveryNoteInDeliveryNotesReportPrintData(t)).ToArray();
        }

        /// <summary>Gets a value indicating whether display the details of the delivery notes</summary>
        public bool IncludeDeliveryNotes { get; private set; }
        
        public DateTime FromBusinessDay { get; private set; }
       
        public DateTime ToBusinessDay { get; private set; }

        public decimal TotalGrossAmount { get; private set; }
       
        public decimal TotalNetAmount { get; private set; }
       
        public decimal TotalTaxAmount { get; private set; }
        
        public decimal TotalSurchargeAmount { get; private set; }

        public decimal TotalPendingAmount { get; private set; }

        public decimal TotalPrepaidAmount { get; private set; }

        public int DeliveryNotesCount { get; private set; }

        public int ClosedDeliveryNotesCount { get; private set; }

        public string[] AppliedFilters { get; private set; }

        public DeliveryNoteInDeliveryNotesReportPrintData[] DeliveryNotes { get; private set; }
        
        /// <summary>Compares object with this instance</summary>
        /// <param name="other">Other instance to compare</param>
        /// <returns>True if the objects values are equal</returns>
        public bool Equals(DeliveryNotesReportPrintData other) {
            // Null is never equal to an instance; the same reference is equal without comparing
            // fields.
            if (ReferenceEquals(null, other)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Amounts use decimal ==, so 1.0 and 1.00 count as equal.
            return other.IncludeDeliveryNotes.Equals(IncludeDeliveryNotes) && 
                other.FromBusinessDay.Equals(FromBusinessDay) && 
                other.ToBusinessDay.Equals(ToBusinessDay) &&
                other.TotalGrossAmount == TotalGrossAmount &&
                other.TotalNetAmount == TotalNetAmount &&
                other.TotalTaxAmount == TotalTaxAmount &&
                other.TotalSurchargeAmount == TotalSurchargeAmount &&
                other.DeliveryNotesCount == DeliveryNotesCount &&
                other.ClosedDeliveryNotesCount == ClosedDeliveryNotesCount &&
                Equals(other.AppliedFilters, AppliedFilters) &&
                Equals(other.DeliveryNotes, DeliveryNotes);
        }

        /// <summary>Compares object with this instance</summary>
        /// <param name="obj">Other instance to compare</param>
        /// <returns>True if the objects values are equal</returns>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // Requires the exact runtime type, so a derived instance never equals a base one even
            // with the same values.
            if (obj.GetType() != typeof(DeliveryNotesReportPrintData)) {
                return false;
            }
            return Equals((DeliveryNotesReportPrintData)obj);
        }

        /// <summary>Gets the hash of the values of the instance</summary>
        /// <returns>The hash of the values of the instance</returns>
        public override int GetHashCode() {
            // Each field is folded in with the odd multiplier 397; the multiplication may overflow
            // and wrap, which is fine for a hash in an unchecked context.
            int result = IncludeDeliveryNotes.GetHashCode();
            result = (result * 397) ^ FromBusinessDay.GetHashCode();
            result = (result * 397) ^ ToBusinessDay.GetHashCode();
            result = (result * 397) ^ TotalGrossAmount.GetHashCode();
            result = (result * 397) ^ TotalNetAmount.GetHashCode();
            result = (result * 397) ^ TotalTaxAmount.GetHashCode();
            result = (result * 397) ^ TotalSurchargeAmount.GetHashCode();
            result = (result * 397) ^ DeliveryNotesCount;
            result = (result * 397) ^ ClosedDeliveryNotesCount;
            result = (result * 397) ^ (AppliedFilters != null ? AppliedFilters.GetHashCode() : 0);
            result = (result * 397) ^ (DeliveryNotes != null ? DeliveryNotes.GetHashCode() : 0);
            return result;
        }
    }
}
