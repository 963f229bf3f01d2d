using System;
using Infragistics.WebUI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Works out the style in effect for a cell or a column: the most specific style set wins,
	/// property by property, from the cell's state (selected, alternate row) over the column's
	/// style, the band's and the layout's. Context chooses the part of a column resolved: its
	/// cells, header or footer.
	/// </summary>
	public class StyleResolver : IResolveStyles
	{
		private UltraGridLayout lo;
		private StyleContext context = StyleContext.Default;

		public StyleResolver(UltraGridLayout lo)
		{
			this.lo = lo;
		}

		public StyleContext Context
		{
			get { return this.context; }
			set { this.context = value; }
		}

		public GridItemStyle Resolve(UltraGridColumn column)
		{
			GridItemStyle style = new GridItemStyle();
			UltraGridBand band = column.Band;
			switch (this.context)
			{
				case StyleContext.Header:
					if (column.HasHeaderStyle)
						style.CopyFrom(column.HeaderStyle);
					style.MergeWith(band != null ? band.HeaderStyleMerged : this.lo.HeaderStyleMerged);
					break;
				case StyleContext.Footer:
					style.MergeWith(band != null ? band.FooterStyleMerged : this.lo.FooterStyleMerged);
					break;
				default:
					if (column.HasCellStyle)
						style.CopyFrom(column.CellStyle);
					style.MergeWith(band != null ? band.RowStyleMerged : this.lo.RowStyleMerged);
					break;
			}
			return style;
		}

		public GridItemStyle Resolve(UltraGridCell cell)
		{
			GridItemStyle style = new GridItemStyle();
			UltraGridColumn column = cell.Column;
			UltraGridRow row = cell.Row;
			UltraGridBand band = row == null ? null : row.Band;
			if (cell.Selected && column != null && column.HasSelectedCellStyle)
				style.MergeWith(column.SelectedCellStyle);
			if (row != null && row.Selected)
			{
				if (band != null && band.HasSelectedRowStyle)
					style.MergeWith(band.SelectedRowStyle);
				style.MergeWith(this.lo.SelectedRowStyleMerged);
			}
			if (row != null && row.Index % 2 == 1 && band != null && (band.HasRowAlternateStyle || this.lo.HasRowAlternateStyleDefault))
				style.MergeWith(band.RowAlternateStyleMerged);
			if (column != null)
			{
				StyleContext saved = this.context;
				this.context = StyleContext.Default;
				style.MergeWith(this.Resolve(column));
				this.context = saved;
			}
			else
				style.MergeWith(band != null ? band.RowStyleMerged : this.lo.RowStyleMerged);
			return style;
		}
	}
}
