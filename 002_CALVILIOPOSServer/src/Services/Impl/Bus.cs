/*
 * Dispatches each incoming message to its handler, resolved from the Castle kernel, and returns
 * the handler's response. Process sets the thread localizer's language from the sender, rejects
 * clients whose version differs from the server's, and resolves AbstractMessageHandler<T> for the
 * message's runtime type. It then runs the handler, retrying selected SQL Server errors. An
 * exception is turned into a response through ExceptionTranslator instead of being thrown, and the
 * handler and localizer are released on every path.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    using System;
    using System.Threading;
    using CALVILIO.POS.Bus;
    using Castle.MicroKernel;
    using Common.Exceptions;
    using Common.Localization;
    using Handlers;
    using Handlers.Common;
    using log4net;
    using CALVILIO.POS.Bus.Common.Messages;
    using Exceptions;
    using System.Data.SqlClient;
    using CALVILIO.POS.Infrastructure.Localization;
    using System.Windows.Forms;

    public class Bus : IBus
    {
        /// <summary>
        /// Allows up to five retries, so a handler runs at most six times for one request.
        /// </summary>
        private const int MAX_RETRIES_ON_DB_EXCEPTION = 5;
        /// <summary>
        /// The SQL Server error number raised for a deadlock victim.
        /// </summary>
        private const int SQL_DEAD_LOCK_NUMBER = 1205;
        private readonly ILog logger;
        private readonly IKernel kernel;
        private readonly ILocalizerFactory localizerFactory;

        public Bus(ILog logger, IKernel kernel, ILocalizerFactory localizerFactory)
        {         
            this.logger = logger;
            this.localizerFactory = localizerFactory;
            this.kernel = kernel;
        }

        public AbstractMessage Process(AbstractMessage request)
        {
            AbstractMessage response;

            IMessageHandler handler = null;
            ILocalizer localizer = null;
            try
            {
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("[SRV] - Recibido: {0}", request.GetType().Name);
                }

                localizer = localizerFactory.GetCurrentThreadLocalizer();
                // A null or empty language code keeps the localizer's current language.
                if (!string.IsNullOrEmpty(request.Sender.LanguageCode))
                    localizer.SetLanguageCode(request.Sender.LanguageCode);
                CheckVersionCompatibility(request);
                // For example, a request of runtime type FooMessage resolves
                // AbstractMessageHandler<FooMessage>. If no handler is registered, resolution
                // throws and the error is translated like any other.
                Type handlerType = typeof(AbstractMessageHandler<>).MakeGenericType(request.GetType());
                handler = ((IMessageHandler)(kernel.Resolve(handlerType)));
                response = HandleAndRetryDBError(request, handler);
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("[SRV] - Enviado: {0}", response.GetType().Name);
                }
            }
            catch (Exception ex)
            {
                response = ExceptionTranslator.LogAndTranslate(request, ex);
            }
            finally
            {
                // handler is still null if resolution failed, so only a handler that was actually
                // resolved is returned to the kernel.
                if (handler != null)
                    kernel.ReleaseComponent(handler);

                if (localizer != null)
                    localizerFactory.Destroy(localizer);
            }
            return response;
        }

        private AbstractMessage HandleAndRetryDBError(AbstractMessage request, IMessageHandler handler)
        {
            int currentRetries = 0;
            while (true)
            {
                try
                {
                    return handler.Handle(request);
                }
                catch (Exception ex)
                {
                    // currentRetries is passed before it is incremented. Failures one to five see
                    // the values 0 to 4 and may retry; the sixth sees 5, and throw rethrows it
                    // with its original stack trace.
                    if (CannotRecoverFromDBError(ex, currentRetries++))
                    {
                        throw;
                    }
                    logger.WarnFormat("Se ha producido un error recuperable en la BD. Se reintentará la operación. Mensaje de Error: {0}", ex.Message); 
                    // Waits a fixed 100 ms, then runs the whole handler again.
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Walks the InnerException chain and returns the first SqlException it finds, or null when
        /// none is wrapped.
        /// </summary>
        private static SqlException GetSqlExceptionFrom(Exception exception)
        {
            var current = exception;
            while (current != null)
            {
                if (current is SqlException)
                    return (SqlException)current;
                current = current.InnerException;
            }
            return null;
        }

        /// <summary>
        /// A retry is allowed only while the limit has not been reached and a SqlException in the
        /// chain is either a deadlock or has a message naming UQ__DeliveryNote or UQ__Invoice. An
        /// exception with no SqlException inside is never retried.
        /// </summary>
        private static bool CannotRecoverFromDBError(Exception maybeDbException, int currentRetries)
        {
            if (currentRetries == MAX_RETRIES_ON_DB_EXCEPTION)
                return true;            
            SqlException sqlError = GetSqlExceptionFrom(maybeDbException);
            if (sqlError == null)
                return true;
            if (sqlError.Number == SQL_DEAD_LOCK_NUMBER)
                return false;

            if (sqlError.Message.Contains("UQ__DeliveryNote") || sqlError.Message.Contains("UQ__Invoice"))
                return false;

            return true;
        }

        private void CheckVersionCompatibility(AbstractMessage request)
        {
            // An exact string comparison with Application.ProductVersion, so any difference is
            // rejected whichever side is newer. The exception is logged here and then translated
            // into a response by Process.
            string appServerVersion = Application.ProductVersion;
            string appClientVersion = request.Sender.ApplicationVersion;
            if (appClientVersion != appServerVersion)
            {
                string message = string.Format("El servidor dispone de la versión '{0}'. Es necesario actualizar la versión '{1}' de la aplicación '{2}'", 
                                                appServerVersion, 
                                                appClientVersion,
                                                request.Sender.ApplicationName);
                var ex = new VersionCompatibilityException(message);
                logger.WarnFormat("Intento de conexión de cliente: {0}", ex.Message);
                throw ex;
            }
        }
    }
}
