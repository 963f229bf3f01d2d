using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Paging of the root rows: PageSize rows per page, pages counted from 1.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Pager : StateObject
	{
		internal UltraGridLayout lo;

		public bool AllowPaging { get { return Get("AllowPaging", false); } set { Set("AllowPaging", value); } }

		/// <summary>
		/// With custom paging the application hands the grid one page of rows at a time.
		/// </summary>
		public bool AllowCustomPaging { get { return Get("AllowCustomPaging", false); } set { Set("AllowCustomPaging", value); } }

		public int PageSize { get { return Get("PageSize", 10); } set { Set("PageSize", value); } }

		public int PageCount { get { return Get("PageCount", 1); } set { Set("PageCount", value); } }

		public int CurrentPageIndex { get { return Get("CurrentPageIndex", 1); } set { Set("CurrentPageIndex", value); } }

		public GridItemStyle Style { get { return GetStyle("Style"); } }

		public void Reset()
		{
			ClearState();
		}

		public void CopyFrom(Pager source)
		{
			CopyState(source);
		}
	}

	/// <summary>
	/// The box under the grid with a button per band that adds a row to it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AddNewBox : StateObject
	{
		internal UltraGridLayout lo;

		public bool Hidden { get { return Get("Hidden", true); } set { Set("Hidden", value); } }

		public GridItemStyle Style { get { return GetStyle("Style"); } }

		public GridItemStyle ButtonStyle { get { return GetStyle("ButtonStyle"); } }

		/// <summary>
		/// The button style over the layout's header style.
		/// </summary>
		internal GridItemStyle ButtonStyleMerged
		{
			get
			{
				GridItemStyle merged = new GridItemStyle();
				if (HasStyle("ButtonStyle"))
					merged.CopyFrom(this.ButtonStyle);
				if (this.lo != null && this.lo.MergeStyles)
					merged.MergeWith(this.lo.HeaderStyleMerged);
				return merged;
			}
		}

		public void Reset()
		{
			ClearState();
		}

		public void CopyFrom(AddNewBox source)
		{
			CopyState(source);
		}
	}

	/// <summary>
	/// The box above the grid that shows the columns rows are grouped by (OutlookGroupBy view).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GroupByBox : StateObject
	{
		internal UltraGridLayout lo;

		public bool Hidden { get { return Get("Hidden", false); } set { Set("Hidden", value); } }

		public string Prompt { get { return Get("Prompt", "Drag a column header here to group by that column"); } set { Set("Prompt", value); } }

		public GridItemStyle Style { get { return GetStyle("Style"); } }

		public GridItemStyle BandLabelStyle { get { return GetStyle("BandLabelStyle"); } }

		/// <summary>
		/// The band label style over the layout's header style.
		/// </summary>
		internal GridItemStyle BandLabelStyleMerged
		{
			get
			{
				GridItemStyle merged = new GridItemStyle();
				if (HasStyle("BandLabelStyle"))
					merged.CopyFrom(this.BandLabelStyle);
				if (this.lo != null && this.lo.MergeStyles)
					merged.MergeWith(this.lo.HeaderStyleMerged);
				return merged;
			}
		}

		public void Reset()
		{
			ClearState();
		}

		public void CopyFrom(GroupByBox source)
		{
			CopyState(source);
		}
	}

	/// <summary>
	/// How the active cell or row is marked: its border.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ActivationObject : StateObject
	{
		public bool AllowActivation { get { return Get("AllowActivation", true); } set { Set("AllowActivation", value); } }

		public Color BorderColor { get { return Get("BorderColor", Color.Black); } set { Set("BorderColor", value); } }

		public BorderStyle BorderStyle { get { return Get("BorderStyle", BorderStyle.Dotted); } set { Set("BorderStyle", value); } }

		public Unit BorderWidth { get { return Get("BorderWidth", Unit.Pixel(1)); } set { Set("BorderWidth", value); } }

		public void Reset()
		{
			ClearState();
		}

		public void CopyFrom(ActivationObject source)
		{
			CopyState(source);
		}
	}

	/// <summary>
	/// Texts the grid writes into the page besides the data.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Strings : StateObject
	{
		internal UltraGridLayout lo;

		public string PagerPrevText { get { return Get("PagerPrevText", "&lt;"); } set { Set("PagerPrevText", value); } }

		public string PagerNextText { get { return Get("PagerNextText", "&gt;"); } set { Set("PagerNextText", value); } }

		public void Reset()
		{
			ClearState();
		}

		public void CopyFrom(Strings source)
		{
			CopyState(source);
		}
	}
}
