using System.Globalization;

namespace CALVILIO.POS.Common
{
    /// <summary>The product's currency: euro, with two decimal digits.</summary>
    public static class Currency
    {
        public const int DecimalDigits = 2;
        public const string Symbol = "€";

        /// <summary>The amount rounded to DecimalDigits in the current culture, then the symbol: "12,50 €".</summary>
        public static string ToCurrencyAndSymbolString(decimal amount)
        {
            return amount.ToString("N" + DecimalDigits, CultureInfo.CurrentCulture) + " " + Symbol;
        }
    }
}
