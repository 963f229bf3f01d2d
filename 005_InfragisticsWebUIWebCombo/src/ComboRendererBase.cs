using System;
using System.Web.UI;
using System.Text;
using System.Web.UI.WebControls;
using System.Drawing;

using Infragistics.WebUI.WebCombo;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared.Util;


namespace Infragistics.WebUI.WebCombo
{
	internal abstract class ComboRendererBase : RendererBase
	{
		
		public abstract string RenderGeneralJavaScript();
		public abstract string RenderSpecificJavaScript();

		internal RenderProps rp=null;

		internal ComboRendererBase(RenderProps rp)
		{
			this.rp=rp;
		}

		/// <summary>
		/// Writes the HTML styles specified.
		/// </summary>
		/// <param name="style">Style to be written.</param>
		/// <returns></returns>
		protected string writeStyles(Style style)
		{
			// Uses the renderer's own newLine, "\r\n".
			return writeStyles(style, newLine);
		}

		/// <summary>
		/// Writes the HTML styles specified.
		/// </summary>
		/// <param name="style">Style to be written.</param>
		/// <param name="newLine">The new line string.</param>
		/// <returns></returns>
		protected string writeStyles(Style style, string newLine)
		{
			System.Text.StringBuilder styles = new System.Text.StringBuilder();
			// A null style gives an empty string, so callers can append the result without
			// checking.
			if (style == null)
			{
				return styles.ToString();
			}
			//write a font definition
			styles.Append(writeFont(style.Font, newLine));
			//set the background color
			if ( style.BackColor != Color.Empty )
			{
				// tohex drops the alpha channel, so a transparent color is written the same as the
				// opaque one.
				string BackColorString = tohex(style.BackColor.ToArgb());
				styles.Append(" background:#");
				styles.Append(BackColorString);
				styles.Append(";");
				styles.Append(newLine);
			}
			//set the border color
			if ( style.BorderColor != Color.Empty )
			{
				string temp1 = tohex(style.BorderColor.ToArgb());
				styles.Append(" border-color:#");
				styles.Append(temp1);
				styles.Append(";");
				styles.Append(newLine);
			}
			//set the forecolor
			if ( style.ForeColor != Color.Empty )
			{
				string temp1 = tohex(style.ForeColor.ToArgb());
				styles.Append(" color:#");
				styles.Append(temp1);
				styles.Append(";");
				styles.Append(newLine);
			}
			//set the border style
			if( style.BorderStyle != BorderStyle.NotSet )
			{
				string tempString = borderStyleToString(style.BorderStyle);
				styles.Append(" border-style:");
				styles.Append(tempString);
				styles.Append(";");
				styles.Append(newLine);
			}
			//set the border width
			if ( style.BorderWidth != Unit.Empty )
			{
				styles.Append(" border-width:");
				styles.Append(style.BorderWidth.ToString());
				styles.Append(";");
				styles.Append(newLine);
			}
			//set the width
			if ( style.Width != Unit.Empty )
			{
				styles.Append(" width:");
				styles.Append(style.Width.ToString());
				styles.Append(";");
				styles.Append(newLine);
			}
			//set the height
			if ( style.Height != Unit.Empty )
			{
				styles.Append(" height:");
				styles.Append(style.Height.ToString());
				styles.Append(";");
				styles.Append(newLine);
			}
			return styles.ToString();
		}
		/// <summary>
		/// Writes the font styles specified in the given font object.
		/// </summary>
		/// <param name="font">Font to be written as CSS style.</param>
		/// <param name="newLine">The new line string.</param>
		/// <returns></returns>
		protected string writeFont(FontInfo font, string newLine) 
		{
			// The font name and size are written as given, with no quoting or escaping.
			string fontStyles = "";
			//set the font name
			if(font.Name != null && font.Name.Length > 0)
			{
				fontStyles += " font-family:" + font.Name + "; " + newLine;
			}
			//set the font size
			if(font.Size != FontUnit.Empty)
			{
				fontStyles += " font-size:" + font.Size + "; " + newLine;
			}
			//set the bold style
			if(font.Bold)
			{
				fontStyles += " font-weight:bold; " + newLine;
			}
			else if (font.Name != null && font.Name.Length > 0)
			{
				// When no bold is set but a family is, normal weight is written out so the weight
				// is stated in full with the family.
				fontStyles += " font-weight:normal;" + newLine;
			}
			//italic
			if(font.Italic)
			{
				fontStyles += " font-style:italic;" + newLine;
			}
			//line decorations
			if(font.Underline | font.Overline | font.Strikeout)
			{
				fontStyles += " text-decoration:";
				if(font.Underline) 
				{
					fontStyles +=" underline";
				}
				if(font.Overline) 
				{
					fontStyles += " overline";
				}
				if(font.Strikeout) 
				{
					fontStyles += " line-through";
				}
				fontStyles += ";" + newLine;
			}

			return(fontStyles);
		}
		/// <summary>
		/// Gets a string representation of given border style.
		/// </summary>
		/// <param name="bs">Border style to be written.</param>
		/// <returns></returns>
		protected string borderStyleToString(BorderStyle bs)
		{
			switch (bs) 
			{
				case (BorderStyle.NotSet): 
					return "";
				case (BorderStyle.None):   
					return "none";
				case (BorderStyle.Dashed): 
					return "dashed";
				case (BorderStyle.Dotted): 
					return "dotted";
				case (BorderStyle.Groove): 
					return "groove";
				case (BorderStyle.Double): 
					return "double";
				case (BorderStyle.Inset):  
					return "inset";
				case (BorderStyle.Outset):  
					return "outset";
				case (BorderStyle.Ridge): 
					return "ridge";
				case (BorderStyle.Solid):  
					return "solid";
			}
			// Values outside the switch give an empty string, the same as NotSet.
			return "";
		}

		// the class and style attributes of the combo's outer element: its style, then the
		// control's own CSS (such as the absolute position OnPreRender adds)
		internal string writeControlAttributes()
		{
			return (rp.Style.CssClass.Length > 0 ? " class=\"" + rp.Style.CssClass + "\"" : "") + " style=\"" + writeStyles(rp.Style, "")
				+ (rp.combo == null ? "" : rp.combo.Style.Value) + "\"";
		}

		// write the hidden variable to store datafield values
		internal void writeHiddenDataField()
		{
				// The hidden field's id and name are both rp.Name, so the posted value comes back
				// under that key.
				iw("<input type=\"hidden\" id=\"" + rp.Name + "\" name=\"" + rp.Name + "\" value=\"\">");
		}
		internal string resolveImage(string image)
		{
			if( image == null )
				return "";
			// An index of 0 means a root path like "/x.gif", -1 means a bare file name.
			int lastIndex = image.LastIndexOf("/");
			// If its like "/xxxx.gif", dont resolve it
			// or already specifes the initial directory
			if( lastIndex == 0 || image.StartsWith("./") || image.StartsWith("../"))
				return image;
			// Resolve the copy/extracted images
			if( rp.ImageDirectory != null && 
				rp.ImageDirectory.Length > 0)
			{
				// When an image directory is set, any folder part is removed and only the file
				// name is put under that directory.
				if( lastIndex != -1 )
					image = image.Substring( lastIndex + 1, image.Length - lastIndex - 1 );
				return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory( rp.ImageDirectory, rp.combo ) + image;
			}
			
			// resolve the path specified with tilda(~) etc..
			if( lastIndex == -1)
				return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory( "/ig_common/images/", rp.combo ) + image;
			// A path that has a folder but no image directory, such as "~/img/a.gif", is returned
			// unchanged.
			return image;
	}
	}
}
