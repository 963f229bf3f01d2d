namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Whether rows can be added. NotSet takes the value of the next level up (layout default).
	/// </summary>
	public enum AllowAddNew { NotSet, Yes, No }

	/// <summary>
	/// Whether and where columns can be dragged to a new position.
	/// </summary>
	public enum AllowColumnMoving { NotSet, None, OnClient, OnServer }

	/// <summary>
	/// Whether rows can be deleted.
	/// </summary>
	public enum AllowDelete { NotSet, Yes, No }

	/// <summary>
	/// Whether columns or rows can be resized by the user.
	/// </summary>
	public enum AllowSizing { NotSet, Fixed, Free }

	/// <summary>
	/// Whether clicking a column header sorts.
	/// </summary>
	public enum AllowSorting { NotSet, Yes, OnClient, No }

	/// <summary>
	/// Whether cells can be edited; RowTemplateOnly edits through the band's row template.
	/// </summary>
	public enum AllowUpdate { NotSet, Yes, No, RowTemplateOnly }

	/// <summary>
	/// The CSS border-collapse of the grid tables.
	/// </summary>
	public enum BorderCollapse { NotSet, Collapse, Separate }

	/// <summary>
	/// The browser functionality the grid renders for; Auto looks at the request.
	/// </summary>
	public enum BrowserLevel { Auto, UpLevel, DownLevel, Xml }

	/// <summary>
	/// The browser the layout renders for, found from the request.
	/// </summary>
	public enum BrowserTarget { Unknown, IE4, IE5, IE6, Net4, Net6 }

	/// <summary>
	/// What a click on a cell does.
	/// </summary>
	public enum CellClickAction { NotSet, Edit, CellSelect, RowSelect }

	/// <summary>
	/// How a column's cells are shown and edited.
	/// </summary>
	public enum ColumnType { NotSet, Button, CheckBox, Custom, DropDownList, HyperLink }

	/// <summary>
	/// The change state of a row.
	/// </summary>
	public enum DataChanged { False, Added, Modified, Deleted }

	/// <summary>
	/// Whether rows of a band can be expanded.
	/// </summary>
	public enum Expandable { NotSet, Yes, No }

	/// <summary>
	/// How fixed columns scroll.
	/// </summary>
	public enum FixedColumnScrollType { Pixel, Column }

	/// <summary>
	/// Whether headers show the button that fixes a column.
	/// </summary>
	public enum FixedHeaderIndicator { NotSet, None, Button }

	/// <summary>
	/// What a click on a column header does.
	/// </summary>
	public enum HeaderClickAction { NotSet, Select, SortSingle, SortMulti }

	/// <summary>
	/// How child rows are loaded.
	/// </summary>
	public enum LoadOnDemand { NotSet, Automatic, Manual, Xml }

	/// <summary>
	/// Read-only rendering; any value but NotSet turns editing features off.
	/// </summary>
	public enum ReadOnly { NotSet, LevelOne, LevelTwo }

	/// <summary>
	/// How row selectors are numbered.
	/// </summary>
	public enum RowNumbering { None, ByDataIsland, ByBandLevel, Continuous }

	/// <summary>
	/// Whether rows show a row selector.
	/// </summary>
	public enum RowSelectors { NotSet, Yes, No }

	/// <summary>
	/// Whether the grid frame shows scroll bars.
	/// </summary>
	public enum ScrollBar { Auto, Always, Never }

	/// <summary>
	/// Which scroll bars are shown.
	/// </summary>
	public enum ScrollBarView { Both, Horizontal, Vertical }

	/// <summary>
	/// How many cells, rows or columns can be selected.
	/// </summary>
	public enum SelectType { NotSet, None, Single, Extended }

	/// <summary>
	/// Whether headers or footers are shown.
	/// </summary>
	public enum ShowMarginInfo { NotSet, Yes, No }

	/// <summary>
	/// The sort state of a column; the numbers are those the client posts.
	/// </summary>
	public enum SortIndicator { None = 0, Ascending = 1, Descending = 2, Disabled = 3 }

	/// <summary>
	/// Whether headers and footers stay in place while rows scroll.
	/// </summary>
	public enum StationaryMargins { No, Header, Footer, HeaderAndFooter }

	/// <summary>
	/// What a column footer shows: a summary of the column's cells, or a formula's result.
	/// </summary>
	public enum SummaryInfo { NotSet, Sum, Avg, Min, Max, Count, Formula }

	/// <summary>
	/// The order the Tab key walks cells in.
	/// </summary>
	public enum TabDirection { LeftToRight, TopToBottom }

	/// <summary>
	/// The CSS table-layout of the grid tables.
	/// </summary>
	public enum TableLayout { Auto, Fixed }

	/// <summary>
	/// Which cell borders are drawn.
	/// </summary>
	public enum UltraGridLines { NotSet, None, Horizontal, Vertical, Both }

	/// <summary>
	/// What a value list shows for an item.
	/// </summary>
	public enum ValueListDisplayStyle { NotSet, DisplayText, DataValue, DataValueAndDisplayText }

	/// <summary>
	/// Flat rows, nested bands, or rows grouped by column values.
	/// </summary>
	public enum ViewType { Flat, Hierarchical, OutlookGroupBy }

	/// <summary>
	/// The kind of request a client sends through XmlHttp.
	/// </summary>
	public enum XmlHTTPRequestType { None, LoadChildRows, LoadMoreRows, Sort, UpdateCell, UpdateRow, AddNewRow, DeleteRow, Custom }
}
