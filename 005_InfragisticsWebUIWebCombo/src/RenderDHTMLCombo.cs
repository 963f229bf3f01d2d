using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;

using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared.Util;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// The combo for browsers that run its client script: a table holding the text input, which
	/// shows DisplayValue, and the drop-down image; the drop-down container with the grid's markup
	/// (written by the grid's own renderer); and the hidden field, named as LoadPostData reads it,
	/// that the client script fills with the choice made ("action, row index, value, text",
	/// separated by 0x02). The script block gives the client script the combo's settings.
	/// </summary>
	internal class RenderDHTMLCombo : ComboRendererBase
	{
		internal RenderDHTMLCombo(RenderProps rp) : base(rp)
		{
		}

		public override void Render(HtmlTextWriter output)
		{
			base.Render(output);
			iwl("<table id=\"" + rp.Name + "_tbl\" cellspacing=\"0\" cellpadding=\"0\" border=\"0\"" + writeControlAttributes() + ">");
			indent();
			iwl("<tr>");
			indent();
			iwl("<td style=\"width:100%;\"><input id=\"" + rp.Name + "_input\" type=\"text\" autocomplete=\"off\" value=\"" + HttpUtility.HtmlAttributeEncode(rp.DisplayValue)
				+ "\"" + (rp.Editable ? "" : " readonly=\"readonly\"") + " style=\"width:100%;border-width:0px;" + writeFont(rp.Style.Font, "") + "\"></td>");
			iwl("<td><img id=\"" + rp.Name + "_img\" src=\"" + resolveImage(rp.DropImage1) + "\" border=\"0\" alt=\"\"></td>");
			outdent();
			iwl("</tr>");
			outdent();
			iwl("</table>");

			// The drop-down stays hidden until the client opens it; in the designer it is shown
			// when asked for.
			iwl("<div id=\"" + rp.Name + "_container\" style=\"position:absolute;z-index:10000;overflow:auto;"
				+ (rp.DropdownWidth.IsEmpty ? "" : "width:" + rp.DropdownWidth + ";") + (rp.DropdownHeight.IsEmpty ? "" : "height:" + rp.DropdownHeight + ";")
				+ (rp._showDesignTimeDropDown ? "" : "display:none;") + "\">");
			if (rp.Layout != null)
				new RenderDHTMLGrid(rp.Layout).Render(output);
			iwl("</div>");
			writeHiddenDataField();
			wl();
		}

		/// <summary>
		/// The script files the combo needs: the one shared by the web controls and its own.
		/// </summary>
		public override string RenderGeneralJavaScript()
		{
			return "<script type=\"text/javascript\" src=\"" + ClientScript.ResolveUrl(rp.JavaScriptFileNameCommon, rp.combo) + "\"></script>" + newLine
				+ "<script type=\"text/javascript\" src=\"" + ClientScript.ResolveUrl(rp.JavaScriptFileName, rp.combo) + "\"></script>" + newLine;
		}

		/// <summary>
		/// A script block declaring the object "{Name}_Combo" with the combo's names, its grid's
		/// name, its settings, the resolved drop-down images and the client-side event handlers
		/// that are set.
		/// </summary>
		public override string RenderSpecificJavaScript()
		{
			StringBuilder js = new StringBuilder();
			js.Append("<script type=\"text/javascript\">").Append(newLine).Append("<!--").Append(newLine);
			js.Append("var ").Append(rp.Name).Append("_Combo = {");
			js.Append("name:").Append(Quote(rp.Name)).Append(", uniqueId:").Append(Quote(rp.UniqueID));
			js.Append(", gridName:").Append(Quote(rp.Layout == null ? null : rp.Layout.Name));
			js.Append(", displayValue:").Append(Quote(rp.DisplayValue)).Append(", selectedIndex:").Append(rp.SelectedIndex);
			js.Append(", editable:").Append(rp.Editable ? "true" : "false").Append(", typeAhead:").Append(Quote(rp.ComboTypeAhead.ToString()));
			js.Append(", hideDropDowns:").Append(rp.HideDropDowns ? "true" : "false").Append(", postBack:").Append(rp.SelectedRowChangedEvent ? "true" : "false");
			js.Append(", selForeColor:").Append(Quote(ColorTranslator.ToHtml(rp.SelForeColor))).Append(", selBackColor:").Append(Quote(ColorTranslator.ToHtml(rp.SelBackColor)));
			js.Append(", dropImages:[").Append(Quote(resolveImage(rp.DropImage1))).Append(",").Append(Quote(resolveImage(rp.DropImage2)));
			js.Append(",").Append(Quote(resolveImage(rp.DropImageXP1))).Append(",").Append(Quote(resolveImage(rp.DropImageXP2))).Append("]");
			js.Append(", events:{");
			string separator = "";
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(rp.ClientSideEvents))
			{
				string handler = property.PropertyType == typeof(string) ? (string)property.GetValue(rp.ClientSideEvents) : null;
				if (handler == null || handler.Length == 0)
					continue;
				js.Append(separator).Append(property.Name).Append(":").Append(Quote(handler));
				separator = ", ";
			}
			js.Append("}};").Append(newLine).Append("//-->").Append(newLine).Append("</script>").Append(newLine);
			return js.ToString();
		}

		private static string Quote(string s)
		{
			return s == null ? "null" : "\"" + HttpUtility.JavaScriptStringEncode(s) + "\"";
		}
	}
}
