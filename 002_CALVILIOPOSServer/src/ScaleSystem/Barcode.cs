/*
 * Parses numeric scale barcodes and turns their fields into units, weight and price for product
 * lookup. Parse accepts a digit string of at least 12 characters that starts with 2 or 3 and
 * slices it into scale, PLU, ticket and a five-digit quantity field. A leading 3 marks an embedded
 * price; a leading 2 followed by five zeros after the first three characters marks a ticket.
 * GetUnits, GetWeight and GetUnitPrice then read the quantity field differently depending on
 * HasPrice.
 */
namespace CALVILIO.POS.Server.ScaleSystem
{
    using System;
    using CALVILIO.POS.Common;
    using CALVILIO.POS.Domain.ScaleSystem;

    using System.Linq;
    using CALVILIO.Common.Extensions;

    public class Barcode : IProductLookUpInfo
    {
        public Boolean IsTicket { get; set; }

        public Boolean HasPrice { get; set; }

        public String Scale { get; set; }

        public String Ticket { get; set; }

        // Weight in grams or items
        public String WeightOrUnitsOrPrice { get; set; }

        // Price Look Up 
        public String PLU { get; set; }

        /// <summary>
        /// A price-carrying code has no count in it, so it counts as one unit. Otherwise the field
        /// is parsed as an integer, for example "00003" gives 3.
        /// </summary>
        public Int32 GetUnits()
        {
            return HasPrice
                            ? 1
                            : Int32.Parse(WeightOrUnitsOrPrice);
        }

        public Decimal? GetUnitPrice(Decimal? priceListPrice)
        {
            if (!HasPrice) {
                // A list price of exactly 0 becomes null, so a zero price is treated as missing. A
                // null price stays null.
                return priceListPrice == 0m && priceListPrice != null
                            ? null
                            : priceListPrice;
            }

            return GetPriceFromString(WeightOrUnitsOrPrice);
        }

        public Decimal GetWeight()
        {
            if (HasPrice) {
                return 1m;
            }

            // The field holds grams, so "01250" becomes 1250 and is returned as 1.25.
            var grams = Decimal.Parse(WeightOrUnitsOrPrice);
            return grams / 1000;
        }

        public static Barcode Parse(String barcode)
        {
            // Only the first 12 characters are read, so longer digit strings are accepted with
            // their tail ignored. A null input throws.
            if (barcode.Length < 12) {
                return null;
            }

            if (barcode.Any(x => !Char.IsDigit(x))) {
                return null;
            }

            if (!barcode[0].IsIn('2', '3')) {
                return null;
            }

            // For example, "212345678901" gives Scale "12", PLU "3456", WeightOrUnitsOrPrice
            // "78901" and Ticket "8901", with HasPrice and IsTicket both false. The ticket
            // overlaps the last four digits of the quantity field.
            var weight = new Barcode
                             {
                                 HasPrice = barcode[0] == '3',
                                 IsTicket = barcode[0] == '2' && barcode.Substring(3, 5) == "00000",
                                 Ticket = barcode.Substring(8, 4),
                                 Scale = barcode.Substring(1, 2),
                                 PLU = barcode.Substring(3, 4),
                                 WeightOrUnitsOrPrice = barcode.Substring(7, 5)
                             };
            return weight;
        }

        /// <summary>Convierte el importe del CODE128 al formato utilizado en la aplicación por Decimal.</summary>
        public static Decimal GetPriceFromString(String priceString)
        {
            // Dots are removed, then the number is divided by 10 to the power of
            // Currency.DecimalDigits. With 2 decimal digits, "01250" gives 12.50.
            var price = Decimal.Parse(priceString.Replace(".", ""));
            return price / (Decimal) Math.Pow(10d, Currency.DecimalDigits);
        }
    }
}
