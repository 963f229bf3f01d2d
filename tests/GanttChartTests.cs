/*
 * Tests the Windows Forms Gantt controls against the small in-memory model: row listings, bar
 * geometry and pixels, hit testing, mouse editing, tree edits, row filters, constraint links,
 * reservation rows, load sums, the calendar layout and the info column. Each test builds its
 * control with the single-bool constructor, and the parameterless constructors are checked to
 * throw LicenseException. Chart fixes the size, model and time window before any assertion, so
 * pixel positions are taken from the sheet's own GetLocation and bounds rather than from fixed
 * numbers. Mouse feeds mouse events to a control by reflection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILOG.Views.Gantt;
using ILOG.Views.Gantt.Data;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Gantt.Windows.Forms.Printing;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Windows.Forms.Printing;
using Xunit;

namespace Tests
{
	public class GanttChartTests
	{
		static readonly DateTime Day = GModel.Day;

		// A chart 800 by 300 over the small model, its sheet showing Monday from 6h to 22h.
		public static T Chart<T>(T chart, GModel model) where T : HierarchyChart
		{
			chart.Size = new Size(800, 300);
			chart.GanttModel = model;
			chart.CreateControl();
			chart.SplitterPosition = 300;
			// Sixteen hours of the model's Monday are visible, so every bar of the small model,
			// all lying between 8h and 18h, falls inside the sheet.
			chart.GanttSheet.SetTimeInterval(Day.AddHours(6), Day.AddHours(22));
			return chart;
		}

		/// <summary>
		/// Lists each row's value through ToString, joined by spaces; for activities that is the
		/// Name and for reservation links resource/activity, so expected strings read like "p a b
		/// c".
		/// </summary>
		static string Rows(IRowController c)
		{
			return string.Join(" ", Enumerable.Range(0, c.RowCount).Select(i => c.GetValueAt(i).ToString()));
		}

		/// <summary>
		/// Calls the protected Control handler given by name, such as OnMouseDown, through
		/// reflection with one click and no wheel delta; the point is truncated to whole pixels.
		/// </summary>
		static void Mouse(Control c, string name, MouseButtons button, PointF p)
		{
			typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(c, new object[] { new MouseEventArgs(button, 1, (int)p.X, (int)p.Y, 0) });
		}

		static PointF Center(RectangleF r) { return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2); }

		[Fact]
		public void PublicConstructorsRefuseWithoutALicense()
		{
			Assert.Throws<LicenseException>(() => new GanttChart());
			Assert.Throws<LicenseException>(() => new ReservationChart());
			Assert.Throws<LicenseException>(() => new GanttSheet());
			Assert.Throws<LicenseException>(() => new GanttTable());
			Assert.Throws<LicenseException>(() => new LoadChart());
			Assert.Throws<LicenseException>(() => new CalendarView());
		}

		[Fact]
		public void AChartThatFitsOnOnePagePrintsOnePageThatSaysSo()
		{
			// The small model over 6h to 22h fits one page, so both the page and the pages fields
			// resolve to 1.
			var chart = Chart(new GanttChart(false), GModel.Small());
			var doc = new GanttPrintDocument(chart) { Header = new Header("Page &[Page] of &[Pages]", "", "") };
			Bitmap[] pages = Preview.Pages(doc);
			Assert.Single(pages);
			var header = new Header("Page 1 of 1", "", "");
			RectangleF area = doc.PrintingArea;
			// Only the header band at the top of the printing area is compared, against a
			// rendering of the literal header text.
			Assert.Equal(PrintTests.Expected(pages[0].Size, header, doc, area.Y), PrintTests.Band(pages[0], area, area.Y, header.Height));
		}

		[Fact]
		public void GanttChartShowsTheActivitiesAsRowsAndBarsThatFollowTheTreeAndTheMouse()
		{
			GModel m = GModel.Small();
			var chart = Chart(new GanttChart(false), m);
			GanttSheet sheet = chart.GanttSheet;
			// p is the top-level summary activity, a and b are its children in rows 1 and 2, and c
			// is the second top-level activity in row 3.
			GActivity p = (GActivity)m.Activities[0], a = (GActivity)p.ChildActivities[0], b = (GActivity)p.ChildActivities[1];
			Assert.Equal("p a b c", Rows(chart.GanttTable));
			Assert.Equal(4, sheet.RowCount);
			Assert.Same(b, sheet.GetActivityAt(2));
			// a's bar covers 8h to 12h on the sheet's time line, in its row.
			RectangleF bar = sheet.GetActivityBarBounds(a);
			Assert.Equal(sheet.GetLocation(Day.AddHours(8)), bar.Left, 1);
			Assert.Equal(sheet.GetLocation(Day.AddHours(12)), bar.Right, 1);
			Assert.True(sheet.GetRowBounds(1).Contains(Point.Round(Center(bar))));
			using (var image = (Bitmap)sheet.ToImage())
			{
				// One pixel below the bar's top edge: at the bar's middle the pixel is the bar
				// color, while at 14.3h in a's row, past a's 12h end, it is the sheet background.
				Assert.Equal(Color.SteelBlue.ToArgb(), image.GetPixel((int)Center(bar).X, (int)bar.Top + 1).ToArgb());
				Assert.Equal(sheet.BackColor.ToArgb(), image.GetPixel((int)sheet.GetLocation(Day.AddHours(14.3)), (int)bar.Top + 1).ToArgb());
			}
			using (var whole = (Bitmap)chart.ToImage())
				Assert.Equal(chart.TimeScale.BackColor.ToArgb(), whole.GetPixel(chart.ScrollGanttSheet.Left + 3, 3).ToArgb());
			Assert.Same(a, sheet.HitTest(Point.Round(Center(bar))).Activity);
			// A point one pixel inside the right end of the bar reports ActivityEnd rather than
			// the body of the activity.
			Assert.Equal(GanttSheet.HitTestType.ActivityEnd, sheet.HitTest(new Point((int)bar.Right - 1, (int)Center(bar).Y)).Type);
			// Collapsing p hides its children in the table and the sheet.
			chart.GanttTable.CollapseRow(0);
			Assert.Equal("p c", Rows(chart.GanttTable));
			Assert.True(sheet.GetActivityBarBounds(a).IsEmpty);
			chart.GanttTable.ExpandRow(0);
			Assert.Equal(4, sheet.RowCount);
			// Dragging a's bar 2 hours to the right moves it, snapped to the hour.
			int events = 0;
			sheet.BeforeEditActivity += (s, e) => events++;
			PointF start = Center(bar);
			Mouse(sheet, "OnMouseDown", MouseButtons.Left, start);
			// The mouse moves by the pixel width of 2.1 hours; the result of 10h to 14h rather
			// than 10.1h shows the new start rounded to the whole hour, with the 4-hour duration
			// kept.
			Mouse(sheet, "OnMouseMove", MouseButtons.Left, new PointF(start.X + (float)sheet.GetLocation(Day.AddHours(10.1)) - (float)sheet.GetLocation(Day.AddHours(8)), start.Y));
			Mouse(sheet, "OnMouseUp", MouseButtons.Left, start);
			Assert.Equal(new DateTimeInterval(Day.AddHours(10), Day.AddHours(14)), a.TimeInterval);
			Assert.True(events > 0);
			// Row 1, the row of the dragged activity, becomes the selection.
			Assert.Equal(new[] { 1 }, chart.GetSelection());
			// The summary activity p follows its children and is not dragged.
			RectangleF summary = sheet.GetActivityBarBounds(p);
			Mouse(sheet, "OnMouseDown", MouseButtons.Left, Center(summary));
			Mouse(sheet, "OnMouseMove", MouseButtons.Left, new PointF(Center(summary).X + 100, Center(summary).Y));
			Mouse(sheet, "OnMouseUp", MouseButtons.Left, Center(summary));
			// p's interval is set directly in the model, and dragging its bar by 100 pixels leaves
			// its start at 8h.
			Assert.Equal(Day.AddHours(8), p.StartTime);
		}

		[Fact]
		public void GanttChartChangesTheTreeOfActivities()
		{
			GModel m = GModel.Small();
			var chart = Chart(new GanttChart(false), m);
			var c = (GActivity)m.Activities[1];
			// Indenting makes c a child of the activity above it, p; c becomes p's last child, so
			// the row order does not change.
			chart.IndentActivity(c);
			Assert.Equal("p a b c", Rows(chart.GanttTable));
			Assert.Equal(m.Activities[0], c.ParentActivity);
			chart.MoveActivityUp(c);
			Assert.Equal("p a c b", Rows(chart.GanttTable));
			chart.OutdentActivity(c);
			Assert.Equal("p a b c", Rows(chart.GanttTable));
			// Outdenting returns c to the top-level list, which again holds two activities.
			Assert.Equal(2, m.Activities.Count);
			Assert.Null(c.ParentActivity);
			chart.CurrentRow = 0;
			// With row 0 (p) current, the new activity lands at top-level index 1, and the
			// returned row holds it.
			int row = chart.NewActivity("n", "n", new DateTimeInterval(Day, TimeSpan.FromHours(1)));
			Assert.Equal("n", chart.GetActivityAt(row).Name);
			Assert.Equal(1, m.Activities.IndexOf(chart.GetActivityAt(row)));
		}

		[Fact]
		public void RowFilterExpressionsChooseTheRows()
		{
			var chart = Chart(new GanttChart(false), GModel.Small());
			// Duration is compared with a time-span string: p (10h) and c (8h) pass, while a and b
			// (4h each) do not.
			chart.RowFilter = "Duration >= '08:00:00'";
			Assert.Equal("p c", Rows(chart.GanttTable));
			// A matching child shows under its parent.
			chart.RowFilter = "Name LIKE 'a%' OR Name = 'c'";
			Assert.Equal("p a c", Rows(chart.GanttTable));
			chart.RowFilter = "StartTime > '2024-03-04 08:30' AND NOT (Name = 'b')";
			// c (9h) and b (13h) pass the start test, but b is excluded by name, and p and a start
			// at 8h, so only c remains.
			Assert.Equal("c", Rows(chart.GanttTable));
			// A malformed expression throws ArgumentException, and the previous filter stays in
			// force, as the next listing shows.
			Assert.Throws<ArgumentException>(() => chart.RowFilter = "Name = 'a' AND");
			Assert.Throws<ArgumentException>(() => chart.RowFilter = "Name ~ 'a'");
			Assert.Equal("c", Rows(chart.GanttTable));
			chart.RowFilter = "";
			Assert.Equal("p a b c", Rows(chart.GanttTable));
		}

		[Fact]
		public void ActivitySheetDrawsAndHitsConstraintLinks()
		{
			GModel m = GModel.Small();
			var chart = Chart(new GanttChart(false), m);
			var sheet = (ActivitySheet)chart.GanttSheet;
			// The first constraint leaving a is the a-to-b end-to-start link that Small creates.
			IConstraint link = ((IActivity)((IActivity)m.Activities[0]).ChildActivities[0]).FromConstraints[0] as IConstraint;
			RectangleF bounds = sheet.GetConstraintBounds(link);
			Assert.False(bounds.IsEmpty);
			var hit = sheet.HitTest(Point.Round(Center(bounds)));
			Assert.Equal(GanttSheet.HitTestType.Constraint, hit.Type);
			Assert.Same(link, hit.Constraint);
		}

		[Fact]
		public void ReservationChartShowsAResourceRowWithItsReservations()
		{
			GModel m = GModel.Small();
			var chart = Chart(new ReservationChart(false), m);
			// Collapsed, only the two resources show; expanding r1 adds its two reservations,
			// listed as resource/activity.
			chart.GanttTable.CollapseAll();
			Assert.Equal("r1 r2", Rows(chart.GanttTable));
			Assert.Equal("r1", chart.GanttTable.Columns[0].GetToolTipValue(0, Point.Empty));
			chart.GanttTable.ExpandRow(0);
			Assert.Equal("r1 r1/a r1/b r2", Rows(chart.GanttTable));
			IReservation second = chart.GetReservationAt(2);
			// On a reservation row, the first column's tooltip is the activity's name.
			Assert.Equal("b", chart.GanttTable.Columns[0].GetToolTipValue(2, Point.Empty));
			Assert.False(chart.GanttSheet.GetActivityBarBounds(second).IsEmpty);
			chart.MoveReservationUp(second);
			Assert.Equal("r1 r1/b r1/a r2", Rows(chart.GanttTable));
		}

		[Fact]
		public void LoadChartSumsTheReservationsUnderWay()
		{
			GModel m = GModel.Small();
			GResource r1 = (GResource)m.Resources[0];
			var c = (GActivity)m.Activities[1];						// 9h to 17h, with a (8-12) and b (13-17)
			// The new link is added only to r1, not to c's own Reservations, and gives r1 a third
			// reservation that overlaps both a and b.
			var link = new GLink { Activity = c, Resource = r1 };
			r1.Reservations.Add(link);
			var load = new LoadChart(false) { Size = new Size(400, 120), BorderStyle = BorderStyle.None, GanttModel = m, ResourceID = "r1" };
			load.CreateControl();
			load.SetTimeInterval(Day.AddHours(6), Day.AddHours(22));
			using (var image = (Bitmap)load.ToImage())
			{
				// height counts the pixels of the chart color in the image column at the given
				// hour, which measures the load bar at that time.
				Func<double, int> height = hours => {
					int x = (int)load.GetLocation(Day.AddHours(hours));
					return Enumerable.Range(0, image.Height).Count(y => image.GetPixel(x, y).ToArgb() == load.ChartColor.ToArgb());
				};
				// Worked values: 7h has no reservation, 8.5h has a alone, 10h has a and c, 12.5h
				// has c alone in the gap before b, and 15h has b and c; so the heights for two
				// reservations are twice the single height, within two pixels of rounding.
				Assert.Equal(0, height(7));
				Assert.True(height(8.5) > 0);
				Assert.InRange(height(10) - 2 * height(8.5), -2, 2);
				Assert.Equal(height(8.5), height(12.5));
				Assert.Equal(height(10), height(15));
			}
		}

		[Fact]
		public void CalendarViewLaysOutTheWeeksOfAMonth()
		{
			GModel m = GModel.Small();
			// d is added at top level with zero length and then given its four-day interval.
			var d = m.Add(null, "d", 0, 0);
			d.TimeInterval = new DateTimeInterval(Day.AddDays(4), Day.AddDays(8));		// Friday to Monday night
			var view = new CalendarView(false, false) { Size = new Size(720, 480), GanttModel = m, FirstVisibleDate = new DateTime(2024, 3, 1) };
			view.CreateControl();
			var parts = new System.Collections.Generic.List<string>();
			view.IterateActivities((ad, cell, bar, starts, ends) => {
				// Each part is the activity name, then the week row of its cell counted from the
				// top of the cells, then < where the activity starts in that cell and > where it
				// ends there.
				parts.Add(ad.activity.Name + (cell.Y - view.CellsRectangle.Y) / view.RowHeight + (starts ? "<" : "") + (ends ? ">" : ""));
				return true;
			});
			parts.Sort();
			// The Monday activities sit in week row 1 because the view starts before Day; d starts
			// in row 1 and ends in row 2, so it is split into two parts.
			Assert.Equal("a1<> b1<> c1<> d1< d2> p1<>", string.Join(" ", parts));
			// Column 2 of week row 1 is two days after Day, which puts Day in column 0 of that
			// row.
			var hit = view.HitTest(new Point(view.ColumnWidth * 2 + 5, view.CellsRectangle.Y + view.RowHeight + 3));
			Assert.Equal(new DateTime(2024, 3, 6), hit.Date);
		}

		[Fact]
		public void InfoColumnShowsTheViolatedConstraintImage()
		{
			GModel m = GModel.Small();
			var chart = Chart(new GanttChart(false), m);
			var info = new InfoColumn();
			((System.Collections.IList)chart.TableColumns).Insert(0, info);
			var b = (GActivity)((GActivity)m.Activities[0]).ChildActivities[1];
			// tip asks for the tooltip 4 pixels in from the left, halfway down the row.
			Func<int, string> tip = row => info.GetToolTipValue(row, new Point(4, chart.GanttTable.GetRowHeight(row) / 2));
			Assert.Equal(info.ActivityNotAffectedToolTip, tip(3));						// c has no reservation
			// b now starts at 11h, an hour before a ends at 12h, which breaks the a-to-b
			// end-to-start link shown in row 2.
			b.TimeInterval = new DateTimeInterval(Day.AddHours(11), TimeSpan.FromHours(4));	// before a ends
			Assert.Same(info.ViolatedConstraintIcon, info.PointToImage(2, new Point(4, chart.GanttTable.GetRowHeight(2) / 2)));
			Assert.Equal(info.ConstraintViolatedToolTip, tip(2));
		}
	}
}
