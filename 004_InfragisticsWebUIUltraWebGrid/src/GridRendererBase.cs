/*
 * Supplies the shared machinery the grid renderers build on: the layout being rendered, a text
 * writer with tab indentation, CSS text built from a style, and row-counting and control-lookup
 * helpers. A derived renderer must assign Output before any write helper runs, because every
 * helper writes straight to it. The s-prefixed helpers check the layout's compact flag on every
 * call, so indentation and line ends vanish in compact mode while w, wl and iwl ignore it. Indent
 * and outdent calls bracket nested markup and share one counter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Base of the grid's renderers: the layout rendered, the writing helpers (with indentation;
	/// the s-variants end their line only when the layout does not render compactly), the CSS
	/// text of a style, and the names of the CSS classes. A class is written as
	/// ".{layout name}-{name}", and band or column classes put the band (and column) index before
	/// the name, as in ".G1-0-item".
	/// </summary>
	internal abstract class GridRendererBase
	{
		/// <summary>
		/// DASH joins the layout name, band index, column index and class suffix when class names
		/// are built, as in "G1-0-3-selColItem".
		/// </summary>
		internal const string DASH = "-";
		/// <summary>
		/// wl always writes this; swl and siwl write it only when the layout is not compact.
		/// </summary>
		internal const string newLine = "\r\n";

		/// <summary>
		/// Class-name suffixes that renderers join to the layout name and indices; changing one
		/// renames every class built from it.
		/// </summary>
		internal const string addNewBoxButtonClassStr = "addNewButton";
		internal const string altItemClassStr = "altItem";
		internal const string calcErrorClassStr = "calcError";
		internal const string cellButtonClassStr = "cellButton";
		internal const string editCellClassStr = "editCell";
		internal const string fixedCellClassStr = "fixedCell";
		internal const string fixedFooterClassStr = "fixedFooter";
		internal const string fixedHeaderClassStr = "fixedHeader";
		internal const string footerClassStr = "footer";
		internal const string footerErrorClassStr = "footerError";
		internal const string groupByBoxBandLabelClassStr = "groupByBandLabel";
		internal const string groupByRowClassStr = "groupByRow";
		internal const string headerClassStr = "header";
		internal const string itemClassStr = "item";
		internal const string rowLabelClassStr = "rowLabel";
		internal const string selectedColumnHeaderClassStr = "selColHeader";
		internal const string selectedColumnItemClassStr = "selColItem";
		internal const string selectedGroupByRowClassStr = "selGroupByRow";
		internal const string selectedHeaderClassStr = "selHeader";
		internal const string selectedItemClassStr = "selItem";
		internal const string valueListClassStr = "valueList";
		internal const string expAreaClassStr = "expArea";
		internal const string cellDivFix = "cellDivFix";
		internal const string headDivFix = "headDivFix";
		internal const string footDivFix = "footDivFix";
		internal const string cellDivScr = "cellDivScr";

		/// <summary>
		/// Read by the constructor and by Compact, so it must be non-null before either runs; the
		/// parameterless constructor leaves it null.
		/// </summary>
		internal UltraGridLayout lo;
		/// <summary>
		/// Starts as the first band, or null when the layout has no bands; derived renderers move
		/// it as they descend into child bands and must restore it afterwards.
		/// </summary>
		internal UltraGridBand currentBand;
		/// <summary>
		/// Copied once at construction; it is false when the layout has no grid.
		/// </summary>
		internal bool addNewIncl;
		/// <summary>
		/// Stays null until Output is set, and each write helper dereferences it.
		/// </summary>
		private TextWriter output;
		/// <summary>
		/// Kept at zero or above because outdent ignores calls at zero.
		/// </summary>
		private int indentLevel;

		protected GridRendererBase()
		{
		}

		protected GridRendererBase(UltraGridLayout lo)
		{
			this.lo = lo;
			// Guarded so that a layout with no bands still constructs, leaving currentBand null.
			this.currentBand = lo.Bands.Count > 0 ? lo.Bands[0] : null;
			this.addNewIncl = lo.Grid != null && lo.Grid.addNewIncl;
		}

		/// <summary>
		/// Writes the grid.
		/// </summary>
		internal abstract void Render(HtmlTextWriter output);

		/// <summary>
		/// Registers on the page the script files and script blocks the rendered grid needs.
		/// </summary>
		internal abstract void RenderGeneralJavaScript(Page page);

		/// <summary>
		/// Empty hook; a renderer that writes CSS classes overrides it.
		/// </summary>
		protected virtual void RenderCSSClasses()
		{
		}

		protected virtual void RenderCSSClass(GridItemStyle style, string name)
		{
		}

		#region Writing

		protected TextWriter Output
		{
			get { return this.output; }
			set { this.output = value; }
		}

		/// <summary>
		/// Read on every call, so changing CompactRendering during a render changes only the output
		/// written after the change.
		/// </summary>
		private bool Compact
		{
			get { return this.lo.CompactRendering; }
		}

		protected void w(string s)
		{
			this.output.Write(s);
		}

		protected void wl()
		{
			this.output.Write(newLine);
		}

		protected void wl(string s)
		{
			this.output.Write(s);
			this.output.Write(newLine);
		}

		protected void iwl(string s)
		{
			// Indents even in compact mode, unlike siwl.
			this.output.Write(new string('\t', this.indentLevel));
			this.wl(s);
		}

		protected void swl(string s)
		{
			this.output.Write(s);
			if (!this.Compact)
				this.output.Write(newLine);
		}

		protected void siwl(string s)
		{
			// With indentLevel 2 and compact off, siwl("<tr>") writes "\t\t<tr>\r\n"; in compact
			// mode it writes just "<tr>".
			if (!this.Compact)
				this.output.Write(new string('\t', this.indentLevel));
			this.swl(s);
		}

		protected void indent()
		{
			this.indentLevel++;
		}

		protected void outdent()
		{
			// The clamp makes an extra outdent harmless, but it also hides unbalanced
			// indent/outdent pairs.
			if (this.indentLevel > 0)
				this.indentLevel--;
		}

		internal static string concat(params string[] parts)
		{
			return string.Concat(parts);
		}

		internal static string concat(StringBuilder sb, params string[] parts)
		{
			// Returns the builder's whole content, including anything it held before, and leaves
			// the parts appended to it.
			foreach (string part in parts)
				sb.Append(part);
			return sb.ToString();
		}

		#endregion

		/// <summary>
		/// The CSS declarations of the style, each followed by nl.
		/// </summary>
		protected string writeStyles(GridItemStyle style, string nl)
		{
			// Each declaration is written only when its property is set, in a fixed order; passing
			// "" as nl yields one line suitable for a style attribute. For example, a ForeColor of
			// FromArgb(255,0,0) and Bold gives "color:#FF0000;font-weight:bold;".
			StringBuilder css = new StringBuilder();
			// Reads the base Style properties through s; alignment, cursor, padding and per-side
			// borders come from the GridItemStyle members.
			Style s = style;
			Declare(css, nl, "background-color", s.BackColor.IsEmpty ? null : ColorTranslator.ToHtml(s.BackColor));
			Declare(css, nl, "color", s.ForeColor.IsEmpty ? null : ColorTranslator.ToHtml(s.ForeColor));
			Declare(css, nl, "border-color", s.BorderColor.IsEmpty ? null : ColorTranslator.ToHtml(s.BorderColor));
			Declare(css, nl, "border-style", s.BorderStyle == BorderStyle.NotSet ? null : s.BorderStyle.ToString().ToLower());
			Declare(css, nl, "border-width", s.BorderWidth.IsEmpty ? null : s.BorderWidth.ToString());
			FontInfo font = s.Font;
			if (font.Names.Length > 0)
				Declare(css, nl, "font-family", string.Join(",", font.Names));
			Declare(css, nl, "font-size", font.Size.IsEmpty ? null : font.Size.ToString());
			// renderNoBold forces an explicit normal weight, so a non-bold style can override bold
			// from elsewhere.
			if (font.Bold)
				Declare(css, nl, "font-weight", "bold");
			else if (style.renderNoBold)
				Declare(css, nl, "font-weight", "normal");
			if (font.Italic)
				Declare(css, nl, "font-style", "italic");
			// Underline with strikeout gives "underline line-through"; underline alone gives
			// "underline " and the Trim below drops the trailing space.
			string decoration = (font.Underline ? "underline " : "") + (font.Overline ? "overline " : "") + (font.Strikeout ? "line-through" : "");
			Declare(css, nl, "text-decoration", decoration.Length == 0 ? null : decoration.Trim());
			Declare(css, nl, "height", s.Height.IsEmpty ? null : s.Height.ToString());
			Declare(css, nl, "width", s.Width.IsEmpty ? null : s.Width.ToString());
			if (style.HorizontalAlign != HorizontalAlign.NotSet)
				Declare(css, nl, "text-align", style.HorizontalAlign.ToString().ToLower());
			if (style.VerticalAlign != VerticalAlign.NotSet)
				Declare(css, nl, "vertical-align", style.VerticalAlign == VerticalAlign.Middle ? "middle" : style.VerticalAlign.ToString().ToLower());
			if (style.Cursor == Infragistics.WebUI.Shared.Cursors.Hand)
				Declare(css, nl, "cursor", "pointer");
			PaddingInfo padding = style.Padding;
			Declare(css, nl, "padding-left", padding.Left.IsEmpty ? null : padding.Left.ToString());
			Declare(css, nl, "padding-top", padding.Top.IsEmpty ? null : padding.Top.ToString());
			Declare(css, nl, "padding-right", padding.Right.IsEmpty ? null : padding.Right.ToString());
			Declare(css, nl, "padding-bottom", padding.Bottom.IsEmpty ? null : padding.Bottom.ToString());
			BorderDetails border = style.BorderDetails;
			Declare(css, nl, "border-left-width", border.WidthLeft.IsEmpty ? null : border.WidthLeft.ToString());
			Declare(css, nl, "border-top-width", border.WidthTop.IsEmpty ? null : border.WidthTop.ToString());
			Declare(css, nl, "border-right-width", border.WidthRight.IsEmpty ? null : border.WidthRight.ToString());
			Declare(css, nl, "border-bottom-width", border.WidthBottom.IsEmpty ? null : border.WidthBottom.ToString());
			Declare(css, nl, "border-left-color", border.ColorLeft.IsEmpty ? null : ColorTranslator.ToHtml(border.ColorLeft));
			Declare(css, nl, "border-top-color", border.ColorTop.IsEmpty ? null : ColorTranslator.ToHtml(border.ColorTop));
			Declare(css, nl, "border-right-color", border.ColorRight.IsEmpty ? null : ColorTranslator.ToHtml(border.ColorRight));
			Declare(css, nl, "border-bottom-color", border.ColorBottom.IsEmpty ? null : ColorTranslator.ToHtml(border.ColorBottom));
			return css.ToString();
		}

		private static void Declare(StringBuilder css, string nl, string name, string value)
		{
			// A null value omits the whole declaration, which is how unset properties are left
			// out.
			if (value != null)
				css.Append(name).Append(':').Append(value).Append(';').Append(nl);
		}

		/// <summary>
		/// The number of data rows in rows, counting the rows inside group-by rows instead of the
		/// group-by rows themselves.
		/// </summary>
		internal static int GetNGRowsCount(RowsCollection rows)
		{
			// Rows [A, Group{B, Group{C, D}}, E] count 5: the group rows add nothing themselves,
			// and an empty group adds 0.
			int count = 0;
			foreach (UltraGridRow row in rows)
				count += row is GroupByRow ? GetNGRowsCount(row.Rows) : 1;
			return count;
		}

		/// <summary>
		/// The index-th data row of rows, in the same order GetNGRowsCount counts them.
		/// </summary>
		internal static UltraGridRow GetNGRow(RowsCollection rows, int index)
		{
			// With rows [A, Group{B, C, D}, E] and index 2: A leaves 1, the group holds 3, and 1 <
			// 3 returns its row 1 (C). Index 4 skips A to 3, then the group to 0, and returns E.
			foreach (UltraGridRow row in rows)
			{
				if (!(row is GroupByRow))
				{
					if (index == 0)
						return row;
					index--;
					continue;
				}
				int inner = GetNGRowsCount(row.Rows);
				if (index < inner)
					return GetNGRow(row.Rows, index);
				index -= inner;
			}
			// Reached when index is at least the data-row count.
			return null;
		}

		/// <summary>
		/// The control with the id, looked for in the grid's naming container and then in each
		/// container further up to the page.
		/// </summary>
		internal static Control FindControlNearGrid(Control grid, string id)
		{
			// A null grid and a null or empty id both return null without searching.
			if (grid == null || id == null || id.Length == 0)
				return null;
			for (Control container = grid.NamingContainer; container != null; container = container.NamingContainer)
			{
				Control found = container.FindControl(id);
				if (found != null)
					return found;
				// Stops the walk if a container is its own naming container, which would otherwise
				// loop forever.
				if (container == container.NamingContainer)
					break;
			}
			// Last resort after the chain ends without a match; it returns null when the grid is
			// not on a page.
			return grid.Page == null ? null : grid.Page.FindControl(id);
		}
	}
}
