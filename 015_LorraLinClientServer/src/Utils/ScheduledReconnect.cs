/*
 * Restarts a connector at set times of day. Setting Times picks the nearest listed time of day
 * after now, or else the earliest one tomorrow, and books it on the common scheduler. When it
 * fires, OnReconnect stops and starts a connector that is Started or Error, then books the next
 * time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.ClientServer.Utils
{
    public class ScheduledReconnect
    {
        private IConnector _connector;
        private Scheduler.IEvent _nextReconnectEvent;
        private List<DateTime> _times;

        public ScheduledReconnect(IConnector connector)
        {
            _connector = connector;
        }

        public List<DateTime> Times
        {
            get { return _times; }
            set
            {
                _times = value;
                UpdateScheduling();
            }
        }

        private void UpdateScheduling()
        {
            var now = DateTime.Now;
            var nextTime = DateTime.MaxValue;
            var scheduler = CommonScheduler.Scheduler;

            if (_times == null)
            {
                if (_nextReconnectEvent != null && scheduler != null)
                {
                    scheduler.Remove(_nextReconnectEvent);
                    _nextReconnectEvent = null;
                }
                return;
            }

            // A booked event is kept, so a new non-null list takes effect only after that event
            // fires; OnReconnect clears the field first so the next booking can happen.
            if (_nextReconnectEvent != null)
                return;

            foreach (var t in _times)
            {
                // Only TimeOfDay is compared and dates are ignored. Example: with times 06:00 and
                // 18:00, a call at 12:00 gives 18:00 today; at 20:00 neither is later, so the next
                // loop gives 06:00 tomorrow.
                if (t.TimeOfDay > now.TimeOfDay && t.TimeOfDay < nextTime.TimeOfDay)
                    nextTime = DateTime.Today.Add(t.TimeOfDay);
            }

            // If no time is left today, the earliest time tomorrow is used.
            if (nextTime == DateTime.MaxValue)
            {
                foreach (var t in _times)
                {
                    if (t.TimeOfDay < nextTime.TimeOfDay)
                        nextTime = DateTime.Today.AddDays(1).Add(t.TimeOfDay);
                }
            }

            // Nothing is scheduled only when the list holds no times.
            if (nextTime != DateTime.MaxValue)
            {
                _nextReconnectEvent = scheduler.AtDateTime(nextTime, OnReconnect, null);
            }
        }

        private void OnReconnect(object sender, object userData)
        {
            _nextReconnectEvent = null;

            // A connector in any other status is left alone, and the next time is still booked
            // below.
            if (_connector.Status == ConnectionStatus.Started || _connector.Status == ConnectionStatus.Error)
            {
                string cname = "target";
                INameProvider namable = _connector as INameProvider;
                if (namable != null)
                {
                    var name = namable.GetName(this);
                    if (!string.IsNullOrEmpty(name))
                        cname = name;
                }
                if (_connector.Status == ConnectionStatus.Error)
                    Log.Info("Reconnecting to {1} according to schedule (State was {0})", _connector.Status, cname);
                else
                    Log.Info("Reconnecting to {0} according to schedule", cname);
                _connector.Stop();
                // Stop is followed by a blocking one-second pause before Start.
                Thread.Sleep(1000);
                _connector.Start();
            }

            UpdateScheduling();
        }
    }
}
