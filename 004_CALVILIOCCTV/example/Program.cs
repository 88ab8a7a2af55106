/*
 * Runs a CctvSystem through Show, Configure and NavigateTo with a sample event, and the using
 * block disposes it. The outcome becomes the exit code: 0 on success, or 1 when a CctvException is
 * caught. Any other exception propagates.
 */
using System;
using CALVILIO.CCTV;

namespace CctvExample
{
    /// <summary>
    /// Builds a CctvSystem from the cctv.xml beside the program and drives the DVR through it.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            try
            {
                using (ICctvSystem cctv = new CctvSystem())
                {
                    cctv.Show();
                    cctv.Configure();
                    // The sample event is a ticket payment at a till, stamped with the current
                    // machine name and local time.
                    cctv.NavigateTo(new VideoEvent
                    {
                        MachineName = Environment.MachineName,
                        ApplicationName = "CctvExample",
                        Location = "Caja 1",
                        User = "admin",
                        DateTime = DateTime.Now,
                        Type = "Ticket",
                        Action = "Cobro",
                        Details = "Ticket 1"
                    });
                }
                Console.WriteLine("CCTV: Show, Configure, NavigateTo and Dispose done");
                return 0;
            }
            catch (CctvException ex)
            {
                Console.WriteLine("CCTV error: {0}", ex.Message);
                return 1;
            }
        }
    }
}
