/*
 * Paces replayed timestamped entries so that real time between CheckDelay calls follows their
 * timestamp gaps divided by TimeAcceleration. Entries whose time of day is before SpeedLoadUntil
 * pass at once and clear the baseline, as ResetStopwatch does, so the next entry restarts timing.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace LorraLin.App
{
    public class LogDelay
    {
        private double _timeAcceleration = 1;
        private TimeSpan _speedLoadUntil = TimeSpan.MaxValue;

        private Stopwatch _stopwatch = new Stopwatch();
        private DateTime _lastCurTime = DateTime.MinValue;
        private double _lastSleepMiliseconds = 0;

        public double TimeAcceleration
        {
            get { return _timeAcceleration; }
            set { _timeAcceleration = value; }
        }

        public TimeSpan SpeedLoadUntil
        {
            get { return _speedLoadUntil; }
            set { _speedLoadUntil = value; }
        }

        public bool CheckDelay(DateTime curTime)
        {
            if (curTime.TimeOfDay < _speedLoadUntil)
            {
                _lastCurTime = DateTime.MinValue;
                return false;
            }
            else if (_lastCurTime == DateTime.MinValue)
            {
                // With no baseline, this entry only starts the timer and becomes the reference
                // point, without sleeping.
                _stopwatch = Stopwatch.StartNew();
                _lastCurTime = curTime;
                return false;
            }
            else
            {
                double elapsedMiliseconds = _stopwatch.ElapsedMilliseconds;
                double miliseconds = curTime.Subtract(_lastCurTime).TotalMilliseconds;
                miliseconds /= _timeAcceleration;
                // Example: entries 3000 ms apart at acceleration 2 need 1500 ms; with 400 ms
                // already elapsed the delay is 1100, then capped to 1000.
                int delay = (int)(miliseconds - elapsedMiliseconds);
                // When no sleep is needed the baseline is kept, so later gaps are measured from
                // the last entry that slept.
                if (delay > 0)
                {
                    if (delay > 1000) delay = 1000;
                    Thread.Sleep(delay);
                    _stopwatch = Stopwatch.StartNew();
                    _lastSleepMiliseconds = delay;
                    _lastCurTime = curTime;
                    return true;
                }
                else
                    return false;
            }
        }

        public void ResetStopwatch()
        {
            _lastCurTime = DateTime.MinValue;
            _stopwatch.Stop();
        }
    }
}
