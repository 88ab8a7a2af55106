using System;

namespace CALVILIO.Common.System
{
    /// <summary>
    /// The clock the code reads. Tests replace <see cref="Now"/> (SystemTime.Now = () => date) and
    /// put back () => DateTime.Now afterwards.
    /// </summary>
    public static class SystemTime
    {
        public static Func<DateTime> Now = () => DateTime.Now;

        public static DateTime Today()
        {
            return Now().Date;
        }

        public static DateTime NowTruncToSeconds()
        {
            var now = Now();
            return new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, now.Kind);
        }
    }
}
