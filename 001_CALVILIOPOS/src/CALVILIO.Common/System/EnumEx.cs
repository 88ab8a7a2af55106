using System;
using System.Linq;
using CALVILIO.Common.Extensions;

namespace CALVILIO.Common.System
{
    public static class EnumEx
    {
        /// <summary>The descriptions of all values of the enum, in declaration order.</summary>
        public static string[] GetDescriptions<T>() where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<Enum>().Select(x => x.GetDescription()).ToArray();
        }
    }
}
