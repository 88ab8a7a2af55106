/*
 * Exceptions for broken contracts. Catching DesignByContractException catches all three kinds,
 * while the subtype shows whether a precondition, a postcondition or an assertion failed. Each one
 * carries only a message.
 */
using System;

namespace CALVILIO.Common.Exceptions
{
    /// <summary>Thrown by <see cref="DBC.Check"/> when a contract is broken.</summary>
    [Serializable]
    public class DesignByContractException : Exception
    {
        public DesignByContractException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class PreconditionException : DesignByContractException
    {
        public PreconditionException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class PostconditionException : DesignByContractException
    {
        public PostconditionException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class AssertionException : DesignByContractException
    {
        public AssertionException(string message) : base(message)
        {
        }
    }
}
