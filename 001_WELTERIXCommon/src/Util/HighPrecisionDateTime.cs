using System;
using System.Diagnostics;

namespace WELTERIX.Common.Util
{
    /// <summary>
    /// Clock finer than DateTime.UtcNow: the system time read once at construction plus the
    /// Stopwatch time elapsed since.
    /// </summary>
    public class HighPrecisionDateTime
    {
        private DateTime startUtc = DateTime.UtcNow;
        private Stopwatch stopwatch = Stopwatch.StartNew();

        public DateTime UtcNow
        {
            get { return startUtc.AddTicks(stopwatch.Elapsed.Ticks); }
        }
    }
}
