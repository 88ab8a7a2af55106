/*
 * Turns one Dibal product into two fixed-width lines. The first carries the PLU, key, name and
 * price. The second carries the PLU, the sold-by-weight flag, the section and the barcode.
 * Equality and hashing cover all eight properties.
 */
using System;
using System.Text;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.Server.ScaleSystem {
    public class DibalScaleSystemProductRecord {
        private const string L2_PRODUCT_REGISTRY =
            "{0:D2}L2{1:D2}A{2}{3:D3}{4}                                                {5:D8}0000000000000000                  ";

        private const string H3_PRODUCT_REGISTRY =
            "{0:D2}H3{1:D2}{2}{3}00000000000000000000000000000000{4:D4}000000000000000{5}00000000000000000000000000000000000000000000000000000";

        public int ScaleNumber { get; set; }
        public string PLU { private get; set; }
        public int Key { get; set; }
        public decimal Price { get; set; }
        public string Name { get; set; }
        public int SectionId { private get; set; }
        public string Barcode { get; set; }
        public bool IsSoldByWeight { get; set; }

        public string GetFileContent() {
            var result = new StringBuilder();

            // The PLU is left-padded with zeros to six characters, so "42" becomes "000042". The
            // name is cut or space-padded to 24 characters. The price is multiplied by ten to the
            // power of the currency's decimal digits and truncated by the int cast. With two
            // digits, 1.995 becomes 199 and is written as 00000199.
            result.AppendLine(L2_PRODUCT_REGISTRY.F(ScaleNumber, ScaleNumber, PLU.PadLeft(6, '0').Substring(0,6), Key, Name.PadRight(24).Substring(0,24), (int)(Price * (decimal)Math.Pow(10, Currency.DecimalDigits))));
            // A weighed product writes 0 and a unit product writes 1. The barcode is right-aligned
            // in 12 characters by left space padding. No line break follows, so the data file adds
            // it.
            result.Append(H3_PRODUCT_REGISTRY.F(ScaleNumber, ScaleNumber, PLU.PadLeft(6,'0').Substring(0,6), IsSoldByWeight ? 0 : 1, SectionId, Barcode.PadLeft(12).Substring(0,12)));

            return result.ToString();
        }

        protected bool Equals(DibalScaleSystemProductRecord other) {
            return ScaleNumber == other.ScaleNumber && string.Equals(PLU, other.PLU) && Key == other.Key && Price == other.Price && string.Equals(Name, other.Name) && SectionId == other.SectionId && string.Equals(Barcode, other.Barcode) && IsSoldByWeight.Equals(other.IsSoldByWeight);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((DibalScaleSystemProductRecord) obj);
        }

        /// <summary>
        /// Same 397-multiply-and-XOR scheme over every compared property; unchecked lets overflow
        /// wrap.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = ScaleNumber;
                hashCode = (hashCode*397) ^ (PLU != null ? PLU.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ Key;
                hashCode = (hashCode*397) ^ Price.GetHashCode();
                hashCode = (hashCode*397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ SectionId;
                hashCode = (hashCode*397) ^ (Barcode != null ? Barcode.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ IsSoldByWeight.GetHashCode();
                return hashCode;
            }
        }
    }
}
