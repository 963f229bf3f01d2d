/*
 * Tests the time scale control and its helpers on a 700-pixel scale spanning one week, which gives
 * 100 pixels per day and about 4.2 pixels per hour. The tests check how the scale picks its rows
 * for a zoom level, how zoom, scroll and EnsureVisible move the visible interval, how a
 * TimeScrollBar and the scale follow each other, and how a WorkingTimesGrid paints non-working
 * time.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ILOG.Views.Gantt;
using ILOG.Views.Gantt.Windows.Forms;
using Xunit;

namespace Tests
{
	public class GanttTimeControlTests
	{
		static readonly DateTime Day = GModel.Day;

		// A time scale 700 pixels wide showing the week from Monday.
		public static TimeScale Week()
		{
			var scale = new TimeScale(false) { Width = 700, BorderStyle = BorderStyle.None };
			scale.CreateControl();
			scale.SetTimeInterval(Day, Day.AddDays(7));
			return scale;
		}

		static string Rows(TimeScale s)
		{
			// Lists the rows by their unit names, from top to bottom.
			return string.Join(" ", s.Rows.Cast<TimeScaleRow>().Select(r => r.Unit));
		}

		[Fact]
		public void PublicConstructorRefusesWithoutALicense()
		{
			Assert.Throws<System.ComponentModel.LicenseException>(() => new TimeScale());
		}

		[Fact]
		public void TimeScaleRowsFollowTheZoomLevel()
		{
			TimeScale s = Week();
			int changes = 0;
			s.RowsChanged += (o, e) => changes++;
			Assert.Equal("Day Hour", Rows(s));
			// With no border, the client height is exactly two rows.
			Assert.Equal(2 * s.RowHeight, s.ClientSize.Height);
			s.SetTimeInterval(Day, Day.AddDays(1));
			Assert.Equal("Day Hour", Rows(s));
			Assert.Equal(1, s.Rows[1].UnitCount);
			s.SetTimeInterval(Day, Day.AddDays(365));
			Assert.Equal("Year Month", Rows(s));
			// Two RowsChanged events were raised across the two interval changes above.
			Assert.Equal(2, changes);
			// Under the manual policy the rows stay as they were when the interval changes.
			s.RowPolicy = TimeScaleRowPolicy.Manual;
			s.SetTimeInterval(Day, Day.AddDays(1));
			Assert.Equal("Year Month", Rows(s));
			// The labels of the day row are drawn in the fore color.
			using (var image = (Bitmap)Week().ToImage())
				Assert.Contains(Enumerable.Range(0, 100).Select(x => image.GetPixel(x, 8).ToArgb()), c => c == s.ForeColor.ToArgb());
		}

		[Fact]
		public void ZoomAndScrollChangeTheVisibleInterval()
		{
			TimeScale s = Week();
			s.ZoomIn();
			// Zooming in halves the 168-hour view to 84 hours around its centre at 84h: 84 - 42 =
			// 42 and 84 + 42 = 126.
			Assert.Equal(new DateTimeInterval(Day.AddHours(42), Day.AddHours(126)), s.VisibleTimeInterval);
			s.ScrollRight();
			// One scroll step is a tenth of the 84-hour view, 8.4 hours.
			Assert.Equal(Day.AddHours(42 + 8.4), s.FirstVisibleTime);
			s.ZoomOut();
			Assert.Equal(TimeSpan.FromDays(7), s.VisibleDuration);
			s.EnsureVisible(Day.AddDays(20));
			Assert.Equal(Day.AddDays(20), s.LastVisibleTime);
			// After EnsureVisible the seven-day view spans days 13 to 20, so day 16.5 lies 3.5
			// days in, at 350 pixels.
			Assert.Equal(350, s.GetLocation(Day.AddDays(16.5)), 3);
			s.FirstVisibleTime = DateTime.MinValue.AddHours(1);
			s.ScrollLeft();
			// Scrolling left stops at DateTime.MinValue instead of going past it.
			Assert.Equal(DateTime.MinValue, s.FirstVisibleTime);
		}

		[Fact]
		public void TimeScrollBarMovesTheVisibleTimeAndFollowsIt()
		{
			TimeScale s = Week();
			var bar = new TimeScrollBar(s) { Width = 300, TimeRange = new TimeRange(Day, Day.AddDays(28)) };
			// A large increment scrolls by one visible page, seven days.
			bar.DoScroll(ScrollEventType.LargeIncrement);
			Assert.Equal(Day.AddDays(7), s.FirstVisibleTime);
			bar.DoScroll(ScrollEventType.LargeIncrement);
			bar.DoScroll(ScrollEventType.LargeIncrement);
			bar.DoScroll(ScrollEventType.LargeIncrement);
			// A page never goes past the range and its margin of 50 pixels (half a day).
			Assert.Equal(Day.AddDays(21.5), s.FirstVisibleTime);
			((ScrollBar)bar).Value = bar.GetValue(Day.AddDays(3));
			Assert.True(Math.Abs((s.FirstVisibleTime - Day.AddDays(3)).TotalMinutes) < 1);
			s.FirstVisibleTime = Day.AddDays(10);
			Assert.True(Math.Abs((bar.GetTime(((ScrollBar)bar).Value) - Day.AddDays(10)).TotalMinutes) < 1);
			// A negative margin or increment is refused, and the setting stays.
			Assert.Throws<ArgumentOutOfRangeException>(() => bar.TimeMargin = -1);
			Assert.Throws<ArgumentOutOfRangeException>(() => bar.SmallIncrement = -1);
			Assert.Equal(50, bar.TimeMargin);
		}

		[Fact]
		public void WorkingTimesGridPaintsTheNightsAndTheWeekend()
		{
			TimeScale s = Week();
			var grids = new TimeGridCollection(s);
			grids.Add(new WorkingTimesGrid { ForeColor = Color.Blue });
			using (var image = new Bitmap(700, 10))
			{
				using (Graphics g = Graphics.FromImage(image))
				{
					g.Clear(Color.White);
					grids.Paint(g, new RectangleF(0, 0, 700, 10));
				}
				// at samples the middle of the image's height at the pixel for the given hour.
				Func<double, int> at = hours => image.GetPixel((int)s.GetLocation(Day.AddHours(hours)), 5).ToArgb();
				Assert.Equal(Color.Blue.ToArgb(), at(5 * 24 + 12));		// Saturday noon
				Assert.Equal(Color.Blue.ToArgb(), at(22));				// Monday night
				Assert.Equal(Color.White.ToArgb(), at(10));				// Monday morning
				Assert.Equal(Color.White.ToArgb(), at(12.5));			// the lunch break is narrower than a strip
			}
		}
	}
}
