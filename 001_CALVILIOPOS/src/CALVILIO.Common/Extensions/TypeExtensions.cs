using System;

namespace CALVILIO.Common.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>A class that can be instantiated: not abstract, not an interface, not an open generic.</summary>
        public static bool IsConcreteType(this Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters;
        }

        public static bool IsAssignableTo<T>(this Type type)
        {
            return type.IsAssignableTo(typeof(T));
        }

        public static bool IsAssignableTo(this Type type, Type target)
        {
            return target.IsAssignableFrom(type);
        }

        /// <summary>True for the namespace itself and any namespace below it.</summary>
        public static bool IsUnderNamespace(this Type type, string @namespace)
        {
            var own = type.Namespace ?? string.Empty;
            return own == @namespace || own.StartsWith(@namespace + ".", StringComparison.Ordinal);
        }

        public static bool NamespaceEndsWith(this Type type, string suffix)
        {
            return (type.Namespace ?? string.Empty).EndsWith(suffix, StringComparison.Ordinal);
        }
    }
}
