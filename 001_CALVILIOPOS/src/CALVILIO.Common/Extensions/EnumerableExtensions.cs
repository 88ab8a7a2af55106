using System;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIO.Common.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on every item now and returns the same sequence.</summary>
        public static IEnumerable<T> Each<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
            return source;
        }

        /// <summary>Same items in the same order (two nulls are equal).</summary>
        public static bool StrictEquals<T>(this IEnumerable<T> source, IEnumerable<T> other)
        {
            if (source == null || other == null)
                return source == null && other == null;
            return source.SequenceEqual(other);
        }
    }
}
