using System;
using System.Web;
using System.Web.UI;

using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// The combo for browsers without its client script: a drop-down list of the rows' texts (of
	/// the DataTextField column, else the first), named as LoadPostData reads it, so that the
	/// chosen text is posted as plain text and selects its row. No script is written.
	/// </summary>
	internal class RenderDownLevelCombo : ComboRendererBase
	{
		internal RenderDownLevelCombo(RenderProps rp) : base(rp)
		{
		}

		public override void Render(HtmlTextWriter output)
		{
			base.Render(output);
			iwl("<select id=\"" + rp.Name + "\" name=\"" + rp.Name + "\"" + writeControlAttributes() + ">");
			indent();
			UltraGridLayout lo = rp.Layout;
			if (lo != null && lo.Bands.Count > 0)
			{
				UltraGridColumn column = rp.DataTextField == null ? lo.Bands[0].Columns[0] : lo.Bands[0].Columns.FromKey(rp.DataTextField);
				foreach (UltraGridRow row in lo.Rows)
					iwl("<option" + (row.Index == rp.SelectedIndex ? " selected=\"selected\"" : "") + ">" + HttpUtility.HtmlEncode(column == null ? null : row.GetCellText(column)) + "</option>");
			}
			outdent();
			iwl("</select>");
		}

		public override string RenderGeneralJavaScript()
		{
			return "";
		}

		public override string RenderSpecificJavaScript()
		{
			return "";
		}
	}
}
