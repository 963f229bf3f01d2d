/*
 * Tests the ASP.NET Gantt controls in two ways: by running a real page through an ASP.NET
 * application hosted in-process, and by driving a Windows Forms GanttChart configured by Inner
 * with a read-only table and no tooltips. GanttPageHost writes the page and a web.config into a
 * folder, links the test binaries in as its bin folder and creates the application host. Calls on
 * the returned host then run inside that application's domain. The inner-chart tests cover the
 * round trip of the table columns through text, a click on an expand box, and the tooltip areas of
 * the bars.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Hosting;
using ILOG.Views.Gantt.Data;
using ILOG.Views.Gantt.Windows.Forms;
using Web = ILOG.Views.Gantt.Web.UI;
using Xunit;

namespace Tests
{
	// Serves a page of markup with the Gantt web controls from an application rooted beside this
	// assembly's folder.
	public class GanttPageHost : MarshalByRefObject
	{
		/// <summary>
		/// Runs the request through HttpRuntime inside the hosting domain and returns the response
		/// text written to the StringWriter.
		/// </summary>
		public string Get(string page)
		{
			var output = new StringWriter();
			HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, "", output));
			return output.ToString();
		}

		// The types of the objects the compiled page builds for its markup.
		public string[] BuiltTypes(string page)
		{
			// Reads the generated page class by reflection: the local variable types of every
			// non-public __BuildControl method that has a body are collected by name, duplicates
			// included.
			Type type = System.Web.Compilation.BuildManager.GetCompiledType("~/" + page);
			return type.GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Where(m => m.Name.StartsWith("__BuildControl") && m.GetMethodBody() != null)
				.SelectMany(m => m.GetMethodBody().LocalVariables).Select(v => v.LocalType.Name).ToArray();
		}

		/// <summary>
		/// Uses the C library's symlink, so this host needs a platform that provides libc.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("libc")]
		static extern int symlink(string target, string link);

		public static GanttPageHost Create(string page, string markup)
		{
			// The trailing separator is trimmed so that GetDirectoryName yields the parent of the
			// binaries folder, where ganttroot is created.
			string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
			string root = Path.Combine(Path.GetDirectoryName(bin), "ganttroot");
			Directory.CreateDirectory(root);
			// With customErrors off, the response carries the exception details that the test
			// searches for.
			File.WriteAllText(Path.Combine(root, "web.config"), "<configuration><system.web><customErrors mode=\"Off\"/></system.web></configuration>");
			File.WriteAllText(Path.Combine(root, page), markup);
			// The bin link is made only once, while the page and web.config are rewritten on every
			// call.
			if (!Directory.Exists(Path.Combine(root, "bin")))
				symlink(bin, Path.Combine(root, "bin"));
			// The host type derives from MarshalByRefObject, so the returned object is a proxy to
			// the instance in the new application's domain.
			return (GanttPageHost)ApplicationHost.CreateApplicationHost(typeof(GanttPageHost), "/", root);
		}
	}

	public class GanttWebTests
	{
		[Fact]
		public void WebControlsRefuseWithoutALicenseAndTheirChildTagsParse()
		{
			Func<object>[] controls = {
				() => new Web.GanttChart(), () => new Web.ReservationChart(), () => new Web.ActivitySheet(),
				() => new Web.TimeScale(), () => new Web.LoadChart(), () => new Web.CalendarView(),
				() => new Web.ScrollActivitySheet(), () => new Web.ScrollReservationSheet(), () => new Web.ScrollScheduleSheet() };
			// Each of the nine web control constructors throws LicenseException.
			foreach (Func<object> control in controls)
				Assert.Throws<LicenseException>(() => control());
			// The page compiles with the child tags, then its chart refuses to be made.
			GanttPageHost host = GanttPageHost.Create("gantt.aspx",
				"<%@ Page Language=\"C#\" %>\n" +
				"<%@ Register TagPrefix=\"g\" Namespace=\"ILOG.Views.Gantt.Web.UI\" Assembly=\"ILOG.Views.Gantt\" %>\n" +
				"<%@ Register TagPrefix=\"w\" Namespace=\"ILOG.Views.Gantt.Windows.Forms\" Assembly=\"ILOG.Views.Gantt\" %>\n" +
				"<html><body><form runat=\"server\"><g:GanttChart id=\"chart\" runat=\"server\">" +
				"<w:TimeGrid runat=\"server\" Unit=\"Day\" /><w:DateIndicator runat=\"server\" Date=\"2024-03-04\" />" +
				"<w:ActivityBarStyle runat=\"server\" Name=\"bar\" BarColor=\"Red\" /><w:TimeScaleRow runat=\"server\" Unit=\"Hour\" UnitCount=\"6\" />" +
				"</g:GanttChart></form></body></html>");
			string html = host.Get("gantt.aspx");
			// The page compiles and runs far enough to fail in the chart, and the exception's name
			// appears in the error output.
			Assert.Contains("LicenseException", html);
			// Every listed type must occur among the page's built types; Except leaves any missing
			// name, so the expected result is empty.
			Assert.Equal(new string[0], new[] { "GanttChart", "TimeGrid", "DateIndicator", "ActivityBarStyle", "TimeScaleRow" }
				.Except(host.BuiltTypes("gantt.aspx")).ToArray());
		}

		// The inner chart as the web GanttChart sets it up.
		static GanttChart Inner(GModel model)
		{
			var chart = new GanttChart(false) { BorderStyle = System.Windows.Forms.BorderStyle.None, ShowTooltips = false };
			chart.GanttTable.ReadOnly = true;
			chart.GanttSheet.ShowEditingToolTips = false;
			return GanttChartTests.Chart(chart, model);
		}

		[Fact]
		public void InnerChartDrawsItselfAndAClickOnAnExpandBoxExpandsTheRow()
		{
			GModel m = GModel.Small();
			GanttChart chart = Inner(m);
			// A postback first restores the table's columns from the text the view state keeps.
			var converter = new ILOG.Views.Internal.HtmlTextCollectionConverter();
			// Converts the columns to their text form and back, then replaces the table's columns
			// with the copies.
			var columns = (System.Collections.IList)converter.ConvertFrom(converter.ConvertTo(chart.TableColumns, typeof(string)));
			chart.TableColumns.Clear();
			foreach (ILOG.Views.Windows.Forms.TableColumn column in columns)
				chart.TableColumns.Add(column);
			// The restored first column keeps its header and still reads the model: row 1 is a.
			Assert.Equal(new object[] { "Name", "a" }, new[] { chart.TableColumns[0].HeaderText, chart.TableColumns[0].GetColumnValueAtRow(1) });
			chart.GanttTable.CollapseRow(0);
			// With p collapsed, only p and c remain.
			Assert.Equal(2, chart.RowCount);
			Point box = TreeTableTests.ExpandBox(chart.GanttTable, 0, 0);
			// ExpandBox gives a point in table coordinates; offsetting it by the table's position
			// turns it into chart coordinates for OnImageClick.
			box.Offset(chart.GanttTable.Left, chart.GanttTable.Top);
			chart.OnImageClick(box);
			Assert.Equal(4, chart.RowCount);
			Assert.True(chart.GanttTable.IsRowExpanded(0));
			using (var image = chart.ToImage())
				Assert.Equal(chart.ClientSize, image.Size);
		}

		[Fact]
		public void InnerSheetReportsATooltipAreaOverEachBarInView()
		{
			GModel m = GModel.Small();
			GanttSheet sheet = Inner(m).GanttSheet;
			Rectangle time = sheet.TimeRectangle;
			// A row keeps a tooltip only when its bar, rounded outward, intersects the time
			// rectangle; otherwise its entry is null.
			var tips = Enumerable.Range(sheet.FirstVisibleRow, sheet.RowCount).Select(row => {
				IActivity activity = sheet.GetActivityAt(row);
				Rectangle r = Rectangle.Ceiling(sheet.GetActivityBarBounds(activity));
				r.Intersect(time);
				return r.IsEmpty ? null : sheet.GetActivityToolTip(activity);
			}).ToArray();
			// All four bars lie inside the 6h-to-22h view.
			Assert.Equal(4, tips.Count(t => t != null));
			// Row 1 is a, whose tooltip begins with its name on a line of its own.
			Assert.StartsWith("a\n", tips[1]);
			// With style tooltips, each style drawn for the activity has its own area.
			IActivity a = sheet.GetActivityAt(1);
			using (Graphics g = sheet.CreateGraphics())
			{
				var styles = sheet.InternalGetActivityBarStyles(a).Cast<ActivityBarStyle>().ToArray();
				Assert.Equal(new[] { "Activity", "Progress" }, styles.Select(s => s.Name).ToArray());
				// The first style's bar and symbol bounds in row 1 equal the sheet's bar bounds,
				// and its style tooltip is the activity tooltip.
				RectangleF bar = styles[0].GetBarAndSymbolBounds(g, a, sheet, sheet.GetRowBounds(1).Y);
				Assert.Equal(sheet.GetActivityBarBounds(a), bar);
				Assert.Equal(sheet.GetActivityToolTip(a), sheet.GetStyleToolTip(a, styles[0]));
			}
		}
	}
}
