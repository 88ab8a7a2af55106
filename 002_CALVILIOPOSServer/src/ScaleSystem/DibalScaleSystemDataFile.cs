/*
 * Collects Dibal scale records in three lists and renders them as one text file with one record
 * per line. Barcode formats come first, then sections, then products, and each product contributes
 * two lines. Each record builds its own line from a fixed-width template. Text fields are padded
 * or cut to an exact width so that column positions never move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.ScaleSystem {
    public class DibalScaleSystemBarcodeRecord {
        /// <summary>
        /// Placeholders 0 and 1 both take the scale number as two digits. Placeholders 2 and 3 take
        /// the same date as yyMMdd and HHmm. Placeholders 4 and 5 take the two 12-character codes.
        /// </summary>
        private const string ZH_REGISTRY =
            "{0:D2}ZH{1:D2}{2:yyMMdd}{3:HHmm}0000001001000000000000000000000000100000003301{4}1{5}0000000000100000100000000000000000000000040";

        public Int32 ScaleNumber { private get; set; }
        public DateTime Date { private get; set; }
        public String TotalizedCode { private get; set; }
        public String RegularCode { private get; set; }

        /// <summary>
        /// Both codes are forced to exactly 12 characters. "123" becomes "123" plus nine spaces,
        /// and a 15-character code keeps its first 12. A null code throws before anything is
        /// formatted.
        /// </summary>
        public String GetFileContent() {
            return ZH_REGISTRY.F(ScaleNumber, ScaleNumber, Date, Date, TotalizedCode.PadRight(12).Substring(0, 12), RegularCode.PadRight(12).Substring(0, 12));
        }

        /// <summary>
        /// Compares all four properties; the object overload below first requires the exact same
        /// runtime type, so a subclass instance never equals a base instance.
        /// </summary>
        protected bool Equals(DibalScaleSystemBarcodeRecord other) {
            return ScaleNumber == other.ScaleNumber && Date.Equals(other.Date) && string.Equals(TotalizedCode, other.TotalizedCode) && string.Equals(RegularCode, other.RegularCode);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((DibalScaleSystemBarcodeRecord) obj);
        }

        /// <summary>
        /// Combines the same four fields that Equals compares, multiplying by 397 before each XOR.
        /// Unchecked lets the multiplication wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = ScaleNumber;
                hashCode = (hashCode*397) ^ Date.GetHashCode();
                hashCode = (hashCode*397) ^ (TotalizedCode != null ? TotalizedCode.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (RegularCode != null ? RegularCode.GetHashCode() : 0);
                return hashCode;
            }
        }
    }

    public class DibalScaleSystemDataFile {
        private readonly List<DibalScaleSystemProductRecord> products;
        private readonly List<DibalScaleSystemSectionRecord> sections;
        private readonly List<DibalScaleSystemBarcodeRecord> barcodes;

        public DibalScaleSystemDataFile() {
            products = new List<DibalScaleSystemProductRecord>();
            sections = new List<DibalScaleSystemSectionRecord>();
            barcodes = new List<DibalScaleSystemBarcodeRecord>();
        }

        /// <summary>
        /// Each getter returns a new array, so callers can change the record lists only through
        /// Add.
        /// </summary>
        public DibalScaleSystemSectionRecord[] Sections { get { return sections.ToArray(); } }
        public DibalScaleSystemProductRecord[] Products { get { return products.ToArray(); } }
        public DibalScaleSystemBarcodeRecord[] BarcodeFormats {get { return barcodes.ToArray(); }}

        public void Add(DibalScaleSystemProductRecord record) {
            products.Add(record);
        }

        public void Add(DibalScaleSystemSectionRecord record) {
            sections.Add(record);
        }

        public void Add(DibalScaleSystemBarcodeRecord record) {
            barcodes.Add(record);
        }

        /// <summary>
        /// Each record line gets its terminator from AppendLine, including a product's second line,
        /// which the product record leaves unterminated. Within each kind, records keep the order
        /// they were added in. An empty data file yields an empty string.
        /// </summary>
        public string GetFileContent() {
            StringBuilder builder = new StringBuilder();

            BarcodeFormats.Each(x => builder.AppendLine(x.GetFileContent()));
            Sections.Each(x => builder.AppendLine(x.GetFileContent()));
            Products.Each(x => builder.AppendLine(x.GetFileContent()));

            return builder.ToString();
        }

    }
}
