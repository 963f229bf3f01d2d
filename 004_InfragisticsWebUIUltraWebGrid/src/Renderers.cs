using System;
using System.Web;
using System.Web.UI;
using System.Xml;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Markup for browsers without the grid's client script: the same table, with no script
	/// files registered.
	/// </summary>
	internal class RenderDnLvlHTML : RenderDHTMLGrid
	{
		internal RenderDnLvlHTML(UltraGridLayout lo) : base(lo)
		{
		}

		internal override void RenderGeneralJavaScript(Page page)
		{
		}
	}

	/// <summary>
	/// The designer's preview: the markup of the grid, with nothing that posts back.
	/// </summary>
	internal class RenderDesignHTML : RenderDHTMLGrid
	{
		private bool designTime;

		internal RenderDesignHTML(UltraGridLayout lo) : base(lo)
		{
		}

		internal bool DesignTime
		{
			get { return this.designTime; }
			set { this.designTime = value; }
		}

		protected override bool Interactive
		{
			get { return !this.designTime && base.Interactive; }
		}

		internal override void RenderGeneralJavaScript(Page page)
		{
			if (!this.designTime)
				base.RenderGeneralJavaScript(page);
		}
	}

	/// <summary>
	/// For grids that load rows through XmlHttp. A normal request gets the DHTML markup; an
	/// XmlHttp request gets the rows asked for as XML: the child rows of the row being expanded,
	/// the next range of root rows, or the first range.
	/// </summary>
	internal class RenderXmlGrid : RenderDHTMLGrid
	{
		internal RenderXmlGrid(UltraGridLayout lo) : base(lo)
		{
		}

		internal override void Render(HtmlTextWriter output)
		{
			UltraWebGrid grid = this.lo.Grid;
			if (grid == null || !grid.IsXmlHttpRequest)
			{
				base.Render(output);
				return;
			}
			RowsCollection rows = this.lo.Rows;
			int first = 0;
			if (grid.rowToExpand != null)
			{
				UltraGridRow row = this.lo.Rows[grid.rowToExpand[0]];
				for (int i = 1; i < grid.rowToExpand.Length && row != null; i++)
					row = row.Rows[grid.rowToExpand[i]];
				rows = row == null ? null : row.Rows;
			}
			else
				first = grid.rowToStart;
			int range = this.lo.getRowsRange();
			XmlTextWriter xml = new XmlTextWriter(output);
			xml.WriteStartElement("Grid");
			xml.WriteAttributeString("name", this.lo.Name);
			xml.WriteStartElement("Rows");
			if (rows != null)
			{
				xml.WriteAttributeString("band", rows.Band == null ? "0" : rows.Band.Index.ToString());
				xml.WriteAttributeString("count", rows.Count.ToString());
				for (int i = first; i < rows.Count && (range <= 0 || i < first + range); i++)
					WriteRow(xml, rows[i]);
			}
			xml.WriteEndElement();
			xml.WriteEndElement();
			xml.Flush();
		}

		private static void WriteRow(XmlTextWriter xml, UltraGridRow row)
		{
			xml.WriteStartElement("Row");
			xml.WriteAttributeString("level", row.GetRowLevel());
			if (row.DataKey != null)
				xml.WriteAttributeString("key", row.DataKey.ToString());
			if (row.HasChildRows)
				xml.WriteAttributeString("childRows", row.Rows.Count.ToString());
			if (row is GroupByRow)
				xml.WriteAttributeString("groupBy", ((GroupByRow)row).Text);
			else
				for (int i = 0; i < row.Cells.Count; i++)
					xml.WriteElementString("Cell", row.Cells[i].Text);
			xml.WriteEndElement();
		}
	}
}
