/*
 * Lays out and prints a header or footer band with up to three text sections, drawn left-, center-
 * and right-aligned in one rectangle, each with its own font. Section text may hold patterns
 * loaded from resources. Substitute replaces them at print time with values read from the
 * ExtendedPrintDocument: page number, page count, date, time, file, document name and author. Each
 * text or font setter recomputes Height, which ExtendedPrintDocument uses to size the band and the
 * client area. Header and Footer differ only in their vertical alignment inside the band.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.Globalization;
using ILOG.Views.Internal;
using System.Text;

namespace ILOG.Views.Windows.Forms.Printing
{
	///<include file="Printing/HeaderFooter.xml"
	///path="HeaderFooter/Class/*"/>
	public abstract class HeaderFooter : ICloneable 
	{
		//####################################
		// Pattern management
		//####################################
		private delegate String GetReplacingValue(ExtendedPrintDocument document);

		/// <summary>
		/// All three fonts start as the Windows Forms default font, so a height can be worked out
		/// before any font is set.
		/// </summary>
		private System.Drawing.Font _leftFont = System.Windows.Forms.Control.DefaultFont;
		private string _leftText = null;
		private System.Drawing.Font _centerFont = System.Windows.Forms.Control.DefaultFont;
		private string _centerText = null;
		private System.Drawing.Font _rightFont = System.Windows.Forms.Control.DefaultFont;
		private string _rightText = null;
		/// <summary>
		/// Height of the tallest non-empty section, kept current by ComputeHeight; it is 0 when
		/// every section is empty.
		/// </summary>
		private int _height;
		private System.Drawing.Color _color = Color.Black;
		private System.Drawing.StringAlignment _alignment = StringAlignment.Near;

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Constructor[@name='HeaderFooter']/*"/>
		protected HeaderFooter()
		{
			// Empty strings rather than null; _height keeps its default of 0, which matches three
			// empty sections.
			_leftText = "";
			_centerText = "";
			_rightText = "";
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Constructor[@name='HeaderFooter-string-string-string']/*"/>
		protected HeaderFooter(string left, string center, string right) 
		{
			_leftText = left;
			_centerText = center;
			_rightText = right;
			// Needed because this constructor sets the fields directly and bypasses the setters
			// that recompute the height.
			ComputeHeight();
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='LeftFont']/*"/>
		public System.Drawing.Font LeftFont
		{
			set 
			{
				_leftFont = value;
				ComputeHeight();
			}
			get {return _leftFont;}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='CenterFont']/*"/>
		public System.Drawing.Font CenterFont
		{
			set 
			{
				_centerFont = value;
				ComputeHeight();
			}
			get {return _centerFont;}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='RightFont']/*"/>
		public System.Drawing.Font RightFont
		{
			set 
			{
				_rightFont = value;
				ComputeHeight();
			}
			get {return _rightFont;}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='LeftText']/*"/>
		public string LeftText
		{
			get {return _leftText;}
			set 
			{
				_leftText = value;
				ComputeHeight();
			}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='CenterText']/*"/>
		public string CenterText
		{
			get {return _centerText;}
			set 
			{
				_centerText = value;
				ComputeHeight();
			}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='RightText']/*"/>
		public string RightText
		{
			get {return _rightText;}
			set 
			{
				_rightText = value;
				ComputeHeight();
			}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='Height']/*"/>
		public int Height
		{ 
			get {return _height;}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='Color']/*"/>
		public System.Drawing.Color Color
		{
			get {return _color;}
			set {_color = value;}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Property[@name='LineAlignment']/*"/>
		public System.Drawing.StringAlignment LineAlignment
		{
			get {return _alignment;}
			set {_alignment = value;}
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Method[@name='Print-void-Graphics-RectangleF-ExtendedPrintDocument']/*"/>
		public void Print(System.Drawing.Graphics g, RectangleF bounds, ExtendedPrintDocument doc)
		{
			// The clip is saved here and restored in the finally block, so the intersection with
			// the band does not carry over into later page drawing.
			System.Drawing.Region oldClip = g.Clip;
			g.IntersectClip(bounds);
    
			Brush brush = new SolidBrush(Color);
			// One StringFormat serves all three sections: trimming and vertical alignment stay
			// fixed and only the horizontal alignment changes. The sections share the same
			// rectangle, so wide texts can overlap.
			StringFormat format = new StringFormat();
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.LineAlignment = LineAlignment;

			RectangleF clip = bounds;
			try
			{       
				// A null or empty section draws nothing.
				if (_leftText != null && _leftText.Length > 0) 
				{
					format.Alignment = StringAlignment.Near;
					string substitued = Substitute(_leftText, doc);
					g.DrawString(substitued, _leftFont, brush, clip, format);
				}

				if (_centerText != null && _centerText.Length > 0) 
				{
					format.Alignment = StringAlignment.Center; 
					string substitued = Substitute(_centerText, doc);
					g.DrawString(substitued, _centerFont, brush, clip, format);
				}

				if (_rightText != null && _rightText.Length > 0) 
				{
					format.Alignment = StringAlignment.Far;
					string substitued = Substitute(_rightText, doc);
					g.DrawString(substitued, _rightFont, brush, clip, format);
				}
			}
			finally
			{
				format.Dispose();
				brush.Dispose();
				g.Clip = oldClip;
			}
		}
		/// <summary>
		/// These initializers run before the static constructor body, so the pattern keys exist
		/// when _Substitutions is filled.
		/// </summary>
		public static readonly String PagePattern = ViewsResourceManager.GetString("Printing.pagePattern");
		public static readonly String PagesPattern = ViewsResourceManager.GetString("Printing.pagesPattern");
		public static readonly String DatePattern = ViewsResourceManager.GetString("Printing.datePattern");
		public static readonly String TimePattern = ViewsResourceManager.GetString("Printing.timePattern");
		public static readonly String FileNamePattern = ViewsResourceManager.GetString("Printing.fileNamePattern");
		public static readonly String DocumentPattern = ViewsResourceManager.GetString("Printing.documentPattern");
		public static readonly String AuthorPattern = ViewsResourceManager.GetString("Printing.authorPattern");

		/// <summary>
		/// Maps each pattern string to the delegate that computes its value, kept in insertion
		/// order.
		/// </summary>
		static private ListDictionary _Substitutions;

		/// <summary>
		/// ListDictionary.Add throws on a null or duplicate key, so every resource pattern must be
		/// present and distinct, or the type fails to initialize.
		/// </summary>
		static HeaderFooter() 
		{
			_Substitutions = new ListDictionary();
			AddPattern(PagePattern, new GetReplacingValue(GetPageIndex));
			AddPattern(PagesPattern, new GetReplacingValue(GetPages));
			AddPattern(DatePattern, new GetReplacingValue(GetDate));
			AddPattern(TimePattern, new GetReplacingValue(GetTime));
			AddPattern(FileNamePattern, new GetReplacingValue(GetFile));
			AddPattern(DocumentPattern, new GetReplacingValue(GetDocument));
			AddPattern(AuthorPattern, new GetReplacingValue(GetAuthor));
		}

		private static void AddPattern(string pattern, GetReplacingValue func) 
		{
			_Substitutions.Add(pattern, func);
		}

		private void ComputeHeight() 
		{
			// Height is the largest of font height times line count over the non-empty sections.
			// Example: a LeftFont 13 high with a two-line left text gives 26, and a CenterFont 20
			// high with one line gives 20, so Height is 26.
			_height = 0;
			if (_leftText != null && _leftText.Length > 0)
				_height = LeftFont.Height * GetNumberOfLines(_leftText);
			if (_centerText != null && _centerText.Length > 0)
				_height = System.Math.Max(_height, CenterFont.Height * GetNumberOfLines(_centerText));
			if (_rightText != null && _rightText.Length > 0)
				_height = System.Math.Max(_height, RightFont.Height * GetNumberOfLines(_rightText));
		}

		/// <summary>
		/// Counts newline characters plus one, so a trailing newline adds a line: "a" followed by a
		/// newline gives 2.
		/// </summary>
		private int GetNumberOfLines(string s) 
		{
			int result = 0, i = 0, j = 0;
			while (i < s.Length && (j = s.IndexOf('\n', i)) != -1) 
			{
				result++;
				i = j + 1;
			}
			return result + 1;
		}

		private string Substitute(string original, ExtendedPrintDocument doc) 
		{
			string result = original;
			// Every pattern is replaced on every call, and each value delegate is called even when
			// its pattern is absent; replacements run in the order the patterns were added.
			foreach (string pattern in _Substitutions.Keys) 
			{
				GetReplacingValue grv = (GetReplacingValue) _Substitutions[pattern];
				string value = grv(doc);
				result = result.Replace(pattern, value);
			}
			return result;
		}

		private static String GetPageIndex(ExtendedPrintDocument doc) 
		{
			// PageIndex is zero-based, so the first page prints as 1.
			return (doc.PageIndex + 1).ToString();
		}

		private static String GetPages(ExtendedPrintDocument doc) 
		{
			return doc.Pages.ToString();
		}

		private static string GetDate(ExtendedPrintDocument doc) 
		{
			// D and T are the current culture's long date and long time formats, applied to the
			// date fixed in OnBeginPrint.
			return doc.PrintingDate.ToString("D", CultureInfo.CurrentCulture);
		}

		private static string GetTime(ExtendedPrintDocument doc) 
		{
			return doc.PrintingDate.ToString("T", CultureInfo.CurrentCulture);
		}

		private static string GetFile(ExtendedPrintDocument doc) 
		{
			// A null file, author or document name becomes an empty string, so the pattern
			// disappears from the printed text.
			return doc.File != null ? doc.File : "";
		}

		private static string GetAuthor(ExtendedPrintDocument doc) 
		{
			return doc.Author != null ? doc.Author : "";
		}
		
		private static string GetDocument(ExtendedPrintDocument doc) 
		{
			return doc.DocumentName != null ? doc.DocumentName : "";
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Method[@name='Clone-object']/*"/>
		public object Clone() 
		{
			// MemberwiseClone makes a shallow copy, so the clone shares the same Font and string
			// instances.
			return MemberwiseClone();
		}

		/// <include file="Printing/HeaderFooter.xml"
		/// path="HeaderFooter/Class/Method[@name='ToString-string']/*"/>
		public override string ToString() 
		{
			// Sections joined by semicolons with null shown as empty, e.g. left A, a null center
			// and right B give A;;B.
			return (_leftText == null ? "" : _leftText)
				+ ";" + (_centerText == null ? "" : _centerText)
				+ ";" + (_rightText == null ? "" : _rightText);
		}

		internal string ToString(ExtendedPrintDocument document)
		{
			// One-line summary for display: the none resource when all sections are empty,
			// otherwise the non-empty sections joined by a spaced comma.
			if ((LeftText == null || LeftText.Length == 0)
				&& (RightText == null || RightText.Length == 0)
				&& (CenterText == null || CenterText.Length == 0))
				return ViewsResourceManager.GetString("Printing.none");
			StringBuilder sb = new StringBuilder();
			bool addSep = false;
			if (LeftText != null && LeftText.Length != 0)
			{
				// With no page being printed, the page count and page number become the fixed
				// placeholders ? and 1 before the other patterns are filled in from the document.
				string tmp = LeftText.Replace(PagesPattern, "?").Replace(PagePattern, "1");
				sb.Append(Substitute(tmp, document));
				addSep = true;
			}
			if (CenterText != null && CenterText.Length != 0)
			{
				if (addSep)
					sb.Append(" , ");
				string tmp = CenterText.Replace(PagesPattern, "?").Replace(PagePattern, "1");
				sb.Append(Substitute(tmp, document));
				addSep = true;
			}
			if (RightText != null && RightText.Length != 0)
			{
				if (addSep)
					sb.Append(" , ");
				string tmp = RightText.Replace(PagesPattern, "?").Replace(PagePattern, "1");
				sb.Append(Substitute(tmp, document));
			}
			return sb.ToString();
		}
	}

	///<include file="Printing/Header.xml"
	///path="Header/Class/*"/>
	public class Header : HeaderFooter 
	{
		/// <include file="Printing/Header.xml"
		/// path="Header/Class/Constructor[@name='Header']/*"/>
		public Header() : base()
		{}

		/// <include file="Printing/Header.xml"
		/// path="Header/Class/Constructor[@name='Header-string-string-string']/*"/>
		public Header(string left, string center, string right):base(left, center, right) 
		{}
	}

	///<include file="Printing/Footer.xml"
	///path="Footer/Class/*"/>
	public class Footer : HeaderFooter 
	{
		/// <include file="Printing/Footer.xml"
		/// path="Footer/Class/Constructor[@name='Footer']/*"/>
		public Footer():base() 
		{
			// Footer text sits at the bottom of its band, while Header keeps the Near default and
			// sits at the top.
			LineAlignment = StringAlignment.Far;
		}

		/// <include file="Printing/Footer.xml"
		/// path="Footer/Class/Constructor[@name='Footer-string-string-string']/*"/>
		public Footer(string left, string center, string right):base(left, center, right) 
		{
			LineAlignment = StringAlignment.Far;
		}
	}
}
