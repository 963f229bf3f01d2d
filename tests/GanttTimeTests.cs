/*
 * Tests the non-visual time classes: the linear time line that maps times to units,
 * DateTimeInterval, a cancellable TimeRange, working calendars and the check for violated
 * constraints. The time line and range tests also count the events each change raises and confirm
 * that refused input leaves the earlier state in place. Worked hours are taken from the small
 * model and from Day, a Monday.
 */
using System;
using System.Collections.Generic;
using ILOG.Views.Gantt;
using ILOG.Views.Gantt.Data;
using Xunit;

namespace Tests
{
	public class GanttTimeTests
	{
		static readonly DateTime Day = GModel.Day;

		[Fact]
		public void LinearTimeLineConvertsTimesAndUnitsAndTellsItsChanges()
		{
			var line = new LinearTimeLine();
			var events = new List<string>();
			line.TimeLineChanging += (s, e) => events.Add("ing " + e.EventType);
			line.TimeLineChanged += (s, e) => events.Add("ed " + e.EventType);
			// 240 units over 24 hours is 10 units per hour, so 6h gives 60 units, -1h gives -10,
			// and 120 units land at 12h.
			line.SetTimeInterval(Day, Day.AddDays(1), 240);
			Assert.Equal(new[] { "ing ConversionChanged", "ed ConversionChanged" }, events);
			Assert.Equal(Day, line.FirstVisibleTime);
			Assert.Equal(60, line.GetUnits(Day, Day.AddHours(6)), 6);
			Assert.Equal(-10, line.GetUnits(Day, Day.AddHours(-1)), 6);
			Assert.Equal(Day.AddHours(12), line.GetTime(Day, 120));
			Assert.Equal(10, line.GetSizeOf(TimeSpan.FromHours(1)), 6);
			events.Clear();
			line.FirstVisibleTime = Day.AddHours(1);
			// Setting the same value a second time raises no further events.
			line.FirstVisibleTime = Day.AddHours(1);
			Assert.Equal(new[] { "ing FirstVisibleTimeChanged", "ed FirstVisibleTimeChanged" }, events);
			// An empty interval or zero units throws ArgumentException, and a time beyond MaxValue
			// throws ArgumentOutOfRangeException; none of these changes FirstVisibleTime.
			Assert.Throws<ArgumentException>(() => line.SetTimeInterval(Day, Day, 100));
			Assert.Throws<ArgumentException>(() => line.SetTimeInterval(Day, Day.AddDays(1), 0));
			Assert.Throws<ArgumentOutOfRangeException>(() => line.GetTime(DateTime.MaxValue, 1));
			Assert.Equal(Day.AddHours(1), line.FirstVisibleTime);
		}

		[Fact]
		public void DateTimeIntervalRefusesBadIntervalsAndCompares()
		{
			var i = new DateTimeInterval(Day, TimeSpan.FromHours(2));
			Assert.Equal(Day.AddHours(2), i.End);
			Assert.Throws<ArgumentException>(() => new DateTimeInterval(Day, Day.AddTicks(-1)));
			Assert.Throws<ArgumentOutOfRangeException>(() => new DateTimeInterval(Day, TimeSpan.FromTicks(-1)));
			// Adding a day to DateTime.MaxValue cannot be represented.
			Assert.Throws<ArgumentOutOfRangeException>(() => i.SetInterval(DateTime.MaxValue, TimeSpan.FromDays(1)));
			Assert.Equal(new DateTimeInterval(Day, Day.AddHours(2)), i);
			Assert.True(i == new DateTimeInterval(Day, Day.AddHours(2)));
			i.SetInterval(Day.AddHours(1), TimeSpan.FromHours(3));
			Assert.True(i != new DateTimeInterval(Day, Day.AddHours(2)));
			Assert.True(i.Overlaps(new DateTimeInterval(Day, Day.AddHours(2))));
			// i now runs from 1h to 4h: it overlaps 0h to 2h but not 4h to 5h, so meeting at an
			// end point does not count as overlap.
			Assert.False(i.Overlaps(new DateTimeInterval(Day.AddHours(4), Day.AddHours(5))));
			Assert.Equal(TimeSpan.Zero, DateTimeInterval.Empty.Duration);
		}

