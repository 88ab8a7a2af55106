using System;
using System.Collections.Generic;

// ForEach over any sequence was reached through `using Castle.Core;` in some callers and through
// CALVILIO imports in others; Castle.Core 5 no longer has it. Declared in the root namespace
// CALVILIO so that every CALVILIO.* file finds exactly this one, whatever it imports.
namespace CALVILIO
{
    public static class ForEachExtension
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}
