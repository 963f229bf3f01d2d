/*
 * Produces the grid's CSS style sheet text: grid-level classes, then per-band and per-column
 * classes, then grid-level fallbacks that only some bands or columns need. RenderCSSClasses drives
 * the process; the smaller Render*CSSClass helpers each produce one rule, named "." + lo.Name +
 * DASH + a class suffix. While walking the bands and columns, RenderCSSClasses collects flags
 * (header, footer, row selector, edit, fixed column), and these decide which grid-level fallback
 * rules follow the loop. Several helpers add border-width overrides picked from the grid-line
 * setting, and the fixed-header DIV rules depend on the useFixedHeaders field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

namespace Infragistics.WebUI.UltraWebGrid
{
	internal partial class RenderDHTMLGrid : GridRendererBase
	{
		/// <summary>
		/// Gates the per-column cell, header and footer DIV size rules and the shared
		/// scroll-container rule; nothing in this file assigns it.
		/// </summary>
		private bool useFixedHeaders;

		protected override void RenderCSSClasses()
		{	
			// A grid without a first band, or with no columns in it, gets no style block at all.
			// The same is true of an XmlHttpRequest in the next check.
			if (lo.Grid.Bands.Count == 0 || lo.Grid.Bands[0].Columns == null || lo.Grid.Bands[0].Columns.Count == 0)
				return;
			if (lo.Grid.IsXmlHttpRequest)
				return;

			wl(newLine);
			// Every rule below sits between this opening tag and the closing "--></style>" at the
			// end, so the calls must stay in this order.
			iwl("<style type=\"text/css\"><!--");

			RenderItemCSSClass();
			RenderAlternativeItemCSSClass();
			RenderExpAreaCSSClass();
			// Group-by row and group-by box classes matter only in OutlookGroupBy view, so other
			// views skip them.
			if (lo.ViewType == ViewType.OutlookGroupBy)
			{
				RenderCSSClass(lo.GroupByRowStyleMerged, groupByRowClassStr);
				RenderCSSClass(lo.GroupByBox.BandLabelStyleMerged, groupByBoxBandLabelClassStr);
				RenderCSSClass(lo.SelectedGroupByRowStyleMerged, selectedGroupByRowClassStr);
			}
			if (lo.HasAddNewBox && addNewIncl)
				RenderCSSClass(lo.AddNewBox.ButtonStyleMerged, addNewBoxButtonClassStr);

			RenderSelectedItemCSSClass();

			// These flags start from the grid defaults. The band and column loops can only switch
			// them on, and after the loops they decide whether the shared grid-level classes are
			// emitted.
			bool isAllowUpdate		= lo.AllowUpdateDefault == AllowUpdate.Yes;
			bool isColHeader		= lo.ColHeadersVisibleDefault != ShowMarginInfo.No;
			bool isColFooter		= lo.ColFootersVisibleDefault == ShowMarginInfo.Yes;
			bool isRowSelectors		= lo.RowSelectorsDefault == RowSelectors.Yes;
			bool isAnyFixedColumns	= false;
			bool hasCalcRef			= lo.HasCalcReference;
			int bandIndex = 0;
			// A Flat view renders only band 0. Other views visit every band.
			for(int bands = lo.ViewType == ViewType.Flat ? 1 : lo.Bands.Count; bandIndex < bands; ++bandIndex)
			{
				UltraGridBand b = lo.Bands[bandIndex];
				string index = bandIndex.ToString();
				System.Text.StringBuilder addStrBorders = new System.Text.StringBuilder();
			
				// A NotSet value leaves addStrBorders empty, and the grid-level fallbacks below
				// then stay unused. Both adds only whitespace, but that is enough to make Length
				// non-zero, so those fallbacks are emitted for this band.
				if (b.GridLinesResolved != UltraGridLines.NotSet)
				{
					switch(b.GridLinesResolved)
					{
						case UltraGridLines.None:
							addStrBorders.Append(" border-left-width:0px;");
							addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
							addStrBorders.Append("border-top-width:0px;");
							addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
							addStrBorders.Append("border-right-width:0px;");
							addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
							addStrBorders.Append("border-bottom-width:0px;");
							addStrBorders.Append(lo.CompactRendering ? "" : "\n");
							break;
						// Horizontal zeroes only the left and right widths, so the top and bottom
						// lines remain; Vertical does the reverse.
						case UltraGridLines.Horizontal:
							addStrBorders.Append(" border-left-width:0px;");
							addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
							addStrBorders.Append("border-right-width:0px;");
							addStrBorders.Append(lo.CompactRendering ? "" : "\n");
							break;
						case UltraGridLines.Vertical:
							addStrBorders.Append(" border-top-width:0px;");
							addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
							addStrBorders.Append("border-bottom-width:0px;");
							addStrBorders.Append(lo.CompactRendering ? "" : "\n");
							break;
						case UltraGridLines.Both:
							addStrBorders.Append(lo.CompactRendering ? " " : "\n");
							break;
					}
				}

				// A band without its own row style still gets a band-named copy of the grid row
				// style when a border override is present, so the band's grid-line setting takes
				// effect. Example: grid lines None with no band style gives
				// "<index>-<itemClassStr>" built from lo.RowStyleMerged with all four widths at
				// 0px.
				if (b.HasRowStyle)
					RenderCSSClass(b.RowStyleMerged, concat(index, DASH, itemClassStr), addStrBorders.ToString());
				else if (!lo.RowStyleMerged.IsEmpty(true) && addStrBorders.Length != 0)
					RenderCSSClass(lo.RowStyleMerged, concat(index, DASH, itemClassStr), addStrBorders.ToString());

				if (b.HasRowAlternateStyle)
					RenderCSSClass(b.RowAlternateStyleMerged, concat(index, DASH, altItemClassStr), addStrBorders.ToString());
				else if (lo.HasRowAlternateStyleDefault && addStrBorders.Length != 0)
					RenderCSSClass(lo.RowAlternateStyleMerged, concat(index, DASH, altItemClassStr), addStrBorders.ToString());

				if (b.HasHeaderStyle)
				{
					// This changes the merged header style object itself, before rendering, so an
					// unset vertical alignment comes out as Top.
					if (b.HeaderStyleMerged.VerticalAlign == System.Web.UI.WebControls.VerticalAlign.NotSet)
						b.HeaderStyleMerged.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
					RenderCSSClass(b.HeaderStyleMerged, concat(index, DASH, headerClassStr));
				}
				else if (b.ColHeadersVisible != ShowMarginInfo.No)
					isColHeader = true;
				// Footer and row selector classes are also produced when the band has only a
				// header style, and not only when it has its own footer or selector style.
				if (b.HasFooterStyle || b.HasHeaderStyle)
					RenderCSSClass(b.FooterStyleMerged, concat(index, DASH, footerClassStr));
				else if (b.ColFootersVisible == ShowMarginInfo.Yes)
					isColFooter = true;
				if (b.HasRowSelectorStyle || b.HasHeaderStyle)
					RenderCSSClass(b.RowSelectorStyleMerged, concat(index, DASH, rowLabelClassStr));
				else if (b.RowSelectors == RowSelectors.Yes)
					isRowSelectors = true;
				if (b.HasEditCellStyle)
					RenderCSSClass(b.EditCellStyleMerged, concat(index, DASH, editCellClassStr));
				else if (b.AllowUpdate == AllowUpdate.Yes)
					isAllowUpdate = true;
				if (b.HasSelectedRowStyle)
					RenderCSSClass(b.SelectedRowStyle, concat(index, DASH, selectedItemClassStr));
				if (b.HasSelectedHeaderStyle)
					RenderCSSClass(b.SelectedHeaderStyle, concat(index, DASH, selectedHeaderClassStr));
				RenderExpAreaBandCSSClass(b);
				if (lo.ViewType == ViewType.OutlookGroupBy)
				{
					if (b.HasGroupByRowStyle)
						RenderCSSClass(b.GroupByRowStyleMerged, concat(index, DASH, groupByRowClassStr));
					if (b.HasSelectedGroupByRowStyle)
						RenderCSSClass(b.SelectedGroupByRowStyle, concat(index, DASH, selectedGroupByRowClassStr));
				}

				bool isAnyFixedInBand = false;
				for(int i = 0, len = b.Columns.Count; i < len; i++)
				{
					UltraGridColumn c = b.Columns[i];
					string colIndex = i.ToString();

					// Sets renderNoBold on every column header style that is present, before any
					// column rule is produced.
					if (c.HasHeaderStyle)
						c.HeaderStyle.renderNoBold = true;

					if (c.AllowUpdate == AllowUpdate.Yes)
						isAllowUpdate = true;
					// A value list needs both a style and at least one item. Its class name starts
					// with the suffix and then has band and column, e.g. valueListClassStr-0-2,
					// unlike the band-first names of the other column classes.
					if (c.HasValueList)
						if (c.ValueList.HasStyle && c.ValueList.ValueListItems.Count > 0)
							RenderCSSClass(c.ValueList.Style, concat(valueListClassStr, DASH, index, DASH, colIndex));

					if (c.HasCellButtonStyle && c.Type == ColumnType.Button)
						RenderCSSClass(c.CellButtonStyle, concat(index, GridRendererBase.DASH, colIndex, GridRendererBase.DASH, cellButtonClassStr));
					if (c.HasSelectedCellStyle)
						RenderCSSClass(c.SelectedCellStyle, concat(index, GridRendererBase.DASH, colIndex, GridRendererBase.DASH, selectedColumnItemClassStr));
					if (c.HasSelectedHeaderStyle)
						RenderCSSClass(c.SelectedHeaderStyle, concat(index, GridRendererBase.DASH, colIndex, GridRendererBase.DASH, selectedColumnHeaderClassStr));
					// Formula error classes are considered only when the grid has a calc
					// reference, and each one also needs an active formula.
					if (hasCalcRef)
					{
						if (c.HasFormulaErrorStyle && c.FormulaHolder.HasActiveFormula)
							RenderCSSClass(c.FormulaErrorStyleMerged, concat(index, GridRendererBase.DASH, colIndex, GridRendererBase.DASH, calcErrorClassStr));
						if(c.HasFooter)
						{
							ColumnFooter footer = c.Footer;
							if (footer.HasFormulaErrorStyle && footer.HasCalcReference && footer.FormulaHolder.HasActiveFormula)
								RenderCSSClass(footer.FormulaErrorStyleMerged, concat(index, GridRendererBase.DASH, colIndex, GridRendererBase.DASH, footerErrorClassStr));
						}
					}
					// Collected for the whole band; it decides the fixed cell, header and footer
					// classes after the column loop.
					isAnyFixedInBand |= c.Header.IsFixed;
					// The DIV rules are produced for columns whose header Fixed is false, or for
					// every column when Browser is Xml. Example: band 1, column 3 gives selector
					// "DIV." + lo.Name + "-" + cellDivFix + "-1-3".
					if (this.useFixedHeaders && (!c.Header.Fixed||this.lo.Grid.Browser == BrowserLevel.Xml))
					{
						siwl("DIV."+lo.Name+"-"+GridRendererBase.cellDivFix+"-"+index+"-"+colIndex);
						siwl("{");
						indent();
						Unit colWidth	= c.WidthResolved;
						// Only pixel widths are kept. A width such as 50% becomes Unit.Empty, and
						// the width declaration is then left out.
						if(colWidth.Type != UnitType.Pixel)
							colWidth	= Unit.Empty;
						if(!colWidth.IsEmpty)
							siwl("width:"+colWidth.ToString()+";");
							// The height line sits outside the width condition, so it is always
							// written even when the width is skipped. It uses the band b of this
							// loop.
							siwl("height:"+b.RowHeightResolved.ToString()+";");
						siwl("overflow:hidden;");
						siwl("direction:ltr;");
										
						outdent();
						siwl("}");
						
						// Header height comes from the band header style height, else the grid
						// header style height, else the band row height. Example: band height
						// empty and grid height 20px gives 20px.
						Unit colHeight	= ((System.Web.UI.WebControls.Style)b.HeaderStyleMerged).Height.IsEmpty ? (((System.Web.UI.WebControls.Style)lo.HeaderStyleMerged).Height.IsEmpty ? b.RowHeightResolved : ((System.Web.UI.WebControls.Style)lo.HeaderStyleMerged).Height) : ((System.Web.UI.WebControls.Style)b.HeaderStyleMerged).Height;
						siwl("DIV."+lo.Name+"-"+GridRendererBase.headDivFix+"-"+index+"-"+colIndex);
						siwl("{");
						indent();
						if(!colWidth.IsEmpty)
							siwl("width:"+colWidth.ToString()+";");
							// As in the cell rule, this height line is written whether or not the
							// width line is.
							siwl("height:"+colHeight.ToString()+";");
						siwl("overflow:hidden;");
						siwl("direction:ltr;");
										
						outdent();
						siwl("}");

						// A footer DIV rule exists only when the band's resolved footer visibility
						// is Yes. Its height falls back in the same band, grid, row-height order.
						if(b.ColFootersVisibleResolved == ShowMarginInfo.Yes)
						{
							Unit footHeight	= ((System.Web.UI.WebControls.Style)b.FooterStyleMerged).Height.IsEmpty ? (((System.Web.UI.WebControls.Style)lo.FooterStyleMerged).Height.IsEmpty ? b.RowHeightResolved : ((System.Web.UI.WebControls.Style)lo.FooterStyleMerged).Height) : ((System.Web.UI.WebControls.Style)b.FooterStyleMerged).Height;
							siwl("DIV."+lo.Name+"-"+GridRendererBase.footDivFix+"-"+index+"-"+colIndex);
							siwl("{");
							indent();
							if(!colWidth.IsEmpty)
								siwl("width:"+colWidth.ToString()+";");
								siwl("height:"+footHeight.ToString()+";");
							siwl("overflow:hidden;");
							siwl("direction:ltr;");
										
							outdent();
							siwl("}");
						}
					}
				}
				// Fixed cell, header and footer classes for a band are built only when at least
				// one of its columns is fixed. The grid-style fallbacks again need a non-empty
				// border override.
				if (isAnyFixedInBand)
				{
					if (lo.Bands[bandIndex].HasFixedCellStyle)
						RenderCSSClass(lo.Bands[bandIndex].FixedCellStyleMerged, concat(bandIndex.ToString(), GridRendererBase.DASH , fixedCellClassStr), addStrBorders.ToString());
					else if (lo.HasFixedCellStyleDefault && addStrBorders.Length != 0)
						RenderCSSClass(lo.FixedCellStyleMerged, concat(bandIndex.ToString(), GridRendererBase.DASH , fixedCellClassStr), addStrBorders.ToString());

					if (lo.Bands[bandIndex].HasFixedHeaderStyle)
						RenderCSSClass(lo.Bands[bandIndex].FixedHeaderStyleMerged, concat(bandIndex.ToString(), GridRendererBase.DASH , fixedHeaderClassStr), addStrBorders.ToString());
					else if (lo.HasFixedHeaderStyleDefault && addStrBorders.Length != 0)
						RenderCSSClass(lo.FixedHeaderStyleMerged, concat(bandIndex.ToString(), GridRendererBase.DASH , fixedHeaderClassStr), addStrBorders.ToString());

					if (lo.Bands[bandIndex].HasFixedFooterStyle)
						RenderCSSClass(lo.Bands[bandIndex].FixedFooterStyleMerged, concat(bandIndex.ToString(), GridRendererBase.DASH , fixedFooterClassStr), addStrBorders.ToString());
					else if (lo.HasFixedFooterStyleDefault && addStrBorders.Length != 0)
						RenderCSSClass(lo.FixedFooterStyleMerged, concat(bandIndex.ToString(), GridRendererBase.DASH , fixedFooterClassStr), addStrBorders.ToString());
				}
				// Records fixed columns across all bands so that the grid-level fixed classes
				// after the loop are produced at most once.
				isAnyFixedColumns |= isAnyFixedInBand;
			}

			// A single shared rule goes with all the per-column DIV rules. It fills its container
			// and uses rtl direction, while the per-column DIVs use ltr.
			if (this.useFixedHeaders)
			{
				siwl("."+lo.Name+"-"+GridRendererBase.cellDivScr);
				siwl("{");
				indent();
					siwl("width:100%;");
					siwl("height:100%;");
					siwl("overflow:hidden;");
					siwl("direction:rtl;");
										
				outdent();
				siwl("}");
			}

			if (isAnyFixedColumns)
			{
				if (lo.HasFixedCellStyleDefault)
					RenderCSSClass(lo.FixedCellStyleMerged, fixedCellClassStr);
				if (lo.HasFixedHeaderStyleDefault)
					RenderCSSClass(lo.FixedHeaderStyleMerged, fixedHeaderClassStr);
				if (lo.HasFixedFooterStyleDefault)
					RenderCSSClass(lo.FixedFooterStyleMerged, fixedFooterClassStr);
			}

			// The grid edit-cell class is needed only when editing is allowed by default or by
			// some band or column.
			if (isAllowUpdate && !lo.EditCellStyleDefault.IsEmpty(true))
				RenderCSSClass(lo.EditCellStyleDefault, editCellClassStr);

			if (isColHeader)
			{
				// Like the band case, this sets the merged grid header style's unset vertical
				// alignment to Top before the emptiness test.
				if (lo.HeaderStyleMerged.VerticalAlign == System.Web.UI.WebControls.VerticalAlign.NotSet)
					lo.HeaderStyleMerged.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
				if (!lo.HeaderStyleMerged.IsEmpty(true))
					RenderCSSClass(lo.HeaderStyleMerged, headerClassStr);
				if (!lo.SelectedHeaderStyleMerged.IsEmpty(true))
					RenderCSSClass(lo.SelectedHeaderStyleMerged, selectedHeaderClassStr);
			}

			if (isColFooter && !lo.FooterStyleMerged.IsEmpty(true))
				RenderCSSClass(lo.FooterStyleMerged, footerClassStr);

			if (isRowSelectors && !lo.RowSelectorStyleMerged.IsEmpty(true))
				RenderCSSClass(lo.RowSelectorStyleMerged, rowLabelClassStr);

			// Closes the block that was opened at the start of RenderCSSClasses.
			wl();
			iwl("--></style>");
		}

		/// <summary>
		/// Walks rows depth-first, recursing into each row's child rows. It builds a selector class
		/// only for rows that have their own selector style and whose band resolves row selectors
		/// to Yes.
		/// </summary>
		private void RenderRowCellCSSClasses(RowsCollection rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				string rowLevel = rows[i].GetRowLevel();
				// Drops the first character of the row level string, so that string needs at least
				// one character or Substring throws.
				rowLevel = rowLevel.Substring(1, rowLevel.Length - 1);
				if (rows[i].HasRowSelectorStyle && rows.Band.RowSelectorsResolved == RowSelectors.Yes)
					RenderCSSClass(rows[i].RowSelectorStyleMerged, concat(rowLevel, DASH, rowLabelClassStr));
				if (rows[i].Rows != null && rows[i].Rows.Count > 0)
					RenderRowCellCSSClasses(rows[i].Rows);
			}
		}

		protected override void RenderCSSClass(GridItemStyle style, string name)
		{
			// An empty style produces no rule at all, and the same holds in the overload below.
			if (style.IsEmpty(true))
				return;

			swl("."+lo.Name+GridRendererBase.DASH+name);
			swl("{");
			w(writeStyles(style, lo.CompactRendering ? "" : GridRendererBase.newLine));
			swl("}");
		}

		/// <summary>
		/// Same as the two-argument overload, but addString is placed after the style declarations
		/// inside the braces. An empty style still produces nothing, even if addString holds border
		/// overrides.
		/// </summary>
		protected void RenderCSSClass(GridItemStyle style, string name, string addString)
		{
			if (style.IsEmpty(true))
				return;

			swl("."+lo.Name+GridRendererBase.DASH+name);
			swl("{");
			w(writeStyles(style, lo.CompactRendering ? "" : GridRendererBase.newLine));
			w(addString);
			swl("}");
		}

		/// <summary>
		/// The grid-level row class takes border overrides from GridLinesDefault. Both, and any
		/// value without a case such as NotSet, leave addStrBorders as "", unlike the band loop,
		/// where Both adds whitespace.
		/// </summary>
		protected void RenderItemCSSClass()
		{
			if (lo.RowStyleMerged.IsEmpty(true))
				return;

			string addStrBorders = "";
			if (lo.GridLinesDefault != UltraGridLines.Both)
			{
				switch(lo.GridLinesDefault)
				{
					case UltraGridLines.None:
						addStrBorders = " border-left-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-top-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-right-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-bottom-width:0px;" + (lo.CompactRendering ? "" : "\n");
						break;
					case UltraGridLines.Horizontal:
						addStrBorders = " border-left-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-right-width:0px;" + (lo.CompactRendering ? "" : "\n");
						break;
					case UltraGridLines.Vertical:
						addStrBorders = " border-top-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-bottom-width:0px;" + (lo.CompactRendering ? "" : "\n");
						break;
				}
			}
			swl("."+lo.Name+GridRendererBase.DASH+itemClassStr);
			swl("{");
			w(writeStyles(lo.RowStyleMerged, lo.CompactRendering ? "" : GridRendererBase.newLine));
			w(addStrBorders);
			swl("}");
		}

		/// <summary>
		/// Mirrors RenderItemCSSClass for the alternate row class. It is gated on
		/// HasRowAlternateStyleDefault rather than on an emptiness test.
		/// </summary>
		protected void RenderAlternativeItemCSSClass()
		{
			if (!lo.HasRowAlternateStyleDefault)
				return;

			System.Text.StringBuilder addStrBorders = new StringBuilder();;
			if (lo.GridLinesDefault != UltraGridLines.Both)
			{
				switch(lo.GridLinesDefault)
				{
					case UltraGridLines.None:
						addStrBorders.Append(" border-left-width:0px;");
						addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
						addStrBorders.Append("border-top-width:0px;");
						addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
						addStrBorders.Append("border-right-width:0px;");
						addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
						addStrBorders.Append("border-bottom-width:0px;");
						addStrBorders.Append(lo.CompactRendering ? "" : "\n");
						break;
					case UltraGridLines.Horizontal:
						addStrBorders.Append(" border-left-width:0px;");
						addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
						addStrBorders.Append("border-right-width:0px;");
						addStrBorders.Append(lo.CompactRendering ? "" : "\n");
						break;
					case UltraGridLines.Vertical:
						addStrBorders.Append(" border-top-width:0px;");
						addStrBorders.Append(lo.CompactRendering ? "" : "\n ");
						addStrBorders.Append("border-bottom-width:0px;");
						addStrBorders.Append(lo.CompactRendering ? "" : "\n");
						break;
				}
			}
			swl("."+lo.Name+GridRendererBase.DASH+altItemClassStr);
			swl("{");
			w(writeStyles(lo.RowAlternateStyleMerged, lo.CompactRendering ? "" : GridRendererBase.newLine));
			w(addStrBorders.ToString());
			swl("}");
		}

		/// <summary>
		/// Mirrors RenderItemCSSClass for the grid-level selected row class, using
		/// SelectedRowStyleDefault and the same border choices.
		/// </summary>
		protected void RenderSelectedItemCSSClass()
		{
			if (lo.SelectedRowStyleDefault.IsEmpty(true))
				return;

			string addStrBorders = "";
			if (lo.GridLinesDefault != UltraGridLines.Both)
			{
				switch(lo.GridLinesDefault)
				{
					case UltraGridLines.None:
						addStrBorders = " border-left-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-top-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-right-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-bottom-width:0px;" + (lo.CompactRendering ? "" : "\n");
						break;
					case UltraGridLines.Horizontal:
						addStrBorders = " border-left-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-right-width:0px;" + (lo.CompactRendering ? "" : "\n");
						break;
					case UltraGridLines.Vertical:
						addStrBorders = " border-top-width:0px;" + (lo.CompactRendering ? "" : "\n ")
							+ "border-bottom-width:0px;" + (lo.CompactRendering ? "" : "\n");
						break;
				}
			}
			swl("."+lo.Name+GridRendererBase.DASH+selectedItemClassStr);
			swl("{");
			w(writeStyles(lo.SelectedRowStyleDefault, lo.CompactRendering ? "" : GridRendererBase.newLine));
			w(addStrBorders);
			swl("}");
		}

		/// <summary>
		/// An expansion area class is produced only with at least two bands in a non-Flat view,
		/// because a single band or a flat view has no child rows to expand.
		/// </summary>
		protected void RenderExpAreaCSSClass()
		{
			if (lo.RowExpAreaStyleMerged.IsEmpty(true) || lo.Bands.Count < 2 || lo.ViewType == ViewType.Flat)
				return;
			swl("."+lo.Name+GridRendererBase.DASH+expAreaClassStr);
			swl("{");
			w(writeStyles(lo.RowExpAreaStyleMerged, lo.CompactRendering ? "" : "\n"));
			swl("}");
		}

		/// <summary>
		/// The band-specific expansion class also needs the band to have its own expansion style or
		/// a header style. Its name places band.Index between the grid name and the suffix.
		/// </summary>
		protected void RenderExpAreaBandCSSClass(UltraGridBand band)
		{
			if (band.RowExpAreaStyleMerged.IsEmpty(true) || (!band.HasRowExpAreaStyle && !band.HasHeaderStyle) ||  lo.Bands.Count < 2 || lo.ViewType == ViewType.Flat)
				return;
			swl("."+lo.Name+GridRendererBase.DASH+band.Index.ToString()+GridRendererBase.DASH+expAreaClassStr);
			swl("{");
			w(writeStyles(band.RowExpAreaStyleMerged, lo.CompactRendering ? "" : "\n"));
			swl("}");
		}
	}
}
