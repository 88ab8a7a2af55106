using System;
using System.ComponentModel;
using System.Linq;

namespace CALVILIO.Common.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>The text of the value's [Description] attribute, or its name when it has none.</summary>
        public static string GetDescription(this Enum value)
        {
            var name = value.ToString();
            var field = value.GetType().GetField(name);
            if (field == null)
                return name;
            var attribute = field.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault();
            return attribute == null ? name : attribute.Description;
        }
    }
}
