/*
 * Builds the Epelsa scale file from product lines, key lines and one barcode-format block, which
 * EpelsaScaleSystemDataFile writes in that order. Every record renders itself by string
 * concatenation with fixed numeric widths, and text fields are padded or cut to fixed lengths. The
 * file path given to the constructor is only stored for callers. The barcode block repeats the
 * same codes on 99 numbered lines. Key and barcode equality ignore some properties, while product
 * equality covers all of them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.ScaleSystem {
    public class EpelsaScaleSystemBarcodeRecord  {
        public string NetworkTotalizedCode { get; set; }
        public string NetworkRegularCode { get; set; }
        public string LocalTotalizedCode { get; set; }
        public string LocalRegularCode { get; set; }

        /// <summary>
        /// The loop runs i from 1 to 99, so it produces 99 lines. Each line is "701", then i as two
        /// digits, then ten 12-character fields: two network codes, three blank fields, two local
        /// codes and three more blank fields. That makes 125 characters per line.
        /// </summary>
        public string GetFileContent() {
            var result = new StringBuilder();

            for(int i=1;i<100;i++) {
                result
                    .Append("7")
                    .Append("0")
                    .Append("1")
                    .Append(i.ToString("D2"))
                    .Append(NetworkTotalizedCode.PadRight(12).Substring(0, 12))
                    .Append(NetworkRegularCode.PadRight(12).Substring(0, 12))
                    .Append("".PadRight(12))
                    .Append("".PadRight(12))
                    .Append("".PadRight(12))
                    .Append(LocalTotalizedCode.PadRight(12).Substring(0, 12))
                    .Append(LocalRegularCode.PadRight(12).Substring(0, 12))
                    .Append("".PadRight(12))
                    .Append("".PadRight(12))
                    .Append("".PadRight(12));

                if (i != 99) {                    
                    result.AppendLine();
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Only the two network codes take part. Records that differ only in their local codes
        /// compare equal and hash alike, which matches GetHashCode.
        /// </summary>
        public bool Equals(EpelsaScaleSystemBarcodeRecord other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.NetworkTotalizedCode, NetworkTotalizedCode) && Equals(other.NetworkRegularCode, NetworkRegularCode);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact type, so a subclass instance never equals a base instance.
            if (obj.GetType() != typeof (EpelsaScaleSystemBarcodeRecord)) return false;
            return Equals((EpelsaScaleSystemBarcodeRecord) obj);
        }

        public override int GetHashCode() {
            unchecked {
                int result = 0;
                result = (result*397) ^ (NetworkTotalizedCode != null ? NetworkTotalizedCode.GetHashCode() : 0);
                result = (result*397) ^ (NetworkRegularCode != null ? NetworkRegularCode.GetHashCode() : 0);
                return result;
            }
        }
    }

    public class EpelsaScaleSystemDataFile {
        private readonly List<EpelsaScaleSystemProductRecord> products;
        private readonly List<EpelsaScaleSystemKeyRecord> keys;

        /// <summary>
        /// Starts with empty product and key lists and no barcode format.
        /// </summary>
        public EpelsaScaleSystemDataFile(string fullFileName) {
            FullFileName = fullFileName;
            products = new List<EpelsaScaleSystemProductRecord>();
            keys = new List<EpelsaScaleSystemKeyRecord>();
        }

        public string FullFileName { get; private set; }
        /// <summary>
        /// Keys and Products return new arrays, so changes go through Add.
        /// </summary>
        public EpelsaScaleSystemKeyRecord[] Keys { get { return keys.ToArray(); } }
        public EpelsaScaleSystemProductRecord[] Products { get { return products.ToArray(); } }
        public EpelsaScaleSystemBarcodeRecord BarcodeFormat { get; set; }

        public void Add(EpelsaScaleSystemProductRecord record) {
            products.Add(record);
        }

        public void Add(EpelsaScaleSystemKeyRecord record) {
            keys.Add(record);
        }

        /// <summary>
        /// BarcodeFormat must be set first, because it is dereferenced unconditionally. Products
        /// and keys may be empty.
        /// </summary>
        public string GetFileContent() {
            StringBuilder builder = new StringBuilder();

            Products.Each(x => builder.AppendLine(x.GetFileContent()));
            Keys.Each(x => builder.AppendLine(x.GetFileContent()));
            builder.AppendLine(BarcodeFormat.GetFileContent());
            
            return builder.ToString();
        }
    }

    public class EpelsaScaleSystemKeyRecord {
        public bool Deleted { get; set; }
        public int ScaleCounterNumber { get; set; }
        public int KeyCode { get; set; }
        public int ProductId { get; set; }
        public int TableCode { get; set; }

        public string GetFileContent() {
            var deletedString = (Deleted ? "1" : "0");
            // For example, not deleted, counter 1, key 5, product 123 and table 2 give
            // "@000100500012302". The D formats set only a minimum width, so a key of 1234 writes
            // four digits and shifts every later field.
            return "@"+deletedString+"0"+ScaleCounterNumber.ToString("D2") + KeyCode.ToString("D3") + ProductId.ToString("D6") + TableCode.ToString("D2");
        }

        /// <summary>
        /// Deleted is neither compared nor hashed, so a deleted entry and a live entry for the same
        /// key are equal.
        /// </summary>
        public bool Equals(EpelsaScaleSystemKeyRecord other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.ScaleCounterNumber == ScaleCounterNumber && other.KeyCode == KeyCode && other.ProductId == ProductId && other.TableCode == TableCode;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (EpelsaScaleSystemKeyRecord)) return false;
            return Equals((EpelsaScaleSystemKeyRecord) obj);
        }

        /// <summary>
        /// Hashes the same four fields Equals compares, wrapping on overflow.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var result = ScaleCounterNumber;
                result = (result*397) ^ KeyCode;
                result = (result*397) ^ ProductId;
                result = (result*397) ^ TableCode;
                return result;
            }
        }
    }

    public class EpelsaScaleSystemProductRecord {
        public int Id { get; set; }
        public int Counter {get;set; }
        public string Name { get; set; }
        public string PLU { get; set; }
        public decimal Price { get; set; }
        public bool IsSoldByWeight { get; set; }
        public string Barcode { get; set; }

        /// <summary>
        /// The PLU is inserted without padding, so its length shifts every later column. The price
        /// is scaled as in the Dibal record and written with at least five digits, so 12.34 with
        /// two decimal digits becomes "01234". The name is fixed at 25 characters and the barcode
        /// at 12, both space-padded on the right.
        /// </summary>
        public string GetFileContent() {
            return "50" 
                + Id.ToString("D6")
                + Counter.ToString("D2") 
                + PLU
                + "0000000"
                + ((int)(Price * (decimal)Math.Pow(10, Common.Currency.DecimalDigits)) ).ToString("D5")
                + (IsSoldByWeight ? "W" : "U")
                + "0000"
                + Name.PadRight(25).Substring(0,25)
                + "0000000000000000000000"
                + Barcode.PadRight(12).Substring(0,12)
                + "00";
        }

        protected bool Equals(EpelsaScaleSystemProductRecord other) {
            return Id == other.Id && Counter == other.Counter && string.Equals(Name, other.Name) && string.Equals(PLU, other.PLU) && Price == other.Price && IsSoldByWeight.Equals(other.IsSoldByWeight) && string.Equals(Barcode, other.Barcode);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((EpelsaScaleSystemProductRecord) obj);
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = Id;
                hashCode = (hashCode*397) ^ Counter;
                hashCode = (hashCode*397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (PLU != null ? PLU.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ Price.GetHashCode();
                hashCode = (hashCode*397) ^ IsSoldByWeight.GetHashCode();
                hashCode = (hashCode*397) ^ (Barcode != null ? Barcode.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
