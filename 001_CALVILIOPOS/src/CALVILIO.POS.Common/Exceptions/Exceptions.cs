/*
 * Exception types for an invalid customer CIF, payment or price list, a missing ticket, a client
 * and server version mismatch, printing, and licence errors. All derive directly from Exception.
 * LicenseException also carries a LicenseErrorType; the others add only a message.
 */
using System;

namespace CALVILIO.POS.Common.Exceptions
{
    public class InvalidCustomerCifException : Exception
    {
        public InvalidCustomerCifException(string message) : base(message)
        {
        }
    }

    public class InvalidPaymentException : Exception
    {
        public InvalidPaymentException(string message) : base(message)
        {
        }
    }

    public class InvalidPriceListException : Exception
    {
        public InvalidPriceListException(string message) : base(message)
        {
        }
    }

    public class TicketNotFoundException : Exception
    {
        /// <summary>
        /// Builds its Spanish message from the id with a fixed format string rather than through
        /// the localizer, so it reads the same in every language.
        /// </summary>
        public TicketNotFoundException(int ticketId) : base(string.Format("No existe el ticket {0}", ticketId))
        {
        }
    }

    /// <summary>The client's application version differs from the server's.</summary>
    public class VersionCompatibilityException : Exception
    {
        public VersionCompatibilityException(string message) : base(message)
        {
        }
    }

    public class PrintException : Exception
    {
        public PrintException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException.
        /// </summary>
        public PrintException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Its single member, NotEnoughPrivileges, has the value 0, which is also what an unset field
    /// of this type holds.
    /// </summary>
    public enum LicenseErrorType
    {
        NotEnoughPrivileges
    }

    public class LicenseException : Exception
    {
        public LicenseException(string message, LicenseErrorType errorType) : base(message)
        {
            ErrorType = errorType;
        }

        public LicenseErrorType ErrorType { get; private set; }
    }
}
