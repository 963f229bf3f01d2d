using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using Infragistics.WebUI;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace Tests
{
	public class GridTests
	{
		[Fact]
		public void BothPublicConstructorsAreRefusedWithoutALicence()
		{
			Assert.Throws<LicenseException>(() => new UltraWebGrid());
			Assert.Throws<LicenseException>(() => new UltraWebGrid("grid"));
		}

		// Orders 1 (lines qty 1, 2, 3) and 2 (line qty 4), related by OrderId.
		private static UltraGridLayout BoundLayout()
		{
			DataSet data = new DataSet();
			DataTable orders = data.Tables.Add("Orders");
			orders.Columns.Add("Id", typeof(int));
			orders.Columns.Add("Customer", typeof(string));
			orders.PrimaryKey = new[] { orders.Columns["Id"] };
			DataTable lines = data.Tables.Add("Lines");
			lines.Columns.Add("OrderId", typeof(int));
			lines.Columns.Add("Item", typeof(string));
			lines.Columns.Add("Qty", typeof(int));
			orders.Rows.Add(1, "Ann <&>");
			orders.Rows.Add(2, "Bob");
			lines.Rows.Add(1, "nut", 1);
			lines.Rows.Add(1, "bolt", 2);
			lines.Rows.Add(1, "gear", 3);
			lines.Rows.Add(2, "axle", 4);
			// The relation makes Lines a child band under Orders.
			data.Relations.Add(orders.Columns["Id"], lines.Columns["OrderId"]);
			UltraGridLayout lo = new UltraGridLayout();
			lo.Name = "G1";
			new DBBinding(lo).DataBind(data, null);
			return lo;
		}

		[Fact]
		public void RelatedTablesBindIntoBandsRowsAndCells()
		{
			UltraGridLayout lo = BoundLayout();
			Assert.Equal(new[] { "Orders", "Lines" }, new[] { lo.Bands[0].Key, lo.Bands[1].Key });
			Assert.Equal("System.Int32", lo.Bands[1].Columns.FromKey("Qty").DataType);
			Assert.Equal(2, lo.Rows.Count);
			UltraGridRow ann = lo.Rows[0];
			Assert.Equal(1, ann.DataKey);
			Assert.Equal("Ann <&>", ann.Cells.FromKey("Customer").Value);
			Assert.Equal(3, ann.Rows.Count);
			Assert.Same(lo.Bands[1], ann.Rows[2].Band);
			Assert.Equal("gear", ann.Rows[2].GetCellText(lo.Bands[1].Columns.FromKey("Item")));
			Assert.Single(lo.Rows[1].Rows);
		}

		[Fact]
		public void RendererWritesARowElementPerRowWithItsCellsAndClasses()
		{
			UltraGridLayout lo = BoundLayout();
			lo.ViewType = ViewType.Hierarchical;
			lo.Rows[0].Expanded = true;
			StringWriter text = new StringWriter();
			new RenderDHTMLGrid(lo).Render(new HtmlTextWriter(text));
			string html = text.ToString();

			// Two root rows and, under the expanded one, its three lines; the collapsed order's
			// line is not written.
			Assert.Equal(5, Regex.Matches(html, "<tr id=\"G1r_").Count);
			// G1r_0_2 is the third child of root row 0, and it carries band 1's item class.
			Assert.Contains("<tr id=\"G1r_0_2\" class=\"G1-item G1-1-item\"", html);
			// The second root row also carries the alternate-row classes.
			Assert.Contains("<tr id=\"G1r_1\" class=\"G1-item G1-0-item G1-altItem G1-0-altItem\"", html);
			Assert.Contains("id=\"G1rc_0_1\">Ann &lt;&amp;&gt;</td>", html);
			Assert.Contains(">gear</td>", html);
			Assert.DoesNotContain(">axle</td>", html);
		}

		[Fact]
		public void FooterSummariesSumAverageAndCountTheDataRows()
		{
			UltraGridLayout lo = BoundLayout();
			RowsCollection lines = lo.Rows[0].Rows;
			UltraGridColumn qty = lo.Bands[1].Columns.FromKey("Qty");
			// The quantities 1, 2 and 3 give sum 6, average 2 and count 3.
			Assert.Equal("6", RenderDHTMLGrid.ColumnFooterSummary(lines, qty, SummaryInfo.Sum));
			Assert.Equal("2", RenderDHTMLGrid.ColumnFooterSummary(lines, qty, SummaryInfo.Avg));
			Assert.Equal("3", RenderDHTMLGrid.ColumnFooterSummary(lines, qty, SummaryInfo.Count));
			// The column's format applies to the summary as well.
			qty.Format = "0.0";
			Assert.Equal("6.0", RenderDHTMLGrid.ColumnFooterSummary(lines, qty, SummaryInfo.Sum));
		}

		[Fact]
		public void SortingOrdersABandsRowsByTheColumnAndKeepsTiesInOrder()
		{
			UltraGridLayout lo = BoundLayout();
			RowsCollection lines = lo.Rows[0].Rows;
			UltraGridColumn qty = lo.Bands[1].Columns.FromKey("Qty");
			// The quantities become 3, 2, 3. Descending, nut and gear tie at 3 and keep their
			// order.
			lines[0].Cells[qty.Index].Value = 3;
			lo.Bands[1].SortedColumns.Add(qty);
			qty.SortIndicator = SortIndicator.Descending;
			lines.Sort(false);
			UltraGridColumn item = lo.Bands[1].Columns.FromKey("Item");
			Assert.Equal(new[] { "nut", "gear", "bolt" }, new[] { lines[0].GetCellText(item), lines[1].GetCellText(item), lines[2].GetCellText(item) });
		}

		[Fact]
		public void ABandsStyleWinsOverTheGridsPropertyByProperty()
		{
			UltraGridLayout lo = BoundLayout();
			lo.RowStyleDefault.BackColor = Color.Red;
			lo.RowStyleDefault.ForeColor = Color.Blue;
			lo.Bands[1].RowStyle.BackColor = Color.Green;
			StyleResolver resolver = new StyleResolver(lo);
			// The band sets only BackColor, so ForeColor falls through to the grid default.
			GridItemStyle line = resolver.Resolve(lo.Bands[1].Columns[0]);
			Assert.Equal(Color.Green, line.BackColor);
			Assert.Equal(Color.Blue, line.ForeColor);
			// A root-band cell has no band style, so it keeps the grid's red.
			Assert.Equal(Color.Red, resolver.Resolve(lo.Rows[0].Cells[0]).BackColor);
		}

		[Fact]
		public void SaveLayoutThenLoadLayoutKeepsBandsColumnsAndRows()
		{
			UltraGridLayout lo = BoundLayout();
			lo.Bands[1].Columns.FromKey("Qty").Format = "N2";
			lo.Bands[1].HeaderStyle.Font.Bold = true;
			lo.ViewType = ViewType.Hierarchical;
			UltraGridLayout copy = new UltraGridLayout();
			copy.LoadLayout(lo.SaveLayout());

			Assert.Equal(ViewType.Hierarchical, copy.ViewType);
			Assert.Equal(2, copy.Bands.Count);
			Assert.Equal("Lines", copy.Bands[1].Key);
			Assert.Equal(new[] { "OrderId", "Item", "Qty" }, new[] { copy.Bands[1].Columns[0].Key, copy.Bands[1].Columns[1].Key, copy.Bands[1].Columns[2].Key });
			Assert.Equal("N2", copy.Bands[1].Columns[2].Format);
			Assert.True(copy.Bands[1].HeaderStyle.Font.Bold);
			// The rows are saved too. The third line of order 1 keeps its quantity of 3.
			Assert.Equal(3, copy.Rows[0].Rows[2].Cells[2].Value);
			Assert.Equal(2, copy.Rows[1].DataKey);
		}
	}
}
