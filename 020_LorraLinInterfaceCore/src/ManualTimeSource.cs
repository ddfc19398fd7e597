using System;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Clock that stands still between SetCurrentDateTime calls, e.g. at the time of the latest
	/// market data. DateTime.MinValue until first set.
	/// </summary>
	internal class ManualTimeSource : ITimeSource
	{
		private DateTime _current = DateTime.MinValue;

		public void SetCurrentDateTime(DateTime time)
		{
			_current = time;
		}

		public DateTime GetCurrentDateTime()
		{
			return _current;
		}

		public DateTime GetOldestDateTime()
		{
			return _current;
		}

		public TimeSpan GetDifferenceToCurrentTime(DateTime time)
		{
			return _current - time;
		}
	}
}
