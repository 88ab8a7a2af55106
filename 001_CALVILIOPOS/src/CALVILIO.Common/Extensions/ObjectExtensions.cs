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

        /// <summary>The value seen as a T; a value of another type is a contract failure.</summary>
        public static T As<T>(this object value) where T : class
        {
            var result = value as T;
            DBC.Check.Require(value == null || result != null, string.Format("{0} is not a {1}", value == null ? "" : value.GetType().Name, typeof(T).Name));
            return result;
        }
    }
}
