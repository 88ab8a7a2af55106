using System;
using System.Threading;
using System.Windows.Forms;
using log4net;

namespace CALVILIO.POS.ApplicationCore.Common
{
    /// <summary>Logs every exception that no code caught, on the UI thread and on any other thread.</summary>
    public class GlobalExceptionHandler
    {
        private readonly ILog logger;

        public GlobalExceptionHandler(ILog logger)
        {
            this.logger = logger;
        }

        public void AttachToUnhandledExceptions()
        {
            Application.ThreadException += (sender, e) => Handle(e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Handle(e.ExceptionObject as Exception);
        }

        private void Handle(Exception exception)
        {
            logger.Error("Excepción no controlada", exception);
        }
    }
}
