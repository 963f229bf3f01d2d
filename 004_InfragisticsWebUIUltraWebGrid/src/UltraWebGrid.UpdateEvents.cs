/*
 * Adds to the grid the public events through which page code hooks into row, layout and footer
 * initialization, paging, row sizing, selection, sorting, ungrouping, data updates and load on
 * demand. It also adds the internal checks that tell the rest of the grid whether anyone
 * subscribed. Each event keeps its delegate in a private field guarded by a lock on the grid. Each
 * On method builds the matching event args and calls the delegate only when it is non-null;
 * cancelable ones return the handler's Cancel flag, or false with no subscriber. The rest picks
 * and caches a renderer from the requesting browser, builds child controls for templated columns
 * and row edit templates, expands rows recursively and releases license and calculation references
 * on disposal.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
	#region Using directives

	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Windows.Forms;
	using System.Drawing.Imaging;
	using System.Drawing.Design;
	using System.Resources;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.Design;
	using System.Text;
	using System.Security;
	using Infragistics.WebUI.Util.Serialization;
	using Infragistics.WebUI.CalcEngine;
	#endregion

	#region UltraWebGrid

	public partial class UltraWebGrid : BaseDataList, IPostBackDataHandler, IPostBackEventHandler, IUltraLicensedComponent, INamingContainer, IGetClientSideEvents, IPlugInConsumer, IProvideDesignTimeHtml, ICanEditNavBar, ISupportPresetSerialization, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant, IResolveStyles
    {
		#region Event Stuff
		
		#region InitializeFooter

		/// <summary>
		/// Wraps the rows collection in FooterEventArgs and raises the footer initialization event;
		/// with no subscriber this does nothing.
		/// </summary>
		public virtual void OnInitializeFooter(RowsCollection rows)
		{
			if (this.initializeFooterHandler != null)
				this.initializeFooterHandler( this, new FooterEventArgs( rows ) );
		}

		/// <summary>
		/// Lets callers skip footer-specific work when no handler is attached.
		/// </summary>
		internal bool InitializeFooterHandled()
		{
			return this.initializeFooterHandler != null;
		}

		#endregion

		#region InitializeLayout

		/// <summary>
		/// Informs an application that a new layout will be loaded into the grid
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_InitializeLayout")]
		[LocalizedCategory("LC_Initialization")]
		public event InitializeLayoutEventHandler InitializeLayout
		{
			// Add and remove both lock on the grid instance, so two concurrent subscriptions
			// cannot lose a delegate in the read, combine and write of the field. Every event in
			// this file follows the same pattern.
			add
			{
				lock( this )
				{
					this.initializeLayoutHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.initializeLayoutHandler -= value;
				}
			}
		}

		public virtual void OnInitializeLayout( UltraGridLayout layout )
		{
			// No LayoutEventArgs is built when nothing is subscribed.
			if ( this.initializeLayoutHandler != null )
				this.initializeLayoutHandler( this, new LayoutEventArgs( layout ) );
		}
		
		//this allows us to check to see if an adder to the event has been set so we don't need to hit the server
		internal bool InitializeLayoutHandled()
		{
			return this.initializeLayoutHandler != null;
		}

		#endregion

		#region InitializeRow

		[LocalizedDescription("LD_UltraWebGrid_E_InitializeRow")]
		[LocalizedCategory("LC_Initialization")]
		public event InitializeRowEventHandler InitializeRow
		{
			add
			{
				lock( this )
				{
					this.initializeRowHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.initializeRowHandler -= value;
				}
			}
		}

		/// <summary>
		/// The row is flagged as inside InitializeRow only for the duration of the handler call, so
		/// row code can tell it is running from within the event. A null row is still passed to the
		/// handler, just without the flag.
		/// </summary>
		public virtual void OnInitializeRow( UltraGridRow row )
		{            
            if ( this.initializeRowHandler != null )
			{
                if (row != null)
                    row.InInitializeRowEvent = true;

				this.initializeRowHandler( this, new RowEventArgs( row ) );

                if (row != null)
                    row.InInitializeRowEvent = false;
			}
		}

		//with the data on the event;
		public virtual void OnInitializeRow( UltraGridRow row, object data  )
		{
			// Same flow as the overload above, but RowEventArgs also carries the bound data item
			// for the handler.
			if ( this.initializeRowHandler != null )
			{
                if (row != null)
                    row.InInitializeRowEvent = true;

                this.initializeRowHandler( this, new RowEventArgs( row, data) );

                if (row != null)
                    row.InInitializeRowEvent = false;
			}
		}

		internal bool InitializeRowHandled()
		{
			return this.initializeRowHandler != null;
		}

		[LocalizedDescription("LD_UltraWebGrid_E_InitializeGroupByRow")]
		[LocalizedCategory("LC_Initialization")]
		public event InitializeGroupByRowEventHandler InitializeGroupByRow
		{
			add
			{
				lock( this )
				{
					this.initializeGroupByRowHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.initializeGroupByRowHandler -= value;
				}
			}
		}

		public virtual void OnInitializeGroupByRow( GroupByRow row )
		{
			// The group-by row is handed over as an UltraGridRow in the same RowEventArgs type
			// used for ordinary rows.
			if ( this.initializeGroupByRowHandler != null )
				this.initializeGroupByRowHandler( this, new RowEventArgs( (UltraGridRow) row ) );
		}

		internal bool InitializeGroupByRowHandled()
		{
			return this.initializeGroupByRowHandler != null;
		}

		#endregion

		#region PageIndexChanged

		/// <summary>
		/// Event raised after a user has changed the pages in the grid, before
		/// the grid layout has actually been changed.  
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_PageIndexChanged")]
		[LocalizedCategory("LC_Behavior")]
		public event PageIndexChangedEventHandler PageIndexChanged
		{
			add
			{
				lock( this )
				{
					this.pageIndexChangedHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.pageIndexChangedHandler -= value;
				}
			}
		}

		/// <summary>
		/// Returns true when a handler set Cancel on the PageEventArgs, for example when moving
		/// from page 1 to page 2, and the caller should drop the change. Returns false when nobody
		/// is subscribed, so paging proceeds by default.
		/// </summary>
		public virtual bool OnPageIndexChanged( int newPageIndex, int oldPageIndex )
		{
			if ( this.pageIndexChangedHandler != null )
			{
				PageEventArgs e = new PageEventArgs(  newPageIndex, oldPageIndex );
				this.pageIndexChangedHandler( this, e );
				return e.Cancel;
			}
			return false;
		}
		
		internal bool PageIndexChangedHandled()
		{
			return this.pageIndexChangedHandler != null;
		}

		#endregion

		#region RowSizeChange

		/// <summary>
		/// Event raised after a user has finished resizing a row
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_RowSizeChange")]
		[LocalizedCategory("LC_Behavior")]
		public event RowSizeChangeEventHandler RowSizeChange
		{
			add
			{
				lock( this )
				{
					this.rowSizeChangeHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.rowSizeChangeHandler -= value;
				}
			}
		}

		/// <summary>
		/// Returns the handler's Cancel flag for the resized row, or false when no handler is
		/// attached.
		/// </summary>
		public virtual bool OnRowSizeChange( UltraGridRow row )
		{
			if ( this.rowSizeChangeHandler != null )
			{
				RowEventArgs e = new RowEventArgs( row );
				this.rowSizeChangeHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		internal bool RowSizeChangeHandled()
		{
			return this.rowSizeChangeHandler != null;
		}

		#endregion

		#region SelectedCellsChange

		/// <summary>
		/// Event Raised when the selected cells have changed.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_SelectedCellsChange")]
		[LocalizedCategory("LC_Selection")]
		public event SelectedCellsChangeEventHandler SelectedCellsChange
		{
			add
			{
				lock( this )
				{
					this.selectedCellsChangeHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.selectedCellsChangeHandler -= value;
				}
			}
		}

		/// <summary>
		/// Returns true only when a handler cancelled the new cell selection; with no subscriber
		/// the change stands.
		/// </summary>
		public virtual bool OnSelectedCellsChange( SelectedCellsCollection selectedCells )
		{
			if ( this.selectedCellsChangeHandler != null )
			{
				SelectedCellsEventArgs e = new SelectedCellsEventArgs( selectedCells );
				this.selectedCellsChangeHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		internal bool SelectedCellsChangeHandled()
		{
			return this.selectedCellsChangeHandler != null;
		}

		#endregion

		#region SelectedColumnsChange

		/// <summary>
		/// Event Raised when the selected columns have changed.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_SelectedColumnsChange")]
		[LocalizedCategory("LC_Selection")]
		public event SelectedColumnsChangeEventHandler SelectedColumnsChange
		{
			add
			{
				lock( this )
				{
					this.selectedColumnsChangeHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.selectedColumnsChangeHandler -= value;
				}
			}
		}

		/// <summary>
		/// Same cancel contract as the cell version, for the selected columns collection.
		/// </summary>
		public virtual bool OnSelectedColumnsChange( SelectedColsCollection selectedCols )
		{
			if ( this.selectedColumnsChangeHandler != null )
			{
				SelectedColumnsEventArgs e = new SelectedColumnsEventArgs( selectedCols );
				this.selectedColumnsChangeHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		internal bool SelectedColumnsChangeHandled()
		{
			return this.selectedColumnsChangeHandler != null;
		}

		#endregion

		#region SelectedRowsChange

		/// <summary>
		/// Event Raised when the selected rows have changed.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_SelectedRowsChange")]
		[LocalizedCategory("LC_Selection")]
		public event SelectedRowsChangeEventHandler SelectedRowsChange
		{
			add
			{
				lock( this )
				{
					this.selectedRowsChangeHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.selectedRowsChangeHandler -= value;
				}
			}
		}

		/// <summary>
		/// Same cancel contract, for the selected rows collection.
		/// </summary>
		public virtual bool OnSelectedRowsChange( SelectedRowsCollection selectedRows )
		{
			if ( this.selectedRowsChangeHandler != null )
			{
				SelectedRowsEventArgs e = new SelectedRowsEventArgs( selectedRows );
				this.selectedRowsChangeHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		internal bool SelectedRowsChangeHandled()
		{
			return this.selectedRowsChangeHandler != null;
		}

		#endregion

		#region SortColumn

		/// <summary>
		/// Event raised after a column has been sorted
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_SortColumn")]
		[LocalizedCategory("LC_Behavior")]
		public event SortColumnEventHandler SortColumn
		{
			add
			{
				lock( this )
				{
					this.sortColumnHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.sortColumnHandler -= value;
				}
			}
		}

		/// <summary>
		/// Tests for a subscriber through SortColumnHandled, which is the same null check the other
		/// raisers do inline. Band and column are passed as indexes, and the handler's Cancel flag
		/// is returned.
		/// </summary>
		public virtual bool OnSortColumn( int bandNo, int columnNo )
		{
			if ( this.SortColumnHandled() )
			{
				SortColumnEventArgs e = new SortColumnEventArgs( bandNo, columnNo );
				this.sortColumnHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		/// <summary>
		/// Like the overload above, but the args also record whether the shift key was held.
		/// </summary>
		public virtual bool OnSortColumn( int bandNo, int columnNo, bool shiftKey )
		{
			if ( this.SortColumnHandled() )
			{
				SortColumnEventArgs e = new SortColumnEventArgs( bandNo, columnNo, shiftKey );
				this.sortColumnHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		internal bool SortColumnHandled()
		{
			return this.sortColumnHandler != null;
		}

		#endregion

		#region UnGroupColumn

		[LocalizedDescription("LD_UltraWebGrid_E_UnGroupColumn")]
		[LocalizedCategory("LC_Behavior")]
		public event UnGroupColumnEventHandler UnGroupColumn
		{
			add
			{
				lock( this )
				{
					this.unGroupColumnHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.unGroupColumnHandler -= value;
				}
			}
		}

		/// <summary>
		/// Returns the handler's Cancel flag for the column being ungrouped, or false with no
		/// subscriber.
		/// </summary>
		public virtual bool OnUnGroupColumn( UltraGridColumn column )
		{
			if ( this.unGroupColumnHandler != null )
			{
				ColumnEventArgs e = new ColumnEventArgs( column );
				this.unGroupColumnHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		internal bool UnGroupColumnHandled()
		{
			return this.unGroupColumnHandler != null;
		}

		#endregion

		#region UpdateGrid

		[LocalizedDescription("LD_UltraWebGrid_E_UpdateGrid")]
		[LocalizedCategory("LC_Data")]
		public event UpdateGridEventHandler UpdateGrid
		{
			add
			{
				lock( this )
				{
					this.updateGridHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.updateGridHandler -= value;
				}
			}
		}

		/// <summary>
		/// Raised with the grid wrapped in UpdateEventArgs; there is nothing to cancel, so no
		/// result is returned.
		/// </summary>
		public virtual void OnUpdateGrid( UltraWebGrid grid )
		{
			if ( this.updateGridHandler != null )
				this.updateGridHandler( this, new UpdateEventArgs( grid ) );
		}

		internal bool UpdateGridHandled()
		{
			return this.updateGridHandler != null;
		}

		#endregion

		#region UpdateCell

		[LocalizedDescription("LD_UltraWebGrid_E_UpdateCell")]
		[LocalizedCategory("LC_Data")]
		public event UpdateCellEventHandler UpdateCell
		{
			add
			{
				lock( this )
				{
					this.updateCellHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.updateCellHandler -= value;
				}
			}
		}

		/// <summary>
		/// Passes the cell together with its previous value, so a handler can compare old and new.
		/// </summary>
		public virtual void OnUpdateCell( UltraGridCell cell, object oldValue )
		{
			if ( this.updateCellHandler != null )
				this.updateCellHandler( this, new CellEventArgs( cell, oldValue ) );
		}

		internal bool UpdateCellHandled()
		{
			return this.updateCellHandler != null;
		}
		#endregion

		#region UpdateCellBatch
		[LocalizedDescription("LD_UltraWebGrid_E_UpdateCellBatch")]
		[LocalizedCategory("LC_Data")]
		public event UpdateCellBatchEventHandler UpdateCellBatch
		{
			add
			{
				lock( this )
				{
					this.updateCellBatchHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.updateCellBatchHandler -= value;
				}
			}
		}

		/// <summary>
		/// Same shape as OnUpdateCell, but routed to the batch handler field.
		/// </summary>
		public virtual void OnUpdateCellBatch( UltraGridCell cell, object oldValue)
		{
			if ( this.updateCellBatchHandler != null )
				this.updateCellBatchHandler( this, new CellEventArgs( cell, oldValue) );
		}

		internal bool UpdateCellBatchHandled()
		{
			return this.updateCellBatchHandler != null;
		}
		#endregion

		#region UpdateRow

		[LocalizedDescription("LD_UltraWebGrid_E_UpdateRow")]
		[LocalizedCategory("LC_Data")]
		public event UpdateRowEventHandler UpdateRow
		{
			add
			{
				lock( this )
				{
					this.updateRowHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.updateRowHandler -= value;
				}
			}
		}

		/// <summary>
		/// The args carry both the row and the prior row data. A true result means a handler
		/// cancelled the update.
		/// </summary>
		public virtual bool OnUpdateRow( UltraGridRow row, object oldRow )
		{
			if ( this.updateRowHandler != null )
			{
				RowEventArgs e = new RowEventArgs( row, oldRow );
				this.updateRowHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		internal bool UpdateRowHandled()
		{
			return this.updateRowHandler != null;
		}

		#endregion
		
		#region UpdateRowBatch

		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraWebGrid_E_UpdateRowBatch")]
		public event UpdateRowBatchEventHandler UpdateRowBatch
		{
			add
			{
				lock( this )
				{
					this.updateRowBatchHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.updateRowBatchHandler -= value;
				}
			}
		}

		/// <summary>
		/// Batch counterpart of OnUpdateRow, with the same cancel contract.
		/// </summary>
		public virtual bool OnUpdateRowBatch( UltraGridRow row, object oldRow )
		{
			if ( this.updateRowBatchHandler != null )
			{
				RowEventArgs e = new RowEventArgs( row, oldRow );
				this.updateRowBatchHandler( this, e );
				return e.Cancel;
			}
			return false;
		}

		internal bool UpdateRowBatchHandled()
		{
			return this.updateRowBatchHandler != null;
		}

		#endregion

		#region DemandLoad

		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraWebGrid_E_DemandLoad")]
		public event DemandLoadEventHandler DemandLoad
		{
			add
			{
				lock( this )
				{
					this.demandLoadHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.demandLoadHandler -= value;
				}
			}
		}

		/// <summary>
		/// Raised with the row whose content is requested; no result is returned.
		/// </summary>
		public virtual void OnDemandLoad( UltraGridRow row )
		{
			if ( this.demandLoadHandler != null )
				this.demandLoadHandler( this, new RowEventArgs( row ) );
		}

		internal bool DemandLoadHandled()
		{
			return this.demandLoadHandler != null;
		}

		#endregion

		#region SelectedIndexChanged

		/// <summary>
		/// Hides the base list's SelectedIndexChanged with a version that stores subscribers in
		/// gridEventHandler. The attributes keep it out of the property grid and code completion.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.EventHandler SelectedIndexChanged
		{
			add
			{
				lock( this )
				{
					this.gridEventHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.gridEventHandler -= value;
				}
			}
		}
		#endregion

		#region TemplatedColumnRestored

		/// <summary>
		/// Event raised when persisted grid state is being restored and the grid 
		/// needs client's assistance in re-creating templated columns.  Templated 
		/// columns are programmed in code and therefore can not be easily 
		/// serialized where the external process (such as stateserver or in 
		/// webfarms such as SessionStateServer) can restore them properly. 
		/// It's therefore responsibility of the client to re-create templated 
		/// columns when this event is fired.
		/// </summary>
		[ LocalizedDescription("LD_UltraWebGrid_E_TemplatedColumnRestored") ]
		public event TemplatedColumnRestoredEventHandler TemplatedColumnRestored
		{
			add
			{
				lock( this )
				{
					this.templatedColumnRestoredHandler += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.templatedColumnRestoredHandler -= value;
				}
			}
		}

		/// <summary>
		/// Helper function to raise TemplatedColumnRestored event.
		/// </summary>
		/// <param name="column">New templated column.</param>
		public virtual void OnTemplatedColumnRestored( UltraGridColumn column )
		{
			if ( this.templatedColumnRestoredHandler != null )
				this.templatedColumnRestoredHandler( this, new ColumnEventArgs( column ) );
		}

		/// <summary>
		/// Helper function to determine whether the event is handled.
		/// </summary>
		internal bool TemplatedColumnRestoredHandled()
		{
			return this.templatedColumnRestoredHandler != null;
		}

		#endregion

		#endregion

		#region IDisposable and other methods

		#region IUltraLicensedComponent


		/// <summary>
		/// Reachable only through the licensing interface. It returns null once Dispose has
		/// released the license.
		/// </summary>
		UltraLicense IUltraLicensedComponent.License
		{
			get
			{
				return license;
			}
		}
		#endregion

		/// <summary>
		/// isDisposing is set before any teardown, so code reached during cleanup can see it. The
		/// license is then disposed and dropped, the calc manager and the last grid registration
		/// are cleared, and the original form is disposed. The base Dispose runs last.
		/// </summary>
		public override void Dispose()
		{
			this.isDisposing = true;
			
			if ( this.license!= null)
			{
				this.license.Dispose();
				this.license = null;
			}

			// Release the cached calcReference on the calc manager as well.
			//
			if ( null != this.calcManager )
			{
				this.calcManager = null;
				this.lastCalcManagerGridRegisteredTo = null;
			}

			this._originalParent = null;
			if ( null != this._originalForm )
				this._originalForm.Dispose( );
			this._originalForm = null;
			
			base.Dispose();
		}
		#endregion

		[LocalizedDescription("LD_UltraWebGrid_P_Aboutgetreturn"),
		LocalizedCategory("LC_Design"),
		Editor("Infragistics.WebUI.Shared.AboutDialogEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		DesignOnly(true),
		EditorBrowsable(EditorBrowsableState.Never),
		ParenthesizePropertyName(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Object About
		{
			// Always returns null. The attributes mark it design-only, hide it from code
			// completion and keep it out of designer serialization.
			get
			{             
    
				return null;
			}
		}

		
		#region DefaultProperties

		/// <summary>
		/// Builds the renderer on first call and caches it in the renderer field. Every later call
		/// returns that instance, whatever protection says. The browser target written to
		/// lo.Browser during selection is read by the chosen renderer through the shared layout
		/// object.
		/// </summary>
		private GridRendererBase getRenderer( bool protection )
		{
			if (this.renderer != null)
				return this.renderer;

			// Protection, a missing page or design mode forces the DHTML renderer with an IE6
			// target, without looking at any request.
			if ( protection || this.Page == null || ( this.Site != null &&  this.Site.DesignMode ) )
			{
				this.renderer = new RenderDHTMLGrid( this.lo );
				this.lo.Browser = BrowserTarget.IE6;
				return this.renderer;
			}

			// An explicit down-level setting skips browser detection entirely.
			if ( this.Browser == BrowserLevel.DownLevel )
			{
				this.renderer = new RenderDnLvlHTML( this.lo );
				return this.renderer;
			}

			string browser = this.Page.Request.Browser.Browser; 
			string spVer = this.Page.Request.Browser.Version;
			// A version such as "5.5" gives main 5 and secondary 5. A part that fails to parse
			// keeps its zero, and when the main part fails the secondary part is never attempted.
			string[] version = spVer.Split('.');
			int mainVersion=0;
			int secVersion=0;

			try
			{
				if (version.Length>0)
					mainVersion = Convert.ToInt32(version[0]);
				if (version.Length>1)
					secVersion = Convert.ToInt32(version[1]);
			}
			catch (ArgumentException){}
			catch(FormatException){}
			catch(OverflowException){}


			if ( browser.Equals( "IE" ) )
			{
				if ( mainVersion >= 5 || this.Browser == BrowserLevel.UpLevel )
				{
					// Only 5.0 to 5.4 count as IE5. Version 5.5 gives secVersion 5 and 6.0 gives
					// mainVersion 6, and both become IE6. IE 4.0 under an up-level setting also
					// reaches this test and becomes IE5.
					if ( mainVersion <= 5 && secVersion < 5 )
					{
						this.lo.Browser = BrowserTarget.IE5;
					}
					else
					{
						this.lo.Browser = BrowserTarget.IE6;
					}
				}
				else
				{
					this.lo.Browser = BrowserTarget.IE4;
				}
			}
			else if ( browser.Equals( "Netscape" ) )
			{
				// Netscape 5 or later, or any Netscape version under an up-level setting, targets
				// Net6; older versions target Net4. Other browser strings leave lo.Browser at its
				// prior value.
				if ( mainVersion >= 5 || this.Browser == BrowserLevel.UpLevel )
				{
					this.lo.Browser = BrowserTarget.Net6;
				}
				else
				{
					this.lo.Browser = BrowserTarget.Net4;
				}
			}

			// The XML renderer is used for the Xml level unless the target is a Netscape one.
			// Otherwise IE5, IE6 and Net6 get DHTML, as does any known non-Net4 target when the
			// level is up-level.
			if ( this.Browser == BrowserLevel.Xml && this.lo.Browser != BrowserTarget.Net6 && this.lo.Browser != BrowserTarget.Net4 )
			{
				this.renderer = new RenderXmlGrid( this.lo );
			}
			else if ( this.lo.Browser == BrowserTarget.IE5 || this.lo.Browser == BrowserTarget.IE6 || this.lo.Browser == BrowserTarget.Net6 || ( this.lo.Browser != BrowserTarget.Unknown && this.lo.Browser != BrowserTarget.Net4 && this.Browser == BrowserLevel.UpLevel ) )
			{
				this.renderer = new RenderDHTMLGrid( this.lo );
			}
			else
			{
				// Everything else, including Net4, IE4 without an up-level setting and targets
				// still Unknown, gets the down-level renderer.
				this.renderer = new RenderDnLvlHTML( this.lo );
			}
			return this.renderer;
		}
		#endregion

		#region BaseDataList stubs

		/// <summary>
		/// Keeps the grid name whole even when it contains the split character. For example, str
		/// "My_Grid_r_3" with gridName "My_Grid" and '_' gives ["My_Grid", "", "r", "3"]; the empty
		/// entry comes from the separator right after the name. A string not starting with the name
		/// is split plainly.
		/// </summary>
		internal static string[] SplitName(string str, string gridName, params char[] splitChar)
		{
			if (str.StartsWith(gridName))
			{
                                string[] elements = str.Substring(gridName.Length).Split(splitChar);
                                string[] retStrings = new string[elements.Length + 1];
                                retStrings[0] = gridName;
                                for (int i = 0; i < elements.Length; i++)
                                        retStrings[i + 1] = elements[i];

                                return retStrings;
                        }
			return str.Split(splitChar);
		}

		/// <summary>
		/// When useDataSource is false, a dummy source is built from the ItemCount saved in view
		/// state, as long as that count is not -1. ItemCount is written back only when rebinding
		/// from the real data source.
		/// </summary>
		protected override void CreateControlHierarchy(bool useDataSource)
		{
			object	dataSource = null;
			int	count = -1;

			if (!useDataSource)
			{
				// Try to get the item count and create a dummy
				// datasource if there were any items.
				count = (int)(ViewState["ItemCount"]);

				if (count != -1)
					dataSource = new DummyDataSource(count);
			}
			else
				dataSource = DataSource; // OK, we'll Use the datasource...

			if (useDataSource)
				ViewState["ItemCount"] = dataSource != null ? count : -1;
		}

		protected override void PrepareControlHierarchy()
		{
			if (!HasControls()){
				return;
			}


		}

		#endregion

		#region ExpandAll ExpandCollection

		/// <summary>
		/// Expands every row that has loaded children, in all bands.
		/// </summary>
		public void ExpandAll()
		{
			this.ExpandRows( null, this.Rows, true );
		}
		
		/// <summary>
		/// Same walk as ExpandAll(), with the expanded state supplied by the caller, so false
		/// collapses everything.
		/// </summary>
		public void ExpandAll( bool expand  )
		{
			this.ExpandRows( null, this.Rows, expand );
		}


		//a private utility that recursively expands on all rows
		//and their children. 
		//
		// If null is passed to the band parameter, all the rows
		// will be expanded.
		//
		// Only the children rows that belong to the specified
		// band will be expanded.
		//
		internal void ExpandRows( UltraGridBand band, RowsCollection rows, bool expand )
		{
			// Xml load on demand throws before any row is touched, so no partial expansion
			// happens.
			if ( this.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml )
				throw new Exception( SR.GetString( "LD_UltraGridLayout_ExpandAll_Not_Supported" ) );
			
			foreach( UltraGridRow row in rows )
			{
				// Rows with no loaded children are left unchanged, and recursion continues only
				// beneath rows that pass this test.
				if ( ( band == null || row.Band == band ) && row.Rows != null && row.Rows.Count > 0 )
				{
					row.Expanded = expand;
					this.ExpandRows( band, row.Rows, expand );
				}
			}
		}

		#endregion

		/// <summary>
		/// URL-encodes the specified input string, leaving spaces as spaces.
		/// Returns <b>null</b>, if the input parameter is null.
		/// </summary>
		/// <param name="input">String to encode.</param>
		/// <returns>Encoded string.</returns>
		internal static string ConvertToUrlEncode( string input )
		{
			// A null input is returned as is.
			if ( null == input )
				return input;

			// UrlEncode turns spaces into '+' and a literal '+' into "%2b", so the replace
			// restores only spaces. For example, "a b+c" becomes "a+b%2bc" and then "a b%2bc".
			input = HttpUtility.UrlEncode( input, Encoding.Default );
			return input.Replace( "+", " " );
		}


		#region MergeStyle

		/// <summary>
		/// Merges the given style into the layout's frame style rather than replacing it.
		/// </summary>
		public void MergeStyle( GridItemStyle style )
		{
			this.lo.FrameStyle.MergeWith( style );
		}

		#endregion									   

		#region CreateChildControls

		protected override void CreateChildControls()
		{
			// Returns at once when child creation is disabled. It also returns on a first,
			// non-postback request at run time when a data source is set. In design mode, or when
			// there is no page, building goes ahead.
			if (	
				! this.bCreateChildrenAllowed 
				|| ( null != this.Page 
				&& ( ( null == this.Page.Site || !this.Page.Site.DesignMode ) && ( !this.Page.IsPostBack && null != this.DataSource )  )  )
				)
				return;
			
			//Now for templated columns ControlsCollection holds the templates...
			this.Controls.Clear();
			
			//Instantiate any templated columns if there are any
			bool bAnyCellTemplateSet = false;
			// Child controls were cleared just above, so each call rebuilds the template items
			// instead of adding duplicates.
			for ( int bandCount = 0; bandCount < this.lo.Bands.Count; bandCount++ )
			{
				//Instantiate any BandTemplate
				if ( this.lo.Bands[ bandCount ].RowEditTemplate != null )
				{
					// The item is added to Controls before DataBind, so binding runs with the item
					// already in the grid's control tree. Header and footer items below follow the
					// same order.
					this.lo.Bands[ bandCount ].RowEditItem = new RowEditItem( this.lo.Bands[ bandCount ] );
					this.lo.Bands[ bandCount ].RowEditTemplate.InstantiateIn( this.lo.Bands[ bandCount ].RowEditItem );
					this.Controls.Add( this.lo.Bands[ bandCount ].RowEditItem );
					
					this.lo.Bands[ bandCount ].RowEditItem.DataBind();
				}


				for ( int colCount = 0; colCount < this.lo.Bands[ bandCount ].Columns.Count; colCount++ )
				{
					if ( this.lo.Bands[ bandCount ].Columns[ colCount ] is TemplatedColumn )
					{
						TemplatedColumn col = (TemplatedColumn)this.lo.Bands[ bandCount ].Columns[ colCount ];
						//Instantiate any HeaderTemplate
						if ( col.HeaderTemplate != null )
						{
							col.HeaderItem = new HeaderItem( col );
							col.HeaderTemplate.InstantiateIn( col.HeaderItem );
							this.Controls.Add( col.HeaderItem );

							col.HeaderItem.DataBind();
						}

						//Instantiate any FooterTemplate
						if ( col.FooterTemplate != null )
						{
							col.FooterItem = new FooterItem( col );
							col.FooterTemplate.InstantiateIn( col.FooterItem );
							this.Controls.Add( col.FooterItem );
							
							col.FooterItem.DataBind();
						}
						
						//Instantiate any CellTemplates
						if ( col.CellTemplate != null )
						{
							// Cell templates are only flagged here, and their item lists emptied.
							// Filling waits until every templated column has been cleared, because
							// the row walk below visits rows of all bands in one pass.
							bAnyCellTemplateSet = true;
							col.CellItems.Clear();
						}
					}
				}
			}

			if( bAnyCellTemplateSet )
			{
				// Two passes: the first creates and binds a CellItem for each templated cell and
				// records its slot, and the second adds the stored items to Controls.
				InstantiateCellItems(this.lo.Rows);
				FillCellItemsControlsCollection(this.lo.Rows);
			}
		}

		/// <summary>
		/// Walks depth first, handling each row's child rows before the row's own cells, so items
		/// for nested bands are created before those of their parent row.
		/// </summary>
		private void InstantiateCellItems(RowsCollection rows)
		{
			for(int rowsCount=0; rowsCount<rows.Count; rowsCount++)
			{
				if(rows[rowsCount].Rows.Count>0)
					InstantiateCellItems(rows[rowsCount].Rows);
				// Group-by rows get no cell items of their own, but their child rows were already
				// visited above.
				if(rows[rowsCount] is GroupByRow)
					continue;

				for(int cellsCount=0; cellsCount<rows[rowsCount].Cells.Count; cellsCount++)
				{
					if ( rows[rowsCount].Cells[cellsCount].Column is TemplatedColumn && ((TemplatedColumn)rows[rowsCount].Cells[cellsCount].Column).CellTemplate != null)
					{
						TemplatedColumn col = (TemplatedColumn)rows[rowsCount].Cells[cellsCount].Column;
						CellItem cellItem = new CellItem( rows[rowsCount].Cells[cellsCount] );
						col.CellTemplate.InstantiateIn( cellItem );
						cellItem.DataBind();
						// A cell without a slot (-1) appends its item and remembers the new index.
						// A cell with a stored index has the list padded with nulls until that
						// index fits. For example, index 3 with a list of 1 adds three nulls and
						// then fills slot 3.
						if( rows[rowsCount].Cells[cellsCount].CellItemIndex == -1 )
							rows[rowsCount].Cells[cellsCount].CellItemIndex = col.CellItems.Add( cellItem );
						else
						{
							while( rows[rowsCount].Cells[cellsCount].CellItemIndex >= col.CellItems.Count )
								col.CellItems.Add( null );
							col.CellItems[rows[rowsCount].Cells[cellsCount].CellItemIndex] = cellItem;
						}
						// The ID combines band index, cell position and slot, for example band 0,
						// cell 2 and slot 5 give "ci_0_2_5".
						cellItem.ID = "ci_" + rows.Band.Index.ToString() +
							"_" + cellsCount.ToString() + "_" + rows[rowsCount].Cells[cellsCount].CellItemIndex.ToString(); 
					}
				}
			}
		}
		/// <summary>
		/// Same depth-first walk as InstantiateCellItems, adding each cell's stored item to the
		/// grid's Controls. Unlike the first pass, group-by rows are not skipped here.
		/// </summary>
		private void FillCellItemsControlsCollection(RowsCollection rows)
		{
			for(int rowsCount=0; rowsCount<rows.Count; rowsCount++)
			{
				if(rows[rowsCount].Rows.Count>0)
					FillCellItemsControlsCollection(rows[rowsCount].Rows);

				for(int cellsCount=0; cellsCount<rows[rowsCount].Cells.Count; cellsCount++)
				{
					if ( rows[rowsCount].Cells[cellsCount].Column is TemplatedColumn && ((TemplatedColumn)rows[rowsCount].Cells[cellsCount].Column).CellTemplate != null)
					{
						TemplatedColumn col = (TemplatedColumn)rows[rowsCount].Cells[cellsCount].Column;
						// The lookup uses the cell's stored CellItemIndex. An index outside the list, or
						// a null padding slot, adds nothing.
						int index  = rows[rowsCount].Cells[cellsCount].CellItemIndex;
						if(index>=0 && index<col.CellItems.Count)
						{
							CellItem ci = (CellItem)col.CellItems[index];
							if(ci!=null)
								this.Controls.Add(ci);
						}
					}
				}
			}
		}
		#endregion

		#region GetInvalidCellsEnumerator, EnsureChildControls
		/// <summary>
		/// Returns a new enumerator over this grid on every call.
		/// </summary>
		public InvalidCellsEnumerator GetInvalidCellsEnumerator( )
		{
			return new InvalidCellsEnumerator( this );
		}

		/// <summary>
		/// Makes EnsureChildControls visible outside the class.
		/// </summary>
		public void EnsureChildControls( )
		{
			// The base method calls CreateChildControls only while child controls are not yet
			// marked as created, so repeat calls do no extra work.
			base.EnsureChildControls( );
		}
		#endregion

	}

	#endregion
}
