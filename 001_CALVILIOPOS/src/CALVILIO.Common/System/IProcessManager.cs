using System;

namespace CALVILIO.Common.System
{
    public interface IProcessManager
    {
        /// <summary>Starts the program and returns at once.</summary>
        void Run(string file);

        /// <summary>
        /// Starts the program and waits for it to end, at most <paramref name="timeout"/> (-1 ms waits
        /// without limit). True when it ended in time; a program still running is left running.
        /// </summary>
        bool RunAndWait(string file, string arguments, TimeSpan timeout);
    }
}
