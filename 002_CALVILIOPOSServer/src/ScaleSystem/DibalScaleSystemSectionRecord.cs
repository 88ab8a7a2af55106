/*
 * Renders one Dibal section as a fixed-width line holding the scale number twice, the two-digit
 * section id and a 20-character name. Sections get value equality over all three properties.
 */
using System;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.ScaleSystem {
    public class DibalScaleSystemSectionRecord {
        private const string ZS_SECTION_REGISTRY =
            "{0:D2}ZS{1:D2}{2:D2}{3}000                      000                                                  000                     ";

        public Int32 ScaleNumber { get; set; }
        public Int32 SectionId { get; set; }
        public String SectionName { private get; set; }

        /// <summary>
        /// The name is space-padded or cut to exactly 20 characters, and a null name throws. The
        /// filled template is then passed once more through string.Format.
        /// </summary>
        public string GetFileContent() {
            return string.Format(ZS_SECTION_REGISTRY
                .F(ScaleNumber, ScaleNumber, SectionId, SectionName.PadRight(20).Substring(0, 20)));
        }

        protected bool Equals(DibalScaleSystemSectionRecord other) {
            return ScaleNumber == other.ScaleNumber && SectionId == other.SectionId && string.Equals(SectionName, other.SectionName);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((DibalScaleSystemSectionRecord) obj);
        }

        public override int GetHashCode() {
            unchecked {
                // Same 397-multiply-and-XOR scheme as the other records, over the three compared
                // fields, wrapping on overflow.
                var hashCode = ScaleNumber;
                hashCode = (hashCode*397) ^ SectionId;
                hashCode = (hashCode*397) ^ (SectionName != null ? SectionName.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
