/*
 * Small helpers for joining strings with a separator and for reading the first attribute of a
 * given type from an assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GetLogs
{
    public static class Extensions
    {
        public static string Join(this IEnumerable<string> strings, string separator)
        {
            return string.Join(separator, strings.ToArray());
        }

        /// <summary>
        /// Returns null when the assembly has no attribute of that type.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute
        {
            return assembly.GetCustomAttributes(typeof(TAttribute), true).Cast<TAttribute>().FirstOrDefault();
        }
    }
}
