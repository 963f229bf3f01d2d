/*
 * Models one level of the grid: its columns, the columns it sorts by, per-band settings kept in
 * state that fall back to the layout's defaults when NotSet, empty or null, and per-band styles
 * merged over the layout's merged styles and cached. The layout and the band's position come from
 * links set through Layout and setPrimaryCollection; AddNew uses both to put a new row at the root
 * or under the layout's active row. CopyFrom clones settings, columns and sort order from another
 * band. View state for the band, its columns and its sorted columns is saved, loaded and tracked
 * together as one Triplet.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A level of the grid: the root rows are of band 0, their child rows of band 1 and so on.
	/// The band's columns describe its rows' cells; its settings and styles override the
	/// layout's defaults, and a setting left NotSet takes the layout's.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UltraGridBand : StateObject
	{
		/// <summary>
		/// Made in the constructor with this band as owner; CopyFrom clears and refills it rather
		/// than replacing it, so references to this collection stay valid.
		/// </summary>
		private ColumnsCollection columns;
		/// <summary>
		/// Holds this band's own column objects in sort order, with group-by columns at its head
		/// (UltraGridColumn.IsGroupByColumn inserts them there).
		/// </summary>
		private SortedColsCollection sortedColumns = new SortedColsCollection();
		private BandsCollection primaryCollection;
		private UltraGridLayout layout;
		/// <summary>
		/// Merged styles by style name, filled lazily by Merged and emptied only by CopyFrom; an
		/// entry once built is reused as it stands.
		/// </summary>
		private Hashtable mergedStyles = new Hashtable();
		private BandReference calcReference;
		private ITemplate rowEditTemplate;
		private RowEditItem rowEditItem;
		private long currentRowNumber;

		/// <summary>
		/// The key the band had when its calc reference was made.
		/// </summary>
		internal string lastKey;

		/// <summary>
		/// The sort order of the bound columns, for the data source ("Name, Price DESC").
		/// </summary>
		internal string sortOrder = string.Empty;

		public UltraGridBand() : this(false)
		{
		}

		public UltraGridBand(bool trackViewState) : base(trackViewState)
		{
			// The collection gets this band as its owner, so the columns added to it report this
			// band.
			this.columns = new ColumnsCollection(this);
			this.sortedColumns.setBand(this);
			// With tracking on from the start, both collections record their changes at once;
			// otherwise the TrackViewState override starts them later.
			if (trackViewState)
			{
				((IStateManager)this.columns).TrackViewState();
				((IStateManager)this.sortedColumns).TrackViewState();
			}
		}

		public UltraGridLayout Layout
		{
			get { return this.layout; }
			set { this.layout = value; }
		}

		internal void setPrimaryCollection(BandsCollection bands)
		{
			this.primaryCollection = bands;
		}

		public int Index
		{
			// -1 while the band is in no bands collection; the root band is 0, which AddNew relies
			// on to choose the root rows.
			get { return this.primaryCollection == null ? -1 : this.primaryCollection.IndexOf(this); }
		}

		public ColumnsCollection Columns
		{
			get { return this.columns; }
		}

		public SortedColsCollection SortedColumns
		{
			get { return this.sortedColumns; }
		}

		public string Key { get { return Get<string>("Key", null); } set { Set("Key", value); } }

		/// <summary>
		/// The name of the table the band's rows come from.
		/// </summary>
		public string BaseTableName { get { return Get<string>("BaseTableName", null); } set { Set("BaseTableName", value); } }

		/// <summary>
		/// The data column whose value becomes each row's DataKey.
		/// </summary>
		public string DataKeyField { get { return Get<string>("DataKeyField", null); } set { Set("DataKeyField", value); } }

		public ShowMarginInfo ColHeadersVisible { get { return Get("ColHeadersVisible", ShowMarginInfo.NotSet); } set { Set("ColHeadersVisible", value); } }
		public ShowMarginInfo ColFootersVisible { get { return Get("ColFootersVisible", ShowMarginInfo.NotSet); } set { Set("ColFootersVisible", value); } }
		public RowSelectors RowSelectors { get { return Get("RowSelectors", RowSelectors.NotSet); } set { Set("RowSelectors", value); } }
		public AllowUpdate AllowUpdate { get { return Get("AllowUpdate", AllowUpdate.NotSet); } set { Set("AllowUpdate", value); } }
		public AllowAddNew AllowAddNew { get { return Get("AllowAddNew", AllowAddNew.NotSet); } set { Set("AllowAddNew", value); } }
		public AllowDelete AllowDelete { get { return Get("AllowDelete", AllowDelete.NotSet); } set { Set("AllowDelete", value); } }
		public AllowColumnMoving AllowColumnMoving { get { return Get("AllowColumnMoving", AllowColumnMoving.NotSet); } set { Set("AllowColumnMoving", value); } }
		public UltraGridLines GridLines { get { return Get("GridLines", UltraGridLines.NotSet); } set { Set("GridLines", value); } }
		public Expandable Expandable { get { return Get("Expandable", Expandable.NotSet); } set { Set("Expandable", value); } }
		public Unit RowHeight { get { return Get("RowHeight", Unit.Empty); } set { Set("RowHeight", value); } }
		public string NullText { get { return Get<string>("NullText", null); } set { Set("NullText", value); } }

		/// <summary>
		/// The text of a group-by row; [caption], [value] and [count] are replaced.
		/// </summary>
		public string GroupByRowDescriptionMask { get { return Get<string>("GroupByRowDescriptionMask", null); } set { Set("GroupByRowDescriptionMask", value); } }

		internal ShowMarginInfo ColFootersVisibleResolved
		{
			// A NotSet value takes the layout's default; with no layout the NotSet value itself
			// comes back, so callers can still see NotSet. The resolved properties below follow
			// the same pattern, with Unit.Empty as the unset RowHeight.
			get { return this.ColFootersVisible != ShowMarginInfo.NotSet || this.layout == null ? this.ColFootersVisible : this.layout.ColFootersVisibleDefault; }
		}

		internal ShowMarginInfo ColHeadersVisibleResolved
		{
			get { return this.ColHeadersVisible != ShowMarginInfo.NotSet || this.layout == null ? this.ColHeadersVisible : this.layout.ColHeadersVisibleDefault; }
		}

		internal RowSelectors RowSelectorsResolved
		{
			get { return this.RowSelectors != RowSelectors.NotSet || this.layout == null ? this.RowSelectors : this.layout.RowSelectorsDefault; }
		}

		internal UltraGridLines GridLinesResolved
		{
			get { return this.GridLines != UltraGridLines.NotSet || this.layout == null ? this.GridLines : this.layout.GridLinesDefault; }
		}

		internal Expandable ExpandableResolved
		{
			get { return this.Expandable != Expandable.NotSet || this.layout == null ? this.Expandable : this.layout.ExpandableDefault; }
		}

		internal Unit RowHeightResolved
		{
			get { return !this.RowHeight.IsEmpty || this.layout == null ? this.RowHeight : this.layout.RowHeightDefault; }
		}

		internal string NullTextResolved
		{
			get
			{
				// Only null counts as unset: an empty string is a set value and is returned as is.
				if (this.NullText != null)
					return this.NullText;
				// With no layout the static UltraGridLayout.nullTextDefault is used.
				return this.layout == null ? UltraGridLayout.nullTextDefault : this.layout.NullTextDefault;
			}
		}

		internal long CurrentRowNumber
		{
			get { return this.currentRowNumber; }
			set { this.currentRowNumber = value; }
		}

		/// <summary>
		/// The template of the form that edits a row of the band.
		/// </summary>
		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RowEditItem))]
		public ITemplate RowEditTemplate
		{
			get { return this.rowEditTemplate; }
			set { this.rowEditTemplate = value; }
		}

		[Browsable(false)]
		public RowEditItem RowEditItem
		{
			get { return this.rowEditItem; }
			set { this.rowEditItem = value; }
		}

		#region Styles

		public GridItemStyle RowStyle { get { return GetStyle("RowStyle"); } }
		public bool HasRowStyle { get { return HasStyle("RowStyle"); } }
		public GridItemStyle RowAlternateStyle { get { return GetStyle("RowAlternateStyle"); } }
		public bool HasRowAlternateStyle { get { return HasStyle("RowAlternateStyle"); } }
		public GridItemStyle HeaderStyle { get { return GetStyle("HeaderStyle"); } }
		public bool HasHeaderStyle { get { return HasStyle("HeaderStyle"); } }
		public GridItemStyle FooterStyle { get { return GetStyle("FooterStyle"); } }
		public bool HasFooterStyle { get { return HasStyle("FooterStyle"); } }
		public GridItemStyle RowSelectorStyle { get { return GetStyle("RowSelectorStyle"); } }
		public bool HasRowSelectorStyle { get { return HasStyle("RowSelectorStyle"); } }
		public GridItemStyle EditCellStyle { get { return GetStyle("EditCellStyle"); } }
		public bool HasEditCellStyle { get { return HasStyle("EditCellStyle"); } }
		public GridItemStyle SelectedRowStyle { get { return GetStyle("SelectedRowStyle"); } }
		public bool HasSelectedRowStyle { get { return HasStyle("SelectedRowStyle"); } }
		public GridItemStyle SelectedHeaderStyle { get { return GetStyle("SelectedHeaderStyle"); } }
		public bool HasSelectedHeaderStyle { get { return HasStyle("SelectedHeaderStyle"); } }
		public GridItemStyle GroupByRowStyle { get { return GetStyle("GroupByRowStyle"); } }
		public bool HasGroupByRowStyle { get { return HasStyle("GroupByRowStyle"); } }
		public GridItemStyle SelectedGroupByRowStyle { get { return GetStyle("SelectedGroupByRowStyle"); } }
		public bool HasSelectedGroupByRowStyle { get { return HasStyle("SelectedGroupByRowStyle"); } }
		public GridItemStyle RowExpAreaStyle { get { return GetStyle("RowExpAreaStyle"); } }
		public bool HasRowExpAreaStyle { get { return HasStyle("RowExpAreaStyle"); } }
		public GridItemStyle FixedCellStyle { get { return GetStyle("FixedCellStyle"); } }
		public bool HasFixedCellStyle { get { return HasStyle("FixedCellStyle"); } }
		public GridItemStyle FixedHeaderStyle { get { return GetStyle("FixedHeaderStyle"); } }
		public bool HasFixedHeaderStyle { get { return HasStyle("FixedHeaderStyle"); } }
		public GridItemStyle FixedFooterStyle { get { return GetStyle("FixedFooterStyle"); } }
		public bool HasFixedFooterStyle { get { return HasStyle("FixedFooterStyle"); } }

		/// <summary>
		/// Each merged getter passes the layout's merged style of the same name, except
		/// EditCellStyle, which passes the layout's EditCellStyleDefault; with no layout only the
		/// band's own style goes in.
		/// </summary>
		internal GridItemStyle RowStyleMerged { get { return Merged("RowStyle", this.layout == null ? null : this.layout.RowStyleMerged); } }
		internal GridItemStyle RowAlternateStyleMerged { get { return Merged("RowAlternateStyle", this.layout == null ? null : this.layout.RowAlternateStyleMerged); } }
		internal GridItemStyle HeaderStyleMerged { get { return Merged("HeaderStyle", this.layout == null ? null : this.layout.HeaderStyleMerged); } }
		internal GridItemStyle FooterStyleMerged { get { return Merged("FooterStyle", this.layout == null ? null : this.layout.FooterStyleMerged); } }
		internal GridItemStyle RowSelectorStyleMerged { get { return Merged("RowSelectorStyle", this.layout == null ? null : this.layout.RowSelectorStyleMerged); } }
		internal GridItemStyle EditCellStyleMerged { get { return Merged("EditCellStyle", this.layout == null ? null : this.layout.EditCellStyleDefault); } }
		internal GridItemStyle GroupByRowStyleMerged { get { return Merged("GroupByRowStyle", this.layout == null ? null : this.layout.GroupByRowStyleMerged); } }
		internal GridItemStyle RowExpAreaStyleMerged { get { return Merged("RowExpAreaStyle", this.layout == null ? null : this.layout.RowExpAreaStyleMerged); } }
		internal GridItemStyle FixedCellStyleMerged { get { return Merged("FixedCellStyle", this.layout == null ? null : this.layout.FixedCellStyleMerged); } }
		internal GridItemStyle FixedHeaderStyleMerged { get { return Merged("FixedHeaderStyle", this.layout == null ? null : this.layout.FixedHeaderStyleMerged); } }
		internal GridItemStyle FixedFooterStyleMerged { get { return Merged("FixedFooterStyle", this.layout == null ? null : this.layout.FixedFooterStyleMerged); } }

		/// <summary>
		/// The band's style over the layout's merged one, made once and kept, as the layout keeps
		/// its merged styles (the renderer adjusts them in place).
		/// </summary>
		private GridItemStyle Merged(string name, GridItemStyle layoutStyle)
		{
			GridItemStyle merged = (GridItemStyle)this.mergedStyles[name];
			if (merged == null)
			{
				// A fresh style is built so that neither the band's own style nor the layout's is
				// changed by the merge.
				merged = new GridItemStyle();
				// The band's own values are copied in first, then the layout's style is merged
				// over them.
				if (HasStyle(name))
					merged.CopyFrom(GetStyle(name));
				// The layout's part is added only when the layout's MergeStyles is on; callers
				// pass null when there is no layout.
				if (layoutStyle != null && (this.layout == null || this.layout.MergeStyles))
					merged.MergeWith(layoutStyle);
				// Stored even when it holds nothing, so each later call returns this same instance
				// and changes made to it in place last.
				this.mergedStyles[name] = merged;
			}
			return merged;
		}

		#endregion

		/// <summary>
		/// A group-by row's text: the band's mask (or the layout's) with [caption], [value] and
		/// [count] replaced.
		/// </summary>
		internal string GroupByFormat(string caption, string value, int count, RowsCollection rows)
		{
			string mask = this.GroupByRowDescriptionMask;
			// The band's mask wins; otherwise the layout's default, or the static default when
			// there is no layout.
			if (mask == null)
				mask = this.layout == null ? UltraGridLayout.groupByRowDescriptionMaskDefault : this.layout.GroupByRowDescriptionMaskDefault;
			// With mask "[caption]: [value] ([count])", caption "City", value "Oslo" and count 3
			// the text is "City: Oslo (3)"; a null caption or value removes its placeholder, as
			// String.Replace does with a null replacement.
			return mask.Replace("[caption]", caption).Replace("[value]", value).Replace("[count]", count.ToString());
		}

		/// <summary>
		/// Adds a new row, with a cell per column holding the column's default value, to the root
		/// rows (band 0) or to the active row's child rows (a child band).
		/// </summary>
		public UltraGridRow AddNew()
		{
			if (this.layout == null)
				throw new InvalidOperationException("The band belongs to no layout.");
			RowsCollection rows;
			// Band 0 adds to the layout's root rows; any other band needs an active row of the
			// band just above it, for example band 2 needs an active row of band 1.
			if (this.Index == 0)
				rows = this.layout.Rows;
			else
			{
				UltraGridRow parent = this.layout.ActiveRow;
				// A band in no bands collection has Index -1, so no parent index matches -2 and it
				// always throws here.
				if (parent == null || parent.Band == null || parent.Band.Index != this.Index - 1)
					throw new InvalidOperationException("No active row of the parent band to add a child row to.");
				rows = parent.Rows;
			}
			// The new row tracks view state only when the layout does.
			UltraGridRow row = new UltraGridRow(this.layout.IsTrackingViewState);
			rows.Add(row, true, true);
			// One cell per column in column order, so cell i belongs to column i; each starts with
			// the column's DefaultValue.
			foreach (UltraGridColumn column in this.columns)
				row.Cells.Add().Value = column.DefaultValue;
			row.DataChanged = DataChanged.Added;
			return row;
		}

		internal BandReference CalcReference
		{
			get
			{
				// Made on first use; lastKey records the Key at that moment so it can later be
				// compared with the band's current key.
				if (this.calcReference == null)
				{
					this.calcReference = new BandReference(this);
					this.lastKey = this.Key;
				}
				return this.calcReference;
			}
		}

		internal void ResetCalcReference()
		{
			// The next read of CalcReference builds a new reference and records lastKey again.
			this.calcReference = null;
		}

		/// <summary>
		/// Copies the settings, styles, columns and sort order of source.
		/// </summary>
		public void CopyFrom(UltraGridBand source)
		{
			this.CopyState(source);
			// Cached merged styles were built from the old styles and are dropped so they are
			// rebuilt from the copied ones.
			this.mergedStyles.Clear();
			this.columns.Clear();
			foreach (UltraGridColumn column in source.Columns)
			{
				// Each column is rebuilt as the same kind, templated or plain, tracking view state
				// as this band does; it is added before CopyFrom so it already belongs to this
				// band while copying.
				UltraGridColumn copy = column is TemplatedColumn ? new TemplatedColumn(this.IsTrackingViewState) : new UltraGridColumn(this.IsTrackingViewState);
				this.columns.Add(copy);
				copy.CopyFrom(column);
			}
			this.sortedColumns.Clear();
			foreach (UltraGridColumn column in source.SortedColumns)
				this.sortedColumns.Add(this.columns[column.Index]);
			this.sortOrder = source.sortOrder;
		}

		protected override object SaveViewState()
		{
			object own = base.SaveViewState();
			object columnsState = ((IStateManager)this.columns).SaveViewState();
			object sortedState = ((IStateManager)this.sortedColumns).SaveViewState();
			// Returns null when the band and both collections have nothing to save; the order own,
			// columns, sorted must match LoadViewState.
			return own == null && columnsState == null && sortedState == null ? null : new Triplet(own, columnsState, sortedState);
		}

		protected override void LoadViewState(object savedState)
		{
			Triplet state = savedState as Triplet;
			// Anything that is not a Triplet, null included, leaves the band unchanged.
			if (state == null)
				return;
			base.LoadViewState(state.First);
			// Each part is loaded only when it was saved, matching the nulls SaveViewState can put
			// in the Triplet.
			if (state.Second != null)
				((IStateManager)this.columns).LoadViewState(state.Second);
			if (state.Third != null)
				((IStateManager)this.sortedColumns).LoadViewState(state.Third);
		}

		protected override void TrackViewState()
		{
			// Starts tracking for the band and then for both collections, which covers bands made
			// without tracking.
			base.TrackViewState();
			((IStateManager)this.columns).TrackViewState();
			((IStateManager)this.sortedColumns).TrackViewState();
		}
	}
}
