/*
 * Checks the WorkDays calendar. Movable holidays are computed from Easter, one fixed holiday
 * depends on the year, and weekends are never working days. The tests also cover working-day
 * stepping with an optional list of extra closed days, counting days between two dates, and the
 * exchange calendar versus the national one.
 */
using System;
using IxnoZa.Util;
using Xunit;

namespace LorraLin.Tests.IxnoZa
{
	public class WorkDaysTests
	{
		[Fact]
		public void MovableHolidaysFollowEaster()
		{
			// Easter 2024 is 31 March: carnival 12-13 Feb, Good Friday 29 Mar, Corpus Christi 30 May.
			Assert.False(WorkDays.isWorkingDay(new DateTime(2024, 2, 12)));
			Assert.False(WorkDays.isWorkingDay(new DateTime(2024, 2, 13)));
			Assert.False(WorkDays.isWorkingDay(new DateTime(2024, 3, 29)));
			Assert.False(WorkDays.isWorkingDay(new DateTime(2024, 5, 30)));
			Assert.True(WorkDays.isWorkingDay(new DateTime(2024, 2, 14)));
			// A Saturday is never a working day, whatever the holiday list says.
			Assert.False(WorkDays.isWorkingDay(new DateTime(2024, 2, 17)));
		}

		[Fact]
		public void TwentiethOfNovemberIsAHolidayFrom2024On()
		{
			// The same calendar day is a working day in the earlier year and a holiday in the
			// later one, so this holiday's rule depends on the year.
			Assert.True(WorkDays.isWorkingDay(new DateTime(2023, 11, 20)));
			Assert.False(WorkDays.isWorkingDay(new DateTime(2024, 11, 20)));
		}

		[Fact]
		public void WorkingDayStepsSkipWeekendsAndHolidays()
		{
			// From the Thursday before Good Friday, one working day skips the holiday and the
			// weekend and lands on Monday. PrevWorkingDay steps back over the same gap.
			// fisrtWorkingDay from a Saturday afternoon skips the weekend and the two carnival
			// days, and returns Wednesday with no time part.
			Assert.Equal(new DateTime(2024, 4, 1), WorkDays.AddWorkingDaysToADate(new DateTime(2024, 3, 28), 1));
			Assert.Equal(new DateTime(2024, 3, 28), WorkDays.PrevWorkingDay(new DateTime(2024, 4, 1)));
			Assert.Equal(new DateTime(2024, 2, 14), WorkDays.fisrtWorkingDay(new DateTime(2024, 2, 10, 15, 0, 0)));
		}

		[Fact]
		public void ExtraNonMarketDaysAreSkippedToo()
		{
			var closed = new System.Collections.Generic.List<DateTime> { new DateTime(2024, 4, 1), new DateTime(2024, 4, 2) };
			// The extra list closes that Monday and Tuesday as well, so one working day from
			// Thursday now lands on Wednesday.
			Assert.Equal(new DateTime(2024, 4, 3), WorkDays.AddWorkingDaysToADate(closed, new DateTime(2024, 3, 28), 1));
		}

		[Fact]
		public void WorkingDaysBetweenCountTheStartButNotTheEnd()
		{
			// Fri 9 Feb 2024 .. Fri 16 Feb: 9, 14 and 15 (carnival Monday and Tuesday are off).
			Assert.Equal(3, WorkDays.computeWorkingDaysBetweenDates(new DateTime(2024, 2, 9), new DateTime(2024, 2, 16)));
			// computeAllDaysBetweenDates counts every calendar day in the same span, so it gives 7
			// against the 3 working days.
			Assert.Equal(7, WorkDays.computeAllDaysBetweenDates(new DateTime(2024, 2, 9), new DateTime(2024, 2, 16)));
			// Two times on the same day count as 0: the start is counted only when a later day is
			// reached.
			Assert.Equal(0, WorkDays.computeWorkingDaysBetweenDates(new DateTime(2024, 2, 9), new DateTime(2024, 2, 9, 18, 0, 0)));
			// With the dates reversed the result is -1 here, not the negative of the 3 days.
			Assert.Equal(-1, WorkDays.computeWorkingDaysBetweenDates(new DateTime(2024, 2, 16), new DateTime(2024, 2, 9)));
		}

		[Fact]
		public void ExchangeCalendarAddsItsOwnClosedDays()
		{
			var from = new DateTime(2024, 12, 20);
			var to = new DateTime(2024, 12, 31);
			// Over the same span, BVMFHolidays lists three closed days where Holidays lists one.
			// The exchange calendar adds its own closures on top of the national holiday.
			Assert.Equal(new[] { new DateTime(2024, 12, 24), new DateTime(2024, 12, 25), new DateTime(2024, 12, 31) }, WorkDays.BVMFHolidays(from, to));
			Assert.Equal(new[] { new DateTime(2024, 12, 25) }, WorkDays.Holidays(from, to));
		}
	}
}