		[Fact]
		public void TimeRangeChangesCanBeCancelledOrReplaced()
		{
			var range = new TimeRange(Day, Day.AddDays(1));
			int changed = 0;
			range.TimeRangeChanged += (s, e) => changed++;
			TimeRangeChangeEventHandler cancel = (s, e) => e.Cancel = true;
			range.TimeRangeChanging += cancel;
			range.EndTime = Day.AddDays(2);
			// The cancelled change leaves the end where it was and raises no TimeRangeChanged.
			Assert.Equal(Day.AddDays(1), range.EndTime);
			range.TimeRangeChanging -= cancel;
			range.TimeRangeChanging += (s, e) => e.TimeInterval = new DateTimeInterval(e.TimeInterval.Start, TimeSpan.FromDays(3));
			range.StartTime = Day.AddDays(-1);
			// The handler replaced the new interval with three days from the new start, so a start
			// at -1 day gives an end at +2 days; only this change was counted.
			Assert.Equal(new DateTimeInterval(Day.AddDays(-1), Day.AddDays(2)), range.TimeInterval);
			Assert.Equal(1, changed);
			// An end before the start is refused.
			Assert.Throws<ArgumentException>(() => range.EndTime = Day.AddDays(-2));
		}

		[Fact]
		public void StandardCalendarWorksWeekdaysFromEightToFiveWithALunchBreak()
		{
			WorkCalendar c = WorkCalendar.Standard;
			DateTime saturday = Day.AddDays(5), friday = Day.AddDays(4);
			// From Saturday 10h there is no work until 8h on the Monday of the next week.
			Assert.Equal(Day.AddDays(7).AddHours(8), c.NextWorkingTime(saturday.AddHours(10)));
			Assert.Equal(friday.AddHours(9), c.NextWorkingTime(friday.AddHours(9)));
			// Friday's work is broken at noon.
			Assert.Equal(friday.AddHours(12), c.NextNonWorkingTime(friday.AddHours(9)));
			Assert.Equal(saturday, c.NextNonWorkingTime(saturday));
			// PreviousWorkingTime returns the start of the working period at or before the given
			// time: Friday 13h, both from Sunday noon and from inside Friday afternoon.
			Assert.Equal(friday.AddHours(13), c.PreviousWorkingTime(saturday.AddDays(1).AddHours(12)));
			Assert.Equal(friday.AddHours(13), c.PreviousWorkingTime(friday.AddHours(16)));
			// At 18h on the last representable day no later working time exists, so
			// HasNextWorkingTime is false and NextWorkingTime throws.
			Assert.False(c.HasNextWorkingTime(DateTime.MaxValue.Date.AddHours(18)));
			Assert.Throws<InvalidOperationException>(() => c.NextWorkingTime(DateTime.MaxValue.Date.AddHours(18)));
			Assert.True(c.IsPredefinedCalendar);
			// The predefined calendar refuses changes.
			Assert.Throws<InvalidOperationException>(() => c.SetWorkingTimes(DayOfWeek.Saturday));
			// A calendar working around the clock on Monday and Tuesday joins the two days.
			var own = new WorkCalendar("own");
			int changes = 0;
			own.Changed += (s, e) => changes++;
			own.SetWorkingTimes(DayOfWeek.Monday, TimeSpan.Zero, TimeSpan.FromDays(1));
			own.SetWorkingTimes(DayOfWeek.Tuesday, TimeSpan.Zero, TimeSpan.FromHours(10));
			Assert.Equal(2, changes);
			// Monday 0h to 24h and Tuesday 0h to 10h join across midnight into one period, from
			// Monday 0h to Tuesday 10h.
			Assert.Equal(Day.AddDays(1).AddHours(10), own.NextNonWorkingTime(Day.AddHours(3)));
			Assert.Equal(Day, own.PreviousWorkingTime(Day.AddDays(1).AddHours(2)));
		}

		[Fact]
		public void ViolatedConstraintsAreThoseWhoseOrderTheActivitiesBreak()
		{
			GModel m = GModel.Small();
			var p = (GActivity)m.Activities[0];
			GActivity a = (GActivity)p.ChildActivities[0], b = (GActivity)p.ChildActivities[1], c = (GActivity)m.Activities[1];
			// a ends at 12h, before b starts at 13h, so the model's own link holds.
			Assert.Empty(GanttModelUtil.GetViolatedConstraints(b));
			GLink late = m.Constraint(c, b, ConstraintType.EndToStart);		// c ends at 17h, b starts at 13h
			GLink ss = m.Constraint(c, a, ConstraintType.StartToStart);		// c starts at 9h, a at 8h
			m.Constraint(a, c, ConstraintType.EndToEnd);					// a ends at 12h, c at 17h: kept
			Assert.Equal(new IConstraint[] { late }, GanttModelUtil.GetViolatedConstraints(b));
			Assert.Equal(new IConstraint[] { ss }, GanttModelUtil.GetViolatedConstraints(a));
			// c lists the violated constraints it takes part in, in the order they were added, and
			// leaves out the end-to-end link that is kept.
			Assert.Equal(new IConstraint[] { late, ss }, GanttModelUtil.GetViolatedConstraints(c));
			Assert.Equal("Must Start On", SchedulingActivity.GetActivityConstraintTypeDisplayName(ActivityConstraintType.MustStartOn));
		}
	}
}
