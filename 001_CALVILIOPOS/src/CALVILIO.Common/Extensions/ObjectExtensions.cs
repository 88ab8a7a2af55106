using System.Linq;

namespace CALVILIO.Common.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>True when the value equals any of the candidates.</summary>
        public static bool IsIn<T>(this T value, params T[] candidates)
        {
            return candidates != null && candidates.Contains(value);
        }
    }
}
