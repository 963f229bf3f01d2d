using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A row of the grid: its cells, its child rows (rows of the next band, or for a group-by row
	/// the grouped rows) and its state. A row belongs to the band of the collection it sits in.
	/// </summary>
	public class UltraGridRow : StateObject
	{
		internal RowsCollection rows;
		private CellsCollection cells;
		private RowsCollection parentCollection;
		private bool selected;
		private int dataSourceIndex = -1;
		internal bool InInitializeRowEvent;

		public UltraGridRow() : this(false)
		{
		}

		public UltraGridRow(bool trackViewState) : base(trackViewState)
		{
		}

		public CellsCollection Cells
		{
			get
			{
				if (this.cells == null)
					this.cells = new CellsCollection(this);
				return this.cells;
			}
		}

		/// <summary>
		/// The child rows, created on first use.
		/// </summary>
		public RowsCollection Rows
		{
			get
			{
				if (this.rows == null)
				{
					this.rows = new RowsCollection(this.IsTrackingViewState);
					this.rows.SetOwner(this);
				}
				return this.rows;
			}
		}

		internal void setRows(RowsCollection rows)
		{
			this.rows = rows;
			if (rows != null)
				rows.SetOwner(this);
		}

		public bool HasChildRows
		{
			get { return this.rows != null && this.rows.Count > 0; }
		}

		public RowsCollection ParentCollection
		{
			get { return this.parentCollection; }
		}

		internal void setParentCollection(RowsCollection rows)
		{
			this.parentCollection = rows;
		}

		/// <summary>
		/// The row whose child rows hold this one (a group-by row included), or null at the root.
		/// </summary>
		public UltraGridRow ParentRow
		{
			get { return this.parentCollection == null ? null : this.parentCollection.Owner; }
		}

		public UltraGridBand Band
		{
			get { return this.parentCollection == null ? null : this.parentCollection.Band; }
		}

		internal UltraGridLayout Layout
		{
			get { return this.Band == null ? null : this.Band.Layout; }
		}

		public int Index
		{
			get { return this.parentCollection == null ? -1 : this.parentCollection.IndexOf(this); }
		}

		public int CollectionIndex
		{
			get { return this.Index; }
		}

		public UltraGridRow NextRow
		{
			get { return this.parentCollection == null ? null : this.parentCollection[this.Index + 1]; }
		}

		/// <summary>
		/// The row's position in the data it was bound from; -1 when not bound or regrouped.
		/// </summary>
		public int DataSourceIndex
		{
			get { return this.dataSourceIndex; }
			set { this.dataSourceIndex = value; }
		}

		public object DataKey
		{
			get { return this.ViewState["DataKey"]; }
			set { this.ViewState["DataKey"] = value; }
		}

		public DataChanged DataChanged
		{
			get { return Get("DataChanged", DataChanged.False); }
			set { Set("DataChanged", value); }
		}

		public bool Expanded
		{
			get { return Get("Expanded", false); }
			set { Set("Expanded", value); }
		}

		public Unit Height
		{
			get { return Get("Height", Unit.Empty); }
			set { Set("Height", value); }
		}

		/// <summary>
		/// A selected row is in the layout's SelectedRows.
		/// </summary>
		public bool Selected
		{
			get { return this.selected; }
			set
			{
				UltraGridLayout lo = this.Layout;
				if (lo == null)
					this.selected = value;
				else if (value)
					lo.SelectedRows.Add(this);
				else
					lo.SelectedRows.Remove(this);
			}
		}

		internal void setSelected(bool value)
		{
			this.selected = value;
		}

		public GridItemStyle RowSelectorStyle
		{
			get { return GetStyle("RowSelectorStyle"); }
		}

		public bool HasRowSelectorStyle
		{
			get { return HasStyle("RowSelectorStyle"); }
		}

		/// <summary>
		/// The row's selector style over its band's.
		/// </summary>
		internal GridItemStyle RowSelectorStyleMerged
		{
			get
			{
				GridItemStyle merged = new GridItemStyle();
				if (this.HasRowSelectorStyle)
					merged.CopyFrom(this.RowSelectorStyle);
				if (this.Band != null)
					merged.MergeWith(this.Band.RowSelectorStyleMerged);
				return merged;
			}
		}

		public object GetCellValue(UltraGridColumn column)
		{
			UltraGridCell cell = this.Cells[column.Index];
			return cell == null ? null : cell.Value;
		}

		public string GetCellText(UltraGridColumn column)
		{
			UltraGridCell cell = this.Cells[column.Index];
			return cell == null ? null : cell.Text;
		}

		public string GetRowLevel()
		{
			return this.GetRowLevel(false);
		}

		/// <summary>
		/// The path of indexes from the root to this row, each preceded by '_' ("_2_0" is child 0
		/// of root row 2). Unless absolute, the root index counts from the current page when the
		/// grid pages its rows itself, as the client addresses rows.
		/// </summary>
		public string GetRowLevel(bool absolute)
		{
			StringBuilder level = new StringBuilder();
			UltraGridRow row = this;
			while (row != null)
			{
				int index = row.Index;
				UltraGridLayout lo = row.Layout;
				if (!absolute && row.ParentRow == null && lo != null && lo.Pager.AllowPaging && lo.EnableInternalRowsManagement && !lo.Pager.AllowCustomPaging)
					index -= (lo.Pager.CurrentPageIndex - 1) * lo.Pager.PageSize;
				level.Insert(0, "_" + index.ToString());
				row = row.ParentRow;
			}
			return level.ToString();
		}

		/// <summary>
		/// Copies the state, the cells and, recursively, the child rows of source.
		/// </summary>
		public void CopyFrom(UltraGridRow source)
		{
			if (source == this)
				return;
			this.CopyState(source);
			this.dataSourceIndex = source.dataSourceIndex;
			this.Cells.Clear();
			for (int i = 0; i < source.Cells.Count; i++)
			{
				UltraGridCell cell = new UltraGridCell();
				this.Cells.Add(cell);
				cell.CopyFrom(source.Cells[i]);
			}
			if (source.HasChildRows)
			{
				for (int i = 0; i < source.Rows.Count; i++)
				{
					UltraGridRow child = source.Rows[i] is GroupByRow ? new GroupByRow(this.IsTrackingViewState) : new UltraGridRow(this.IsTrackingViewState);
					this.Rows.Add(child, false, false);
					child.CopyFrom(source.Rows[i]);
				}
			}
		}

		protected override object SaveViewState()
		{
			object own = base.SaveViewState();
			object cellsState = this.cells == null ? null : this.cells.SaveViewState();
			object rowsState = this.rows == null ? null : ((IStateManager)this.rows).SaveViewState();
			return own == null && cellsState == null && rowsState == null ? null : new Triplet(own, cellsState, rowsState);
		}

		protected override void LoadViewState(object savedState)
		{
			Triplet state = savedState as Triplet;
			if (state == null)
				return;
			base.LoadViewState(state.First);
			if (state.Second != null)
				this.Cells.LoadViewState(state.Second);
			if (state.Third != null)
				((IStateManager)this.Rows).LoadViewState(state.Third);
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (this.rows != null)
				((IStateManager)this.rows).TrackViewState();
		}
	}

	/// <summary>
	/// A cell: its value, and whether it was changed or selected. Its column is the column of
	/// its row's band at the cell's position.
	/// </summary>
	public class UltraGridCell
	{
		private CellsCollection primaryCollection;
		private object value;
		private bool dataChanged;
		private bool selected;
		private int cellItemIndex = -1;
		private StateChange currentCellChange;

		public UltraGridCell()
		{
		}

		public CellsCollection PrimaryCollection
		{
			get { return this.primaryCollection; }
			set { this.primaryCollection = value; }
		}

		public UltraGridRow Row
		{
			get { return this.primaryCollection == null ? null : this.primaryCollection.Row; }
		}

		public int Index
		{
			get { return this.primaryCollection == null ? -1 : this.primaryCollection.IndexOf(this); }
		}

		public UltraGridColumn Column
		{
			get
			{
				UltraGridRow row = this.Row;
				if (row == null || row.Band == null)
					return null;
				return row.Band.Columns[this.Index];
			}
		}

		public object Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		/// <summary>
		/// The value as shown: formatted by the column, or its null text. Text set is converted
		/// to the column's data type when it can be; otherwise it is kept as text.
		/// </summary>
		public string Text
		{
			get
			{
				UltraGridColumn column = this.Column;
				if (column != null)
					return column.GetFormattedText(this.value);
				return this.value == null ? string.Empty : this.value.ToString();
			}
			set
			{
				UltraGridColumn column = this.Column;
				Type type = column == null || column.DataType == null ? null : Type.GetType(column.DataType);
				object converted = value;
				if (type != null && type != typeof(string) && value != null)
				{
					try
					{
						converted = Convert.ChangeType(value, type, System.Globalization.CultureInfo.CurrentCulture);
					}
					catch (Exception e)
					{
						if (!(e is FormatException || e is InvalidCastException || e is OverflowException))
							throw;
					}
				}
				this.value = converted;
			}
		}

		public bool DataChanged
		{
			get { return this.dataChanged; }
			set { this.dataChanged = value; }
		}

		/// <summary>
		/// A selected cell is in the layout's SelectedCells.
		/// </summary>
		public bool Selected
		{
			get { return this.selected; }
			set
			{
				UltraGridRow row = this.Row;
				UltraGridLayout lo = row == null ? null : row.Layout;
				if (lo == null)
					this.selected = value;
				else if (value)
					lo.SelectedCells.Add(this);
				else
					lo.SelectedCells.Remove(this);
			}
		}

		internal void setSelected(bool value)
		{
			this.selected = value;
		}

		/// <summary>
		/// The slot of the cell's template item in its templated column's CellItems, or -1.
		/// </summary>
		public int CellItemIndex
		{
			get { return this.cellItemIndex; }
			set { this.cellItemIndex = value; }
		}

		/// <summary>
		/// The posted change last applied to the cell.
		/// </summary>
		public StateChange CurrentCellChange
		{
			get { return this.currentCellChange; }
			set { this.currentCellChange = value; }
		}

		internal void CopyFrom(UltraGridCell source)
		{
			this.value = source.value;
			this.dataChanged = source.dataChanged;
			this.cellItemIndex = source.cellItemIndex;
		}

		internal object SaveViewState()
		{
			if (this.value == null && !this.dataChanged && this.cellItemIndex == -1)
				return null;
			return new Triplet(this.value, this.dataChanged, this.cellItemIndex);
		}

		internal void LoadViewState(object savedState)
		{
			Triplet state = (Triplet)savedState;
			this.value = state.First;
			this.dataChanged = (bool)state.Second;
			this.cellItemIndex = (int)state.Third;
		}
	}
}
