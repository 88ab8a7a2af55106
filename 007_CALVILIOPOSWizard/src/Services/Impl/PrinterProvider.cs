/*
 * Returns the names of the printers installed on this machine, copied from
 * PrinterSettings.InstalledPrinters into a new string array.
 */
using System.Collections;
using System.Drawing.Printing;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class PrinterProvider : IPrinterProvider
    {
        #region IPrinterProvider Members

        public string[] GetSystemPrinters()
        {
            return (string[])new ArrayList(PrinterSettings.InstalledPrinters).ToArray(typeof(string));
        }

        #endregion
    }
}
