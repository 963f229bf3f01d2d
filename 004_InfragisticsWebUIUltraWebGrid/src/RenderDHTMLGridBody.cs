/*
 * Writes the grid's HTML for script-capable browsers and registers its client scripts. Render
 * wraps everything in a div: the optional group-by box, RenderTable for the root rows, a no-data
 * message, and the pager. RenderTable and RenderRow recurse through each other, with group-by
 * children inlined and the children of expanded rows in nested tables, while currentBand follows
 * the band being written. Render must run after a layout with a grid computes the page count,
 * because both the root-row slice and the pager read it. RenderGeneralJavaScript works on its own
 * and registers script includes plus a startup object that holds the grid's name and handlers.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Shared.Util;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The grid's markup for script-capable browsers: the style block of the grid's CSS classes,
	/// then a table with, per band, a header row, a row element per row (its cells' text, and the
	/// item, alternate and selected classes), the child rows of expanded rows in a nested table,
	/// and a footer row; under it the pager. Element ids follow the levels the client posts back
	/// ("G1r_2_0" is child row 0 of root row 2, "G1rc_2_0_3" its cell 3).
	/// </summary>
	internal partial class RenderDHTMLGrid : GridRendererBase
	{
		internal RenderDHTMLGrid(UltraGridLayout lo) : base(lo)
		{
			// Captured once here; ScriptFiles reads it to decide on the fixed-header script.
			this.useFixedHeaders = lo.UseFixedHeaders;
		}

		/// <summary>
		/// Whether the markup can post back (a grid on a page, not a designer preview).
		/// </summary>
		protected virtual bool Interactive
		{
			// When false, pager links use "#" instead of a postback call.
			get { return this.lo.Grid != null && this.lo.Grid.Page != null; }
		}

		internal override void Render(HtmlTextWriter output)
		{
			// Assigned first because every write helper dereferences Output.
			this.Output = output;
			UltraWebGrid grid = this.lo.Grid;
			// A layout without bands writes nothing at all, not even the outer div.
			if (this.lo.Bands.Count == 0)
				return;
			// Reset because an earlier render may have left currentBand on a child band.
			this.currentBand = this.lo.Bands[0];
			if (grid != null)
			{
				// Runs before any rows are written, so Custom cells can render through their
				// editors.
				this.FindEditors();
				this.RenderCSSClasses();
				// Skipped on XmlHttp requests, and also when no row at any depth has its own
				// row-selector style.
				if (!grid.IsXmlHttpRequest && HasRowSelectorStyle(this.lo.Rows))
				{
					iwl("<style type=\"text/css\"><!--");
					this.RenderRowCellCSSClasses(this.lo.Rows);
					iwl("--></style>");
				}
				// Computed before RenderTable slices the root rows and before the PageCount > 1
				// check below; custom paging keeps the application's PageCount.
				if (this.lo.Pager.AllowPaging && this.lo.EnableInternalRowsManagement && !this.lo.Pager.AllowCustomPaging)
					grid.CalculatePageCount();
			}

			// An empty nl keeps the frame's CSS on one line for the style attribute.
			StringBuilder frame = new StringBuilder(this.writeStyles(this.lo.FrameStyle, ""));
			if (this.lo.Position != null)
				frame.Append("position:").Append(this.lo.Position).Append(';');
			if (this.lo.Left != null)
				frame.Append("left:").Append(this.lo.Left).Append(';');
			if (this.lo.Top != null)
				frame.Append("top:").Append(this.lo.Top).Append(';');
			// Always maps to scroll; any other value except Never maps to auto.
			if (this.lo.ScrollBar != ScrollBar.Never)
				frame.Append("overflow:").Append(this.lo.ScrollBar == ScrollBar.Always ? "scroll" : "auto").Append(';');
			// Attribute drops the class or style attribute entirely when its value is empty.
			wl(concat("<div id=\"", this.lo.Name, "_div\"", Attribute("class", this.lo.FrameStyle.CssClass), Attribute("style", frame.ToString()), ">"));
			indent();
			if (this.lo.ViewType == ViewType.OutlookGroupBy && !this.lo.GroupByBox.Hidden)
				this.RenderGroupByBox();
			this.RenderTable(this.lo.Rows, this.lo.Name + "_main");
			// Tests only the root collection, so the message appears beside an otherwise empty
			// table.
			if (this.lo.Rows.Count == 0)
				iwl(concat("<div class=\"", this.lo.Name, "-noData\">", HttpUtility.HtmlEncode(this.lo.NoDataMessage), "</div>"));
			// A single page shows no pager even when paging is on.
			if (this.lo.Pager.AllowPaging && this.lo.Pager.PageCount > 1)
				this.RenderPager();
			outdent();
			wl("</div>");
		}

		private static bool HasRowSelectorStyle(RowsCollection rows)
		{
			// Depth-first, and it returns at the first styled row it finds.
			foreach (UltraGridRow row in rows)
				if (row.HasRowSelectorStyle || (row.HasChildRows && HasRowSelectorStyle(row.Rows)))
					return true;
			return false;
		}

		/// <summary>
		/// The controls that edit Custom columns also render their values.
		/// </summary>
		private void FindEditors()
		{
			foreach (UltraGridBand band in this.lo.Bands)
				foreach (UltraGridColumn column in band.Columns)
					if (column.Type == ColumnType.Custom && column.editorControl == null && column.EditorControlID != null && column.EditorControlID.Length > 0)
						column.editorControl = FindControlNearGrid(this.lo.Grid, column.EditorControlID) as IProvidesEmbeddableEditor;
		}

		private void RenderTable(RowsCollection rows, string id)
		{
			UltraGridBand band = rows.Band;
			// Built inline from layout defaults, so each nested table repeats the same collapse
			// and layout rules.
			string style = concat("border-collapse:", this.lo.BorderCollapseDefault == BorderCollapse.Separate ? "separate" : "collapse",
				";table-layout:", this.lo.TableLayout == TableLayout.Fixed ? "fixed" : "auto", ";");
			iwl(concat("<table", Attribute("id", id), " cellspacing=\"", this.lo.CellSpacingDefault.ToString(), "\" cellpadding=\"",
				this.lo.CellPaddingDefault.ToString(), "\" border=\"0\"", Attribute("style", style), ">"));
			indent();
			// Child tables change currentBand; RenderRow restores it after a nested table.
			this.currentBand = band;
			if (band.ColHeadersVisibleResolved != ShowMarginInfo.No)
				this.RenderHeader(band);
			int first = 0, last = rows.Count;
			// Only the root collection is paged, and only when the grid manages rows itself
			// without custom paging.
			if (rows == this.lo.Rows && this.lo.Pager.AllowPaging && this.lo.EnableInternalRowsManagement && !this.lo.Pager.AllowCustomPaging)
			{
				// With 25 rows, PageSize 10 and CurrentPageIndex 3, first is min(25, 20) = 20 and
				// last is min(25, 30) = 25, so rows 20 to 24 are written.
				first = Math.Min(rows.Count, (this.lo.Pager.CurrentPageIndex - 1) * this.lo.Pager.PageSize);
				last = Math.Min(rows.Count, first + this.lo.Pager.PageSize);
			}
			for (int i = first; i < last; i++)
				this.RenderRow(rows[i], i - first);
			if (band.ColFootersVisibleResolved == ShowMarginInfo.Yes)
				this.RenderFooter(rows);
			outdent();
			iwl("</table>");
		}

		private int LeadingCells(UltraGridBand band)
		{
			// Leading cells are the row selector and the expander; header and footer write the
			// same number of placeholders so their columns line up with the row cells.
			int cells = band.RowSelectorsResolved == RowSelectors.Yes ? 1 : 0;
			if (this.HasExpander(band))
				cells++;
			return cells;
		}

		private bool HasExpander(UltraGridBand band)
		{
			// There is no expander in flat view or in non-expandable bands, nor in the last band
			// unless the view is OutlookGroupBy, where group rows expand in any band.
			return this.lo.ViewType != ViewType.Flat && band.ExpandableResolved != Expandable.No && (band.Index < this.lo.Bands.Count - 1 || this.lo.ViewType == ViewType.OutlookGroupBy);
		}

		private int ColumnSpan(UltraGridBand band)
		{
			// With row selectors, an expander and 3 visible columns out of 4, the span is 5; group
			// rows and nested tables use it to cover the full width.
			int span = this.LeadingCells(band);
			foreach (UltraGridColumn column in band.Columns)
				if (!column.Hidden)
					span++;
			return span;
		}

		private void RenderHeader(UltraGridBand band)
		{
			string b = band.Index.ToString();
			// For layout "G1", band 0 gives the id "G1hr_0".
			iwl(concat("<tr id=\"", this.lo.Name, "hr_", b, "\">"));
			indent();
			for (int i = this.LeadingCells(band); i > 0; i--)
				iwl(concat("<th", ClassAttribute(headerClassStr, b, null), ">&nbsp;</th>"));
			foreach (UltraGridColumn column in band.Columns)
			{
				if (column.Hidden)
					continue;
				string c = column.Index.ToString();
				string classes = ClassNames(headerClassStr, b, null);
				// Only the band-and-column class is added for a selected header, and only when the
				// column has a selected header style.
				if (column.Selected && column.HasSelectedHeaderStyle)
					classes += " " + this.lo.Name + DASH + concat(b, DASH, c, DASH, selectedColumnHeaderClassStr);
				string sort = string.Empty;
				if (column.SortIndicator == SortIndicator.Ascending)
					sort = concat("<img src=\"", this.lo.ImageUrls.SortAscendingResolved, "\" alt=\"\" />");
				else if (column.SortIndicator == SortIndicator.Descending)
					sort = concat("<img src=\"", this.lo.ImageUrls.SortDescendingResolved, "\" alt=\"\" />");
				// Header ids take the form name + "c_" + band + "_" + column, such as "G1c_0_3";
				// the header text is HTML-encoded and the sort image follows it.
				iwl(concat("<th id=\"", this.lo.Name, "c_", b, "_", c, "\"", Attribute("class", classes),
					column.HasHeaderStyle ? Attribute("style", this.writeStyles(column.HeaderStyle, "")) : "",
					Width(column), ">", Text(column.HeaderText), sort, "</th>"));
			}
			outdent();
			iwl("</tr>");
		}

		private void RenderRow(UltraGridRow row, int position)
		{
			UltraGridBand band = row.Band;
			string b = band.Index.ToString();
			// The level identifies the row's position in the hierarchy inside ids, so the client
			// can map elements back to rows.
			string level = row.GetRowLevel();
			GroupByRow groupByRow = row as GroupByRow;
			// A group-by row is one cell spanning the band's full width, holding the expander and
			// the encoded group text.
			if (groupByRow != null)
			{
				iwl(concat("<tr id=\"", this.lo.Name, "gr", level, "\"", ClassAttribute(row.Selected ? selectedGroupByRowClassStr : groupByRowClassStr, b, null), ">"));
				iwl(concat("\t<td colspan=\"", this.ColumnSpan(band).ToString(), "\">", this.Expander(row), Text(groupByRow.Text), "</td>"));
				iwl("</tr>");
				// Children of an expanded group go into the same table rather than a nested one,
				// with positions restarting at 0 for alternation.
				if (row.Expanded)
					for (int i = 0; i < row.Rows.Count; i++)
						this.RenderRow(row.Rows[i], i);
				return;
			}

			string classes = ClassNames(itemClassStr, b, null);
			// Odd positions on the page add the alternate class on top of the item class.
			if (position % 2 == 1)
				classes += " " + ClassNames(altItemClassStr, b, null);
			if (row.Selected)
				classes += " " + ClassNames(selectedItemClassStr, b, null);
			// The row's own height wins over the band's resolved height; when both are empty, no
			// style attribute is written.
			Unit height = row.Height.IsEmpty ? band.RowHeightResolved : row.Height;
			iwl(concat("<tr id=\"", this.lo.Name, "r", level, "\"", Attribute("class", classes), height.IsEmpty ? "" : Attribute("style", "height:" + height.ToString() + ";"), ">"));
			indent();
			if (band.RowSelectorsResolved == RowSelectors.Yes)
			{
				// The number is the row's index in its collection plus one, so it restarts in each
				// child collection and is not tied to the page.
				string label = this.lo.AllowRowNumberingDefault == RowNumbering.None ? "&nbsp;" : (row.Index + 1).ToString();
				// Drops the level's first character, so level "_2_0" on layout "G1" adds the class
				// "G1-2_0-rowLabel".
				string rowClass = row.HasRowSelectorStyle ? " " + this.lo.Name + DASH + concat(level.Substring(1), DASH, rowLabelClassStr) : "";
				iwl(concat("<td", Attribute("class", ClassNames(rowLabelClassStr, b, null) + rowClass), ">", label, "</td>"));
			}
			if (this.HasExpander(band))
				iwl(concat("<td", ClassAttribute(expAreaClassStr, b, null), ">", this.Expander(row), "</td>"));
			foreach (UltraGridColumn column in band.Columns)
			{
				if (column.Hidden)
					continue;
				// Cells are looked up by column index, and a null cell is written as empty text by
				// CellContent.
				UltraGridCell cell = row.Cells[column.Index];
				string c = column.Index.ToString();
				string cellClass = null;
				// A selected cell or column gets only the selColItem class; otherwise the td has
				// no class and takes the row's classes through CSS.
				if ((cell != null && cell.Selected) || column.Selected)
					cellClass = this.lo.Name + DASH + concat(b, DASH, c, DASH, selectedColumnItemClassStr);
				iwl(concat("<td id=\"", this.lo.Name, "rc", level, "_", c, "\"", Attribute("class", cellClass),
					column.HasCellStyle ? Attribute("style", this.writeStyles(column.CellStyle, "")) : "", ">", this.CellContent(cell, column, b), "</td>"));
			}
			outdent();
			iwl("</tr>");
			// An expanded row with children gets a following row that holds a nested table, whose
			// id is name + "t" + level.
			if (row.Expanded && row.HasChildRows)
			{
				iwl(concat("<tr><td colspan=\"", this.ColumnSpan(band).ToString(), "\"", ClassAttribute(expAreaClassStr, b, null), ">"));
				indent();
				this.RenderTable(row.Rows, this.lo.Name + "t" + level);
				outdent();
				iwl("</td></tr>");
				// RenderTable left currentBand on the child band, so it is set back for the
				// sibling rows that follow.
				this.currentBand = band;
			}
		}

		private string Expander(UltraGridRow row)
		{
			// Rows without children get a blank cell so the column stays aligned.
			if (!row.HasChildRows)
				return "&nbsp;";
			return concat("<img src=\"", row.Expanded ? this.lo.ImageUrls.CollapseImageResolved : this.lo.ImageUrls.ExpandImageResolved, "\" alt=\"\" />");
		}

		private string CellContent(UltraGridCell cell, UltraGridColumn column, string b)
		{
			object value = cell == null ? null : cell.Value;
			string text = cell == null ? string.Empty : cell.Text;
			switch (column.Type)
			{
				case ColumnType.CheckBox:
					// A boolean value decides directly; otherwise the text is compared with
					// "true", ignoring case. The box is disabled, so it only displays the value.
					bool check = value is bool ? (bool)value : string.Compare(text, "true", true) == 0;
					return concat("<input type=\"checkbox\" disabled=\"disabled\"", check ? " checked=\"checked\"" : "", " />");
				case ColumnType.Button:
					// The class is written only with a cell button style; the cell text becomes
					// the button caption.
					return concat("<input type=\"button\"", column.HasCellButtonStyle ? ClassAttribute(cellButtonClassStr, b, column.Index.ToString()) : "", Attribute("value", text), " />");
				case ColumnType.Custom:
					// Used only when the value is non-null and the editor accepts its type;
					// anything else falls through to the encoded text.
					if (column.editorControl != null && value != null && column.editorControl.CanRenderType(value.GetType()))
						return column.editorControl.RenderValue(value);
					break;
			}
			// Text turns empty text into &nbsp;, so the cell does not collapse.
			return Text(text);
		}

		private void RenderFooter(RowsCollection rows)
		{
			UltraGridBand band = rows.Band;
			string b = band.Index.ToString();
			iwl(concat("<tr id=\"", this.lo.Name, "fr_", b, "\">"));
			indent();
			for (int i = this.LeadingCells(band); i > 0; i--)
				iwl(concat("<td", ClassAttribute(footerClassStr, b, null), ">&nbsp;</td>"));
			foreach (UltraGridColumn column in band.Columns)
			{
				if (column.Hidden)
					continue;
				string text = string.Empty;
				if (column.HasFooter)
				{
					SummaryInfo total = column.Footer.Total;
					// Without a total the caption is shown, encoded. With a total, the summary
					// string is written as returned, and a null result becomes empty.
					text = total == SummaryInfo.NotSet ? Text(column.Footer.Caption) : ColumnFooterSummary(rows, column, total);
					if (text == null)
						text = string.Empty;
				}
				// An empty footer cell gets &nbsp;, so it keeps its borders.
				iwl(concat("<td id=\"", this.lo.Name, "f_", b, "_", column.Index.ToString(), "\"", ClassAttribute(footerClassStr, b, null), ">", text.Length == 0 ? "&nbsp;" : text, "</td>"));
			}
			outdent();
			iwl("</tr>");
		}

		private void RenderGroupByBox()
		{
			GroupByBox box = this.lo.GroupByBox;
			StringBuilder columns = new StringBuilder();
			// Lists the group-by columns of every band in SortedColumns order, each with a
			// trailing space; the prompt appears only when there are none.
			foreach (UltraGridBand band in this.lo.Bands)
				foreach (UltraGridColumn column in band.SortedColumns)
					if (column.IsGroupByColumn)
						columns.Append(concat("<span", ClassAttribute(groupByBoxBandLabelClassStr, null, null), ">", Text(column.HeaderText), "</span> "));
			iwl(concat("<div id=\"", this.lo.Name, "_gbb\"", Attribute("style", this.writeStyles(box.Style, "")), ">",
				columns.Length == 0 ? Text(box.Prompt) : columns.ToString(), "</div>"));
		}

		/// <summary>
		/// A link per page; each posts "Page:n" back to the grid (UltraWebGrid.RaisePostBackEvent).
		/// </summary>
		private void RenderPager()
		{
			Pager pager = this.lo.Pager;
			StringBuilder links = new StringBuilder();
			// With PageCount 5 and page 3 current, this gives prev, links 1 and 2, bold 3, links 4
			// and 5, then next. The prev and next texts are inserted as is, not encoded.
			if (pager.CurrentPageIndex > 1)
				links.Append(this.PageLink(pager.CurrentPageIndex - 1, this.lo.Strings.PagerPrevText)).Append(' ');
			for (int page = 1; page <= pager.PageCount; page++)
				links.Append(page == pager.CurrentPageIndex ? concat("<b>", page.ToString(), "</b>") : this.PageLink(page, page.ToString())).Append(' ');
			if (pager.CurrentPageIndex < pager.PageCount)
				links.Append(this.PageLink(pager.CurrentPageIndex + 1, this.lo.Strings.PagerNextText));
			// Trim removes the trailing space left after the last page number when no next link
			// follows.
			iwl(concat("<div id=\"", this.lo.Name, "_pager\"", Attribute("style", this.writeStyles(pager.Style, "")), ">", links.ToString().Trim(), "</div>"));
		}

		private string PageLink(int page, string text)
		{
			// The argument "Page:n" is what the grid's postback handling receives.
			string href = this.Interactive ? this.lo.Grid.Page.ClientScript.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + page.ToString()) : "#";
			return concat("<a", Attribute("href", href), ">", text, "</a>");
		}

		/// <summary>
		/// The layout's class and, when bandIndex is given, the band's (and column's) class of
		/// the name.
		/// </summary>
		private string ClassNames(string name, string bandIndex, string columnIndex)
		{
			// For layout "G1", name "item" and band "0", this gives "G1-item G1-0-item"; with
			// column "3" the second class becomes "G1-0-3-item".
			string classes = this.lo.Name + DASH + name;
			if (bandIndex != null)
				classes += " " + this.lo.Name + DASH + bandIndex + DASH + (columnIndex == null ? "" : columnIndex + DASH) + name;
			return classes;
		}

		private string ClassAttribute(string name, string bandIndex, string columnIndex)
		{
			return Attribute("class", ClassNames(name, bandIndex, columnIndex));
		}

		private static string Attribute(string name, string value)
		{
			// Returns empty for a null or empty value, so callers pass null to omit an attribute;
			// values are attribute-encoded.
			return value == null || value.Length == 0 ? string.Empty : concat(" ", name, "=\"", HttpUtility.HtmlAttributeEncode(value), "\"");
		}

		private static string Width(UltraGridColumn column)
		{
			Unit width = column.WidthResolved;
			return width.IsEmpty ? string.Empty : Attribute("width", width.ToString());
		}

		private static string Text(string text)
		{
			// Empty and null text both become &nbsp;, so an empty header or cell keeps its size.
			return text == null || text.Length == 0 ? "&nbsp;" : HttpUtility.HtmlEncode(text);
		}

		/// <summary>
		/// Registers the grid's script files (the main file, and those of the features in use, from
		/// its folder) and a startup block with the grid's name and client-side event handlers.
		/// </summary>
		internal override void RenderGeneralJavaScript(Page page)
		{
			UltraWebGrid grid = this.lo.Grid;
			// Without a page or grid, nothing is registered.
			if (page == null || grid == null)
				return;
			ClientScript.RegisterCommonScriptResource(page, this.lo.JavaScriptFileNameCommon);
			ClientScript.ResolveAndRegisterClientScriptInclude(UltraGridLayout.javaScriptFileNameDefault, string.Empty, this.lo.JavaScriptFileName, UltraGridLayout.JS_FileNameDef, grid, "IGWebGridJS");
			// The folder keeps the trailing '/'; a file name without '/' gives LastIndexOf -1,
			// hence an empty folder.
			string folder = this.lo.JavaScriptFileName.Substring(0, this.lo.JavaScriptFileName.LastIndexOf('/') + 1);
			// Each feature file has its own registration key, so it is included once per page.
			foreach (string file in this.ScriptFiles())
				ClientScript.ResolveAndRegisterClientScriptInclude(folder + file, string.Empty, folder + file, file, grid, "IGWebGridJS_" + file);

			StringBuilder script = new StringBuilder();
			// The output reads like var G1_Grid = {name:"G1", uniqueId:"...", events:{...}}; the
			// name and handler strings are JavaScript-encoded.
			script.Append("var ").Append(this.lo.Name).Append("_Grid = {name:\"").Append(HttpUtility.JavaScriptStringEncode(this.lo.Name))
				.Append("\", uniqueId:\"").Append(HttpUtility.JavaScriptStringEncode(grid.UniqueID)).Append("\", events:{");
			bool first = true;
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this.lo.ClientSideEvents))
			{
				// Only properties whose names end in "Handler" and have a non-empty string value
				// become events.
				string handler = property.Name.EndsWith("Handler") ? property.GetValue(this.lo.ClientSideEvents) as string : null;
				if (handler == null || handler.Length == 0)
					continue;
				// Removing the 7 characters of "Handler" turns a property named ClickHandler into
				// the key Click.
				script.Append(first ? "" : ", ").Append(property.Name.Substring(0, property.Name.Length - 7)).Append(":\"")
					.Append(HttpUtility.JavaScriptStringEncode(handler)).Append('"');
				first = false;
			}
			script.Append("}};");
			// Keyed by the layout name, so a second registration for the same grid on a page is
			// ignored.
			page.ClientScript.RegisterStartupScript(typeof(RenderDHTMLGrid), this.lo.Name, script.ToString(), true);
		}

		protected virtual string[] ScriptFiles()
		{
			System.Collections.ArrayList files = new System.Collections.ArrayList();
			// IE4 to IE6 get the IE script; every other target gets the other base file.
			bool ie = this.lo.Browser == BrowserTarget.IE4 || this.lo.Browser == BrowserTarget.IE5 || this.lo.Browser == BrowserTarget.IE6;
			files.Add(ie ? UltraGridLayout.JS_FileNameDef_ie : UltraGridLayout.JS_FileNameDef_nn);
			// IE6 adds its own file, and Net6 adds the DOM file.
			if (this.lo.Browser == BrowserTarget.IE6 || this.lo.Browser == BrowserTarget.Net6)
				files.Add(this.lo.Browser == BrowserTarget.IE6 ? UltraGridLayout.JS_FileNameDef_ie6 : UltraGridLayout.JS_FileNameDef_dom);
			if (this.lo.ViewType == ViewType.OutlookGroupBy)
				files.Add(UltraGridLayout.JS_FileNameDef_gb);
			if (this.useFixedHeaders || this.lo.StationaryMargins != StationaryMargins.No)
				files.Add(UltraGridLayout.JS_FileNameDef_ft);
			if (this.lo.AllowAddNewDefault == AllowAddNew.Yes)
				files.Add(UltraGridLayout.JS_FileNameDef_an);
			if (this.lo.AllowSortingDefault == AllowSorting.OnClient || (this.lo.Grid != null && this.lo.Grid.enableClientSideSorting))
				files.Add(UltraGridLayout.JS_FileNameDef_srt);
			if (this.lo.ReadOnly != ReadOnly.NotSet)
				files.Add(UltraGridLayout.JS_FileNameDef_ro);
			if (this.lo.LoadOnDemand == LoadOnDemand.Xml)
				files.Add(UltraGridLayout.JS_FileNameDef_xml);
			// Files come back in the order they were added, which is the order they are
			// registered.
			return (string[])files.ToArray(typeof(string));
		}
	}
}
