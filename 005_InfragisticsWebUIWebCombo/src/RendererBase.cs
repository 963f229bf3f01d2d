using System.Web.UI;
using System.Text;
using System.Web.UI.WebControls;

using Infragistics.WebUI.WebCombo;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared.Util;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// Base for HTML writers: keeps the output writer, the tab indent level and small write
	/// helpers.
	/// </summary>
	public abstract class RendererBase
	{
		internal HtmlTextWriter o = null;
		internal int _level = 0;
		internal string inchar = "\t";
		internal  string newLine = "\r\n";
		private int indentation = 3;

		/// <summary>
		/// Gets or sets amount of spaces for indentation if caseOn Indentation is set to true. The default value is set to 3.
		/// </summary>
		public int Indentation
		{
			get
			{
				return indentation;
			}
			set
			{
				indentation = value;
			}
		}

		/// <summary>
		/// Initializes the instance of RendererBase object class.
		/// </summary>
		public RendererBase()
		{

		}
		/// <summary>
		/// This method renders the html markup. This method is overriden by derived classes.
		/// </summary>
		/// <param name="output">HtmlTextWriter to render to.</param>
		public virtual void Render(HtmlTextWriter output)
		{
			// Derived renderers must call this first; every helper writes to o and fails while it
			// is null.
			o = output;
		}

		// indent and write a string
		internal void iw(string t)
		{
			wi();
			o.Write(t);
		}

		// write a string
		internal void  w(string t)
		{
			o.Write(t);
		}

		// write a line
		internal void wl(string t)
		{
			o.Write(t);
			o.Write(newLine);
		}

		// write a newline
		internal void wl()
		{
			o.Write(newLine);
		}

		// indent and write a line
		internal void  iwl(string t)
		{
			wi();
			wl(t);
		}

		// indent the line
		internal void indent()
		{
			_level++;
		}

		// outdent the linr
		internal void outdent() 
		{
			_level--;
		}

		// write indentation
		internal void wi()
		{
			// Writes one tab for each level, so indent and outdent calls must stay paired.
			for(int i = 0; i < _level; i ++)
				o.Write(inchar);
		}
		internal string writeMargin(int level)
		{
			System.Text.StringBuilder styles = new System.Text.StringBuilder();

			// The margin is level times Indentation with no unit, for example level 2 with
			// Indentation 3 gives "margin-left:6;".
			int i = level * Indentation;
			
			if( Indentation > 0 )
			{
				styles.Append("margin-left:");
				styles.Append( i.ToString() );
				styles.Append(";");
			}
			
			return styles.ToString();
		}

		// convert int to hex string
		internal string tohex(int val)
		{
			int mask = 0xF;
			string ret = "";
			char[] hex = {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};

			for (int count = 0; count < 6; count++)
			{
				// Takes one hex digit per pass, lowest first, for six digits, so alpha is dropped.
				// Example: 0xFF336699 becomes "336699".
				ret = hex[ (val & mask) >> (4 * count) ] + ret;
				mask = mask << 4;
			}
			return ret;
		}
	}
}
