using CALVILIO.POS.Domain.Infrastructure;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>Opens the cash drawer wired to a ticket printer: the ESC/POS pulse "ESC p 0" on the drawer pin 2 (25 ms on, 250 ms off).</summary>
    public class CashdrawerService : ICashdrawerService
    {
        private static readonly byte[] OpenDrawer = { 0x1B, 0x70, 0x00, 0x19, 0xFA };
        private readonly IPrinter printer;

        public CashdrawerService(IPrinter printer)
        {
            this.printer = printer;
        }

        public void Open(string printerName)
        {
            if (!string.IsNullOrEmpty(printerName))
                printer.Print(printerName, OpenDrawer);
        }
    }
}
