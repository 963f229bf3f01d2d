/*
 * Holds the collections behind a grid layout: a band's columns, the layout's bands, a band's sort
 * columns, the selected rows, cells and columns, and the changes a client posted. Each collection
 * wraps an ArrayList, and all but StateChanges take part in ASP.NET view state through
 * IStateManager. Once TrackViewState has run, items added later are tracked too. Columns and bands
 * rebuild missing items from saved state. Sorted columns and selections save only positions as
 * strings and resolve them in RestoreFromStrings, which needs the band or layout to be filled
 * first. Selections flag each object selected or unselected as it enters or leaves.
 */
using System;
using System.Collections;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The columns of a band; a column's index is its position here, and a row's cells follow
	/// the same order.
	/// </summary>
	public class ColumnsCollection : IEnumerable, IStateManager
	{
		private ArrayList list = new ArrayList();
		private UltraGridBand band;
		private bool isTrackingViewState;

		public ColumnsCollection()
		{
		}

		public ColumnsCollection(UltraGridBand band)
		{
			this.band = band;
		}

		public UltraGridBand Band
		{
			get { return this.band; }
		}

		internal void setBand(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>
		/// The column at index, or null when there is none.
		/// </summary>
		public UltraGridColumn this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridColumn)this.list[index] : null; }
			// Unlike the getter, the setter indexes the list directly, so it can only replace an
			// existing position; ArrayList throws for an index outside 0..Count-1.
			set
			{
				this.list[index] = value;
				value.setPrimaryCollection(this);
			}
		}

		public UltraGridColumn this[string key]
		{
			get { return this.FromKey(key); }
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public int IndexOf(UltraGridColumn column)
		{
			return this.list.IndexOf(column);
		}

		public int Add(UltraGridColumn column)
		{
			// The column is linked before it is stored, and starts tracking when the collection
			// already does, so its later changes reach saved state. The returned ArrayList
			// position becomes the column's index. Duplicates are not checked, so adding a column
			// twice puts it at two positions.
			column.setPrimaryCollection(this);
			if (this.isTrackingViewState)
				((IStateManager)column).TrackViewState();
			return this.list.Add(column);
		}

		public void Clear()
		{
			// Only empties the list; nothing is done to the removed columns.
			this.list.Clear();
		}

		/// <summary>
		/// The column with the key (case-insensitive), or null.
		/// </summary>
		public UltraGridColumn FromKey(string key)
		{
			// string.Compare with ignoreCase true, so "Name" matches "NAME". The first match in
			// list order wins. Columns with a null key are skipped, and a null key argument
			// matches none, because a non-null string compares greater than null.
			foreach (UltraGridColumn column in this.list)
				if (column.Key != null && string.Compare(column.Key, key, true) == 0)
					return column;
			return null;
		}

		internal void Move(UltraGridColumn column, int index)
		{
			// Removing first means the clamp uses the shortened count. With 5 columns, moving one
			// to index 9 leaves 4, so it goes in at 4, the end; a negative index puts it first. A
			// column not yet in the list is simply inserted, which grows the list.
			this.list.Remove(column);
			this.list.Insert(Math.Max(0, Math.Min(index, this.list.Count)), column);
		}

		/// <summary>
		/// Called when the grid initializes: links each column, declared or restored, back to
		/// this collection.
		/// </summary>
		internal void OnInit()
		{
			foreach (UltraGridColumn column in this.list)
				column.setPrimaryCollection(this);
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		object IStateManager.SaveViewState()
		{
			// An empty collection saves null, which LoadViewState treats as nothing to load. Each
			// entry pairs whether the column is templated with its own state, so a load can
			// recreate the right class.
			if (this.list.Count == 0)
				return null;
			object[] states = new object[this.list.Count];
			for (int i = 0; i < states.Length; i++)
			{
				UltraGridColumn column = (UltraGridColumn)this.list[i];
				states[i] = new Pair(column is TemplatedColumn, ((IStateManager)column).SaveViewState());
			}
			return states;
		}

		/// <summary>
		/// Rebuilds the columns the state holds that the collection lacks (columns bound on an
		/// earlier request), then loads each.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			object[] states = savedState as object[];
			if (states == null)
				return;
			for (int i = 0; i < states.Length; i++)
			{
				Pair state = (Pair)states[i];
				UltraGridColumn column = this[i];
				if (column == null)
				{
					// A column the collection lacks is created as the saved kind, with the current
					// tracking flag. The loop walks i upward and appends, so the new column lands
					// at index i and keeps the saved order.
					column = (bool)state.First ? new TemplatedColumn(this.isTrackingViewState) : new UltraGridColumn(this.isTrackingViewState);
					this.list.Add(column);
					column.setPrimaryCollection(this);
				}
				// A null per-column state leaves the column's settings as they are.
				if (state.Second != null)
					((IStateManager)column).LoadViewState(state.Second);
				// Existing and new templated columns are both reported to the grid, but only when
				// band, layout and grid can all be reached.
				if (column is TemplatedColumn && this.band != null && this.band.Layout != null && this.band.Layout.Grid != null)
					this.band.Layout.Grid.OnTemplatedColumnRestored(column);
			}
		}

		void IStateManager.TrackViewState()
		{
			// Tracking passes down to each column already present; later Add calls pass it on to
			// new ones.
			this.isTrackingViewState = true;
			foreach (IStateManager column in this.list)
				column.TrackViewState();
		}
	}

	/// <summary>
	/// The bands of a layout: band 0 holds the root rows, band n+1 the child rows of band n.
	/// </summary>
	public class BandsCollection : IEnumerable, IStateManager
	{
		private ArrayList list = new ArrayList();
		private bool isTrackingViewState;
		/// <summary>
		/// The layout Link gives each band; while it is null, bands keep whatever layout they had.
		/// </summary>
		internal UltraGridLayout lo;

		public BandsCollection()
		{
		}

		/// <summary>
		/// The band at index, or null when there is none.
		/// </summary>
		public UltraGridBand this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridBand)this.list[index] : null; }
			set
			{
				this.list[index] = value;
				this.Link(value);
			}
		}

		public UltraGridBand this[string key]
		{
			get
			{
				foreach (UltraGridBand band in this.list)
					if (band.Key != null && string.Compare(band.Key, key, true) == 0)
						return band;
				return null;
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

		public int IndexOf(UltraGridBand band)
		{
			return this.list.IndexOf(band);
		}

		public int Add(UltraGridBand band)
		{
			// Unlike columns, the band is stored first and then linked. Its returned position is
			// its band level, so band 0 holds the root rows.
			int index = this.list.Add(band);
			this.Link(band);
			if (this.isTrackingViewState)
				((IStateManager)band).TrackViewState();
			return index;
		}

		public void Clear()
		{
			this.list.Clear();
		}

		private void Link(UltraGridBand band)
		{
			band.setPrimaryCollection(this);
			if (this.lo != null)
				band.Layout = this.lo;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		object IStateManager.SaveViewState()
		{
			// Unlike columns, this always returns an array, even an empty one, and an entry is
			// null where a band saved nothing.
			object[] states = new object[this.list.Count];
			for (int i = 0; i < states.Length; i++)
				states[i] = ((IStateManager)this.list[i]).SaveViewState();
			return states;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] states = savedState as object[];
			if (states == null)
				return;
			for (int i = 0; i < states.Length; i++)
			{
				if (this[i] == null)
				{
					// A missing band is created at the end with the current tracking flag and
					// linked, so it receives the layout when lo is set.
					this.list.Add(new UltraGridBand(this.isTrackingViewState));
					this.Link(this[i]);
				}
				if (states[i] != null)
					((IStateManager)this[i]).LoadViewState(states[i]);
			}
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			foreach (IStateManager band in this.list)
				band.TrackViewState();
		}
	}

	/// <summary>
	/// The columns a band's rows are sorted (and, first, grouped) by, in order. In view state it
	/// keeps the column indexes as strings until RestoreFromStrings finds the columns again.
	/// </summary>
	public class SortedColsCollection : IEnumerable, IStateManager
	{
		private ArrayList list = new ArrayList();
		private UltraGridBand band;
		private bool isTrackingViewState;
		/// <summary>
		/// Column indexes read from view state, kept until RestoreFromStrings resolves them; null
		/// once resolved or when nothing was loaded.
		/// </summary>
		private string[] savedColumns;

		public SortedColsCollection()
		{
		}

		internal void setBand(UltraGridBand band)
		{
			this.band = band;
		}

		public UltraGridColumn this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridColumn)this.list[index] : null; }
			set { this.list[index] = value; }
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public int IndexOf(UltraGridColumn column)
		{
			return this.list.IndexOf(column);
		}

		/// <summary>
		/// Appends the column unless it is already sorted by.
		/// </summary>
		public int Add(UltraGridColumn column)
		{
			int index = this.list.IndexOf(column);
			// A column already present is not added again; its existing position is returned.
			return index >= 0 ? index : this.list.Add(column);
		}

		public void Insert(int index, UltraGridColumn column)
		{
			// Removing first keeps the column from appearing twice and makes the clamp use the
			// shortened count: with [A,B,C], Insert(5, B) removes B to leave [A,C], then inserts
			// at min(5,2)=2, giving [A,C,B].
			this.list.Remove(column);
			this.list.Insert(Math.Min(index, this.list.Count), column);
		}

		public void Remove(UltraGridColumn column)
		{
			this.list.Remove(column);
		}

		public void Clear()
		{
			this.list.Clear();
		}

		internal void RestoreFromStrings()
		{
			// Does nothing until LoadViewState has stored indexes and a band is set. It must run
			// after the band's columns are restored, because it looks them up by index; an index
			// with no column there is dropped. Clearing savedColumns afterwards makes a second
			// call a no-op.
			if (this.savedColumns == null || this.band == null)
				return;
			this.list.Clear();
			foreach (string index in this.savedColumns)
			{
				UltraGridColumn column = this.band.Columns[int.Parse(index)];
				if (column != null)
					this.list.Add(column);
			}
			this.savedColumns = null;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		object IStateManager.SaveViewState()
		{
			if (this.list.Count == 0)
				return null;
			string[] indexes = new string[this.list.Count];
			for (int i = 0; i < indexes.Length; i++)
				indexes[i] = ((UltraGridColumn)this.list[i]).Index.ToString();
			return indexes;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			// The list is not touched here; RestoreFromStrings rebuilds it later. State that is
			// not a string array leaves nothing pending.
			this.savedColumns = savedState as string[];
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
		}
	}

	/// <summary>
	/// Base of the layout's selections: the selected objects, and in view state their positions
	/// as strings until RestoreFromStrings finds them again.
	/// </summary>
	public abstract class SelectedCollectionBase : IEnumerable, IStateManager
	{
		internal ArrayList list = new ArrayList();
		internal UltraGridLayout lo;
		private bool isTrackingViewState;
		/// <summary>
		/// Positions read from view state, pending until RestoreFromStrings turns them back into
		/// objects.
		/// </summary>
		internal string[] savedPositions;

		public int Count
		{
			get { return this.list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		/// <summary>
		/// The three hooks a selection supplies: PositionOf turns an item into a string, Find turns
		/// the string back into an item or null, and Mark sets the object's own selected flag.
		/// </summary>
		internal abstract string PositionOf(object item);
		internal abstract object Find(string position);
		internal abstract void Mark(object item, bool selected);

		internal int AddItem(object item)
		{
			// Selecting an item twice returns its existing index and does not mark it again.
			int index = this.list.IndexOf(item);
			if (index >= 0)
				return index;
			this.Mark(item, true);
			return this.list.Add(item);
		}

		internal void RemoveItem(object item)
		{
			// Removing an item that is not selected does nothing, so its flag is left as it is.
			if (!this.list.Contains(item))
				return;
			this.list.Remove(item);
			this.Mark(item, false);
		}

		public void Clear()
		{
			// Each item is unmarked before the list empties, so no object stays flagged after
			// Clear.
			foreach (object item in this.list)
				this.Mark(item, false);
			this.list.Clear();
		}

		internal void RestoreFromStrings()
		{
			if (this.savedPositions == null || this.lo == null)
				return;
			// The current selection is cleared, unmarking it, and each position that still
			// resolves is added back, which marks it again; positions that no longer resolve are
			// dropped. The layout's rows and bands must already be restored, since Find looks them
			// up.
			this.Clear();
			foreach (string position in this.savedPositions)
			{
				object item = this.Find(position);
				if (item != null)
					this.AddItem(item);
			}
			this.savedPositions = null;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		object IStateManager.SaveViewState()
		{
			// No selection saves null rather than an empty array.
			if (this.list.Count == 0)
				return null;
			string[] positions = new string[this.list.Count];
			for (int i = 0; i < positions.Length; i++)
				positions[i] = this.PositionOf(this.list[i]);
			return positions;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.savedPositions = savedState as string[];
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
		}
	}

	/// <summary>
	/// The selected rows; a position is the row's absolute level ("_2_0").
	/// </summary>
	public class SelectedRowsCollection : SelectedCollectionBase
	{
		public SelectedRowsCollection()
		{
		}

		public SelectedRowsCollection(UltraGridLayout lo)
		{
			this.lo = lo;
		}

		public UltraGridRow this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridRow)this.list[index] : null; }
		}

		public int Add(UltraGridRow row) { return this.AddItem(row); }
		public void Remove(UltraGridRow row) { this.RemoveItem(row); }
		public bool Contains(UltraGridRow row) { return this.list.Contains(row); }

		/// <summary>
		/// The row's level with true as the argument, such as "_2_0"; Find hands the same string to
		/// the layout's rows to get the row back.
		/// </summary>
		internal override string PositionOf(object item) { return ((UltraGridRow)item).GetRowLevel(true); }
		internal override object Find(string position) { return this.lo.Rows.GetRowFromPath(position); }
		internal override void Mark(object item, bool selected) { ((UltraGridRow)item).setSelected(selected); }
	}

	/// <summary>
	/// The selected cells; a position is the row's absolute level and the cell's index.
	/// </summary>
	public class SelectedCellsCollection : SelectedCollectionBase
	{
		public SelectedCellsCollection()
		{
		}

		public SelectedCellsCollection(UltraGridLayout lo)
		{
			this.lo = lo;
		}

		public UltraGridCell this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridCell)this.list[index] : null; }
		}

		public int Add(UltraGridCell cell) { return this.AddItem(cell); }
		public void Remove(UltraGridCell cell) { this.RemoveItem(cell); }

		/// <summary>
		/// The cell's position in its row.
		/// </summary>
		internal int index(UltraGridCell cell) { return cell.Index; }

		internal override string PositionOf(object item)
		{
			UltraGridCell cell = (UltraGridCell)item;
			// The row's level, an underscore and the cell index: cell 3 of row "_2_0" gives
			// "_2_0_3".
			return cell.Row.GetRowLevel(true) + "_" + cell.Index.ToString();
		}

		internal override object Find(string position)
		{
			// Splitting at the last underscore undoes PositionOf: "_2_0_3" gives row path "_2_0"
			// and cell index 3. A row that is no longer found gives null, which RestoreFromStrings
			// skips.
			int last = position.LastIndexOf('_');
			UltraGridRow row = this.lo.Rows.GetRowFromPath(position.Substring(0, last));
			return row == null ? null : row.Cells[int.Parse(position.Substring(last + 1))];
		}

		internal override void Mark(object item, bool selected) { ((UltraGridCell)item).setSelected(selected); }
	}

	/// <summary>
	/// The selected columns; a position is "band_column".
	/// </summary>
	public class SelectedColsCollection : SelectedCollectionBase
	{
		public SelectedColsCollection()
		{
		}

		public SelectedColsCollection(UltraGridLayout lo)
		{
			this.lo = lo;
		}

		public UltraGridColumn this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridColumn)this.list[index] : null; }
		}

		public int Add(UltraGridColumn column) { return this.AddItem(column); }
		public void Remove(UltraGridColumn column) { this.RemoveItem(column); }

		internal override string PositionOf(object item)
		{
			UltraGridColumn column = (UltraGridColumn)item;
			// Column 4 of band 1 gives "1_4".
			return column.Band.Index.ToString() + "_" + column.Index.ToString();
		}

		internal override object Find(string position)
		{
			string[] parts = position.Split('_');
			// Both indexers return null when out of range, so a band or column that no longer
			// exists resolves to null and is skipped.
			UltraGridBand band = this.lo.Bands[int.Parse(parts[0])];
			return band == null ? null : band.Columns[int.Parse(parts[1])];
		}

		internal override void Mark(object item, bool selected) { ((UltraGridColumn)item).setSelected(selected); }
	}

	/// <summary>
	/// The changes a client posted, in the order they were made.
	/// </summary>
	public class StateChanges : IEnumerable
	{
		private ArrayList list = new ArrayList();

		public StateChange this[int index]
		{
			// Unlike the other collections, this indexer reads the list directly, so ArrayList
			// throws for an index out of range instead of returning null.
			get { return (StateChange)this.list[index]; }
			set { this.list[index] = value; }
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public int Add(StateChange change)
		{
			return this.list.Add(change);
		}
	}

	/// <summary>
	/// One posted change: its Type (such as "ChangedCells" or "SortedColumns"), the Level
	/// (position) of the object it applies to and the posted Value. Processing records the
	/// value it replaced in OldValue and sets Applied; Tag keeps what the change resolved to.
	/// </summary>
	public class StateChange
	{
		private string type;
		private string level;
		private string value;
		private object oldValue;
		private object tag;
		private bool applied;
		/// <summary>
		/// FireEvent starts true, while Applied starts false and OldValue and Tag start null, so a
		/// new change counts as not yet applied.
		/// </summary>
		private bool fireEvent = true;

		public string Type { get { return this.type; } set { this.type = value; } }
		public string Level { get { return this.level; } set { this.level = value; } }
		public string Value { get { return this.value; } set { this.value = value; } }
		public object OldValue { get { return this.oldValue; } set { this.oldValue = value; } }
		public object Tag { get { return this.tag; } set { this.tag = value; } }
		public bool Applied { get { return this.applied; } set { this.applied = value; } }
		public bool FireEvent { get { return this.fireEvent; } set { this.fireEvent = value; } }
	}
}
