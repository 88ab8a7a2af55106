/*
 * Holds the outcome of an XML import: success, or failure with a message and possibly the
 * exception that caused it. Instances are built only through the static factories.
 */
using System;
using System.Data.SqlClient;
using CALVILIO.POS.Common;
using CALVILIO.POS.Infrastructure.Localization;

namespace CALVILIO.POS.Server.IntegrationServices
{
    public class XmlImportResult
    {
        public static XmlImportResult Valid()
        {
            return new XmlImportResult(true, "", Maybe<Exception>.Empty);
        }

        public static XmlImportResult Failure(string failure)
        {
            return new XmlImportResult(false, failure, Maybe<Exception>.Empty);
        }

        public static XmlImportResult Failure(string message, Exception ex)
        {
            // Only one level is unwrapped: when the direct inner exception is a SqlException, that
            // is kept and reported instead of the wrapper.
            if (ex.InnerException is SqlException)
                ex = ex.InnerException;

            // For example, "Import failed" with an exception message "timeout" becomes "Import
            // failed\r\nError: timeout".
            message += String.Format("\r\nError: {0}", ex.Message);
            return new XmlImportResult(false, message, ex);
        }

        private XmlImportResult(bool success, string failureMessage, Maybe<Exception> ex)
        {
            FailureMessage = failureMessage;
            Success = success;
            Exception = ex;
        }

        public Maybe<Exception> Exception { get; private set; }
        public string FailureMessage { get; private set; }
        public bool Success { get; private set; }
    }
}
