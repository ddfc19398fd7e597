using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Runs callbacks (sender = this scheduler, userData as given) at set times, on a timer
	/// thread or, when SynchronizingObject is set, through it (e.g. on a form's UI thread). An
	/// event added without a callback raises Event instead.
	/// </summary>
	public class Scheduler
	{
		/// <summary>
		/// A scheduled call; DateTime is when it runs, in UTC.
		/// </summary>
		public interface IEvent
		{
			DateTime DateTime { get; }
		}

		/// <summary>
		/// NextEventDateTime when nothing is scheduled.
		/// </summary>
		public static readonly DateTime InvalidEventDateTime = DateTime.MinValue;

		private class ScheduledEvent : IEvent
		{
			public DateTime DateTime { get; set; }
			public Deleg<object, object> Callback;
			public object UserData;
		}

		private readonly List<ScheduledEvent> _events = new List<ScheduledEvent>();
		private readonly Timer _timer;

		public Scheduler()
		{
			_timer = new Timer(OnTimer);
		}

		public ISynchronizeInvoke SynchronizingObject { get; set; }

		public event Deleg<object, object> Event;

		public DateTime NextEventDateTime
		{
			get
			{
				lock (_events)
					return _events.Count != 0 ? _events[0].DateTime : InvalidEventDateTime;
			}
		}

		public IEvent AtDateTime(DateTime dateTime, Deleg<object, object> callback, object userData)
		{
			var ev = new ScheduledEvent { DateTime = dateTime.ToUniversalTime(), Callback = callback, UserData = userData };
			lock (_events)
			{
				int i = 0;
				while (i < _events.Count && _events[i].DateTime <= ev.DateTime)
					i++;
				_events.Insert(i, ev);
				if (i == 0)
					ArmTimer();
			}
			return ev;
		}

		public IEvent AddTimeSpan(TimeSpan delay, Deleg<object, object> callback, object userData)
		{
			return AtDateTime(DateTime.UtcNow + delay, callback, userData);
		}

		public IEvent AddSeconds(double seconds, Deleg<object, object> callback, object userData)
		{
			return AddTimeSpan(TimeSpan.FromSeconds(seconds), callback, userData);
		}

		/// <summary>
		/// Raises Event with userData after the given seconds.
		/// </summary>
		public IEvent AddSeconds(double seconds, object userData)
		{
			return AddSeconds(seconds, null, userData);
		}

		public IEvent AddMiliseconds(double miliseconds, Deleg<object, object> callback, object userData)
		{
			return AddTimeSpan(TimeSpan.FromMilliseconds(miliseconds), callback, userData);
		}

		/// <summary>
		/// At utcTimeOfDay (UTC) today if that is still ahead, otherwise tomorrow.
		/// </summary>
		public IEvent AtUtcTimeTodayOrTomorrow(TimeSpan utcTimeOfDay, Deleg<object, object> callback, object userData)
		{
			var now = DateTime.UtcNow;
			var at = now.Date + utcTimeOfDay;
			if (at <= now)
				at = at.AddDays(1);
			return AtDateTime(at, callback, userData);
		}

		/// <summary>
		/// Cancels ev; false when it already ran or was removed (or is null).
		/// </summary>
		public bool Remove(IEvent ev)
		{
			lock (_events)
				return ev is ScheduledEvent scheduled && _events.Remove(scheduled);
		}

		public bool IsScheduled(IEvent ev)
		{
			lock (_events)
				return ev is ScheduledEvent scheduled && _events.Contains(scheduled);
		}

		private void ArmTimer()
		{
			if (_events.Count == 0)
			{
				_timer.Change(Timeout.Infinite, Timeout.Infinite);
				return;
			}
			double due = (_events[0].DateTime - DateTime.UtcNow).TotalMilliseconds;
			_timer.Change((long)Math.Min(Math.Max(0, due), int.MaxValue - 1), Timeout.Infinite);
		}

		private void OnTimer(object state)
		{
			var due = new List<ScheduledEvent>();
			lock (_events)
			{
				var now = DateTime.UtcNow;
				while (_events.Count != 0 && _events[0].DateTime <= now)
				{
					due.Add(_events[0]);
					_events.RemoveAt(0);
				}
				ArmTimer();
			}
			foreach (var ev in due)
				Run(ev);
		}

		private void Run(ScheduledEvent ev)
		{
			Deleg<object, object> callback = ev.Callback ?? Event;
			if (callback == null)
				return;
			var sync = SynchronizingObject;
			try
			{
				if (sync != null && sync.InvokeRequired)
					sync.BeginInvoke(callback, new object[] { this, ev.UserData });
				else
					callback(this, ev.UserData);
			}
			catch (Exception ex)
			{
				CommonLogger.Logger.Exception("Scheduler: error running a scheduled call", ex);
			}
		}
	}
}
