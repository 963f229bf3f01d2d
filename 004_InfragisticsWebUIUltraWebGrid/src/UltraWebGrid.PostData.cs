/*
 * Restores the grid from posted form data, along one of two paths. When the event target is this
 * control and the argument is XmlHttpRequest, the posted value is a command string split on
 * control characters. Its first token picks a branch: load child rows, sort, more rows, update a
 * cell or row, add, delete or custom. Each branch fills band, column, row index, data key and
 * value, raises OnXmlHTTPRequest and, unless that returns true, applies the change and raises
 * update events. Otherwise a URL-encoded XML state fragment is wrapped, deserialized into the
 * grid, and its recorded state changes are replayed.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.Shared;
using System.Web.SessionState;
using System.Text;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Security.Policy;

namespace Infragistics.WebUI.UltraWebGrid
{
	public partial class UltraWebGrid : BaseDataList, IPostBackDataHandler, IPostBackEventHandler, IUltraLicensedComponent, INamingContainer , Infragistics.WebUI.Design.IGetClientSideEvents , IPlugInConsumer , Infragistics.WebUI.Design.IProvideDesignTimeHtml , ICanEditNavBar
		, Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization
		, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant
      , IResolveStyles
	{
		// Allow restoring of the entire grid state on xmlhttp request
		public bool LoadPostData( string postDataKey, NameValueCollection values )
		{
			// The field name is UniqueID with colons removed and underscores turned into 'x'; for
			// example 'ctl0:Grid_1' becomes 'ctl0Gridx1'.
			lo.Name = this.UniqueID;
			lo.Name = lo.Name.Replace(":","");
			lo.Name = lo.Name.Replace("_","x");
			_value = values[lo.Name];					
			_eventArguments = values["__EVENTARGUMENT"];

			if (values["__EVENTTARGET"] == UniqueID && values["__EVENTARGUMENT"]=="XmlHttpRequest")
			{
				// In a callback the payload is read from the field keyed by the raw UniqueID, not
				// the rewritten name.
				_value = values[UniqueID];
				//Enable downlevel LOD (roundtrip)
				this.Browser = BrowserLevel.Xml;
				this.lo.LoadOnDemand = LoadOnDemand.Xml;
				this.IsXmlHttpRequest = true;
				//We don't want the grid states to be persisted between roundtrip pages
				this.EnableViewState = false;

				string back = _value;
				// tokens[0] is the command name and tokens[1] its arguments, which each branch
				// splits further on \x0002 through \x0005.
				string[] tokens = back.Split('\x0001');

				// These defaults reach OnXmlHTTPRequest when a command does not set them: no band
				// or column, row index -1, null key and value.
				XmlHTTPRequestType requestType = XmlHTTPRequestType.None;
				UltraGridBand band =null;
				UltraGridColumn column=null;
				int rowIndex=-1;
				string dataKey=null;
				object value=null;

				// Run once before the switch; when it returns false, the branches that need rows
				// call DataBind themselves.
				bool dataSourceInitialized = OnInitializeDataSource();

				bool needToRefresh = false;

				switch ( tokens[ 0 ] )
				{
					case "LODXml":
					case "NeedMoreRows":
					case "Sort":
					{
						if ( tokens[ 0 ] == "LODXml" || tokens[ 0 ] == "Sort" )
						{
							if( tokens[0] == "LODXml" ) 
								requestType = XmlHTTPRequestType.LoadChildRows;
							else
								requestType = XmlHTTPRequestType.Sort;

							// Layout: args[0] nesting path, args[1] where filter, args[2] sort
							// order, args[3] sort spec.
							string[] args = tokens[ 1 ].Split( '\x0002' );

							if ( args[ 0 ].Length > 0 )
							{
								// A path such as '2_0_5' becomes rowToExpand {2, 0, 5}, and the
								// last entry, 5, becomes rowIndex.
								string[] nesting = args[ 0 ].Split( '_' );
								rowToExpand = new int[nesting.Length];
								for ( int j = 0; j < rowToExpand.Length; j++ )
								{
									rowToExpand[ j ] = int.Parse( nesting[ j ] );

									if ( j == rowToExpand.Length - 1 )
									{
										rowIndex = rowToExpand[ j ];
									}
								}

								// The sort spec is read only when the path is non-empty. For
								// example '0|3:false:2' takes band 0, adds its column 3 to
								// SortedColumns and sets a descending indicator; 'true' in the
								// middle field marks a group-by column instead.
								if ( args.Length > 3 )
								{
									string[] columnsToSort = args[3].Split('|');
									band = this.Bands[int.Parse(columnsToSort[0])];

									for(int j=1; j<columnsToSort.Length; j++)
									{
										string[] sortInfo = columnsToSort[j].Split(':');

										column = band.Columns[int.Parse(sortInfo[0])];

										if(sortInfo[1] == "true") // Group by column
											column.IsGroupByColumn = true;
										else
											band.SortedColumns.Add(column);

										// Codes 1, 2 and 3 map to Ascending, Descending and
										// Disabled; any other code gives None.
										switch(sortInfo[2])
										{
											case "1":
												column.SortIndicator = SortIndicator.Ascending;
												break;
											case "2":
												column.SortIndicator = SortIndicator.Descending;
												break;
											case "3":
												column.SortIndicator = SortIndicator.Disabled;
												break;

											default:
												column.SortIndicator = SortIndicator.None;
												break;

										}
									}
								}

							}

							// Filter and sort order are stored even when the path is empty.
							if ( args.Length > 1 )
							{
								sqlWhere = args[ 1 ];
							}

							if ( args.Length > 2 )
							{
								sortOrder = args[ 2 ];
							}
						}
						else if ( tokens[ 0 ] == "NeedMoreRows" )
						{
							requestType = XmlHTTPRequestType.LoadMoreRows;

							// Layout: args[0] first row, args[1] start index, optional args[2]
							// sort order. The request always applies to the top band, with the
							// first row reported as rowIndex.
							string[] args = tokens[ 1 ].Split( '\x0002' );

							if ( args.Length > 2 )
							{
								sortOrder = args[ 2 ];
							}
							rowToStart = int.Parse(args[0]);
							indexToStart = int.Parse(args[1]);
							band = this.Bands[0];
							rowIndex = rowToStart;
						}

						// The page's first HtmlForm is removed and kept in OriginalForm, and the
						// grid's parent is kept in OriginalParent. The page is then emptied, and
						// the grid is placed alone in a new form with view state off.
						HtmlForm frm = null;
						for( int fctr=0; fctr<this.Page.Controls.Count; fctr ++ )
						{
							frm = this.Page.Controls[fctr] as HtmlForm;
							if( frm != null )
							{
								this.OriginalParent = this.Parent;
								this.Page.Controls.Remove( frm );
								this.OriginalForm = frm;
								break;
							}
						}
						this.Page.Controls.Clear();
						HtmlForm HTMLForm = new HtmlForm();
						HTMLForm.EnableViewState = false;
						this.Page.Controls.Add( HTMLForm );

						HTMLForm.Controls.Add( this );

						// A true return means the handler dealt with the request: the page is
						// emptied and nothing is bound.
						if ( this.OnXmlHTTPRequest( requestType, band, column, rowIndex, dataKey, value ) )
						{
							this.Page.Controls.Clear();
							return false;
						}

						// Binding happens only when no data source was initialized, and only after
						// the path, filter and sort fields above are set.
						if( !dataSourceInitialized )
						{
							this.DataBind();
						}

						break;
					}

					case "UpdateCell":
					{
						requestType = XmlHTTPRequestType.UpdateCell;

						if( !dataSourceInitialized )
						{
							this.DataBind();
						}

						// Layout: band index, column index, row index, data key, new text, cell
						// level path. Data is bound before these are parsed, so the cell resolves
						// against bound rows.
						string[] args = tokens[ 1 ].Split( '\x0002' );

						band = this.Bands[ int.Parse( args[ 0 ] ) ];
						if(band!=null)
							column = band.Columns[ int.Parse( args[ 1 ] ) ];

						rowIndex = int.Parse( args[ 2 ] );

						// An empty data key or value stays null.
						if ( args[ 3 ].Length > 0 )
						{
							dataKey = args[ 3 ];
						}

						if ( args[ 4 ].Length > 0 )
						{
							value = args[ 4 ];
						}

						UltraGridCell cell = this.ResolveCellLevel( args[ 5 ] );
						if ( cell != null )
						{
							this.ClientResponse.Row = cell.Row;
						}

						if ( this.OnXmlHTTPRequest( requestType, band, column, rowIndex, dataKey, value ) )
						{
							this.Page.Controls.Clear();
							return false;
						}

						if ( cell != null )
						{
							// The old value is captured first, so OnUpdateCell receives both the
							// old and the new value.
							object b4OnUpdateValue = cell.Value;

							// Text is parsed with the en-US culture whatever the server culture
							// is.
							this.SetCellValue( cell, args[ 4 ], System.Globalization.CultureInfo.CreateSpecificCulture( "en-US" ) );
							this.OnUpdateCell( cell, b4OnUpdateValue );

							needToRefresh = true;
						}

						break;
					}

					case "UpdateRow":
					{
						requestType = XmlHTTPRequestType.UpdateRow;

						// Sections are split on \x0004. The first is
						// 'flags:band:rowLevel:dataKey:rangeSize'; each later one is
						// 'kind\x0002data', with kind CellValues, AddNewRow or UpdateCell.
						string[] rowInfo = tokens[ 1 ].Split( '\x0004' );
						UltraGridRow row = null;
						UltraGridRow b4OnUpdateRow = null;
						UltraGridRow updatedRow = null;

						string[] args = rowInfo[ 0 ].Split( ':' );

						if ( !dataSourceInitialized )
						{
							// The bind temporarily starts at row 0 with the client's range. For
							// example, rowToStart 40 and RowsRange 20 become 0 and args[4] for the
							// bind, then return to 40 and 20.
							int rowsRange = this.rowToStart;
							this.rowToStart = 0;

							int rangeSize = this.lo.RowsRange;
							this.lo.RowsRange = int.Parse( args[ 4 ] );

							DataBind();

							this.rowToStart = rowsRange;
							this.lo.RowsRange = rangeSize;
						}

						int updateFlags = int.Parse( args[ 0 ] );

						band = this.Bands[ int.Parse( args[ 1 ] ) ];

						dataKey = args[ 3 ];

						// Bit 1 clear marks an existing row. If that row can't be resolved, a new
						// row is built in its own collection for the band and carries only the
						// data key. Bit 1 set marks an added row, and OnAddRow is raised later.
						if ( ( updateFlags & ( 1 ) ) == 0 )
						{
							// If it's an updated row, grab original values
							updatedRow = ResolveRowLevel( args[ 2 ] );

							if ( updatedRow == null )
							{
								RowsCollection rows = new RowsCollection();
								rows.Band = band;
								updatedRow = new UltraGridRow();
								rows.Add( updatedRow, false, false );
								updatedRow.setParentCollection( rows );
								updatedRow.DataKey = args[ 3 ];
							}
							updatedRow.DataChanged = DataChanged.Modified;
						} 

						for ( int j = 1; j < rowInfo.Length; j++ )
						{
							string[] cellsArgs = rowInfo[ j ].Split( '\x0002' );

							string[] subArgs = cellsArgs[ 1 ].Split( ':' );
							switch ( cellsArgs[ 0 ] )
							{
								case "CellValues":

									// Cells are split on \x0003, each as
									// 'key\x0005index\x0005text'. If no cell matches the key, the
									// row is padded with empty cells up to the index; index 4 on a
									// two-cell row adds cells 2, 3 and 4. A value is set only when
									// its text differs.
									string[] cellValues = cellsArgs[ 1 ].Split( '\x0003' );

									foreach ( string cellParams in cellValues )
									{
										string[] colSettings = cellParams.Split( '\x0005' );

										UltraGridCell updatedRowCell = updatedRow.Cells.FromKey( colSettings[ 0 ] );
										if ( updatedRowCell == null )
										{
											int colIndex = int.Parse( colSettings[ 1 ] );
											while ( colIndex >= updatedRow.Cells.Count )
											{
												updatedRow.Cells.Add( new UltraGridCell() );
											}
											updatedRowCell = updatedRow.Cells[ colIndex ];
										}

										if ( updatedRowCell != null && updatedRowCell.Text != colSettings[ 2 ] )
										{
											this.SetCellValue( updatedRowCell, colSettings[ 2 ], System.Globalization.CultureInfo.CreateSpecificCulture( "en-US" ) );
										}
									}

									break;

								case "AddNewRow":

									// Layout is 'rowLevel:flag'. A non-empty flag resolves the row
									// level into updatedRow.
									if ( subArgs[ 1 ].Length > 0 )
									{
										updatedRow = (UltraGridRow)this.ResolveRowLevel( subArgs[ 0 ] );
									}

									// In the top band the row comes from band.AddNew. In a child
									// band it is built in its own collection, and value takes the
									// data key.
									if ( band.Index == 0 )
									{
										row = band.AddNew();
									}
									else
									{
										RowsCollection rows = new RowsCollection();
										rows.Band = band;
										row = new UltraGridRow();
										rows.Add( row, false, true );
										row.setParentCollection( rows );
										value = dataKey;
									}

									row.DataChanged = DataChanged.Added;

									break;

								case "UpdateCell":

									if ( band != null )
									{
										column = band.Columns.FromKey( subArgs[ 0 ] );
									}

									// Cells go to the row added in this request if there is one.
									// Otherwise the first UpdateCell section copies the current
									// values into b4OnUpdateRow, which later supplies old cell
									// values and is passed as value to OnUpdateRow.
									if(row!=null)
									{
										updatedRow = row;
									} 
									else if(row==null && b4OnUpdateRow==null)
									{
										b4OnUpdateRow = new UltraGridRow();
										b4OnUpdateRow.setParentCollection( updatedRow.ParentCollection );

										for ( int k = 0; k < updatedRow.Cells.Count; k++ )
										{
											b4OnUpdateRow.Cells.Add();
											b4OnUpdateRow.Cells[ k ].Value = updatedRow.Cells[ k ].Value;
										}
										value = b4OnUpdateRow;
									}
								
									if ( subArgs[ 1 ].Length > 0 )
									{
										// Only non-empty text is applied. The DataChanged flag
										// makes the loop after the handler raise OnUpdateCell for
										// this cell.
										SetCellValue( updatedRow.Cells[ column.Index ], subArgs[ 1 ], System.Globalization.CultureInfo.CreateSpecificCulture( "en-US" ) );
										updatedRow.Cells[ column.Index ].DataChanged = true;
									}

									break;
							}
						}

						ClientResponse.Row = updatedRow;

						// The handler receives the updated row itself, not value.
						if ( this.OnXmlHTTPRequest( XmlHTTPRequestType.UpdateRow, band, null, -1, dataKey, updatedRow ) )
						{
							Page.Controls.Clear();
							return false;
						}

						bool cancelled = false;
						// For added rows OnAddRow runs first. A true result skips the cell and row
						// events and the grid refresh.
						if((updateFlags & 1)!=0)
						{
							cancelled = OnAddRow(updatedRow);
						}

						if ( cancelled )
						{
							break;
						}

						for ( int i = 0; i < updatedRow.Cells.Count; i++ )
						{
							if ( updatedRow.Cells[ i ].DataChanged )
							{
								// An old value is passed only when a snapshot was taken; added
								// rows get null.
								OnUpdateCell( updatedRow.Cells[ i ], b4OnUpdateRow == null ? null : b4OnUpdateRow.Cells[ i ].Value );
							}
						}

						OnUpdateRow( updatedRow, value );
						needToRefresh = true;

						break;
					}

					case "AddNewRow":

						requestType = XmlHTTPRequestType.AddNewRow;

						// Layout is 'band:rowIndex:dataKey'. This command only raises the handler.
						string[] rowSettings = tokens[ 1 ].Split( ':' );

						band = this.Bands[ int.Parse( rowSettings[ 0 ] ) ];

						if ( rowSettings[ 1 ].Length > 0 )
						{
							rowIndex = int.Parse( rowSettings[ 1 ] );
						}

						if ( rowSettings[ 2 ].Length > 0 )
						{
							dataKey = rowSettings[ 2 ];
						}

						if ( this.OnXmlHTTPRequest( requestType, band, column, rowIndex, dataKey, value ) )
						{
							this.Page.Controls.Clear();
							return false;
						}

						break;

					case "DeleteRow":

						requestType = XmlHTTPRequestType.DeleteRow;

						string[] deleteRowInfo = tokens[ 1 ].Split( '\x0004' );
						// Layout is 'band:rowIndex:dataKey:rowLevel'.
						string[] deleteArgs = deleteRowInfo[ 0 ].Split( ':' );

						band = this.Bands[ int.Parse( deleteArgs[ 0 ] ) ];

						if ( deleteArgs[ 1 ].Length > 0 )
						{
							rowIndex = int.Parse( deleteArgs[ 1 ] );
						}

						if ( deleteArgs[ 2 ].Length > 0 )
						{
							dataKey = deleteArgs[ 2 ];
						}

						if ( !dataSourceInitialized )
						{
							DataBind();
						}

						// If the row can't be resolved, each later non-empty section builds a new
						// row for the band from its CellValues. Each section replaces the previous
						// one, so the last section's row is used.
						UltraGridRow rowToDelete = ResolveRowLevel( deleteArgs[ 3 ] );
						if(rowToDelete==null)
						{
							for ( int j = 1; j < deleteRowInfo.Length; j++ )
							{
								if(deleteRowInfo[j]==null || deleteRowInfo[j]=="")
									break;

								string[] cellsArgs = deleteRowInfo[ j ].Split( '\x0002' );

								string[] subArgs = cellsArgs[ 1 ].Split( ':' );

								rowToDelete = new UltraGridRow();
								RowsCollection rows = new RowsCollection();
								rows.Band = band;
								rows.Add( rowToDelete, false, false );
								rowToDelete.setParentCollection( rows );
								rowToDelete.DataKey = dataKey;

								switch ( cellsArgs[ 0 ] )
								{
									case "CellValues":

										string[] cellValues = cellsArgs[ 1 ].Split( '\x0003' );

										foreach ( string cellParams in cellValues )
										{
											string[] colSettings = cellParams.Split( '\x0005' );

											UltraGridCell rowToDeleteCell = rowToDelete.Cells.FromKey( colSettings[ 0 ] );
											if ( rowToDeleteCell == null )
											{
												int colIndex = int.Parse( colSettings[ 1 ] );
												while ( colIndex >= rowToDelete.Cells.Count )
												{
													rowToDelete.Cells.Add( new UltraGridCell() );
												}
												rowToDeleteCell = rowToDelete.Cells[ colIndex ];
											}

											if ( rowToDeleteCell != null && rowToDeleteCell.Text != colSettings[ 2 ] )
											{
												SetCellValue( rowToDeleteCell, colSettings[ 2 ], System.Globalization.CultureInfo.CreateSpecificCulture( "en-US" ) );
											}
										}

										break;
								}
							}
						}

						ClientResponse.Row = rowToDelete;
						value = rowToDelete;

						if ( this.OnXmlHTTPRequest( requestType, band, column, rowIndex, dataKey, value ) )
						{
							this.Page.Controls.Clear();
							return false;
						}

						if ( rowToDelete != null )
						{
							OnDeleteRow( rowToDelete, rowIndex );
							needToRefresh = true;
						}

						break;
					case "Custom":

						// The raw argument text goes through as value. The handler's result is
						// ignored, and no refresh follows.
						requestType = XmlHTTPRequestType.Custom;		
						value = tokens[1];	
						this.OnXmlHTTPRequest( requestType, null, null, -1, null, value );							

						break;

				}
				
				// OnUpdateGrid is raised once, after a branch has applied a cell, row or delete
				// change.
				if ( needToRefresh )
				{
					OnUpdateGrid( this );
				}

				// A callback always returns false, so ASP.NET does not follow it with
				// RaisePostDataChangedEvent.
				return false;
			}


			// This is the normal postback path, taken only when the grid's field holds data.
			if ( _value != null && _value.Length > 0 )
			{
				try
				{
					// '+' is escaped to %2b before UrlDecode so that literal plus signs survive
					// instead of turning into spaces.
					string DataFromForm = _value.Replace("+", "%2b");
					
					StringBuilder DecodedStr = new StringBuilder( System.Web.HttpUtility.UrlDecode( DataFromForm, System.Text.Encoding.Default ).Trim() );
					// For .NET XML Serialization Support
					DecodedStr.Insert( 0, "<igtbl:UltraWebGrid>" );
					DecodedStr.Append( "</igtbl:UltraWebGrid>" );
					// StateChange elements get the same igtbl prefix as the root that wraps them.
					DecodedStr = DecodedStr.Replace("<StateChange ","<igtbl:StateChange ");
					DecodedStr = DecodedStr.Replace("</StateChange>","</igtbl:StateChange>"); 
					Infragistics.WebUI.Util.Serialization.Serializer.LoadFromXml( this, DecodedStr.ToString(), false );

					// The previous selections are kept in the oldSel fields, and empty collections
					// replace them before the changes are replayed.
					oldSelRows = lo.SelectedRows;
					oldSelCells = lo.SelectedCells;
					oldSelCols = lo.SelectedColumns;

					lo.selectedRows = new SelectedRowsCollection( lo );
					lo.selectedCells = new SelectedCellsCollection( lo );
					lo.selectedColumns = new SelectedColsCollection( lo );

					// Only call databind if we don't have rows already and viewstate is off
					// or holds no pending sort or groupby change.
					{
						// For example, with view state on and a SortedColumns change first,
						// DataBind is skipped here and left to the change processing.
						if ( this.lo.Rows.Count == 0 && !OnInitializeDataSource() )
						{
							if( this.lo.Grid.EnableViewState == false ||
								this.lo.StateChanges.Count == 0 ||
								(this.lo.StateChanges[ 0 ].Type != "SortedColumns" && this.lo.StateChanges[ 0 ].Type != "ColumnGroup" ) )
							{
								DataBind();
							}
						}
					}

					// The flag is cleared before ProcessChanges so that only changes replayed now
					// can set it, and it is cleared again afterward.
					needDataBind = false;
					this.ProcessChanges( lo.StateChanges, false );

					// If the data bound layout is empty then a band might not
					// have processed a change because it hasn't been created yet. In that
					// case force the DataBinding since we're not doing the databind flow.
					if ( needDataBind && !OnInitializeDataSource( ) )
					{
						DataBind();
					}
					needDataBind = false;
				}
				catch ( Exception ex )
				{
					// The error is rethrown as a plain Exception that keeps only the message.
					throw new Exception( ex.Message );
				}

				// True is returned only when posted state was loaded.
				return true;
			}
			return false;
		}
    }
}
