using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The style of a grid part. Besides the properties of Style it holds the alignment, the
	/// padding and the border of each side; all live in the style's view state bag, so they are
	/// saved, merged and copied with the rest.
	/// </summary>
	public class GridItemStyle : Style
	{
		// Keys of the properties kept in the bag besides those of Style.
		internal static readonly string[] ExtraKeys =
		{
			"HorizontalAlign", "VerticalAlign",
			"PaddingLeft", "PaddingTop", "PaddingRight", "PaddingBottom",
			"BorderWidthLeft", "BorderWidthTop", "BorderWidthRight", "BorderWidthBottom",
			"BorderColorLeft", "BorderColorTop", "BorderColorRight", "BorderColorBottom",
			"Cursor"
		};

		/// <summary>
		/// Set by the renderer for styles that must not render bold (column headers).
		/// </summary>
		internal bool renderNoBold = false;

		private PaddingInfo padding;
		private BorderDetails borderDetails;

		public GridItemStyle() : this(false)
		{
		}

		public GridItemStyle(bool trackViewState)
		{
			if (trackViewState)
				((IStateManager)this).TrackViewState();
		}

		public HorizontalAlign HorizontalAlign
		{
			get
			{
				object o = this.ViewState["HorizontalAlign"];
				return o == null ? HorizontalAlign.NotSet : (HorizontalAlign)o;
			}
			set { this.ViewState["HorizontalAlign"] = value; }
		}

		public VerticalAlign VerticalAlign
		{
			get
			{
				object o = this.ViewState["VerticalAlign"];
				return o == null ? VerticalAlign.NotSet : (VerticalAlign)o;
			}
			set { this.ViewState["VerticalAlign"] = value; }
		}

		public Infragistics.WebUI.Shared.Cursors Cursor
		{
			get
			{
				object o = this.ViewState["Cursor"];
				return o == null ? Infragistics.WebUI.Shared.Cursors.NotSet : (Infragistics.WebUI.Shared.Cursors)o;
			}
			set { this.ViewState["Cursor"] = value; }
		}

		public PaddingInfo Padding
		{
			get
			{
				if (this.padding == null)
					this.padding = new PaddingInfo(this.ViewState);
				return this.padding;
			}
		}

		public BorderDetails BorderDetails
		{
			get
			{
				if (this.borderDetails == null)
					this.borderDetails = new BorderDetails(this.ViewState);
				return this.borderDetails;
			}
		}

		/// <summary>
		/// True when nothing is set; with checkAll false only the properties of Style count.
		/// </summary>
		public bool IsEmpty(bool checkAll)
		{
			if (!base.IsEmpty || !checkAll)
				return base.IsEmpty;
			foreach (string key in ExtraKeys)
				if (this.ViewState[key] != null)
					return false;
			return true;
		}

		public override void CopyFrom(Style s)
		{
			base.CopyFrom(s);
			GridItemStyle g = s as GridItemStyle;
			if (g == null)
				return;
			foreach (string key in ExtraKeys)
				if (g.ViewState[key] != null)
					this.ViewState[key] = g.ViewState[key];
			this.renderNoBold = g.renderNoBold;
		}

		/// <summary>
		/// Takes every property s sets that this style leaves unset.
		/// </summary>
		public override void MergeWith(Style s)
		{
			base.MergeWith(s);
			GridItemStyle g = s as GridItemStyle;
			if (g == null)
				return;
			foreach (string key in ExtraKeys)
				if (this.ViewState[key] == null && g.ViewState[key] != null)
					this.ViewState[key] = g.ViewState[key];
		}

		/// <summary>
		/// Takes from s only the properties named, by their CSS names separated by ';', that this
		/// style leaves unset. Names without a property here (such as white-space) are skipped.
		/// </summary>
		public void MergeWith(Style s, string cssProperties)
		{
			if (s == null)
				return;
			GridItemStyle g = s as GridItemStyle;
			foreach (string name in cssProperties.Split(';'))
			{
				switch (name.Trim())
				{
					case "background":
						if (this.BackColor.IsEmpty && !s.BackColor.IsEmpty) this.BackColor = s.BackColor;
						break;
					case "color":
						if (this.ForeColor.IsEmpty && !s.ForeColor.IsEmpty) this.ForeColor = s.ForeColor;
						break;
					case "font":
						this.Font.MergeWith(s.Font);
						break;
					case "border-color":
						if (this.BorderColor.IsEmpty && !s.BorderColor.IsEmpty) this.BorderColor = s.BorderColor;
						break;
					case "border-style":
						if (this.BorderStyle == BorderStyle.NotSet && s.BorderStyle != BorderStyle.NotSet) this.BorderStyle = s.BorderStyle;
						break;
					case "border-width":
						if (this.BorderWidth.IsEmpty && !s.BorderWidth.IsEmpty) this.BorderWidth = s.BorderWidth;
						break;
					case "height":
						if (this.Height.IsEmpty && !s.Height.IsEmpty) this.Height = s.Height;
						break;
					case "width":
						if (this.Width.IsEmpty && !s.Width.IsEmpty) this.Width = s.Width;
						break;
					case "text-align":
						if (g != null) this.MergeKey(g, "HorizontalAlign");
						break;
					case "vertical-align":
						if (g != null) this.MergeKey(g, "VerticalAlign");
						break;
					default:
						// border-left-color, border-top-width ...
						string[] parts = name.Trim().Split('-');
						if (g != null && parts.Length == 3 && parts[0] == "border")
							this.MergeKey(g, "Border" + Capital(parts[2]) + Capital(parts[1]));
						break;
				}
			}
		}

		private void MergeKey(GridItemStyle g, string key)
		{
			if (this.ViewState[key] == null && g.ViewState[key] != null)
				this.ViewState[key] = g.ViewState[key];
		}

		private static string Capital(string s)
		{
			return s.Length == 0 ? s : char.ToUpper(s[0]) + s.Substring(1);
		}

		public override void Reset()
		{
			base.Reset();
			foreach (string key in ExtraKeys)
				this.ViewState.Remove(key);
		}
	}

	/// <summary>
	/// The padding of each side of a grid style.
	/// </summary>
	public class PaddingInfo
	{
		private StateBag bag;

		internal PaddingInfo(StateBag bag)
		{
			this.bag = bag;
		}

		public Unit Left { get { return Get("PaddingLeft"); } set { bag["PaddingLeft"] = value; } }
		public Unit Top { get { return Get("PaddingTop"); } set { bag["PaddingTop"] = value; } }
		public Unit Right { get { return Get("PaddingRight"); } set { bag["PaddingRight"] = value; } }
		public Unit Bottom { get { return Get("PaddingBottom"); } set { bag["PaddingBottom"] = value; } }

		public bool IsEmpty()
		{
			return Left.IsEmpty && Top.IsEmpty && Right.IsEmpty && Bottom.IsEmpty;
		}

		private Unit Get(string key)
		{
			object o = bag[key];
			return o == null ? Unit.Empty : (Unit)o;
		}
	}

	/// <summary>
	/// The border width and color of each side of a grid style; a side left unset takes the
	/// style's BorderWidth and BorderColor.
	/// </summary>
	public class BorderDetails
	{
		private StateBag bag;

		internal BorderDetails(StateBag bag)
		{
			this.bag = bag;
		}

		public Unit WidthLeft { get { return GetUnit("BorderWidthLeft"); } set { bag["BorderWidthLeft"] = value; } }
		public Unit WidthTop { get { return GetUnit("BorderWidthTop"); } set { bag["BorderWidthTop"] = value; } }
		public Unit WidthRight { get { return GetUnit("BorderWidthRight"); } set { bag["BorderWidthRight"] = value; } }
		public Unit WidthBottom { get { return GetUnit("BorderWidthBottom"); } set { bag["BorderWidthBottom"] = value; } }
		public Color ColorLeft { get { return GetColor("BorderColorLeft"); } set { bag["BorderColorLeft"] = value; } }
		public Color ColorTop { get { return GetColor("BorderColorTop"); } set { bag["BorderColorTop"] = value; } }
		public Color ColorRight { get { return GetColor("BorderColorRight"); } set { bag["BorderColorRight"] = value; } }
		public Color ColorBottom { get { return GetColor("BorderColorBottom"); } set { bag["BorderColorBottom"] = value; } }

		private Unit GetUnit(string key)
		{
			object o = bag[key];
			return o == null ? Unit.Empty : (Unit)o;
		}

		private Color GetColor(string key)
		{
			object o = bag[key];
			return o == null ? Color.Empty : (Color)o;
		}
	}
}
