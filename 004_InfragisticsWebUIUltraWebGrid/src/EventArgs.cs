/*
 * Declares the delegate types of the grid's events and the argument classes they carry. Every
 * argument class derives from UltraGridEventArgs, so each shares the one writable flag, Cancel.
 * Everything else is set once through a constructor and read back through get-only properties.
 * Several delegates share an argument class, such as RowEventArgs for adding, deleting, expanding
 * and initializing rows, so a handler tells these cases apart by the event it subscribed to, not
 * by the argument type. Constructors without a value, data or shift argument chain to the fuller
 * constructor with null, or false for the shift flag.
 */
using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	public delegate void ActiveCellChangeEventHandler(object sender, CellEventArgs e);
	public delegate void ActiveRowChangeEventHandler(object sender, RowEventArgs e);
	public delegate void AddRowEventHandler(object sender, RowEventArgs e);
	public delegate void AddRowBatchEventHandler(object sender, RowEventArgs e);
	public delegate void ClickCellButtonEventHandler(object sender, CellEventArgs e);
	public delegate void ClickEventHandler(object sender, ClickEventArgs e);
	public delegate void CollapseRowEventHandler(object sender, RowEventArgs e);
	public delegate void ColumnMoveEventHandler(object sender, ColumnEventArgs e);
	public delegate void ColumnSizeChangeEventHandler(object sender, ColumnEventArgs e);
	public delegate void DeleteRowEventHandler(object sender, RowEventArgs e);
	public delegate void DeleteRowBatchEventHandler(object sender, RowEventArgs e);
	public delegate void DemandLoadEventHandler(object sender, RowEventArgs e);
	public delegate void ExpandRowEventHandler(object sender, RowEventArgs e);
	public delegate void GroupColumnEventHandler(object sender, ColumnEventArgs e);
	public delegate void InitializeBandEventHandler(object sender, BandEventArgs e);
	/// <summary>
	/// The data source event takes the bare base class, so its handler sees nothing but Cancel.
	/// </summary>
	public delegate void InitializeDataSourceEventHandler(object sender, UltraGridEventArgs e);
	public delegate void InitializeFooterEventHandler(object sender, FooterEventArgs e);
	public delegate void InitializeGroupByRowEventHandler(object sender, RowEventArgs e);
	public delegate void InitializeLayoutEventHandler(object sender, LayoutEventArgs e);
	public delegate void InitializeRowEventHandler(object sender, RowEventArgs e);
	public delegate void PageIndexChangedEventHandler(object sender, PageEventArgs e);
	public delegate void RowSizeChangeEventHandler(object sender, RowEventArgs e);
	public delegate void SelectedCellsChangeEventHandler(object sender, SelectedCellsEventArgs e);
	public delegate void SelectedColumnsChangeEventHandler(object sender, SelectedColumnsEventArgs e);
	public delegate void SelectedRowsChangeEventHandler(object sender, SelectedRowsEventArgs e);
	public delegate void SortColumnEventHandler(object sender, SortColumnEventArgs e);
	public delegate void TemplatedColumnRestoredEventHandler(object sender, ColumnEventArgs e);
	public delegate void UnGroupColumnEventHandler(object sender, ColumnEventArgs e);
	public delegate void UpdateCellEventHandler(object sender, CellEventArgs e);
	public delegate void UpdateCellBatchEventHandler(object sender, CellEventArgs e);
	/// <summary>
	/// Unlike the UpdateRow and UpdateCell delegates around it, the grid-wide update hands over
	/// only the grid, with no row or cell.
	/// </summary>
	public delegate void UpdateGridEventHandler(object sender, UpdateEventArgs e);
	public delegate void UpdateRowEventHandler(object sender, RowEventArgs e);
	public delegate void UpdateRowBatchEventHandler(object sender, RowEventArgs e);
	public delegate void XmlHTTPRequestEventHandler(object sender, XmlHTTPRequestEventArgs e);

	/// <summary>
	/// Base of the grid's event arguments. A handler sets Cancel to undo what raised the event.
	/// </summary>
	public class UltraGridEventArgs : EventArgs
	{
		/// <summary>
		/// A bool field starts false, so Cancel reads false until some handler sets it; with
		/// several handlers attached, each one can overwrite what the one before it set.
		/// </summary>
		private bool cancel;

		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}

	/// <summary>
	/// A cell, and the value that goes with the event (such as the old value of an update).
	/// </summary>
	public class CellEventArgs : UltraGridEventArgs
	{
		private UltraGridCell cell;
		private object value;

		/// <summary>
		/// Chains with a null value, so Value is null here. A handler cannot tell this case from an
		/// event whose value really was null.
		/// </summary>
		public CellEventArgs(UltraGridCell cell) : this(cell, null) {}

		public CellEventArgs(UltraGridCell cell, object value)
		{
			this.cell = cell;
			this.value = value;
		}

		public UltraGridCell Cell { get { return this.cell; } }
		/// <summary>
		/// Typed as object; a handler has to cast it to whatever type the raising code passed in.
		/// </summary>
		public object Value { get { return this.value; } }
	}

	/// <summary>
	/// A row, and the data that goes with the event (a data item, the old row or the index).
	/// </summary>
	public class RowEventArgs : UltraGridEventArgs
	{
		private UltraGridRow row;
		private object data;

		/// <summary>
		/// As with cells, this form leaves Data null.
		/// </summary>
		public RowEventArgs(UltraGridRow row) : this(row, null) {}

		public RowEventArgs(UltraGridRow row, object data)
		{
			this.row = row;
			this.data = data;
		}

		public UltraGridRow Row { get { return this.row; } }
		/// <summary>
		/// The item, old row or index all arrive as object, so the handler must know which event
		/// fired before casting.
		/// </summary>
		public object Data { get { return this.data; } }
	}

	public class ClickEventArgs : UltraGridEventArgs
	{
		private UltraGridRow row;
		private UltraGridColumn column;
		private UltraGridCell cell;

		/// <summary>
		/// The row, column and cell are stored as given; nothing here checks that the cell belongs
		/// to that row or column.
		/// </summary>
		public ClickEventArgs(UltraGridRow row, UltraGridColumn column, UltraGridCell cell)
		{
			this.row = row;
			this.column = column;
			this.cell = cell;
		}

		public UltraGridRow Row { get { return this.row; } }
		public UltraGridColumn Column { get { return this.column; } }
		public UltraGridCell Cell { get { return this.cell; } }
	}

	/// <summary>
	/// A column, and the value that goes with the event (a new index or size).
	/// </summary>
	public class ColumnEventArgs : UltraGridEventArgs
	{
		private UltraGridColumn column;
		private object value;

		/// <summary>
		/// This form leaves Value null, for column events that have no new index or size to report.
		/// </summary>
		public ColumnEventArgs(UltraGridColumn column) : this(column, null) {}

		public ColumnEventArgs(UltraGridColumn column, object value)
		{
			this.column = column;
			this.value = value;
		}

		public UltraGridColumn Column { get { return this.column; } }
		public object Value { get { return this.value; } }
	}

	public class BandEventArgs : UltraGridEventArgs
	{
		private UltraGridBand band;

		public BandEventArgs(UltraGridBand band)
		{
			this.band = band;
		}

		public UltraGridBand Band { get { return this.band; } }
	}

	/// <summary>
	/// The rows whose footer is being initialized.
	/// </summary>
	public class FooterEventArgs : UltraGridEventArgs
	{
		private RowsCollection rows;

		/// <summary>
		/// The collection is kept by reference, so a handler reads and changes the live rows whose
		/// footer is being set up.
		/// </summary>
		public FooterEventArgs(RowsCollection rows)
		{
			this.rows = rows;
		}

		public RowsCollection Rows { get { return this.rows; } }
	}

	public class LayoutEventArgs : UltraGridEventArgs
	{
		private UltraGridLayout layout;

		public LayoutEventArgs(UltraGridLayout layout)
		{
			this.layout = layout;
		}

		public UltraGridLayout Layout { get { return this.layout; } }
	}

	public class PageEventArgs : UltraGridEventArgs
	{
		private int newPageIndex;
		private int oldPageIndex;

		/// <summary>
		/// The new index comes first and the old second; both are int, so swapping them at a call
		/// site still compiles but reverses the change, for example 3 to 2 instead of 2 to 3.
		/// </summary>
		public PageEventArgs(int newPageIndex, int oldPageIndex)
		{
			this.newPageIndex = newPageIndex;
			this.oldPageIndex = oldPageIndex;
		}

		public int NewPageIndex { get { return this.newPageIndex; } }
		public int OldPageIndex { get { return this.oldPageIndex; } }
	}

	public class SelectedCellsEventArgs : UltraGridEventArgs
	{
		private SelectedCellsCollection selectedCells;

		/// <summary>
		/// The selection collection is stored as given, not copied, so a handler sees the same
		/// object the grid holds.
		/// </summary>
		public SelectedCellsEventArgs(SelectedCellsCollection selectedCells)
		{
			this.selectedCells = selectedCells;
		}

		public SelectedCellsCollection SelectedCells { get { return this.selectedCells; } }
	}

	public class SelectedColumnsEventArgs : UltraGridEventArgs
	{
		private SelectedColsCollection selectedColumns;

		public SelectedColumnsEventArgs(SelectedColsCollection selectedColumns)
		{
			this.selectedColumns = selectedColumns;
		}

		public SelectedColsCollection SelectedColumns { get { return this.selectedColumns; } }
	}

	public class SelectedRowsEventArgs : UltraGridEventArgs
	{
		private SelectedRowsCollection selectedRows;

		public SelectedRowsEventArgs(SelectedRowsCollection selectedRows)
		{
			this.selectedRows = selectedRows;
		}

		public SelectedRowsCollection SelectedRows { get { return this.selectedRows; } }
	}

	/// <summary>
	/// The band and column a sort was asked for; ShiftKey is false when the client asked to keep
	/// the columns already sorted.
	/// </summary>
	public class SortColumnEventArgs : UltraGridEventArgs
	{
		private int bandNo;
		private int columnNo;
		private bool shiftKey;

		/// <summary>
		/// A sort raised without the shift argument gets ShiftKey false, the keep-sorted-columns
		/// case.
		/// </summary>
		public SortColumnEventArgs(int bandNo, int columnNo) : this(bandNo, columnNo, false) {}

		public SortColumnEventArgs(int bandNo, int columnNo, bool shiftKey)
		{
			this.bandNo = bandNo;
			this.columnNo = columnNo;
			this.shiftKey = shiftKey;
		}

		/// <summary>
		/// BandNo and ColumnNo are plain numbers, unlike the object references the other argument
		/// classes carry, so a handler must look up the band and column itself.
		/// </summary>
		public int BandNo { get { return this.bandNo; } }
		public int ColumnNo { get { return this.columnNo; } }
		public bool ShiftKey { get { return this.shiftKey; } }
	}

	public class UpdateEventArgs : UltraGridEventArgs
	{
		private UltraWebGrid grid;

		/// <summary>
		/// Only the grid is carried; a handler works out what changed from the grid itself.
		/// </summary>
		public UpdateEventArgs(UltraWebGrid grid)
		{
			this.grid = grid;
		}

		public UltraWebGrid Grid { get { return this.grid; } }
	}

	/// <summary>
	/// A request the client sent through XmlHttp: its kind, where it applies and its data.
	/// </summary>
	public class XmlHTTPRequestEventArgs : UltraGridEventArgs
	{
		private XmlHTTPRequestType type;
		private UltraGridBand band;
		private UltraGridColumn column;
		private int rowNo;
		private string rowDataKey;
		private object data;

		/// <summary>
		/// The row comes both as a number and as a data key string, and neither is turned into a
		/// row object here; band and column come in as objects.
		/// </summary>
		public XmlHTTPRequestEventArgs(XmlHTTPRequestType type, UltraGridBand band, UltraGridColumn column, int rowNo, string rowDataKey, object data)
		{
			this.type = type;
			this.band = band;
			this.column = column;
			this.rowNo = rowNo;
			this.rowDataKey = rowDataKey;
			this.data = data;
		}

		public XmlHTTPRequestType Type { get { return this.type; } }
		public UltraGridBand Band { get { return this.band; } }
		public UltraGridColumn Column { get { return this.column; } }
		public int RowNo { get { return this.rowNo; } }
		public string RowDataKey { get { return this.rowDataKey; } }
		/// <summary>
		/// Data is object, and its meaning depends on Type, so a handler should switch on Type
		/// before casting.
		/// </summary>
		public object Data { get { return this.data; } }
	}
}
