using System.Drawing.Printing;
using System.Linq;

namespace CALVILIO.POS.Infrastructure.Printing
{
    public interface IPrinterManager
    {
        string[] GetInstalledPrinters();
    }
}

namespace CALVILIO.POS.Infrastructure.Printing.Impl
{
    // The printers installed on the server machine, as the operating system's spooler lists them.
    public class PrinterManager : IPrinterManager
    {
        public string[] GetInstalledPrinters()
        {
            return PrinterSettings.InstalledPrinters.Cast<string>().ToArray();
        }
    }
}
