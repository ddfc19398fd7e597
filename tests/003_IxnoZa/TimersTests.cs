/*
 * Checks the two day-time schedulers. DailyTimer must fire for a time of day shortly ahead and
 * stay silent for one already past. DayIntervalHandler must call its inner callback inside its
 * interval, call its outer callback outside it, and refuse an interval that ends before it begins.
 * Tests wait on events with timeouts and always stop what they started.
 */
using System;
using System.Threading;
using IxnoZa.Util;
using Xunit;

namespace LorraLin.Tests.IxnoZa
{
	public class TimersTests
	{
		[Fact]
		public void DailyTimerFiresAtItsTimeOfDayAndNotForAPassedOne()
		{
			if (DateTime.Now.TimeOfDay > new TimeSpan(23, 59, 55))
				Thread.Sleep(TimeSpan.FromSeconds(6)); // a trigger two seconds ahead must still be today
			var due = new ManualResetEventSlim();
			var passed = new ManualResetEventSlim();
			// The timer keeps whole seconds: a trigger one second ahead may be under 0.1 s ahead and pass before Run.
			var soon = new DailyTimer(DateTime.Now.AddSeconds(2).TimeOfDay, () => due.Set());
			// Five seconds back is already past today, so this timer must not fire during the
			// wait.
			var gone = new DailyTimer(DateTime.Now.AddSeconds(-5).TimeOfDay, () => passed.Set());
			soon.Run();
			gone.Run();
			try
			{
				Assert.True(due.Wait(TimeSpan.FromSeconds(5)));
				// The passed timer is checked only after waiting up to five seconds for the other
				// one, which gives it the same time to misfire.
				Assert.False(passed.IsSet);
			}
			finally
			{
				// Stopping in finally keeps the timers from running on after the test, whether it
				// passed or failed.
				soon.Stop();
				gone.Stop();
			}
		}

		/// <summary>
		/// Starts a handler and returns the name of the first callback to run. first is only set
		/// while null, so later calls of either callback do not overwrite it.
		/// </summary>
		private static string FirstCallback(TimeSpan begin, TimeSpan end)
		{
			string first = null;
			var called = new ManualResetEventSlim();
			var handler = new DayIntervalHandler(begin, end,
				() => { if (first == null) first = "inner"; called.Set(); },
				() => { if (first == null) first = "outer"; called.Set(); }, 10);
			handler.Start();
			Assert.True(called.Wait(TimeSpan.FromSeconds(5)));
			handler.Stop();
			return first;
		}

		[Fact]
		public void DayIntervalHandlerCallsInnerInsideTheIntervalAndOuterOutside()
		{
			Assert.Equal("inner", FirstCallback(TimeSpan.Zero, new TimeSpan(23, 59, 59, 999)));
			// An empty interval at midnight leaves the current time outside it. The guard skips
			// the check during the first second after midnight.
			if (DateTime.Now.TimeOfDay > TimeSpan.FromSeconds(1))
				Assert.Equal("outer", FirstCallback(TimeSpan.Zero, TimeSpan.Zero));
		}

		[Fact]
		public void DayIntervalHandlerRefusesAnIntervalThatEndsBeforeItBegins()
		{
			// Eighteen o'clock to nine o'clock ends before it begins, so the constructor must
			// throw.
			Assert.ThrowsAny<Exception>(() => new DayIntervalHandler(new TimeSpan(18, 0, 0), new TimeSpan(9, 0, 0), () => { }, () => { }));
		}
	}
}
