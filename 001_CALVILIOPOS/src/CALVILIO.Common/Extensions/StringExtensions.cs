using System;
using System.Linq;

namespace CALVILIO.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>Short form of <see cref="FormatWith"/>.</summary>
        public static string F(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Turns a text back into the enum value whose description (see
        /// <see cref="EnumExtensions.GetDescription"/>) or name it is; names match ignoring case.
        /// </summary>
        public static T ToEnum<T>(this string text) where T : struct
        {
            var byDescription = Enum.GetValues(typeof(T)).Cast<Enum>().FirstOrDefault(x => x.GetDescription() == text);
            if (byDescription != null)
                return (T)(object)byDescription;
            return (T)Enum.Parse(typeof(T), text, true);
        }
    }
}
