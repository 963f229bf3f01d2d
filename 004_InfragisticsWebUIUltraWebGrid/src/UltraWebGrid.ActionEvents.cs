using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.Util.Serialization;


namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Displays and provides editing capabilities for data supplied from a variety of data sources.
	/// </summary>
	public partial class UltraWebGrid : BaseDataList, IPostBackDataHandler, IPostBackEventHandler, IUltraLicensedComponent, 
		INamingContainer, IGetClientSideEvents, IPlugInConsumer, IProvideDesignTimeHtml, ICanEditNavBar,
		ISupportPresetSerialization, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant, IResolveStyles
	{
		#region Event Handlers

		/// <summary>
		/// Occurs when the active cell is about to change. Value = "ActiveCellChange".
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_ActiveCellChange")
		]
		public event ActiveCellChangeEventHandler ActiveCellChange
		{
			// Synchronized accessors lock on this instance, so concurrent add and remove calls do
			// not lose handlers.
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				activeCellChangeHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				activeCellChangeHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the ActiveCellChange event.
		/// </summary>
		/// <param name="cell"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnActiveCellChange(UltraGridCell cell)
		{
			if (activeCellChangeHandler != null)
			{
				CellEventArgs args = new CellEventArgs(cell);
				activeCellChangeHandler(this, args);
				// Returns the Cancel flag set by the handlers, so true means a handler cancelled;
				// with no handler attached the result is false. The other cancellable On methods
				// below follow the same rule.
				return args.Cancel;
			}

			return false;
		}

		internal bool ActiveCellChangeHandled()
		{
			// True when at least one handler is attached.
			return activeCellChangeHandler != null;
		}

		/// <summary>
		/// Occurs when the active row is about to change. Value = "ActiveRowChange".
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_ActiveRowChange")
		]
		public event ActiveRowChangeEventHandler ActiveRowChange
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				activeRowChangeHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				activeRowChangeHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the ActiveRowChange event.
		/// </summary>
		/// <param name="row"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnActiveRowChange(UltraGridRow row)
		{
			if (activeRowChangeHandler != null)
			{
				RowEventArgs args = new RowEventArgs(row);
				activeRowChangeHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool ActiveRowChangeHandled()
		{
			return activeRowChangeHandler != null;
		}

		/// <summary>
		/// Occurs when the user adds a new row.
		/// </summary>
		[
		LocalizedCategory("LC_Data"),
		LocalizedDescription("LD_UltraWebGrid_E_AddRow")
		]
		public event AddRowEventHandler AddRow
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				addRowHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				addRowHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the AddRow event.
		/// </summary>
		/// <param name="row"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnAddRow(UltraGridRow row)
		{
			if (addRowHandler != null)
			{
				RowEventArgs args = new RowEventArgs(row);
				addRowHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool AddRowHandled()
		{
			return addRowHandler != null;
		}

		/// <summary>
		/// Occurs when the user adds a new group of rows.
		/// </summary>
		[
		LocalizedCategory("LC_Data"),
		LocalizedDescription("LD_UltraWebGrid_E_AddRowBatch")
		]
		public event AddRowBatchEventHandler AddRowBatch
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				addRowBatchHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				addRowBatchHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the AddRowBatch event.
		/// </summary>
		/// <param name="row"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnAddRowBatch(UltraGridRow row)
		{
			if (addRowBatchHandler != null)
			{
				RowEventArgs args = new RowEventArgs(row);
				addRowBatchHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool AddRowBatchHandled()
		{
			return addRowBatchHandler != null;
		}

		/// <summary>
		/// Occurs when the user clicks a cell button.
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_ClickCellButton")
		]
		public event ClickCellButtonEventHandler ClickCellButton
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				clickCellButtonHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				clickCellButtonHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the ClickCellButton Event.
		/// </summary>
		/// <param name="cell"></param>
		public virtual void OnClickCellButton(UltraGridCell cell)
		{
			if (clickCellButtonHandler != null)
			{
				clickCellButtonHandler(this, new CellEventArgs(cell));
			}
		}

		internal bool ClickCellButtonHandled()
		{
			return clickCellButtonHandler != null;
		}

		/// <summary>
		/// Occurs when the user clicks a cell, row, or header. Value = "Click"
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_Click")
		]
		public event ClickEventHandler Click
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				clickHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				clickHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the Click Event.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="column"></param>
		/// <param name="cell"></param>
		public virtual void OnClick(UltraGridRow row, UltraGridColumn column, UltraGridCell cell)
		{
			if (clickHandler != null)
			{
				clickHandler(this, new ClickEventArgs(row, column, cell) );
			}
		}

		internal bool ClickHandled()
		{
			return clickHandler != null;
		}

		/// <summary>
		/// Occurs when the user collapses a row, value = "CollapseRow"
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_CollapseRow")
		]
		public event CollapseRowEventHandler CollapseRow
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				collapseRowHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				collapseRowHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the CollapseRow event.
		/// </summary>
		/// <param name="row"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnCollapseRow(UltraGridRow row)
		{
			if (collapseRowHandler != null)
			{
				RowEventArgs args = new RowEventArgs(row);
				collapseRowHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool CollapseRowHandled()
		{
			return collapseRowHandler != null;
		}

		/// <summary>
		/// Occurs when the column's position changes, value = "ColumnMove"
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_ColumnMove")
		]
		public event ColumnMoveEventHandler ColumnMove
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				columnMoveHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				columnMoveHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the ColumnMove event.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="index"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnColumnMove(UltraGridColumn column, object index)
		{
			if (ColumnMoveHandled())
			{
				ColumnEventArgs args = new ColumnEventArgs(column, index);
				columnMoveHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool ColumnMoveHandled()
		{
			return columnMoveHandler != null;
		}

		/// <summary>
		/// Occurs when the column width changes, value = "ColumnSizeChange"
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_ColumnSizeChange")
		]
		public event ColumnSizeChangeEventHandler ColumnSizeChange
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				columnSizeChangeHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				columnSizeChangeHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the ColumnSizeChange event.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="newSize"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnColumnSizeChange(UltraGridColumn column, object newSize)
		{
			if (columnSizeChangeHandler != null)
			{
				ColumnEventArgs args = new ColumnEventArgs(column, newSize);
				columnSizeChangeHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool ColumnSizeChangeHandled()
		{
			return columnSizeChangeHandler != null;
		}

		/// <summary>
		/// This event is raised when the user double clicks cell, row, or header. Value = "DblClick"
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_DblClick")
		]
		public event ClickEventHandler DblClick
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				dblClickHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				dblClickHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the DblClick Event.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="column"></param>
		/// <param name="cell"></param>
		public virtual void OnDblClick(UltraGridRow row, UltraGridColumn column, UltraGridCell cell)
		{
			if (dblClickHandler != null)
			{
				dblClickHandler(this, new ClickEventArgs(row, column, cell) );
			}
		}

		internal bool DblClickHandled()
		{
			return dblClickHandler != null;
		}
		/// <summary>
		/// Occurs when the user deletes a row.
		/// </summary>
		[
		LocalizedCategory("LC_Data"),
		LocalizedDescription("LD_UltraWebGrid_E_DeleteRow")
		]
		public event DeleteRowEventHandler DeleteRow
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				deleteRowHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				deleteRowHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the DeleteRow event.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="index"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnDeleteRow(UltraGridRow row, int index)
		{
			if (deleteRowHandler != null)
			{
				// An index of -1 reaches the handlers as a null value.
				RowEventArgs args = new RowEventArgs(row, index == -1 ? null : (object)index);
				deleteRowHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool DeleteRowHandled()
		{
			return deleteRowHandler != null;
		}

		/// <summary>
		/// Occurs when the user deletes a range of rows.
		/// </summary>
		[
		LocalizedCategory("LC_Data"),
		LocalizedDescription("LD_UltraWebGrid_E_DeleteRowBatch")
		]
		public event DeleteRowBatchEventHandler DeleteRowBatch
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				deleteRowBatchHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				deleteRowBatchHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the DeleteRowBatch event.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="index"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnDeleteRowBatch(UltraGridRow row, int index)
		{
			if (deleteRowBatchHandler != null)
			{
				RowEventArgs args = new RowEventArgs(row, index == -1 ? null : (object)index);
				deleteRowBatchHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool DeleteRowBatchHandled()
		{
			return deleteRowBatchHandler != null;
		}

		/// <summary>
		/// Occurs when the user expands a row, value = "ExpandRow"
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_ExpandRow")
		]
		public event ExpandRowEventHandler ExpandRow
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				expandRowHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				expandRowHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the ExpandRow event.
		/// </summary>
		/// <param name="row"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnExpandRow(UltraGridRow row)
		{
			if (expandRowHandler != null)
			{
				RowEventArgs args = new RowEventArgs(row);
				expandRowHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool ExpandRowHandled()
		{
			return expandRowHandler != null;
		}

		/// <summary>
		/// Occurs when the user moves a column to the GroupByArea. Value = "GroupColumn".
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_GroupColumn")
		]
		public event GroupColumnEventHandler GroupColumn
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				groupColumnHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				groupColumnHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the GroupColumn event.
		/// </summary>
		/// <param name="column"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnGroupColumn(UltraGridColumn column)
		{
			if (groupColumnHandler != null)
			{
				ColumnEventArgs args = new ColumnEventArgs(column);
				groupColumnHandler(this, args);
				return args.Cancel;
			}

			return false;
		}

		internal bool GroupColumnHandled()
		{
			return groupColumnHandler != null;
		}

		/// <summary>
		/// Occurs when a band is initialized.
		/// </summary>
		/// <p class="body">The grid layout contains multiple bands. Each band may consist of many columns that are interrelated. You
		/// can programmatically change a grid layout at design time or run time, but you should only do so when necessary and 
		/// restrict it to the InitializeBand event because your modifications will not take effect until the InitializeLayout event has fired and will be overwritten
		/// if each change done in this event is followed by a reset of the layout by setting StateFormatted or property to true.</p>
        /// <p class="body">This event is where you decide whether to use XML, strings, or database tables as the source for the
        /// grid's data and set up any related rows. This event also allows you to set up the data for a group-by band, which contains the 
        /// data relating to a group-by column. This data may include the rows relating to that particular column, as well as the group-by rows themselves.
        /// Another task of this event is to fill in the cells with data that will be displayed in the grid (since you&#39;re overriding any 
        /// preset data in the Grid&#39;s data source).Usually you fill in the cells with data there, or you can set up a related row within this 
        /// event by setting the row&#39;s BaseTableName and ParentTableName properties. 
        /// <p class="note"> <b><i>Note:</i></b> When using custom extensions, we recommend that you do not programmatically 
        /// manipulate the UltraWebGrid layout. Instead, use the extensions 
        /// delegate event handler (while passing a reference in the EventArgs parameter) and manipulate the event arguments rather than 
        /// the end product (the layout of the grid).</p>
        /// <p class="note"><b><i>Note:</i></b> Do not programatically manipulate the layout of the grid outside of InilitializeLayout, InitializeRowColumn, InitializeBand and InitializeDataSource events. For 
        /// instance <b>do not</b> implement a Page_Load event handler in which you populate the dataset and set the grid's Rows property.</p> 
        /// In small layouts we recommend that you create all of the bands and relate them at design time. Then you can use this event handler to dynamically 
        /// fill the tables in the band with data.<br/>
        /// Also in this event you can define the name of the row's base and parent tables and associate a displayed column with keys for a new or child band if 
        /// you are not using an external data source, such as an XML file. You accomplish this by retrieving the column from the band and then setting the 
        /// <b>BaseColumnName</b> and the ChildKeyColumn properties for that column. To define the names of the base and parent tables use the BaseTableName and 
        /// ParentTableName properties of the actual row.<br/><br/>
		/// <div><b>Sample code for InitialzeBand event.</b></div>
		/// <p class="code"><b>Visual Basic</b><br/>
		/// Sub UltraWebGrid1_InitializeBand(sender As Object, e As BandEventArgs)<br/>
        /// <font color="green">'Retrieve the default new band object for the current layout</font><br/>
		/// Dim aBand as UltraGridBand = e.Band<br/> 
        /// <font color="green">'define on which column the parent needs to join</font><br/>
		/// aBand.Columns(0).BaseColumnName = "BaseKeyColumn"<br/>
        /// <font color="green">'define on which column the child needs to join</font><br/>
		/// aBand.Columns(0).ChildKeyColumn = "KeyColumn"<br/>
        /// <font color="green">' name the base table</font><br/>
		/// aBand.BaseTableName = "MasterTable"<br/>
        /// <font color="green">' name the parent table</font><br/>
		/// aBand.ParentTableName = "ChildTable"<br/><br/>
        /// <font color="green">'insert your code here to gather data from a datasource, such as an XML file or database.</font><br/>
		/// End Sub</p>
		/// <p class="code"><b>C#</b><br/>
		/// void UltraWebGrid1_InitializeBand(object sender, BandEventArgs e)<br/>
		/// {<br/>
        /// //Retrieve the default new band object for the current layout<br/>
		/// UltraGridBand aBand = (UltraGridBand)e.Band;<br/> 
        /// //define on which column the parent needs to join <br/>
		/// aBand.Columns[0].BaseColumnName = "BaseKeyColumn";<br/>
        /// //define on which column the child needs to join <br/>
		/// aBand.Columns[0].ChildKeyColumn = "KeyColumn";<br/>
        /// // name the base table <br/>
		/// aBand.BaseTableName = "MasterTable";<br/>
        /// // name the parent table <br/><br/>
        /// aBand.ParentTableName = "ChildTable";<br/><br/>
        /// //insert your code here to gather data from a datasource, such as an XML file or database.<br/>
		/// }</p>
		/// <p class="body"><b>NOTE</b> To populate each pair of related tables, you must identify the keys that will be used
		/// to query the data source. These key columns as well as the name of your tables must be set at design time or in the InitializeLayout event handler.
		/// </p><b>Related Object:</b> <link UltraWebGrid.UltraGridBand, UltraGridBand> <p class="body"><b>For More Information:</b> <link UltraWebGrid.WorkingWithEvents, More information about working with events> <br/></p>
		[
		LocalizedCategory("LC_Initialization"),
		LocalizedDescription("LD_UltraWebGrid_E_InitializeBand")
		]
		public event InitializeBandEventHandler InitializeBand
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				initializeBandHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				initializeBandHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the InitializeBand event.
		/// </summary>
		/// <param name="band">The band object being initialized.</param>
		public virtual void OnInitializeBand(UltraGridBand band)
		{
			if (initializeBandHandler != null)
			{
				initializeBandHandler(this, new BandEventArgs(band) );
			}
		}

		internal bool InitializeBandHandled()
		{
			return initializeBandHandler != null;
		}

		/// <summary>
		/// Occurs when the grid is ready to retrieve its data.
		/// </summary>
		/// <p class="body">You can use this event to attach your own object that is inherited from an UltraGridDataSource object for handling an
		/// XmlHTTPRequest event. See the example in the control's XmlHTTPRequest event. <p class="note"> <b><i>Note:</i></b> When using custom extensions, we recommend that you do not programmatically 
        /// manipulate the UltraWebGrid layout. Instead, use the extensions 
        /// delegate event handler (while passing a reference in the EventArgs parameter) and manipulate the event arguments rather than 
        /// the end product (the layout of the grid).</p><br/>
		/// <br/>
		/// <div><b>Sample code for InitializeDataSource event.</b></div>
		/// <p class="code"><b>Visual Basic</b><br/> 
		/// Sub Grid_InitializeDataSource(ByVal sender As Object, ByVal e As InitializeDataSourceEventArgs) <br/>
		/// &#160;&#160;&#160;&#160;Dim grid As UltraGridDBCombo = CType(sender, UltraGridDBCombo)<br/>
		/// &#160;&#160;&#160;&#160;Dim source As HTMLXMLHTTPDataSource = New HTMLXMLHTTPDataSource()<br/>
		/// &#160;&#160;&#160;&#160;grid.XmlHttpRequestDataSource = source&#160;&#160;<br/> 
        /// &#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;Dim ret As String = "DoNotPopulate"<br/>
        /// &#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;e.Data = ret<br/>
		/// End Sub</p><p class="code"><b>C#</b><br/> 
		/// void Grid_InitializeDataSource(object sender, InitializeDataSourceEventArgs e)<br/>
		/// &#160;&#160;&#160;&#160;UltraGridDBCombo grid = (UltraGridDBCombo)sender;<br/>
		/// &#160;&#160;&#160;&#160;HTMLXMLHTTPDataSource source = new HTMLXMLHTTPDataSource();<br/>
		/// &#160;&#160;&#160;&#160;grid.XmlHttpRequestDataSource = source;&#160;&#160;<br/>
        /// &#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;string ret = "DoNotPopulate";<br/>
        /// &#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;e.Data = ret;<br/>
		/// </p><p class="body"><b>Related Object:</b> <link UltraWebGrid.UltraGridDataSource, UltraGridDataSource></p>
		[
		LocalizedCategory("LC_Initialization"),
		LocalizedDescription("LD_UltraWebGrid_E_InitializeDataSource")
		]
		public event InitializeDataSourceEventHandler InitializeDataSource
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				initializeDataSourceHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				initializeDataSourceHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the InitializeDataSource event.
		/// </summary>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnInitializeDataSource()
		{
			// if not first time init, and OnInitializeDataSource handler is not set
			// return true to populate the grid data from the grid's data source now
			if (!firstTimeInit)
				return !InitializeDataSourceHandled();
			// Only the first call can raise the event. Later calls return true exactly when no
			// handler is attached.
			firstTimeInit = false;

			if (initializeDataSourceHandler != null)
			{
				UltraGridEventArgs args = new UltraGridEventArgs();
				initializeDataSourceHandler(this, args);
				// Returns the handler's Cancel flag. On the first call with no handler attached,
				// the method returns true.
				return args.Cancel;
			}

			return true;
		}

		internal bool InitializeDataSourceHandled()
		{
			return initializeDataSourceHandler != null;
		}

		/// <summary>
		/// Occurs whenever the contents of the grid change and the Web browser sends a request to the server to get more data. 
		/// Value = "XmlHTTPRequest"
		/// </summary>
		/// <p class="body">The Ultragrid client-side code sends an XmlHTTPRequest when new information needs to be sent to the server. The data
		/// that needs to be sent to the server may contain the name of a group-by column, the page number that a grid has gone
		/// to, or any other information that is relevant at that time. You will not need to use this event in situations where you use
		/// Xml as the datasource for the Grid. But for SQL or OleDB use this event with <link UltraWebGrid.UltraGridDataSource, UltraGridDataSource> to connect 
		/// the UltraGrid with the datasource you wish to use. Often you will need to set a variable in the InitializeBand event so that you know
		/// where to direct the XmlHTTPRequest when the type of the request is an expand request. You will also need to set the variables in the
		/// InitializeLayout event handler. If you don't set the variables according to the type of the request then you cannot use the same method for getting the 
		/// data. At the end of this routine you would call the databind method to consume the XmlHTTPRequest at the client (For instance grid1.DataBind()).<br/><br/>
		/// <div><b>Sample code for XmlHTTPRequest event.</b></div>
		/// <p class="code"><b>Visual Basic</b><br/>
		/// Sub UltraWebGrid1_XmlHTTPRequest(sender as Object, e as XmlHTTPRequestEventArgs)<br/> 
		///    <font color="green"> 'Insert your code to get the requested data from a datasource, such as a table in your application.</font><br/> 
		/// End Sub</p>
		/// <p class="code"><b>C#</b><br/>
		/// void UltraWebGrid1_XmlHTTPRequest(object sender, XmlHTTPRequestEventArgs e) <br/>
		/// { <br/> 
		///    <font color="green">//Insert your code to get the requested data from a datasource, such as a table in your application.</font><br/> 
		/// } </p>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_E_XmlHTTPRequest")
		]
		public event XmlHTTPRequestEventHandler XmlHTTPRequest
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				xmlHttpRequestHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				xmlHttpRequestHandler -= value;
			}
		}

		/// <summary>
		/// Method for raising the XmlHTTPRequest event.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="band"></param>
		/// <param name="column"></param>
		/// <param name="rowNo"></param>
		/// <param name="rowDataKey"></param>
		/// <param name="data"></param>
		/// <returns>Whether an event was actually fired.</returns>
		public virtual bool OnXmlHTTPRequest(XmlHTTPRequestType type, UltraGridBand band,
			UltraGridColumn column, int rowNo, string rowDataKey, object data)
		{
			if (xmlHttpRequestHandler != null)
			{
				XmlHTTPRequestEventArgs args = new XmlHTTPRequestEventArgs(
					type, band, column, rowNo, rowDataKey, data);
				xmlHttpRequestHandler(this, args);
				return args.Cancel;
			}
			return false;
		}

		internal bool XmlHTTPRequestHandled()
		{
			return xmlHttpRequestHandler != null;
		}

		/// <summary>
		/// Occurs when a footer is initialized.
		/// </summary>
		/// <p class="body">This event is used to initialize its column footers.
		/// You set up your footers by particular rows and also use a Formula to define 
		/// your own footer summary. You specify the rows that the footer is to summarize by using the footer object's rows collection to add some rows
		/// from the dataset to the collection. If you want to summarize all the rows that you are using in your dataset, you can simply
		/// add them all to the footer's rows collection. For example, if you wished to summarize the Order_Quantity column, you could do so
		/// by adding all of the rows to the footer collection:<br/><br/>
		/// <div><b>Sample code for adding rows to a footer.</b></div>
		/// <p class="code"> <b> Visual Basic</b><br/>
		/// Sub UltraWebGrid1_InitializeFooter(ByVal sender As Object, ByVal e As FooterEventArgs)<br/>
        /// <font color="green">'Add one specified row to the footer's rows collection</font><br/>
		/// e.Footer.Rows.Add(e.Footer.Band.Rows(5))<br/>
        /// <font color="green">'Add all the rows to the footer's rows collection</font><br/>
		/// e.Footer.Rows = e.Footer.Band.Rows<br/>
        /// <font color="green">'Clear the rows collection from a selected footer</font><br/>
		/// e.Footer.Rows.Clear()<br/>
        /// <font color="green">'You can also change the row object's visible property in this event.</font><br/>
		/// e.Footer.Rows(0).Visible = false<br/>
		/// End Sub</p>
		/// <p class="code"><b> C#</b><br/>
		/// void UltraWebGrid1_InitializeFooter(object sender, FooterEventArgs e)<br/>
		/// {<br/>
        /// //Add one specified row to the footer's rows collection<br/>
		/// e.Footer.Rows.Add(e.Footer.Band.Rows[5]);<br/>
        /// //Add all the rows to the footer's rows collection<br/>
		/// e.Footer.Rows = e.Footer.Band.Rows;<br/>
        /// //Clear the rows collection from a selected footer<br/>
		/// e.Footer.Rows.Clear();<br/>
        /// //You can also change the row object's visible property in this event.<br/>
		/// e.Footer.Rows[0].Visible = false;<br/>
		/// }</p><p class="body"><b>NOTE</b> This event needs to be used at runtime. Otherwise, your modifications
		/// will be overwritten when the InitializeLayout event is fired. 
        /// <p class="note"><b><i>Note:</i></b> Do not programatically manipulate the layout of the grid outside of InilitializeLayout, InitializeRowColumn, InitializeBand and InitializeDataSource events. For 
        /// instance <b>do not</b> implement a Page_Load event handler in which you populate the dataset and set the grid's Rows property.</p> 
		/// </p><b>Related Object:</b> <link UltraWebGrid.ColumnFooter, ColumnFooter> <p class="body"><b>For More Information:</b> <link UltraWebGrid.WorkingWithEvents, More information about working with events> <br/></p>
		[
		LocalizedCategory("LC_Initialization"),
		LocalizedDescription("LD_UltraWebGrid_E_InitializeFooter")
		]
		public event InitializeFooterEventHandler InitializeFooter
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{
				initializeFooterHandler += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{
				initializeFooterHandler -= value;
			}
		}

		#endregion Event Handlers

		/// <summary>
	    ///     The full name, including the version and other tags, for the
		///     common library file to use. Default value = "/ig_common/20051/Scripts/ig_shared.js"
	    /// </summary>
		[
		DefaultValue( "/ig_common/20051/Scripts/ig_shared.js" ),
		LocalizedCategory("LC_JavaScript"),
		LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileNameCommon"),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string JavaScriptFileNameCommon
		{
			get { return lo.JavaScriptFileNameCommon; }
			set
			{
				lo.JavaScriptFileNameCommon = value; 
				// In the designer the change is reported so the new value gets persisted.
				if (this.Site != null && this.Site.DesignMode)
				{
					this.RaiseComponentChanged();
				}
			}
		}


		/// <summary>
		/// Properties relating to the Image URLs.
		/// </summary>
		[
		NotifyParentProperty(true),
		TypeConverter( typeof(ExpandableObjectConverter) ),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedCategory("LC_Images"),
		LocalizedDescription("LD_UltraGridLayout_P_ImageUrls")
		]
		public ImageUrls ImageUrls
		{
			get
			{
				//In the case that someone has created a serialized e.g. HTM file and it's used to render.
				//In such case the grid will serialize its children including the layout and the quetion
				//is how will the layout know the grid - it does not call the Parent property in all scenarious.
				if (lo.ImageUrls.grid == null)
					lo.ImageUrls.grid = this;
				return lo.ImageUrls;
			}
			set
			{
				lo.ImageUrls = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PreRenderGrid(object sender, System.EventArgs e)
		{
			// initialize the renderer if we have not done so..
			if (renderer == null)
				renderer = getRenderer(false);

			// No need for wiering the types at run-time...
			if (IsXmlHttpRequest)
				return; 

			for (int i = 0; i < lo.Bands.Count; i++)
			{
				for (int j = 0; j < lo.Bands[i].Columns.Count; j++)
				{
					if ( lo.Bands[i].Columns[j].Type == ColumnType.Custom && lo.Bands[i].Columns[j].EditorControlID != null  && lo.Bands[i].Columns[j].EditorControlID.Length > 0  )
					{
						Control c = RenderDHTMLGrid.FindControlNearGrid( lo.Grid, lo.Bands[i].Columns[j].EditorControlID);
						if ( c != null )
						{
							// The value list gets the editor only if it has no WebCombo yet and
							// the editor's first child is a grid. Every editor found is hidden
							// either way, so it never shows in place on the page.
							if (c.Controls != null && c.Controls.Count > 0 && c.Controls[0] is UltraWebGrid && lo.Bands[i].Columns[j].ValueList.WebCombo == null ) 
							{
                                lo.Bands[i].Columns[j].ValueList.WebCombo = (WebControl)c;
							}
							((WebControl)c).Style.Add("display", "none");
						}
					}
				}
			}

			// && binds tighter than ||. Grouping runs either when it was requested, or when there
			// is no DataSource and paging yields a single page.
			if (needPerformGroupRows || DataSource == null && lo.Pager.AllowPaging && lo.Pager.PageCount == 1) 
			{
				PerformGroupRows();
			}

			// the following block of code is just meant to be here to force the footer to be intialized
			for (int i = 0, j = Bands.Count; i < j; i++)
			{
				ColumnsCollection columns = Bands[i].Columns;
				for (int k = 0, l = columns.Count; k < l; k++)
				{
					UltraGridColumn column = columns[k];
					if ( column.HasFooter )
					{
						ColumnFooter footer = column.Footer;
						bool hasActiveFormula = footer.HasActiveFormula;
                    }
				}
			}

			// Calculated before rendering so formula values and summaries are current in the
			// output.
			if ( this.CalcManager != null )
				this.CalcManager.EnsureCalculated( lo.CalcReference, true );
			int validatorCount = lo.Grid.Page.Validators.Count;
			if (this.Page == null)
				return;
			// Registering for both postback data and raised events makes the page call the
			// IPostBackDataHandler and IPostBackEventHandler members on every postback.
			this.Page.RegisterRequiresRaiseEvent(this);
			this.Page.RegisterRequiresPostBack(this);
			// Asking for a postback reference makes the page emit its postback script, which the
			// client-side grid code depends on.
			this.Page.GetPostBackEventReference(this);
			renderer.RenderGeneralJavaScript(this.Page);
		}

		internal int CalculatePageCount()
		{
			// Without paging the result is always 1, and Pager.PageCount is left untouched.
			int pageCount = 1;
			if (lo.Pager.AllowPaging)
			{
				int rowsCount = lo.Rows.Count;
				int pageSize = lo.Pager.PageSize;
				// A PageSize of 0 is turned into one page holding every row, and the new size is
				// written back to the pager.
				if (pageSize == 0)
				{
					pageSize = rowsCount;
					lo.Pager.PageSize = pageSize;
				}
				// If PageSize was 0 it was just set to the row count, so a zero divisor here means
				// there are no rows. For example, 25 rows with PageSize 10 gives 2 here and 3
				// after the remainder check.
				pageCount = pageSize == 0 ? 0 : rowsCount / pageSize;
				// An empty grid still counts as one page. The rowsCount == 0 test comes first so
				// the modulus is never evaluated with a zero PageSize; 20 rows of 10 give exactly
				// 2 pages.
				if (rowsCount == 0 || rowsCount % pageSize > 0)
					++pageCount;
				lo.Pager.PageCount = pageCount;
			}
			return pageCount;
		}

		/// <summary>
		/// Groups all rows.
		/// </summary>
		public void PerformGroupRows()
		{
			EnsureChildControls();

			// Retain the active row / cell around the regrouping...
			UltraGridCell tempActiveCell = lo.ActiveCell;
			// Group-by rows are discarded and rebuilt by the regrouping, so only a data row is
			// kept as the active row.
			UltraGridRow tempActiveRow = lo.ActiveRow is GroupByRow ? null : lo.ActiveRow;

			// Suspend CalcManager notifications while we perform sorting/grouping work
			if (lo.HasCalcReference)
				lo.SuspendCalcManagerNotifications();

			// Calc notifications stay suspended for the whole sort and group pass, so formulas are
			// not recalculated once per moved row.
			lo.Rows = SortGroupRows(lo.Rows);

			// Restore active row / cell stuff now that we are outside of the group/pageCount calculations...
			lo.ActiveRow = tempActiveRow;
			// Restored after Rows is replaced, so the active row and cell point into the new
			// collection.
			lo.ActiveCell = tempActiveCell;
			this.CalculatePageCount();
			// Cleared so PreRenderGrid does not group again unless something sets the flag anew.
			needPerformGroupRows = false;

			// Resume CalcManager Notifications
			if (lo.HasCalcReference)
			{
				// Group-level footer formulas are checked only after notifications resume, when
				// the final group-by rows exist.
				lo.ResumeCalcManagerNotifications();

				// After resuming CalcManager Notifications we need to go through
				// the layouts bands once again and ensure group level summary 
				// formulas have been resolved.   
				foreach (UltraGridBand band in lo.Bands)
					band.CalcReference.VerifyGroupLevelFooterFormulas();
			}
		}

		/// <summary>
		/// organizes rows into TreeView grid collapsing display.
		/// </summary>
		/// <param name="rows"></param>
		/// <returns></returns>
		protected RowsCollection SortGroupRows(RowsCollection rows) 
		{
			// ungroup any currently group rows
			rows = UnGroupRows(rows);

			// Ungrouping comes first so the sort and the new grouping work on plain data rows, not
			// on the group-by rows from the previous pass.
			UltraGridBand band = rows.Band;
			bool isOutlookGroupBy = false;
			// if this is outlook grouping, and there is a group by column, then group the rows
			// by its value
			if (ViewType.OutlookGroupBy == lo.ViewType && band.SortedColumns.Count > 0 &&
				band.SortedColumns[0].IsGroupByColumn) 
			{
				// Outlook grouping applies only when the first sorted column is itself a group-by
				// column; otherwise the rows stay flat and only their footers are initialized.
				isOutlookGroupBy = true;
			}

			// sort the rows
			rows.Sort(false);

			// call SortGroupRows method on the nested rows
			for (int i = 0, count = rows.Count; i < count; i++)
			{
				UltraGridRow row = rows[i];

				// if outlook grouping, set the data source index
				if (isOutlookGroupBy)
					row.DataSourceIndex = i;

				if ( row.Rows != null && row.Rows.Count > 0)
				{
					// Child rows are sorted and grouped on their own before this level is grouped,
					// which keeps nested bands independent of the parent grouping.
					row.setRows( SortGroupRows( row.Rows ) );

				}
			}

			if (isOutlookGroupBy)
				// and then actually create the nested GroupByRows collections
				rows = GroupRows(rows, band.SortedColumns[0]);
			else
			{
				this.OnInitializeFooter(rows);
			}

			return rows;
		}
		/// <summary>
		/// Generates group-by rows for a collection of rows and their children.
		/// </summary>
		/// <param name="rows"></param>
		/// <param name="column"></param>
		/// <returns></returns>
		protected RowsCollection GroupRows(RowsCollection rows, UltraGridColumn column) 
		{
			// if there is not need to group anything, return the rows unchanged
			if (!column.IsGroupByColumn) 
				return rows;

			bool trackingViewState = this.lo.IsTrackingViewState;

			// create a newRows collection
			RowsCollection newRows = new RowsCollection(trackingViewState);
			
			if (rows.IsTrackingViewState)
				newRows.CopyChanges(rows.changes);

			newRows.Band = rows.Band;
			// The new collection takes over the band and owner, so it can replace the original
			// collection wherever the caller stores it.
			newRows.SetOwner(rows.Owner);

			// Registers the column and bumps its hierarchy version before any row is moved.
			this.lo.RegisterGroupByColumn(column);
			
			// We will be altering the rows collection, so we need to bump
			// the groupbyhierarchy
			column.BumpGroupByHierarchyVersion();

			// and group the rows by the specified column
			for (int i = 0; i < rows.Count; i++) 
			{
				// create a new group by row
				GroupByRow newRow = new GroupByRow(trackingViewState);

				// make sure the newly created group-by row's rows collection has the correct band
				newRow.Rows.Band = rows.Band;
				
				// set the column of this group-by row
				newRow.Column = column;

				// set the value from the rows of this group-by row
				newRow.Value = rows[i].GetCellValue(column);

				newRow.setParentCollection( newRows );

				// Only neighbouring rows with equal values are gathered, so the rows must already
				// be sorted on this column or one value will produce several group-by rows.
				int index = i;
				object val1 = rows[i].GetCellValue(column);

				// the rows are moved into the newly created groupbyrows rows collection,
				// so record the change when tracking
				if (rows.IsTrackingViewState && index < rows.Count)
				{
					// While tracking, one change entry is recorded for each new group, and one for
					// each row moved into it (below).
					newRows.changes.Add( CreateCollectionChangeTriplet(3, (uint)0, (int)0) );
				}

				// add the rows that belong to the group-by row into the group-by row.
				while ( index < rows.Count )
				{					
					object val2 = rows[index].GetCellValue(column);
					// Stops the group when exactly one value is null, or when both are non-null
					// and not Equal. Two nulls always fall into the same group.
					if ( ( val1 != null || val2 != null ) && ( val1 == null || val2 == null || !val2.Equals( val1 ) ) )
						break;

					if (rows.IsTrackingViewState)
					{
						newRows.changes.Add( CreateCollectionChangeTriplet(1, (uint)0, (int)0) );
					}

					newRow.Rows.InternalAdd(rows[index]);
					rows[index++].setParentCollection( newRow.Rows );
				}

				// Skips past the rows just absorbed; the loop increment then lands on the first
				// row of the next group. For example, with values A, A, B the first pass takes
				// indexes 0 and 1, sets i to 1, and the next pass starts at 2.
				i = index - 1;

				// add the group-by row to the new set of rows
				newRows.Add(newRow, false, false);

				// if that was the last group by, initialize the group-by row and
				// the footers of the child rows that have been assigned to the newly created node.
				int curIndex = rows.Band.SortedColumns.IndexOf( column );
				// Only the innermost group-by level gets the row and footer initialization here.
				// That is the case when the column is the last sorted column, or when the next
				// sorted column is not a group-by column.
				if ( curIndex >= rows.Band.SortedColumns.Count - 1 || !rows.Band.SortedColumns[ curIndex + 1 ].IsGroupByColumn )
				{
					OnInitializeGroupByRow( newRow );
					OnInitializeFooter( newRow.Rows );
				}
			}
			
			// if there are any groups, and this wasnt the last group, then
			// select each new node and see if we need to group its child rows.
			if (rows.Band.SortedColumns.IndexOf(column) < rows.Band.SortedColumns.Count - 1)
				for(int i = 0, count = newRows.Count; i < count; i++)
				{
					GroupByRow row = (GroupByRow)newRows[i];
					// Groups each new group's rows by the next sorted column. GroupRows hands the
					// rows back unchanged when that column is not a group-by column.
					row.setRows( GroupRows( row.Rows, rows.Band.SortedColumns[rows.Band.SortedColumns.IndexOf(column) + 1] ) );

					// Raised after the nested grouping, so handlers see the group's final child
					// rows.
					OnInitializeGroupByRow( row );
				}

			return newRows;
		}

		/// <summary>
		/// A group has been deleted, so this removes the group and flattens the HoriarchRows array
		/// </summary>
		/// <param name="rows">A collection of rows to ungroup.</param>
		/// <returns>A flat collection of rows.</returns>
		protected RowsCollection UnGroupRows(RowsCollection rows) 
		{	
			// if we're at the bottom group, return
			if (rows.Count == 0 || !(rows[0] is GroupByRow)) 
			{
				// Only the first row is checked. A level whose first row is a GroupByRow must hold
				// nothing but GroupByRows, or the cast in the loop below fails.
				return rows;
			}
			// create a new collection
			RowsCollection newRows = new RowsCollection( lo.IsTrackingViewState );

			// Pending changes are carried over whether or not tracking is on. The extra entry
			// below is added only while tracking.
			newRows.CopyChanges(rows.changes);

			// set various crap
			newRows.Band = rows.Band;
			newRows.SetOwner(rows.Owner);

			// get the column the rows are grouped by
			UltraGridColumn column = ((GroupByRow)rows[0]).Column;

			// remove the column from the group by hierarchy
			lo.UnRegisterGroupByColumn(column);

			// We are going to alter the rows collection, so bump the GroupByHierarchy
			column.BumpGroupByHierarchyVersion();

			if (rows.IsTrackingViewState)
				newRows.changes.Add( CreateCollectionChangeTriplet(4, (uint)0, (int)0) );

			// now, for each group by rows in the set of current rows,
			// get its child rows, and add then to the collection
			foreach(GroupByRow row in rows)
			{
				foreach(UltraGridRow childRow in row.Rows)
				{
					newRows.InternalAdd( childRow );
					// Data source positions are reset to -1 once the grouping is removed.
					// SortGroupRows assigns them again under outlook grouping.
					childRow.DataSourceIndex = -1;
					childRow.setParentCollection( newRows );
				}
			}
			
			// recurse through the ungrouped rows to remove any further group by rows
			return UnGroupRows(newRows);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="output"></param>
		protected override void Render(HtmlTextWriter output)
		{
			// assign a unique name for the grid
			lo.Name = this.UniqueID;
			// Builds a client-side name from UniqueID by dropping ':' and turning '_' into 'x'.
			// For example, "Form1:Grid_1" becomes "Form1Gridx1".
			lo.Name = lo.Name.Replace(":", "");
			lo.Name = lo.Name.Replace("_", "x");

			// since this is a BaseDatList, need to ensure that
			// the grid is fully initialized before ignoring 
			// its state
			this.EnsureChildControls();

			// Throws when the grid is not inside a server-side form.
			if (this.Page != null)
				this.Page.VerifyRenderingInServerForm(this);

			// set up anchors for parent window
			lo.Left = base.Attributes.CssStyle["LEFT"];
			lo.Top = base.Attributes.CssStyle["TOP"];
			lo.Position = base.Attributes.CssStyle["POSITION"];

			getRenderer(true).Render(output);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="output"></param>
		protected void RenderDesignTime(HtmlTextWriter output)
		{
			// Design surfaces get this fixed three-by-three placeholder table in place of the real
			// grid markup.
			output.Write("<table>\r\n" +
				"<tr><td>Cell11</td><td>Cell11</td><td>Cell11</td></tr>" +
				"<tr><td>Cell11</td><td>Cell11</td><td>Cell11</td></tr>" +
				"<tr><td>Cell11</td><td>Cell11</td><td>Cell11</td></tr>" +
				"</table>");
		}

		#region IPlugInConsumer
		/// <summary>
		/// Hook to facilitate the adding of factories to the consumer.
		/// </summary>
		/// <param name="factoryImpl"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IPlugInConsumer.AddFactory(IPlugInFactory factoryImpl)
		{
			((IPlugInConsumer)this.mRendererConsumer).AddFactory(factoryImpl);
			// Adding a factory marks the designer dirty so the design surface is refreshed.
			if (gridDesigner != null)
				gridDesigner.IsDirty = true;
		}

		/// <summary>
		/// Hook to facilitate the removing of factories to the consumer.
		/// </summary>
		/// <param name="factoryImpl"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IPlugInConsumer.RemoveFactory(IPlugInFactory factoryImpl)
		{
			((IPlugInConsumer)this.mRendererConsumer).RemoveFactory(factoryImpl);
		}
		#endregion // IPlugInConsumer

		#region ViewState

		/// <summary>
		/// 
		/// </summary>
		protected override void TrackViewState()
		{
            // The layout starts tracking only after the base control, so later layout changes are
            // recorded as view state.
            base.TrackViewState();

            ((IStateManager)lo).TrackViewState();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object gridState = ((IStateManager)lo).SaveViewState();

			// State is saved as a two-element array of base state and layout state, or as null
			// when both are null.
			if (baseState != null || gridState != null)
				return new object[] { baseState, gridState };
			else
				return null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="savedState"></param>
		protected override void LoadViewState(object savedState)
		{
			object baseState = null;
			object[] oArray = null;
			
			if (savedState != null)
			{
				oArray = (object[])savedState;
				// Any other shape than the two-element array written by SaveViewState is rejected.
				if (oArray.Length != 2)
				{
					throw new ArgumentException("Invalid ViewState");
				}
				
				baseState = oArray[0];
			}

			// Called even when no state was saved, so the base class always gets its load step.
			base.LoadViewState(baseState);

			if (oArray != null && oArray[1] != null)
                ((IStateManager)lo).LoadViewState(oArray[1]);

			// Parent back-references are not part of the saved state, so every restored object is
			// pointed back at this grid and its layout here.
			lo.Grid = this;
			lo.Bands.lo = lo;

			if (lo.HasAddNewBox)
			{
				lo.AddNewBox.lo = lo;
			}
			if (lo.GroupByBox != null)
			{
				lo.GroupByBox.lo = lo;
			}
			if (lo.Pager != null)
			{
				lo.Pager.lo = lo;
			}

			//Recreate the selected Rows hashtable if required
			if (lo.selectedRows == null)
			{
				lo.selectedRows = new SelectedRowsCollection(lo);	
			}
			else
			{
				lo.selectedRows.lo = lo;	
			}

			//Recreate the selected Cells hashtable if required
			if (lo.selectedCells == null)
			{
				lo.selectedCells = new SelectedCellsCollection(lo);	
			}
			else 
			{
				lo.selectedCells.lo = lo;	
			}

			//Recreate the selected Columns hashtable if required
			if (lo.selectedColumns == null)
			{
				lo.selectedColumns = new SelectedColsCollection(lo);	
			}
			else
			{
				lo.selectedColumns.lo = lo;		
			}
			//create the rows references
            this.SetupRows(0, lo.Rows, null);
			for(int i = 0; i < lo.Grid.Bands.Count; i ++)
			{
				UltraGridBand band = lo.Grid.Bands[i];

                //We need to set the band collection + layout
                //itself as well as the columns and sorted columns
                //collection
				band.setPrimaryCollection(lo.Grid.Bands);
                band.Layout = lo;

				band.Columns.setBand( band );
				band.SortedColumns.setBand(band);

				for(int j = 0; j < band.Columns.Count; j++)
				{
					UltraGridColumn column = band.Columns[j];
					column.setPrimaryCollection(band.Columns);						
					if ( column.HasValueList )
					{
						foreach ( ValueListItem valueListItem in column.ValueList.ValueListItems)
							valueListItem.PrimaryCollection = column.ValueList.ValueListItems;
						column.ValueList.ValueListItems.ValueList = column.ValueList;
					}
				}
				// Sorted columns are rebuilt from their saved strings only after the band's
				// columns have been re-linked.
				band.SortedColumns.RestoreFromStrings();
			}

			lo.SelectedRows.RestoreFromStrings();
			lo.SelectedCells.RestoreFromStrings();
			lo.SelectedColumns.RestoreFromStrings();

            // The active row and cell are restored last, once rows, bands and selections are all
            // linked.
            lo.RestoreActiveRow();
            lo.RestoreActiveCell();

			// Make sure the group by column cache is up-to-date
			System.Collections.IDictionary groupByCols = lo.GroupByColumnRegistry;
		}

		//Method used to walk through the rows collection
		//and hook-up the parent collections
		//This has to be done because these properties cannot
		//be properly serialized during a form post.
		private void SetupRows( int bandIndex, RowsCollection rows, RowsCollection oldRows )
		{
			if ( rows == null )return;

			rows.Band = lo.Bands[ bandIndex ];

			for( int i = 0; i < rows.Count; i++ )
			{
				UltraGridRow row = rows[i];

				row.setParentCollection( rows );
				row.Cells.Row = row;

				// Group-by rows get their grouping column restored instead of cell links.
				if ( !(row is GroupByRow ))
				{
					for( int j = 0; j < row.Cells.Count; j++ )
					{
						row.Cells[ j ].PrimaryCollection = row.Cells;
					}
				}
				else
				{
					//Group By Column needs to be restored for
					//Group By rows
					((GroupByRow)row).RestoreGroupColumn();
				}
			
				if ( row.Rows != null )
				{
					row.Rows.SetOwner( row );
					int curBandIndex = bandIndex;

					// Children of a data row belong to the next band. Children of a group-by row
					// stay in the same band. For example, rows under a band-0 group-by row are
					// band 0, and rows under a band-0 data row are band 1.
					if (!(row is GroupByRow) )
						curBandIndex = bandIndex + 1;

					SetupRows( curBandIndex, row.Rows, null );
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public override void DataBind()
		{
			// call ondatabinding
			base.OnDataBinding(EventArgs.Empty);

			// remove all child controls, since the binding should only affect the rows
			// control state should live on
			this.Controls.Clear();

			// since data is changing, the child control state should be cleared also
			base.ClearChildViewState();

			// have the dbbinding object bind the data
			dataBinding.DataBind( this.DataSource, this.DataMember );

			// indicate that we have child controls, so they won't be created when we
			// try to access the child controls, nor will they be wiped out from the control
			// states
			base.ChildControlsCreated = true;

			// A grid that was registered with a calc manager is re-registered after binding, so
			// the manager sees the newly bound rows.
			if( this.lastCalcManagerGridRegisteredTo != null )
			{
				//Remove these settings
				UnRegisterFromCalcManager();

				//Re-Register this grid with it's calc mgr.
				RegisterWithCalcManager();
			}
		}
		#endregion ViewState
	}
}
