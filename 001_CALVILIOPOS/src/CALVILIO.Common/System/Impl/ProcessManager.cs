/*
 * Starts programs directly, without the shell, and can wait a bounded time for them to end.
 */
using System;
using System.Diagnostics;

namespace CALVILIO.Common.System.Impl
{
    public class ProcessManager : IProcessManager
    {
        public void Run(string file)
        {
            // Disposing releases only the Process object; the started program keeps running.
            using (Process.Start(new ProcessStartInfo(file) { UseShellExecute = false }))
            {
            }
        }

        public bool RunAndWait(string file, string arguments, TimeSpan timeout)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            {
                // For example, 30 seconds becomes 30000 ms, and -1 ms becomes -1, which waits
                // without limit.
                return process.WaitForExit((int)timeout.TotalMilliseconds);
            }
        }
    }
}
