/*
 * These tests cover BuildType, which picks between the standard and Mini editions, and Maybe<T>,
 * which wraps a possibly null value. Maybe skips conversions and actions when empty and supplies a
 * fallback value.
 */
using System;
using Xunit;

namespace CALVILIO.POS.Common.Tests
{
    public class BuildTypeTests
    {
        [Fact]
        public void The_standard_edition_takes_the_first_delegate_and_Mini_the_second()
        {
            // Choose returns the result of the first delegate for Standard and of the second for
            // Mini.
            Assert.Equal("standard", BuildType.Standard.Choose(() => "standard", () => "mini"));
            Assert.Equal("mini", BuildType.Mini.Choose(() => "standard", () => "mini"));

            string done = null;
            // DoTheRightThing runs the action that matches the edition, here the Mini one.
            BuildType.Mini.DoTheRightThing(() => done = "standard", () => done = "mini");
            Assert.Equal("mini", done);
        }

        [Fact]
        public void The_setting_names_the_edition_and_anything_else_means_standard()
        {
            // Assert.Same shows FromName returns the shared instances. Only "mini" gives Mini;
            // null and unknown names give Standard.
            Assert.Same(BuildType.Mini, BuildType.FromName("mini"));
            Assert.Same(BuildType.Standard, BuildType.FromName(null));
            Assert.Same(BuildType.Standard, BuildType.FromName("Other"));
            // The test host has no BuildType setting.
            Assert.Same(BuildType.Standard, BuildType.Current);
        }
    }

    public class MaybeTests
    {
        private class Customer
        {
            public string PriceList;
        }

        [Fact]
        public void A_missing_value_is_empty_and_skips_conversions_and_actions()
        {
            Customer nobody = null;
            var maybe = nobody.ToMaybe();
            // A null reference becomes the Empty value, compared here with ==.
            Assert.True(maybe == Maybe<Customer>.Empty);
            // On an empty Maybe the conversion is never called, since c.PriceList would throw on
            // null; GetValueOr then calls the fallback, giving "pos list".
            Assert.Equal("pos list", maybe.Convert(c => c.PriceList.ToMaybe()).GetValueOr(() => "pos list"));
            // Apply on an empty Maybe does not run the action; if it did, the test would throw.
            maybe.Apply(c => throw new InvalidOperationException());
            string matched = null;
            maybe.Match(() => matched = "empty", c => matched = "present");
            Assert.Equal("empty", matched);
        }

        [Fact]
        public void A_present_value_converts_and_a_null_result_becomes_empty()
        {
            var maybe = new Customer { PriceList = "vip" }.ToMaybe();
            // A conversion that returns a Maybe is flattened, giving "vip". A plain result is
            // wrapped instead: "vip".Length gives 3.
            Assert.Equal("vip", maybe.Convert(c => c.PriceList.ToMaybe()).GetValueOr("general"));
            Assert.Equal(3, maybe.Convert(c => c.PriceList.Length).GetValueOr(0));
            // A conversion that returns null produces Empty instead of a Maybe holding null.
            Assert.True(new Customer().ToMaybe().Convert(c => c.PriceList) == Maybe<string>.Empty);
            Assert.False(maybe == Maybe<Customer>.Empty);
        }
    }
}
