using System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Domain;
using log4net;

namespace CALVILIO.POS.Server.Exceptions
{
    /// <summary>
    /// Turns whatever a request ended in into the response the client receives: an ErrorMessage with
    /// the exception's message. Refusals the client can act on (another version, a licence, a domain rule) are
    /// logged as warnings, anything else as an error with its stack.
    /// </summary>
    public static class ExceptionTranslator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ExceptionTranslator));

        public static AbstractMessage LogAndTranslate(AbstractMessage request, Exception exception)
        {
            var requestName = request == null ? "<null>" : request.GetType().Name;
            if (exception is VersionCompatibilityException || exception is LicenseException || exception is DomainException)
                log.WarnFormat("Petición {0} rechazada: {1}", requestName, exception.Message);
            else
                log.Error(string.Format("Error al procesar la petición {0}", requestName), exception);

            return new ErrorMessage { Message = exception.Message };
        }
    }
}
