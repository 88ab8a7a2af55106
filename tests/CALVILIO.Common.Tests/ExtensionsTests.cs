/*
 * These tests check enum description helpers, namespace tests on types, and small sequence helpers
 * from CALVILIO.Common.
 */
using System.ComponentModel;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;
using Xunit;

namespace CALVILIO.Common.Tests
{
    public enum Mode
    {
        /// <summary>
        /// Only Never has a Description, so Always's description falls back to its member name, as
        /// the first assertion shows.
        /// </summary>
        [Description("Nunca")] Never,
        Always
    }

    public class ExtensionsTests
    {
        [Fact]
        public void Enum_descriptions_turn_back_into_their_values()
        {
            Assert.Equal(new[] { "Nunca", "Always" }, EnumEx.GetDescriptions<Mode>());
            Assert.Equal("Nunca", Mode.Never.GetDescription());
            Assert.Equal(Mode.Never, "Nunca".ToEnum<Mode>());
            // "always" still maps to Always, so matching ignores case.
            Assert.Equal(Mode.Always, "always".ToEnum<Mode>());
        }

        [Fact]
        public void IsUnderNamespace_takes_the_namespace_and_those_below_it()
        {
            Assert.True(typeof(ExtensionsTests).IsUnderNamespace("CALVILIO.Common"));
            Assert.True(typeof(ExtensionsTests).IsUnderNamespace("CALVILIO.Common.Tests"));
            // "CALVILIO.Com" is a prefix of the string but not a whole namespace segment, so it
            // does not count.
            Assert.False(typeof(ExtensionsTests).IsUnderNamespace("CALVILIO.Com"));
            Assert.True(typeof(Xsd.XsdLocator).NamespaceEndsWith(".Xsd"));
        }

        [Fact]
        public void Sequence_helpers()
        {
            var seen = 0;
            var items = new[] { 1, 2, 3 };
            // Each runs the action on every item and returns the same array: 1 + 2 + 3 gives 6.
            Assert.Same(items, items.Each(x => seen += x));
            Assert.Equal(6, seen);
            Assert.True('3'.IsIn('2', '3'));
            Assert.False("x".IsIn("pending", "invoiced"));
            // Two nulls are strictly equal, null and an array are not, and order matters: {a,b}
            // differs from {b,a}.
            Assert.True(((string[])null).StrictEquals(null));
            Assert.False(new[] { "a" }.StrictEquals(null));
            Assert.False(new[] { "a", "b" }.StrictEquals(new[] { "b", "a" }));
        }
    }
}
