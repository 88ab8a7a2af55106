/*
 * Sets up log4net and sends unhandled exceptions to a fatal log entry, then, when the first
 * argument is --uninstall, records today's date as the uninstallation date in the tracking file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net;
using log4net.Config;

namespace CALVILIO.POS.UsageTracker
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            XmlConfigurator.Configure(new FileInfo("log4net.config"));
            // ExceptionObject is typed as object, so a value that is not an Exception is replaced
            // by a generic one before logging.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => HandleUnexpectedException(e.ExceptionObject as Exception ?? new Exception("Error desconocido"));
            Application.ThreadException += (sender, e) => HandleUnexpectedException(e.Exception);

            if (args.FirstOrDefault() == "--uninstall")
            {
                var service = new TrackingService();
                service.Uninstalled();
            }
        }

        private static void HandleUnexpectedException(Exception ex)
        {
            var log = LogManager.GetLogger(typeof(Program));
            log.Fatal("Error inesperado", ex);
        }
    }
}
