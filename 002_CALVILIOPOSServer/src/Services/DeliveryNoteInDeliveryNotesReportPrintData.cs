using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.Services {
    /// <summary>
    /// One printed report line: the combined serial number and the note's amounts.
    /// </summary>
    public class DeliveryNoteInDeliveryNotesReportPrintData {
        public DeliveryNoteInDeliveryNotesReportPrintData(DeliveryNoteInListDTO deliveryNote) {
            // Series and number are joined with a hyphen, e.g. series "A" and number 15 give
            // "A-15".
            FullSerialNumber = string.Format("{0}-{1}", deliveryNote.Serie, deliveryNote.Number);
            NetAmount = deliveryNote.NetAmount;
            GrossAmount = deliveryNote.GrossAmount;
        }

        public string FullSerialNumber { get; private set; }

        public decimal GrossAmount { get; private set; }

        public decimal NetAmount { get; private set; }

       
        /// <summary>Compares object with this instance</summary>
        /// <param name="other">Other instance to compare</param>
        /// <returns>True if the objects values are equal</returns>
        public bool Equals(DeliveryNoteInDeliveryNotesReportPrintData other) {
            if (ReferenceEquals(null, other)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // The formatted serial number is compared rather than series and number separately, so
            // two notes that format to the same text compare equal when their amounts match.
            return Equals(other.FullSerialNumber, FullSerialNumber) && 
                other.GrossAmount == GrossAmount &&
                other.NetAmount == NetAmount;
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
            // An exact type match is required, so subclasses are never treated as equal.
            if (obj.GetType() != typeof(DeliveryNoteInDeliveryNotesReportPrintData)) {
                return false;
            }
            return Equals((DeliveryNoteInDeliveryNotesReportPrintData)obj);
        }

        /// <summary>Gets the hash of the values of the instance</summary>
        /// <returns>The hash of the values of the instance</returns>
        public override int GetHashCode() {
            // A null serial number hashes as 0; the amounts are then mixed in with the multiplier
            // 397.
            int result = FullSerialNumber != null ? FullSerialNumber.GetHashCode() : 0;
            result = (result * 397) ^ GrossAmount.GetHashCode();
            result = (result * 397) ^ NetAmount.GetHashCode();
            return result;
        }
    }
}
