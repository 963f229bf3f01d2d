using System;
using System.Collections;
using System.Globalization;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The rows of one level: the root rows of the layout, or the child rows of a row. The rows
	/// belong to Band; under a data row that is the next band, under a group-by row the same one.
	/// While the collection tracks view state, additions and removals are logged in changes as
	/// triplets (UltraWebGrid.CreateCollectionChangeTriplet).
	/// </summary>
	public class RowsCollection : IEnumerable, IStateManager
	{
		private ArrayList list = new ArrayList();
		private UltraGridBand band;
		private UltraGridRow owner;
		private bool isTrackingViewState;
		internal ArrayList changes = new ArrayList();
		private long currentRowNumber;
		private RowsFooter_ footer;

		public RowsCollection() : this(false)
		{
		}

		public RowsCollection(bool trackViewState)
		{
			this.isTrackingViewState = trackViewState;
		}

		/// <summary>
		/// The row at index, or null when there is none.
		/// </summary>
		public UltraGridRow this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridRow)this.list[index] : null; }
			set
			{
				this.list[index] = value;
				value.setParentCollection(this);
			}
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public int IndexOf(UltraGridRow row)
		{
			return this.list.IndexOf(row);
		}

		public UltraGridBand Band
		{
			get
			{
				if (this.band == null && this.owner != null && this.owner.Band != null)
				{
					UltraGridBand ownerBand = this.owner.Band;
					if (this.owner is GroupByRow)
						this.band = ownerBand;
					else if (ownerBand.Layout != null)
						this.band = ownerBand.Layout.Bands[ownerBand.Index + 1];
				}
				return this.band;
			}
			set { this.band = value; }
		}

		/// <summary>
		/// The row whose child rows these are; null for the root rows.
		/// </summary>
		public UltraGridRow Owner
		{
			get { return this.owner; }
		}

		internal void SetOwner(UltraGridRow owner)
		{
			this.owner = owner;
		}

		public bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		internal long CurrentRowNumber
		{
			get { return this.currentRowNumber; }
			set { this.currentRowNumber = value; }
		}

		/// <summary>
		/// The formula results of the column footers of these rows.
		/// </summary>
		public RowsFooter_ Footer
		{
			get
			{
				if (this.footer == null)
					this.footer = new RowsFooter_();
				return this.footer;
			}
		}

		public int Add(UltraGridRow row)
		{
			return this.Add(row, true, true);
		}

		/// <summary>
		/// Appends the row and makes this collection its parent. trackChange logs the addition
		/// while tracking, as the addition of a new row (not one from the data) when isNew.
		/// </summary>
		public int Add(UltraGridRow row, bool trackChange, bool isNew)
		{
			int index = this.list.Add(row);
			this.Added(row, index, trackChange, isNew);
			return index;
		}

		/// <summary>
		/// Appends the row as it is: no log entry, no parent, no tracking.
		/// </summary>
		internal void InternalAdd(UltraGridRow row)
		{
			this.list.Add(row);
		}

		public void Insert(int index, UltraGridRow row)
		{
			this.Insert(index, row, true);
		}

		public void Insert(int index, UltraGridRow row, bool trackChange)
		{
			this.list.Insert(index, row);
			this.Added(row, index, trackChange, false);
		}

		private void Added(UltraGridRow row, int index, bool trackChange, bool isNew)
		{
			row.setParentCollection(this);
			if (this.isTrackingViewState)
			{
				((IStateManager)row).TrackViewState();
				if (trackChange)
					this.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet(1, (uint)index, (ushort)(isNew ? 1 : 0)));
			}
		}

		public void Remove(UltraGridRow row)
		{
			this.Remove(row, true);
		}

		public void Remove(UltraGridRow row, bool trackChange)
		{
			int index = this.list.IndexOf(row);
			if (index < 0)
				return;
			this.list.RemoveAt(index);
			if (trackChange && this.isTrackingViewState)
				this.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet(2, (uint)index, 0));
		}

		public void Clear()
		{
			if (this.isTrackingViewState && this.list.Count > 0)
				this.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet(5, 0, 0));
			this.list.Clear();
		}

		internal void CopyChanges(ArrayList changes)
		{
			this.changes.AddRange(changes);
		}

		/// <summary>
		/// Orders the rows by the band's sorted columns, each ascending or descending by its sort
		/// indicator; rows that compare equal keep their order. With recursive, child rows are
		/// sorted by their own band too.
		/// </summary>
		public void Sort(bool recursive)
		{
			UltraGridBand band = this.Band;
			if (band != null && band.SortedColumns.Count > 0 && this.list.Count > 1)
			{
				object[] rows = this.list.ToArray();
				int[] order = new int[rows.Length];
				for (int i = 0; i < order.Length; i++)
					order[i] = i;
				Array.Sort(order, new RowComparer(rows, band.SortedColumns));
				this.list.Clear();
				foreach (int i in order)
					this.list.Add(rows[i]);
			}
			if (recursive)
				foreach (UltraGridRow row in this.list)
					if (row.HasChildRows)
						row.Rows.Sort(true);
		}

		private class RowComparer : IComparer
		{
			private object[] rows;
			private SortedColsCollection columns;

			public RowComparer(object[] rows, SortedColsCollection columns)
			{
				this.rows = rows;
				this.columns = columns;
			}

			public int Compare(object x, object y)
			{
				int ix = (int)x, iy = (int)y;
				UltraGridRow a = (UltraGridRow)this.rows[ix], b = (UltraGridRow)this.rows[iy];
				for (int i = 0; i < this.columns.Count; i++)
				{
					UltraGridColumn column = this.columns[i];
					if (column.SortIndicator == SortIndicator.None || column.SortIndicator == SortIndicator.Disabled)
						continue;
					int result = CompareValues(a.GetCellValue(column), b.GetCellValue(column));
					if (result != 0)
						return column.SortIndicator == SortIndicator.Descending ? -result : result;
				}
				return ix.CompareTo(iy);
			}
		}

		/// <summary>
		/// Nulls first; values of one type by their own order; others by their text.
		/// </summary>
		internal static int CompareValues(object a, object b)
		{
			if (a == null || b == null)
				return a == null ? (b == null ? 0 : -1) : 1;
			if (a.GetType() == b.GetType() && a is IComparable)
				return ((IComparable)a).CompareTo(b);
			return string.Compare(a.ToString(), b.ToString(), false, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The row at a path of indexes such as "2_0" (child 0 of root row 2), or null.
		/// </summary>
		public UltraGridRow GetRowFromPath(string path)
		{
			RowsCollection rows = this;
			UltraGridRow row = null;
			foreach (string step in path.Split('_'))
			{
				if (step.Length == 0)
					continue;
				if (rows == null)
					return null;
				row = rows[int.Parse(step)];
				if (row == null)
					return null;
				rows = row.HasChildRows ? row.Rows : null;
			}
			return row;
		}

		/// <summary>
		/// Hands every row, and below it its child rows, to the exporter, which can skip
		/// descendants or siblings, or end the export. False when the export was ended.
		/// </summary>
		internal bool InternalTraverseRowsHelper(IUltraGridExporter exporter)
		{
			ProcessRowParams processRowParams = new ProcessRowParams();
			foreach (UltraGridRow row in this.list.ToArray())
			{
				processRowParams.Reset();
				exporter.ProcessRow(row, processRowParams);
				if (processRowParams.TerminateExport)
					return false;
				bool skipSiblings = processRowParams.SkipSiblings;
				if (!processRowParams.SkipDescendants && row.HasChildRows && !row.Rows.InternalTraverseRowsHelper(exporter))
					return false;
				if (skipSiblings)
					break;
			}
			return true;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>
		/// Every row's state (and whether it is a group-by row), with the change log.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] rowStates = new object[this.list.Count];
			for (int i = 0; i < rowStates.Length; i++)
			{
				UltraGridRow row = (UltraGridRow)this.list[i];
				rowStates[i] = new Pair(row is GroupByRow, ((IStateManager)row).SaveViewState());
			}
			return new Pair(rowStates, this.changes.Count == 0 ? null : this.changes.ToArray());
		}

		/// <summary>
		/// Rebuilds the rows the state holds that the collection lacks, then loads each.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			Pair state = savedState as Pair;
			if (state == null)
				return;
			object[] rowStates = (object[])state.First;
			for (int i = 0; i < rowStates.Length; i++)
			{
				Pair rowState = (Pair)rowStates[i];
				UltraGridRow row = this[i];
				if (row == null)
				{
					row = (bool)rowState.First ? new GroupByRow(this.isTrackingViewState) : new UltraGridRow(this.isTrackingViewState);
					this.list.Add(row);
					row.setParentCollection(this);
				}
				if (rowState.Second != null)
					((IStateManager)row).LoadViewState(rowState.Second);
			}
			this.changes.Clear();
			if (state.Second != null)
				this.changes.AddRange((ICollection)state.Second);
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			foreach (IStateManager row in this.list)
				row.TrackViewState();
		}
	}

	/// <summary>
	/// The text each column footer of a rows collection shows for its formula, and whether that
	/// text is an error.
	/// </summary>
	public class RowsFooter_
	{
		private Hashtable texts = new Hashtable();
		private Hashtable errors = new Hashtable();

		internal void SetFooterText(int columnIndex, string text, bool isError)
		{
			this.texts[columnIndex] = text;
			this.errors[columnIndex] = isError;
		}

		public string GetFooterText(int columnIndex)
		{
			string text = (string)this.texts[columnIndex];
			return text == null ? string.Empty : text;
		}

		public bool IsError(int columnIndex)
		{
			object error = this.errors[columnIndex];
			return error != null && (bool)error;
		}
	}

	/// <summary>
	/// The cells of a row, in the order of its band's columns.
	/// </summary>
	public class CellsCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private UltraGridRow row;

		public CellsCollection(UltraGridRow row)
		{
			this.row = row;
		}

		public UltraGridRow Row
		{
			get { return this.row; }
			set { this.row = value; }
		}

		/// <summary>
		/// The cell at index, or null when there is none.
		/// </summary>
		public UltraGridCell this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridCell)this.list[index] : null; }
			set
			{
				this.list[index] = value;
				value.PrimaryCollection = this;
			}
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public int IndexOf(UltraGridCell cell)
		{
			return this.list.IndexOf(cell);
		}

		public int Add(UltraGridCell cell)
		{
			cell.PrimaryCollection = this;
			return this.list.Add(cell);
		}

		public UltraGridCell Add()
		{
			UltraGridCell cell = new UltraGridCell();
			this.Add(cell);
			return cell;
		}

		internal void Insert(int index, UltraGridCell cell)
		{
			cell.PrimaryCollection = this;
			this.list.Insert(index, cell);
		}

		public void RemoveAt(int index)
		{
			this.list.RemoveAt(index);
		}

		public void Clear()
		{
			this.list.Clear();
		}

		/// <summary>
		/// The cell of the column with the key, or null.
		/// </summary>
		public UltraGridCell FromKey(string key)
		{
			if (this.row == null || this.row.Band == null)
				return null;
			UltraGridColumn column = this.row.Band.Columns.FromKey(key);
			return column == null ? null : this[column.Index];
		}

		internal object SaveViewState()
		{
			object[] states = new object[this.list.Count];
			bool any = false;
			for (int i = 0; i < states.Length; i++)
			{
				states[i] = ((UltraGridCell)this.list[i]).SaveViewState();
				any |= states[i] != null;
			}
			return any || states.Length > 0 ? states : null;
		}

		internal void LoadViewState(object savedState)
		{
			object[] states = (object[])savedState;
			for (int i = 0; i < states.Length; i++)
			{
				if (this[i] == null)
					this.Add(new UltraGridCell());
				if (states[i] != null)
					this[i].LoadViewState(states[i]);
			}
		}
	}
}
