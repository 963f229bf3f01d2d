using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.CalcEngine;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid.UltraCalc;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A column of a band: what its cells hold (DataType, the bound BaseColumnName), how they are
	/// shown (Format, value list, styles) and edited, and its sort and group state.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UltraGridColumn : StateObject, IFormulaProvider
	{
		private ColumnsCollection primaryCollection;
		private ColumnHeader header;
		private ColumnFooter footer;
		private ValueList valueList;
		private ArrayList validators;
		private FormulaHolder formulaHolder;
		private bool selected;
		private int groupByHierarchyVersion;

		/// <summary>
		/// The control that edits and renders this column's cells (Type Custom).
		/// </summary>
		internal IProvidesEmbeddableEditor editorControl;

		public UltraGridColumn() : this(false)
		{
		}

		public UltraGridColumn(bool trackViewState) : base(trackViewState)
		{
		}

		internal void setPrimaryCollection(ColumnsCollection columns)
		{
			this.primaryCollection = columns;
		}

		public UltraGridBand Band
		{
			get { return this.primaryCollection == null ? null : this.primaryCollection.Band; }
		}

		public int Index
		{
			get { return this.primaryCollection == null ? -1 : this.primaryCollection.IndexOf(this); }
		}

		public string Key { get { return Get<string>("Key", null); } set { Set("Key", value); } }

		/// <summary>
		/// The header caption; the key when none is set.
		/// </summary>
		public string HeaderText { get { return Get("HeaderText", this.Key == null ? string.Empty : this.Key); } set { Set("HeaderText", value); } }

		/// <summary>
		/// The name of the data column the column is bound to.
		/// </summary>
		public string BaseColumnName { get { return Get<string>("BaseColumnName", null); } set { Set("BaseColumnName", value); } }

		public bool IsBound { get { return Get("IsBound", false); } set { Set("IsBound", value); } }

		/// <summary>
		/// The full name of the cells' value type, such as "System.Int32".
		/// </summary>
		public string DataType { get { return Get("DataType", "System.String"); } set { Set("DataType", value); } }

		/// <summary>
		/// A .NET format string for the cells' values, such as "N2".
		/// </summary>
		public string Format { get { return Get<string>("Format", null); } set { Set("Format", value); } }

		public ColumnType Type { get { return Get("Type", ColumnType.NotSet); } set { Set("Type", value); } }

		public bool Hidden { get { return Get("Hidden", false); } set { Set("Hidden", value); } }

		public Unit Width { get { return Get("Width", Unit.Empty); } set { Set("Width", value); } }

		public AllowUpdate AllowUpdate { get { return Get("AllowUpdate", AllowUpdate.NotSet); } set { Set("AllowUpdate", value); } }

		public bool AllowNull { get { return Get("AllowNull", true); } set { Set("AllowNull", value); } }

		/// <summary>
		/// Neighbouring cells with equal values show as one.
		/// </summary>
		public bool MergeCells { get { return Get("MergeCells", false); } set { Set("MergeCells", value); } }

		public string NullText { get { return Get<string>("NullText", null); } set { Set("NullText", value); } }

		/// <summary>
		/// The value the cells of a new row start with.
		/// </summary>
		public object DefaultValue { get { return this.ViewState["DefaultValue"]; } set { this.ViewState["DefaultValue"] = value; } }

		/// <summary>
		/// The ID of the control that edits the cells of a Custom column.
		/// </summary>
		public string EditorControlID { get { return Get<string>("EditorControlID", null); } set { Set("EditorControlID", value); } }

		public HeaderClickAction HeaderClickAction { get { return Get("HeaderClickAction", HeaderClickAction.NotSet); } set { Set("HeaderClickAction", value); } }

		public SortIndicator SortIndicator { get { return Get("SortIndicator", SortIndicator.None); } set { Set("SortIndicator", value); } }

		/// <summary>
		/// The width in effect: the column's own, else the layout's default.
		/// </summary>
		internal Unit WidthResolved
		{
			get
			{
				if (!this.Width.IsEmpty || this.Band == null || this.Band.Layout == null)
					return this.Width;
				return this.Band.Layout.ColWidthDefault;
			}
		}

		internal string NullTextResolved
		{
			get
			{
				if (this.NullText != null)
					return this.NullText;
				return this.Band == null ? string.Empty : this.Band.NullTextResolved;
			}
		}

		/// <summary>
		/// A group-by column heads the band's sorted columns. Setting it puts the column after the
		/// band's other group-by columns; clearing it takes the column out of the sorted columns.
		/// </summary>
		public bool IsGroupByColumn
		{
			get { return Get("IsGroupByColumn", false); }
			set
			{
				UltraGridBand band = this.Band;
				if (band != null)
				{
					SortedColsCollection sorted = band.SortedColumns;
					if (value && !this.IsGroupByColumn)
					{
						sorted.Remove(this);
						int position = 0;
						while (position < sorted.Count && sorted[position].IsGroupByColumn)
							position++;
						sorted.Insert(position, this);
						if (this.SortIndicator == SortIndicator.None)
							this.SortIndicator = SortIndicator.Ascending;
					}
					else if (!value)
						sorted.Remove(this);
				}
				Set("IsGroupByColumn", value);
			}
		}

		/// <summary>
		/// Sets the group-by flag alone; the caller places the column in the sorted columns.
		/// </summary>
		internal bool IsGroupByColumnInternal
		{
			set { Set("IsGroupByColumn", value); }
		}

		/// <summary>
		/// Counts the regroupings by this column, so that cached group-by rows can tell they are
		/// stale.
		/// </summary>
		internal int GroupByHierarchyVersion
		{
			get { return this.groupByHierarchyVersion; }
		}

		internal void BumpGroupByHierarchyVersion()
		{
			this.groupByHierarchyVersion++;
		}

		/// <summary>
		/// A selected column is in the layout's SelectedColumns.
		/// </summary>
		public bool Selected
		{
			get { return this.selected; }
			set
			{
				UltraGridLayout lo = this.Band == null ? null : this.Band.Layout;
				if (lo == null)
					this.selected = value;
				else if (value)
					lo.SelectedColumns.Add(this);
				else
					lo.SelectedColumns.Remove(this);
			}
		}

		internal void setSelected(bool value)
		{
			this.selected = value;
		}

		public ColumnHeader Header
		{
			get
			{
				if (this.header == null)
				{
					this.header = new ColumnHeader(this);
					if (this.IsTrackingViewState)
						((IStateManager)this.header).TrackViewState();
				}
				return this.header;
			}
		}

		public ColumnFooter Footer
		{
			get
			{
				if (this.footer == null)
				{
					this.footer = new ColumnFooter(this);
					if (this.IsTrackingViewState)
						((IStateManager)this.footer).TrackViewState();
				}
				return this.footer;
			}
		}

		public bool HasFooter
		{
			get { return this.footer != null; }
		}

		public ValueList ValueList
		{
			get
			{
				if (this.valueList == null)
				{
					this.valueList = new ValueList();
					this.valueList.ValueListItems.ValueList = this.valueList;
				}
				return this.valueList;
			}
		}

		public bool HasValueList
		{
			get { return this.valueList != null; }
		}

		/// <summary>
		/// The IDs of the validators (ValidatorItem) that check this column's changed cells.
		/// </summary>
		public ArrayList Validators
		{
			get
			{
				if (this.validators == null)
					this.validators = new ArrayList();
				return this.validators;
			}
		}

		public bool HasValidators
		{
			get { return this.validators != null && this.validators.Count > 0; }
		}

		public GridItemStyle CellStyle { get { return GetStyle("CellStyle"); } }
		public bool HasCellStyle { get { return HasStyle("CellStyle"); } }
		public GridItemStyle HeaderStyle { get { return GetStyle("HeaderStyle"); } }
		public bool HasHeaderStyle { get { return HasStyle("HeaderStyle"); } }
		public GridItemStyle CellButtonStyle { get { return GetStyle("CellButtonStyle"); } }
		public bool HasCellButtonStyle { get { return HasStyle("CellButtonStyle"); } }
		public GridItemStyle SelectedCellStyle { get { return GetStyle("SelectedCellStyle"); } }
		public bool HasSelectedCellStyle { get { return HasStyle("SelectedCellStyle"); } }
		public GridItemStyle SelectedHeaderStyle { get { return GetStyle("SelectedHeaderStyle"); } }
		public bool HasSelectedHeaderStyle { get { return HasStyle("SelectedHeaderStyle"); } }
		public GridItemStyle FormulaErrorStyle { get { return GetStyle("FormulaErrorStyle"); } }
		public bool HasFormulaErrorStyle { get { return HasStyle("FormulaErrorStyle"); } }

		/// <summary>
		/// The column's formula error style over the layout's.
		/// </summary>
		internal GridItemStyle FormulaErrorStyleMerged
		{
			get
			{
				GridItemStyle merged = new GridItemStyle();
				if (this.HasFormulaErrorStyle)
					merged.CopyFrom(this.FormulaErrorStyle);
				if (this.Band != null && this.Band.Layout != null && this.Band.Layout.HasFormulaErrorStyleDefault)
					merged.MergeWith(this.Band.Layout.FormulaErrorStyleDefault);
				return merged;
			}
		}

		/// <summary>
		/// The formula that computes the column's cells.
		/// </summary>
		public string Formula
		{
			get { return this.FormulaHolder.Formula; }
			set { this.FormulaHolder.Formula = value; }
		}

		internal FormulaHolder FormulaHolder
		{
			get
			{
				if (this.formulaHolder == null)
					this.formulaHolder = new FormulaHolder(this);
				return this.formulaHolder;
			}
		}

		/// <summary>
		/// The value as the cells show it: the display text of its value list item, or the value
		/// in Format; null shows the null text.
		/// </summary>
		public string GetFormattedText(object value)
		{
			if (value == null || value is DBNull)
				return this.NullTextResolved;
			if (this.HasValueList && this.ValueList.DisplayStyle != ValueListDisplayStyle.DataValue)
			{
				foreach (ValueListItem item in this.ValueList.ValueListItems)
					if (item.DataValue != null && item.DataValue.ToString() == value.ToString() && item.DisplayText != null)
						return item.DisplayText;
			}
			if (this.Format != null && this.Format.Length > 0 && value is IFormattable)
				return ((IFormattable)value).ToString(this.Format, CultureInfo.CurrentCulture);
			return value.ToString();
		}

		/// <summary>
		/// The client writes markup characters as entities; they are turned back here.
		/// </summary>
		internal string ConvertFromBrowserFriendly(string text)
		{
			return text == null ? null : HttpUtility.HtmlDecode(text);
		}

		/// <summary>
		/// Moves the column to index in its band, and each row's cell of it along.
		/// </summary>
		public void Move(int index)
		{
			UltraGridBand band = this.Band;
			if (band == null)
				return;
			int oldIndex = this.Index;
			band.Columns.Move(this, index);
			int newIndex = this.Index;
			if (band.Layout != null && newIndex != oldIndex)
				MoveCells(band.Layout.Rows, band, oldIndex, newIndex);
		}

		private static void MoveCells(RowsCollection rows, UltraGridBand band, int oldIndex, int newIndex)
		{
			foreach (UltraGridRow row in rows)
			{
				if (row.Band == band && !(row is GroupByRow))
				{
					UltraGridCell cell = row.Cells[oldIndex];
					if (cell != null)
					{
						row.Cells.RemoveAt(oldIndex);
						row.Cells.Insert(Math.Min(newIndex, row.Cells.Count), cell);
					}
				}
				if (row.HasChildRows)
					MoveCells(row.Rows, band, oldIndex, newIndex);
			}
		}

		/// <summary>
		/// The first cell of this column, in row order through every level, whose text is text;
		/// with ignoreCase in any case, without wholeText a text that starts with it. Null when no
		/// cell matches.
		/// </summary>
		public UltraGridCell Find(string text, bool ignoreCase, bool wholeText)
		{
			if (text == null || this.Band == null || this.Band.Layout == null)
				return null;
			return Find(this.Band.Layout.Rows, text, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal, wholeText);
		}

		private UltraGridCell Find(RowsCollection rows, string text, StringComparison comparison, bool wholeText)
		{
			foreach (UltraGridRow row in rows)
			{
				string cellText = row.Band == this.Band && !(row is GroupByRow) ? row.GetCellText(this) : null;
				if (cellText != null && (wholeText ? string.Equals(cellText, text, comparison) : cellText.StartsWith(text, comparison)))
					return row.Cells[this.Index];
				UltraGridCell cell = row.HasChildRows ? Find(row.Rows, text, comparison, wholeText) : null;
				if (cell != null)
					return cell;
			}
			return null;
		}

		internal ReferenceNode GetDesignerReferences()
		{
			ReferenceNode node = new ReferenceNode();
			node.Reference = this.FormulaHolder;
			return node;
		}

		/// <summary>
		/// The band's reference with a node for each of its columns.
		/// </summary>
		internal static ReferenceNode GetReferenceNode(UltraGridBand band)
		{
			ReferenceNode node = new ReferenceNode();
			node.Reference = band.CalcReference;
			node.ChildReferences = new ReferenceNode[band.Columns.Count];
			for (int i = 0; i < band.Columns.Count; i++)
				node.ChildReferences[i] = band.Columns[i].GetDesignerReferences();
			return node;
		}

		internal void CopyFrom(UltraGridColumn source)
		{
			this.CopyState(source);
			if (source.HasFooter)
				this.Footer.CopyState(source.Footer);
			this.Header.CopyState(source.Header);
		}

		protected override object SaveViewState()
		{
			object own = base.SaveViewState();
			object headerState = this.header == null ? null : ((IStateManager)this.header).SaveViewState();
			object footerState = this.footer == null ? null : ((IStateManager)this.footer).SaveViewState();
			return own == null && headerState == null && footerState == null ? null : new Triplet(own, headerState, footerState);
		}

		protected override void LoadViewState(object savedState)
		{
			Triplet state = savedState as Triplet;
			if (state == null)
				return;
			base.LoadViewState(state.First);
			if (state.Second != null)
				((IStateManager)this.Header).LoadViewState(state.Second);
			if (state.Third != null)
				((IStateManager)this.Footer).LoadViewState(state.Third);
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (this.header != null)
				((IStateManager)this.header).TrackViewState();
			if (this.footer != null)
				((IStateManager)this.footer).TrackViewState();
		}
	}

	/// <summary>
	/// The header of a column. A fixed column stays in place while the others scroll.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ColumnHeader : StateObject
	{
		private UltraGridColumn column;

		internal ColumnHeader(UltraGridColumn column)
		{
			this.column = column;
		}

		public bool Fixed { get { return Get("Fixed", false); } set { Set("Fixed", value); } }

		/// <summary>
		/// Fixed and shown fixed: the layout uses fixed headers.
		/// </summary>
		public bool IsFixed
		{
			get
			{
				UltraGridBand band = this.column.Band;
				return this.Fixed && band != null && band.Layout != null && band.Layout.UseFixedHeaders;
			}
		}
	}

	/// <summary>
	/// The footer of a column: a summary of the column's cells (Total), or a formula's result.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ColumnFooter : StateObject, IFormulaProvider
	{
		private UltraGridColumn column;
		private FormulaHolder formulaHolder;

		internal ColumnFooter(UltraGridColumn column)
		{
			this.column = column;
		}

		public UltraGridColumn Column
		{
			get { return this.column; }
		}

		public SummaryInfo Total { get { return Get("Total", SummaryInfo.NotSet); } set { Set("Total", value); } }

		/// <summary>
		/// The text shown when there is no summary.
		/// </summary>
		public string Caption { get { return Get("Caption", string.Empty); } set { Set("Caption", value); } }

		public string Formula
		{
			get { return this.FormulaHolder.Formula; }
			set { this.FormulaHolder.Formula = value; }
		}

		internal FormulaHolder FormulaHolder
		{
			get
			{
				if (this.formulaHolder == null)
					this.formulaHolder = new FormulaHolder(this.column);
				return this.formulaHolder;
			}
		}

		internal bool HasCalcReference
		{
			get { return this.formulaHolder != null; }
		}

		internal bool HasActiveFormula
		{
			get { return this.formulaHolder != null && this.formulaHolder.HasActiveFormula; }
		}

		public GridItemStyle FormulaErrorStyle { get { return GetStyle("FormulaErrorStyle"); } }
		public bool HasFormulaErrorStyle { get { return HasStyle("FormulaErrorStyle"); } }

		internal GridItemStyle FormulaErrorStyleMerged
		{
			get
			{
				GridItemStyle merged = new GridItemStyle();
				if (this.HasFormulaErrorStyle)
					merged.CopyFrom(this.FormulaErrorStyle);
				merged.MergeWith(this.column.FormulaErrorStyleMerged);
				return merged;
			}
		}

		internal ReferenceNode GetDesignerReferences()
		{
			ReferenceNode node = new ReferenceNode();
			node.Reference = this.FormulaHolder;
			return node;
		}
	}

	/// <summary>
	/// The choices of a drop-down column: data values with the text shown for them, or the
	/// rows of a WebCombo.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ValueList : StateObject
	{
		private ValueListItemsCollection items = new ValueListItemsCollection();
		private WebControl webCombo;

		public ValueListItemsCollection ValueListItems
		{
			get { return this.items; }
		}

		public ValueListDisplayStyle DisplayStyle { get { return Get("DisplayStyle", ValueListDisplayStyle.DisplayText); } set { Set("DisplayStyle", value); } }

		/// <summary>
		/// The combo that drops down for the column, found by the column's EditorControlID.
		/// </summary>
		public WebControl WebCombo
		{
			get { return this.webCombo; }
			set { this.webCombo = value; }
		}

		/// <summary>
		/// The text of the row a combo editing the column shows first, standing for no choice.
		/// </summary>
		public string Prompt { get { return Get<string>("Prompt", null); } set { Set("Prompt", value); } }

		public GridItemStyle Style { get { return GetStyle("Style"); } }
		public bool HasStyle { get { return HasStyle("Style"); } }
	}

	public class ValueListItem
	{
		private object dataValue;
		private string displayText;
		private ValueListItemsCollection primaryCollection;

		public ValueListItem()
		{
		}

		public ValueListItem(object dataValue, string displayText)
		{
			this.dataValue = dataValue;
			this.displayText = displayText;
		}

		public object DataValue { get { return this.dataValue; } set { this.dataValue = value; } }
		public string DisplayText { get { return this.displayText; } set { this.displayText = value; } }

		public ValueListItemsCollection PrimaryCollection
		{
			get { return this.primaryCollection; }
			set { this.primaryCollection = value; }
		}
	}

	public class ValueListItemsCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private ValueList valueList;

		public ValueList ValueList
		{
			get { return this.valueList; }
			set { this.valueList = value; }
		}

		public ValueListItem this[int index]
		{
			get { return (ValueListItem)this.list[index]; }
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public int Add(ValueListItem item)
		{
			item.PrimaryCollection = this;
			return this.list.Add(item);
		}

		public ValueListItem Add(object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem(dataValue, displayText);
			this.Add(item);
			return item;
		}
	}
}
