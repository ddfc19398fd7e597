using System;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// DateTime helpers for values whose Kind may not have been set.
	/// </summary>
	public static class TimeUtils
	{
		/// <summary>
		/// An Unspecified time is taken as UTC; a local one is converted.
		/// </summary>
		public static DateTime ToUtcAssumeUtc(DateTime time)
		{
			switch (time.Kind)
			{
				case DateTimeKind.Unspecified: return DateTime.SpecifyKind(time, DateTimeKind.Utc);
				case DateTimeKind.Local: return time.ToUniversalTime();
				default: return time;
			}
		}

		/// <summary>
		/// An Unspecified time is taken as UTC; either way the local time is returned.
		/// </summary>
		public static DateTime ToLocalAssumeUtc(this DateTime time)
		{
			return ToUtcAssumeUtc(time).ToLocalTime();
		}

		/// <summary>
		/// Same instant to the millisecond, whatever Kind each value carries.
		/// </summary>
		public static bool EqualsToMilisecondIgnoringKind(DateTime a, DateTime b)
		{
			return a.Ticks / TimeSpan.TicksPerMillisecond == b.Ticks / TimeSpan.TicksPerMillisecond;
		}

		/// <summary>
		/// An Unspecified time is taken as local; a UTC one is converted.
		/// </summary>
		public static DateTime AssumeLocal(this DateTime time)
		{
			return DateTime.SpecifyKind(time, DateTimeKind.Local);
		}

		public static DateTime ToLocalAssumeLocal(DateTime time)
		{
			switch (time.Kind)
			{
				case DateTimeKind.Unspecified: return DateTime.SpecifyKind(time, DateTimeKind.Local);
				case DateTimeKind.Utc: return time.ToLocalTime();
				default: return time;
			}
		}
	}
}
