/*
 * These tests check Check's contract methods and Try.To. Require, Ensure and Assert each throw
 * their own exception type when the condition is false. Try.To reruns an action while it throws an
 * exception type handled by its policy, and lets any other exception through.
 */
using System;
using System.IO;
using CALVILIO.Common.DBC;
using CALVILIO.Common.ExceptionHandling;
using CALVILIO.Common.Exceptions;
using Xunit;

namespace CALVILIO.Common.Tests
{
    public class CheckAndTryTests
    {
        [Fact]
        public void A_broken_contract_throws_its_exception_with_the_message()
        {
            Check.Require(true, "not thrown");
            Assert.Equal("bad input", Assert.Throws<PreconditionException>(() => Check.Require(false, "bad input")).Message);
            // Require without a message still throws the precondition exception.
            Assert.Throws<PreconditionException>(() => Check.Require(false));
            Assert.Throws<PostconditionException>(() => Check.Ensure(false, "bad result"));
            Assert.Throws<AssertionException>(() => Check.Assert(false));
        }

        [Fact]
        public void Try_retries_the_handled_exception_then_gives_up_silently()
        {
            var attempts = 0;
            // Retry(3, 1) gives the first attempt plus three retries, so there are 4 attempts;
            // after the last failure no exception reaches the caller.
            Try.To(() => { attempts++; throw new IOException(); }, And.On<IOException>().Retry(3, 1));
            Assert.Equal(4, attempts);

            attempts = 0;
            // FileNotFoundException derives from IOException, so it is handled. The third attempt
            // succeeds, which stops retrying long before 10.
            Try.To(() => { if (++attempts < 3) throw new FileNotFoundException(); }, And.On<IOException>().Retry(10, 1));
            Assert.Equal(3, attempts);
        }

        [Fact]
        public void Try_lets_other_exceptions_through_at_once()
        {
            var attempts = 0;
            Assert.Throws<InvalidOperationException>(() =>
                Try.To(() => { attempts++; throw new InvalidOperationException(); }, And.On<IOException>().Retry(3, 1)));
            // An exception type that is not handled is rethrown after a single attempt, with no
            // retry.
            Assert.Equal(1, attempts);
        }
    }
}
