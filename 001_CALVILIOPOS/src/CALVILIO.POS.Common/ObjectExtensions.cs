namespace CALVILIO.POS.Common
{
    public static class ObjectExtensions
    {
        /// <summary>The value as the only element of a new array.</summary>
        public static T[] AsArray<T>(this T value)
        {
            return new[] { value };
        }
    }
}
