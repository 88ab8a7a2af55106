/*
 * Contract checks do nothing when the condition holds and throw when it is false. Require throws
 * PreconditionException, Ensure throws PostconditionException and Assert throws
 * AssertionException, so a catch can tell which kind of check broke.
 */
using CALVILIO.Common.Exceptions;

namespace CALVILIO.Common.DBC
{
    /// <summary>
    /// Design by contract: a broken precondition (Require), postcondition (Ensure) or internal
    /// assertion (Assert) throws at once.
    /// </summary>
    public static class Check
    {
        public static void Require(bool assertion)
        {
            // Without a message, the exception carries the fixed text "Precondition failed."
            Require(assertion, "Precondition failed.");
        }

        public static void Require(bool assertion, string message)
        {
            if (!assertion)
                throw new PreconditionException(message);
        }

        /// <summary>
        /// Ensure has no overload without a message, so every postcondition states its own text.
        /// </summary>
        public static void Ensure(bool assertion, string message)
        {
            if (!assertion)
                throw new PostconditionException(message);
        }

        public static void Assert(bool assertion)
        {
            Assert(assertion, "Assertion failed.");
        }

        public static void Assert(bool assertion, string message)
        {
            if (!assertion)
                throw new AssertionException(message);
        }
    }
}
