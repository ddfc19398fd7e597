using System;
using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// The program's clock over several time sources (market data, a loaded log). With no source
    /// that has a time yet (a market-data clock is DateTime.MinValue until its first data) it is
    /// the machine's clock.
    /// </summary>
    internal class CompositeTimeSource : ITimeSource
    {
        private readonly List<ITimeSource> _timeSources = new List<ITimeSource>();

        public List<ITimeSource> TimeSources
        {
            get { return _timeSources; }
        }

        /// <summary>
        /// The latest of the sources' times.
        /// </summary>
        public DateTime GetCurrentDateTime()
        {
            if (_timeSources.Count == 0)
                return DateTime.Now;

            DateTime latest = DateTime.MinValue;
            foreach (ITimeSource source in _timeSources)
            {
                DateTime time = source.GetCurrentDateTime();
                if (time > latest)
                    latest = time;
            }
            return latest == DateTime.MinValue ? DateTime.Now : latest;
        }

        /// <summary>
        /// The earliest of the sources' times: the source that lags most.
        /// </summary>
        public DateTime GetOldestDateTime()
        {
            if (_timeSources.Count == 0)
                return DateTime.Now;

            DateTime oldest = DateTime.MaxValue;
            foreach (ITimeSource source in _timeSources)
            {
                DateTime time = source.GetOldestDateTime();
                if (time < oldest && time != DateTime.MinValue)
                    oldest = time;
            }
            return oldest == DateTime.MaxValue ? DateTime.Now : oldest;
        }

        public TimeSpan GetDifferenceToCurrentTime(DateTime time)
        {
            return GetCurrentDateTime() - time;
        }
    }
}
