using System;

namespace CALVILIO.POS.Infrastructure.Extensions
{
    public static class DecimalExtensions
    {
        /// <summary>Number of significant decimals: trailing zeros do not count (12.50 has one).</summary>
        public static int DecimalPlaces(this decimal value)
        {
            var normalized = value / 1.0000000000000000000000000000m;
            return (decimal.GetBits(normalized)[3] >> 16) & 0xFF;
        }
    }
}
