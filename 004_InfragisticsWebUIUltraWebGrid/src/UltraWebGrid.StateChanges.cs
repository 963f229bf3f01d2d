using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Globalization;
using System.Xml;
using System.Text;
using System.Security.Principal;

namespace Infragistics.WebUI.UltraWebGrid
{
    public partial class UltraWebGrid : BaseDataList, IPostBackDataHandler, IPostBackEventHandler, Infragistics.WebUI.Shared.IUltraLicensedComponent, INamingContainer, Infragistics.WebUI.Design.IGetClientSideEvents, IPlugInConsumer, Infragistics.WebUI.Design.IProvideDesignTimeHtml, ICanEditNavBar, Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant, IResolveStyles
    {
        internal void ProcessChanges(StateChanges stateChanges, bool fireEvents)
        {
            if (stateChanges.Count == 0)
            {
                return;
            }

            ArrayList origRows = null;
            ArrayList currRows = null;

            // If we are firing events, save the rows before we process the change which 
            // will allow us to have UpdateRow know what the changes are.
            if (fireEvents)
            {
                if (this.UpdateRowHandled() || this.UpdateRowBatchHandled())
                {
                    origRows = new ArrayList();
                    currRows = new ArrayList();
                }
            }
            EnsureChildControls();
            for (int i = 0; i < stateChanges.Count; i++)
            {
                StateChange sc = stateChanges[i];
                UltraGridRow row = null;
                UltraGridCell cell = null;
                UltraGridColumn col = null;

                // Resolve the level to the correct settable object 
                if (sc.Type.IndexOf("Cell") >= 0)
                {
                    // Check if the cell is already resolved where e.g. inside onInitializeDataSource
                    if (fireEvents && sc.Tag != null)
                    {
                        cell = sc.Tag as UltraGridCell;
                    }
                    // If not, try and resolve it
                    if (cell == null)
                    {
                        cell = this.ResolveCellLevel(sc.Level);
                    }
                    if (cell == null)
                    {
                        continue;
                    }
                    row = cell.Row;
                    col = cell.Column;
                }
                else if (sc.Type.IndexOf("Column") >= 0)
                {
                    col = this.ResolveColumnLevel(sc.Level);
                    if (col == null)
                    {
                        continue;
                    }
                }
                else
                {
                    if (sc.Type == "AddedRows" ||
                        sc.Type == "DeletedRows" && sc.Applied)
                    {
                        // The level for an added or deleted row is resolved in the command processing.
                    }
                    else
                    {
                        if (sc.Level != null && sc.Level.Length > 0)
                        {
                            row = this.ResolveRowLevel(sc.Level);
                            if (row == null)
                            {
                                if (sc.Type == "ExpandedRows" && sc.Level != null && sc.Level.Length > 0)
                                {
                                    String[] levels = sc.Level.Split('_');
                                    rowToExpand = new int[levels.Length];
                                    for (int j = 0; j < rowToExpand.Length; j++)
                                    {
                                        rowToExpand[j] = Int32.Parse(levels[j]);
                                    }
                                }
                                continue;
                            }
                        }
                    }
                }

                switch (sc.Type)
                {
                    #region ExpandedRows
                    case "ExpandedRows":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                            {
                                continue;
                            }
                
                            // Check if we cancel it
                            if (this.OnExpandRow(row))
                            {
                                row.Expanded = false;
                                continue;
                            }
                            // If require on-demand loading then do so
                            if (lo.LoadOnDemand == LoadOnDemand.Manual && !row.HasChildRows)
                            {
                                this.OnDemandLoad(row);
                            }
                            continue;
                        }
                        if (row.Expanded == true)
                        {
                            continue;
                        }
                        row.Expanded = true;
                        if (DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic || lo.LoadOnDemand == LoadOnDemand.Xml)
                        {
                            needDataBind = true;
                        }
                        sc.Applied = true;

                    continue;
                    }
                    #endregion ExpandedRows
                    #region CollapsedRows
                    case "CollapsedRows":
                    {
                        if (fireEvents && sc.Applied == true)
                        {
                            if (sc.Applied == true)
                            {
                                // Check if we cancel it        
                                if (this.OnCollapseRow(row))
                                {
                                    row.Expanded = true;
                                    continue;
                                }
                            }
                            continue;
                        }
                        if (row.Expanded == false)
                        {
                            continue;
                        }
                        row.Expanded = false;
                        if (DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic)
                        {
                            needDataBind = true;
                        }
                        sc.Applied = true;
                        continue;
                    }
                    #endregion CollapsedRows
                    #region SelectedRows
                    case "SelectedRows":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                            {
                                continue;
                            }
                            this.selRowsChanged = true;
                            continue;
                        }
                        if (row.Selected == true)
                        {
                            continue;
                        }
                        row.Selected = true;
                        sc.Applied = true;
                        continue;
                    }
                    #endregion SelectedRows
                    #region SelectedColumns
                    case "SelectedColumns":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                            {
                                continue;
                            }
                            this.selColsChanged = true;
                            continue;
                        }
                        if (col.Selected == true)
                        {
                            continue;
                        }
                        col.Selected = true;
                        sc.Applied = true;
                        continue;
                    }
                    #endregion SelectedColumns
                    #region SelectedCells
                    case "SelectedCells":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                            {
                                continue;
                            }
                            this.selCellsChanged = true;
                            continue;
                        }
                        if (cell.Selected == true)
                        {
                            continue;
                        }
                        cell.Selected = true;
                        sc.Applied = true;
                        continue;
                    }
                    #endregion SelectedCells
                    #region ResizedColumns
                    case "ResizedColumns":
                    {
                        // For column sizing, Value is the new size, OldValue is the old Size
                        // Index is relative to the current band
                        if (fireEvents && sc.Applied == true)
                        {
                            if (this.OnColumnSizeChange(col, col.Width))
                            {
                                col.Width = (Unit)sc.OldValue;
                                continue;
                            }
                        }
                        else
                        {
                            sc.OldValue = col.Width;
                            col.Width = Int32.Parse(sc.Value);
                            if (col.Width != (Unit)sc.OldValue)
                            {
                                sc.Applied = true;
                            }
                        }
                        continue;
                    }
                    #endregion ResizedColumns
                    #region ResizedRows
                    case "ResizedRows":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                            {
                                continue;
                            }
                            if (this.OnRowSizeChange(row))
                            {
                                row.Height = (Unit)sc.OldValue;
                                continue;
                            }
                        }
                        else
                        {
                            sc.OldValue = row.Height;
                            row.Height = Int32.Parse(sc.Value);
                            if (row.Height != (Unit)sc.OldValue)
                            {
                                sc.Applied = true;
                            }
                        }
                        continue;
                    }
                    #endregion ResizedRows
                    #region ChangedCells
                    case "ChangedCells":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false || (cell.CurrentCellChange == null || cell.CurrentCellChange != sc || sc.OldValue == null || sc.OldValue.Equals(cell.Value)) && (sc.OldValue != null || sc.OldValue == cell.Value))
                            {
                                continue;
                            }

                            // Only call OnUpdateCell and OnUpdateCellBatch if the current value
                            // did not revert back to the old value.

                            // We need to temporarily change the datachanged property of the cell 
                            //to modified so that we can have the updatecell event.
                            bool tempCellDataChanged = cell.DataChanged;
                            DataChanged tempRowDataChanged = cell.Row.DataChanged;
                            cell.DataChanged = true;
                            // Mark an unchanged row as modified while the update events fire.
                            if (cell.Row.DataChanged == DataChanged.False)
                            {
                                cell.Row.DataChanged = DataChanged.Modified;
                            }
                            this.OnUpdateCell(cell, sc.OldValue);
                            this.OnUpdateCellBatch(cell, sc.OldValue);
                            if (sc.OldValue == cell.Value)
                            {
                                cell.DataChanged = tempCellDataChanged;
                                cell.Row.DataChanged = tempRowDataChanged;
                            }
                            else
                            {
                                gridUpdated = true;
                            }

                            TemplatedColumn templatedColumn = cell.Column as TemplatedColumn;
                            if (templatedColumn != null)
                            {
                                ITemplate cellTemplate = templatedColumn.CellTemplate;
                                if (cellTemplate != null && cell.CellItemIndex != -1 && templatedColumn.CellItems != null && templatedColumn.CellItems.Count > cell.CellItemIndex)
                                {
                                    // Force a rebind of the template's control
                                    ((Control)templatedColumn.CellItems[cell.CellItemIndex]).DataBind();
                                }
                            }

                            // if we are in batch mode and the ovalues are different from the last batch
                            // then add the changes to the batch for later notification
                            if (origRows != null)
                            {
                                int rowIndex = 0;
                                for (rowIndex = 0; rowIndex < origRows.Count; rowIndex++)
                                {
                                    if ((UltraGridRow)origRows[rowIndex] == cell.Row)
                                    {
                                        ((UltraGridRow)currRows[rowIndex]).Cells[cell.Column.Index].Value = sc.OldValue;
                                        break;
                                    }
                                }
                                if (rowIndex == origRows.Count)
                                {
                                    origRows.Add(cell.Row);
                                    UltraGridRow currRow = new UltraGridRow();
                                    currRow.setParentCollection(cell.Row.ParentCollection);
                                    for (int k = 0; k < cell.Row.Cells.Count; k++)
                                    {
                                        currRow.Cells.Add();
                                    }
                                    currRow.Cells[cell.Column.Index].Value = sc.OldValue;
                                    currRows.Add(currRow);
                                }
                            }
                            continue;
                        }
                        else
                        {
                            sc.OldValue = cell.Value;

                            // Some browsers convert a value of "" to %01 before sending it to the server.
                            // So we must convert it here to avoid incorrect dirty on Update().
                            if (sc.Value == "%01")
                                sc.Value = "";

                            //Steps:
                            //1. Set Loop variable to true.
                            //2. While loop variable is true
                            //if merge cells and if value of this cell is same as next cell
                            //3. If (if value of this is same as next cell value)
                            //4.  Get the next cell; row.
                            //5.  Set Loop variable to true.

                            bool continueLoop = true;

                            bool bCellError = false;

                                //Always use US culture settings for setting cell values.
                                CultureInfo ci = CultureInfo.CreateSpecificCulture("en-US");
                            while (continueLoop && bCellError == false)
                            {
                                    // Incoming values are escaped, so unescape the value before setting it.
                                    string strDecodedValue = sc.Value;

                                if (strDecodedValue != null && 
                                    strDecodedValue.Length > 0)
                                {
                                    strDecodedValue = HttpUtility.UrlDecode(strDecodedValue.Replace("+", "%2B"), System.Text.Encoding.Default);
                                }

                                bCellError = !this.SetCellValue(cell, strDecodedValue, ci);
                                continueLoop = false;

                                if (cell.Column != null && cell.Column.MergeCells && row.NextRow != null && row.DataChanged != DataChanged.Added)
                                {
                                    // Only do this check if the next row is not a group by row. 
                                    if (lo.ViewType == ViewType.Flat || ((row.HasChildRows == false) ||
                                                                    (row.Band.ExpandableResolved == Expandable.No)))
                                    {
                                        if (((row.ParentCollection[row.Index + 1].Cells[cell.Column.Index].Value == null) && (sc.OldValue == null))
                                            || ((sc.OldValue != null) && sc.OldValue.Equals(row.NextRow.Cells[cell.Column.Index].Value)))
                                        {
                                            cell = row.NextRow.Cells[cell.Column.Index];
                                            row = row.NextRow;
                                            continueLoop = true;
                                        }
                                    }
                                }
                            }

                            if (bCellError == true)
                            {
                                continue;
                            }

                            if (cell.Value == null)
                            {
                                if (sc.OldValue != null)
                                {
                                    sc.Applied = true;
                                }
                            }
                            else if (cell.Value.Equals(sc.OldValue) == false)
                            {
                                sc.Applied = true;
                            }
                            // We save the resolved cell in the state change so that we dont
                            // have to re-resolve it.
                            if (sc.Applied == true)
                            {
                                sc.Tag = cell;
                            }
                            cell.CurrentCellChange = sc;
                        }

                        // Note: The event will be fired from the control


                        continue;
                    }
                    #endregion ChangedCells
                    #region AddedRows
                    case "AddedRows":
                    {
                        // The AddedRows state change is used 2 different ways.
                        // 1. Adding the Row, and firing the OnAddRow/OnAddRowBatch events.
                        // The state change will have been applied at this point, so set the, 
                        // state change to not Applied and then refire the event.
                        // 2. Actually adding a Row to the Rows collection, this will happen 
                        // before the 1st step is reached. In this case, the state will always be Applied.
                        if (fireEvents)
                        {
                            if (sc.Applied == false || sc.FireEvent == false)
                            {
                                continue;
                            }
                            
                            UltraGridRow tempRow = (UltraGridRow)sc.OldValue;
                            bool cancel = false;
                            cancel = this.OnAddRow(tempRow);
                            if (!cancel)
                            {
                                // If the action wasnt cancelled, fire the batch version of the event.
                                cancel = this.OnAddRowBatch(tempRow);
                            }
                            if (cancel)
                            {
                                // Remove the row since the update was cancelled in AddRow or AddRowBatch
                                tempRow.ParentCollection.Remove(tempRow);
                            }
                            else
                            {
                                gridUpdated = true;
                            }
                            continue;
                        }

                        UltraGridRow newRow = new UltraGridRow(lo.IsTrackingViewState);

                        // Create a new row an create cells in it
                        // The row should be created correctly because the level 
                        // will have been created with the selected columns.
                        string[] rowLevels = (sc.Level).Split('_');
                        RowsCollection targetRowCollection = lo.Rows;
                        // With paging, the top level index is relative to the current page.
                        int iRowOffset = 0;

                        if (this.lo.EnableInternalRowsManagement == true && this.lo.pager.AllowPaging == true && this.lo.pager.CurrentPageIndex > 1)
                            iRowOffset = (this.lo.pager.CurrentPageIndex - 1) * this.lo.pager.PageSize;

                        for (int j = 0; j < rowLevels.Length - 1; j++)
                        {
                            // The offset only applies to the top level
                            targetRowCollection = targetRowCollection[Int32.Parse(rowLevels[j]) + iRowOffset].Rows;
                            iRowOffset = 0;
                        }
                        
                        newRow.setParentCollection(targetRowCollection);

                        if (targetRowCollection.Band.Index < this.lo.Bands.Count - 1)
                        {
                            newRow.Rows.Band = lo.Bands[targetRowCollection.Band.Index + 1];
                        }
                        for ( int k = 0, cnt = targetRowCollection.Band.Columns.Count; k < cnt; k++)
                        {
                            UltraGridCell tempCell = new UltraGridCell();
                            newRow.Cells.Add(tempCell);

                            // The column's default value is written into the view-state since it's
                            // needed to know what the user has typed inside the Grid.
                            tempCell.Value = tempCell.Column.DefaultValue;
                            tempCell.DataChanged = true;
                        }

                        // Set the datachanged to added.
                        newRow.DataChanged = DataChanged.Added;
                        //insert the new row
                        targetRowCollection.Add(newRow, true, false);						
                        // Set the adding row OldValue so that it can be accessed in the event.
                        sc.OldValue = newRow;
                        sc.Applied = true;
                        continue;
                    }
                    #endregion AddedRows
                    #region DeletedRows
                    case "DeletedRows":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false || sc.FireEvent == false)
                            {
                                continue;
                            }
                            row = (UltraGridRow)sc.OldValue;
                            if (row == null)
                            {
                                continue;
                            }
                            DataChanged oldRowDataChanged = row.DataChanged;
                            // Temporarily set the rows datachanged to be deleted so it can be
                            // accessed in the event.
                            row.DataChanged = DataChanged.Deleted;

                            bool cancel = false;
                            cancel = this.OnDeleteRow(row, Int32.Parse(sc.Value));

                            if (!cancel)
                            {
                                // If the action wasnt cancelled, fire the batch version of the event.
                                cancel = this.OnDeleteRowBatch(row, Int32.Parse(sc.Value));
                            }
                            if (cancel)
                            {
                                row.DataChanged = oldRowDataChanged;
                                int iStateChangeIndex = Int32.Parse(sc.Value);

                                row.ParentCollection.Insert(iStateChangeIndex, row, true);
                            }
                            else
                            {
                                gridUpdated = true;
                            }
                            continue;
                        }

                        // If the row was probably deleted without the client knowing then force a deselect
                        if (lo.ActiveRow == row)
                        {
                            this.lo.ActiveRow = null;
                        }
                        if (lo.ActiveCell != null && lo.ActiveCell.Row == row)
                        {
                            this.lo.ActiveCell = null;
                        }
                        if (lo.SelectedRows.Contains(row))
                        {
                            lo.SelectedRows.Remove(row);
                        }

                        sc.OldValue = row;
                        sc.Value = row.Index.ToString();
                        RowsCollection rc = row.ParentCollection;
                        rc.Remove(row, true);
                        row.setParentCollection(rc);

                        // Remove group by rows that are left empty
                        while (rc.Count == 0)
                        {
                            row = (UltraGridRow)(rc.Owner);
                        
                            if (row == null || !(row is GroupByRow))
                                break;

                            rc = row.ParentCollection;
                            row.ParentCollection.Remove(row);
                        }

                        sc.Applied = true;
                        continue;
                    }
                    #endregion DeletedRows
                    #region SortedColumns
                    case "SortedColumns":
                    {
                        Infragistics.WebUI.CalcEngine.IUltraCalcManager calcManager = null;
                        if (lo.HasCalcReference)
                        {
                            calcManager = CalcManager;
                            CalcManager = null;
                        }

                        if (fireEvents)
                        {
                            if (sc.Applied == true)
                            {
                                UltraGridColumn originalCol = col;
                                while (col != null)
                                {
                                    originalCol = col;
                                    col = null;
                                    if (i < stateChanges.Count - 1 &&
                                        (stateChanges[i + 1]).Type == "SortedColumns")
                                    {
                                        i++;
                                        sc = stateChanges[i];
                                        col = this.ResolveColumnLevel(sc.Level);
                                    }
                                }
                                // First see if the user cancelled the sort command
                                if (this.OnSortColumn(
                                    originalCol == null ? -1 : originalCol.Band.Index,
                                    originalCol == null ? -1 : originalCol.Index,
                                    HttpUtility.UrlDecode(sc.Value, System.Text.Encoding.Default).StartsWith("false") ) == true)
                                {
                                    int bandindex;
                                    int sortedcolindex;
                                    for (bandindex = 0; bandindex < lo.Bands.Count; bandindex++)
                                    {
                                        for (sortedcolindex = 0; sortedcolindex < lo.Bands[bandindex].SortedColumns.Count; sortedcolindex++)
                                        {
                                            if (lo.Bands[bandindex].SortedColumns[sortedcolindex].SortIndicator != SortIndicator.Disabled)
                                            {
                                                lo.Bands[bandindex].SortedColumns[sortedcolindex].SortIndicator = SortIndicator.None;
                                            }
                                        }
                                        lo.Bands[bandindex].SortedColumns.Clear();
                                    }

                                    // Cancelled, so restore the sorted columns 
                                    ArrayList colArray = (ArrayList)sc.OldValue;
                                    for (int j = 0; j < colArray.Count; j++)
                                    {
                                        ((UltraGridColumn)((Pair)colArray[j]).First).SortIndicator = (SortIndicator)((Pair)colArray[j]).Second;
                                        ((UltraGridColumn)((Pair)colArray[j]).First).Band.SortedColumns.Add((UltraGridColumn)((Pair)colArray[j]).First);
                                    }

                                    // Make sure the rows are re-loaded from the data source when re-sorting
                                    // in XML load-on-demand mode, so that the correct page is rendered.
                                    if (lo.LoadOnDemand == LoadOnDemand.Xml && lo.RowsRange > 0)
                                    {
                                        lo.Rows.Clear();
                                    }

                                    // This will RE-Sort the grid, since the event was cancelled
                                    if (lo.Rows.Count == 0 && !this.OnInitializeDataSource())
                                    {
                                        this.DataBind();
                                    }
                                    else
                                    {
                                        // Needs to be done to redo the sorting
                                        this.PerformGroupRows();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Deal with SortMulti, handle everything below the selected position,
                            // tell it to clear all sbsequent columns. Holding SHIFT key down, effects
                            // a single column re-sort.
                            ArrayList oldSortArray = new ArrayList();
                            {
                                for (int j = 0; j < this.Bands.Count; j++)
                                {
                                    if (this.Bands[j].SortedColumns.Count > 0)
                                    {
                                        int k = 0;
                                        // Skip Group bys
                                        while (k < this.Bands[j].SortedColumns.Count && this.Bands[j].SortedColumns[k].IsGroupByColumn)
                                        {
                                            k++;
                                        }
                                        for (; k < this.Bands[j].SortedColumns.Count; k++)
                                        {
                                            oldSortArray.Add(new Pair(this.Bands[j].SortedColumns[k], this.Bands[j].SortedColumns[k].SortIndicator));
                                        }
                                    }
                                }
                                sc.OldValue = oldSortArray;
                            }

                            while (col != null)
                            {
                                string[] columnAttributes = HttpUtility.UrlDecode(sc.Value).Split(':');
                                bool shiftKeyDown = Boolean.Parse(columnAttributes[0]);
                                int sortOrder = Int32.Parse(columnAttributes[1]);
                                if (shiftKeyDown)
                                {
                                    while (col.Band.SortedColumns.Count > 0 && col.Band.SortedColumns[col.Band.SortedColumns.Count - 1].IsGroupByColumn == false)
                                    {
                                        UltraGridColumn removingColumn = col.Band.SortedColumns[col.Band.SortedColumns.Count - 1];
                                        if (removingColumn.SortIndicator != SortIndicator.Disabled)
                                        {
                                            removingColumn.SortIndicator = SortIndicator.None;
                                        }
                                        col.Band.SortedColumns.Remove(removingColumn);
                                    }
                                }
                                col.Band.SortedColumns.Add(col);
                                col.SortIndicator = (SortIndicator)sortOrder;

                                if (col.IsBound)
                                {
                                    col.Band.sortOrder += (col.Band.sortOrder.Length == 0 ? "" : ",") + col.BaseColumnName +
                                        (col.SortIndicator == SortIndicator.Descending ? " DESC" : "");
                                }
                                sc.Applied = true;
                                col = null;
                                if (i < stateChanges.Count - 1 &&
                                    (stateChanges[i + 1]).Type == "SortedColumns")
                                {
                                    col = this.ResolveColumnLevel(stateChanges[i + 1].Level);
                                    i++;
                                }

                            }
                            if (lo.LoadOnDemand == LoadOnDemand.Xml && lo.RowsRange > 0)
                            {
                                lo.Rows.Clear();
                            }
                            if (lo.Rows.Count == 0 && !this.OnInitializeDataSource())
                            {
                                this.DataBind();
                            }
                            else
                            {
                                this.PerformGroupRows();
                            }
                            sc.Applied = true;
                        }
                        if (calcManager != null)
                        {
                            CalcManager = calcManager;
                        }
                        continue;
                    }
                    #endregion
                    #region ScrollLeft
                    case "ScrollLeft":
                    {
                        if (fireEvents)
                        {
                            continue;
                        }

                        this.lo.scrollLeft = Int32.Parse(sc.Value);
                        continue;
                    }
                    #endregion ScrollLeft
                    #region ScrollTop
                    case "ScrollTop":
                    {
                        if (fireEvents)
                        {
                            continue;
                        }

                        this.lo.scrollTop = Int32.Parse(sc.Value);
                        continue;
                    }
                    #endregion ScrollTop
                    #region ActiveCell
                    case "ActiveCell":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                                continue;
                            
                            // Both the cell and row change events fire when the current cell and the
                            // current row change; only the cell change event fires when only cells change.

                            // Since we don't know what order the active row and active cell states were changed,
                            // we have to check both cells and rows
                            if (this.OnActiveCellChange(cell) == true)
                            {
                                // Cancelled. Reset the active cell
                                this.lo.ActiveCell = (UltraGridCell)sc.OldValue;
                            }
                            else if ((sc.OldValue == null && cell != null) || ((UltraGridCell)sc.OldValue).Row != lo.ActiveRow)
                            {
                                if (this.OnActiveRowChange(cell.Row) == true)
                                {
                                    // Cancelled. Reset the active cell
                                    this.lo.ActiveCell = (UltraGridCell)sc.OldValue;
                                }
                            }
                            continue;
                        }
                        
                        if (this.lo.ActiveCell == cell)
                        {
                            continue;
                        }
                        
                        sc.OldValue = this.lo.ActiveCell;
                        this.lo.ActiveCell = cell;
                        sc.Applied = true;
                        break;
                    }
                    #endregion // ActiveCell
                    #region ActiveRow
                    case "ActiveRow":
                    {
                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                                continue;

                            // Both the cell and row change events fire when the current cell and the
                                // current row change.
                                
                            if ( this.lo.ActiveCell == null || !this.OnActiveCellChange(null))
                            {
                                // Cancelled. Reset the active row
                                if (OnActiveRowChange(row) == true)
                                    this.lo.ActiveRow = (UltraGridRow)sc.OldValue;

                            }

                            continue;
                        }
                        if (this.lo.ActiveRow != row)
                        {
                            sc.OldValue = this.lo.ActiveRow;
                            sc.Applied = true;
                        }
                        else
                        {
                            this.lo.ActiveCell = null;
                        }
                        this.lo.ActiveRow = row;
                        break;

                    }
                    #endregion ActiveRow
                    #region ColumnGroup
                    case "ColumnGroup":
                    {
                        String[] columnAttributes = HttpUtility.UrlDecode( sc.Value, System.Text.Encoding.Default ).Split(':');
                        UltraGridBand temporaryBand = col.Band;


                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                            {
                                continue;
                            }

                            if (columnAttributes[0].Equals("group"))
                            {
                                if (this.OnGroupColumn(col))
                                {
                                            ArrayList oldPageAndSortSettings = (ArrayList)sc.OldValue;
                                            int oldPageIndex = (int)oldPageAndSortSettings[0];
                                            // Restore proper sort ordering when column reverts from being group-by column
                                            int sortedIndexLocation = (int)oldPageAndSortSettings[1];
                                            HeaderClickAction oldClickAction = (HeaderClickAction)(oldPageAndSortSettings[2]);
                                            SortIndicator oldSortIndicator = (SortIndicator)(oldPageAndSortSettings[3]);
                                    col.IsGroupByColumn = false;
                                    if (lo.Pager.AllowPaging)
                                    {
                                                //need to reset to old page since Ungroup cancelled
                                                lo.Pager.CurrentPageIndex = oldPageIndex;
                                    }

                                    // Restore proper sort ordering when column reverts from being group-by column
                                            if (sortedIndexLocation != -1)
                                            {
                                                temporaryBand.SortedColumns.Insert(sortedIndexLocation, col);
                                            }
                                    col.HeaderClickAction = oldClickAction;
                                    // Restore the sort indicator as well
                                    col.SortIndicator = oldSortIndicator;
                                    if(lo.EnableInternalRowsManagement == false)
                                        this.needPerformGroupRows = false;
                                    continue;
                                }
                            }
                            else
                            {
                                if (this.OnUnGroupColumn(col))
                                {
                                    int oldPageIndex = ((Int32)sc.OldValue);
                                    if (lo.Pager.AllowPaging)
                                    {
                                        //need to reset to old page since Group cancelled
                                        lo.Pager.CurrentPageIndex = oldPageIndex;
                                    }
                                    col.IsGroupByColumn = true;
                                    if(lo.EnableInternalRowsManagement == false)
                                        this.needPerformGroupRows = false;
                                    continue;
                                }
                            }
                            continue;
                        }
                        if (columnAttributes[0].Equals("group"))
                        {
                            //if we operate under paging mode, group by operation has to be performed from the first page
                            int pageIndex = lo.Pager.CurrentPageIndex;
                            if (lo.Pager.AllowPaging)
                            {
                            //reset to first page
                                        lo.Pager.CurrentPageIndex = 1;
                            }

                            // The click to actually group is de-coupled since the first level
                            // sort doesnt apply until the rows are created. Row creation
                            // has to happen after the column is grouped
                            // Find the position of where the sorted column will live again
                            int indexOfGroupedColumn = temporaryBand.SortedColumns.IndexOf(col);
                            if (indexOfGroupedColumn != -1)
                            {
                                //"ungroup" the column temporarily, since we need to resort all the columns in the
                                // grid later
                                temporaryBand.SortedColumns.Remove(col);
                            }

                            // Work out where the column belongs in the sort ordering.
                            // band|x-colindex|false|grp|band|3|col|2
                            // grp|0:name:0:false:col|0 
                            int position = 0;
                            if (columnAttributes[4].Equals("col") && columnAttributes.Length == 7 && columnAttributes[1].Equals(columnAttributes[5]))
                            {
                                for (int j = 0; j < temporaryBand.SortedColumns.Count; j++)
                                {
                                    if (temporaryBand.Columns.IndexOf(temporaryBand.SortedColumns[j]) == Int32.Parse(columnAttributes[6]))
                                    {
                                        break;
                                        }
                                        position++;
                                    }
                                }
                            else if (columnAttributes.Length < 6 || (columnAttributes.Length == 6 && (columnAttributes[1] == columnAttributes[5])))
                            {
                                // Find where group-by columns are currently located, and then insert at end of that index
                                for (int j = 0; j < temporaryBand.SortedColumns.Count; j++)
                                {
                                    if (temporaryBand.SortedColumns[j].IsGroupByColumn == false)
                                        break;
                                    position++;
                                    }
                            }

                            // Make sure if we revert the Group By, that the column is re-positioned correctly.
                            col.IsGroupByColumnInternal = true;
                            this.needPerformGroupRows = true;
                            // We need to do temporary checking to make sure we are an ascending or descseding sort prior going in.

                            // Store expected states and set temporary ones
                            HeaderClickAction tempClickAction = col.HeaderClickAction;
                            SortIndicator tempSortIndicator = col.SortIndicator;
                            col.HeaderClickAction = HeaderClickAction.SortMulti;
                            if (col.SortIndicator == SortIndicator.None || col.SortIndicator == SortIndicator.Disabled)
                                        col.SortIndicator = SortIndicator.Ascending;

                            // We need to offset the new position InserFirst counts from 0 and thus will insert before where it is expected
                            // So we need to check that because when the Group-by column is grouped if there are already ordered columns, 
                            // Then, we must set the position 1 higher to make sure we insert after the first sorted column and thus get expected behavior
                            if (columnAttributes.Length == 7 && columnAttributes[3].Equals("false") && position < temporaryBand.SortedColumns.Count && !columnAttributes[4].Equals("band") && columnAttributes[1].Equals(columnAttributes[5]))
                                        position++;

                            // Resort the columns correctly
                            temporaryBand.SortedColumns.Insert(position, col);
                            col.setPrimaryCollection(temporaryBand.Columns);

                            // Store old group index and position and previous clickbehaviour so that it can be reverted if cancelled
                            // Need to store old pageindex since this is a pageable operation
                                        ArrayList oldPageAndSortSettings = new ArrayList();
                            oldPageAndSortSettings.Add(pageIndex);
                            oldPageAndSortSettings.Add(indexOfGroupedColumn);
                                        oldPageAndSortSettings.Add(tempClickAction);
                            oldPageAndSortSettings.Add(tempSortIndicator);
                                        sc.OldValue = oldPageAndSortSettings;
                        }
                        else
                        {
                            // Handle Here, the UNgrouping of the columns.
                            int pageIndex = lo.Pager.CurrentPageIndex;
                            if (lo.Pager.AllowPaging)
                            {
                                //reset to first page
                                        lo.Pager.CurrentPageIndex = 1;
                            }

                            //Unset the value
                            col.IsGroupByColumn = false;
                            sc.OldValue = pageIndex;


                        }
                        if (lo.LoadOnDemand == LoadOnDemand.Xml && lo.RowsRange > 0)
                        {
                            lo.Rows.Clear();
                        }
                        if (lo.Rows.Count == 0 && !this.OnInitializeDataSource())
                        {
                            this.DataBind();
                        }
                        else
                        {
                            if(lo.EnableInternalRowsManagement == true)
                                this.PerformGroupRows();
                        }
                        sc.Applied = true;
                        break;
                    }
                    #endregion // ColumnGroup
                    #region ColumnMove
                    case "ColumnMove":
                    {
                        int index;
                        // Check if we have the new index or the attributes of the command
                        // For add command it will only be of the new index. 
                        // 0
                        // band|x-colindex|false|col|0|0
                        String[] moveAttributes = HttpUtility.UrlDecode(sc.Value, System.Text.Encoding.Default).Split(':');

                        // It wasn't a add command, here we have the column attributes
                        if (moveAttributes.Length == 1)
                        {
                            index = Int32.Parse(moveAttributes[0]);
                        }
                        else
                        {
                            UltraGridColumn swapColumn = null;
                            bool moveBefore = false;

                            // Work out what direction we are dragging here
                            moveBefore = moveAttributes[3].Equals("true");
                            swapColumn = col.Band.Columns[Int32.Parse(moveAttributes[5])];
                            if (swapColumn == null)
                            {
                                return;
                            }
                            index = swapColumn.Index + (col.Index < swapColumn.Index ?
                                (moveBefore ? -1 : 0) : (moveBefore ? 0 : +1));
                        }

                        if (fireEvents)
                        {
                            if (sc.Applied == false)
                            {
                                continue;
                            }
                            {
                                if ( this.OnColumnMove(col, index ) == true)
                                {
                                // Restore the column's original position
                                    col.Move((int)sc.OldValue);
                                }
                            }
                        }
                        else
                        {
                            sc.OldValue = col.Index;
                            col.Move(index);
                            sc.Applied = true;
                        }
                        break;
                    }
                        #endregion // ColumnMove
                    default:
                    {
                        break;
                    }
                }
            }
            // Now that the event has been fired and the grid changes that caused it 
            // are not in effect, we need to call the OnUpdateRow with the 2 row datasets.
            if (origRows != null && origRows.Count > 0)
            {
                for (int i = 0; i < origRows.Count; i++)
                {
                    UltraGridRow origRow = (UltraGridRow)origRows[i];
                    UltraGridRow currRow = (UltraGridRow)currRows[i];
                    if (this.OnUpdateRow(origRow, currRow) == true ||
                        this.OnUpdateRowBatch(origRow, currRow) == true)
                    {
                        for (int j = 0; j < origRow.Cells.Count; j++)
                        {
                            if (origRow.Cells[j].DataChanged)
                            {
                                if ((origRow.Cells[j].Value == null && currRow.Cells[j].Value != null) ||
                                    (origRow.Cells[j].Value != null && currRow.Cells[j].Value == null) ||
                                    (origRow.Cells[j].Value != null && currRow.Cells[j].Value != null &&
                                    origRow.Cells[j].Value.Equals(currRow.Cells[j].Value) == false))
                                {
                                    origRow.Cells[j].Value = currRow.Cells[j].Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        internal UltraGridRow ResolveRowLevel(String level)
        {
            // Find the level
            String[] targetRowLevel = level.Split('_');
            int rowNum = Int32.Parse(targetRowLevel[0]);

            // With paging, the top level index is relative to the current page
            if (this.lo.Pager.AllowPaging == true &&
                this.lo.EnableInternalRowsManagement == true &&
                this.lo.Pager.AllowCustomPaging == false &&
                this.lo.Pager.CurrentPageIndex > 1)
                rowNum = rowNum + ((this.lo.Pager.CurrentPageIndex - 1) * this.lo.Pager.PageSize);

            UltraGridRow row = lo.Rows[rowNum];
            for (int i = 1; i < targetRowLevel.Length && row != null; i++)
            {
                row = row.Rows[Int32.Parse(targetRowLevel[i])];
            }
            if (row == null)
            {
                return null;
            }

            return row;
        }

        internal UltraGridCell ResolveCellLevel(String level)
        {
            // Find the level
            String[] targetCellLevel = level.Split('_');
            int rowNum = Int32.Parse(targetCellLevel[0]);

            // With paging, the top level index is relative to the current page
            if (this.lo.Pager.AllowPaging == true &&
                this.lo.EnableInternalRowsManagement == true &&
                this.lo.Pager.AllowCustomPaging == false &&
                this.lo.Pager.CurrentPageIndex > 1)
                rowNum = rowNum + ((this.lo.Pager.CurrentPageIndex - 1) * this.lo.Pager.PageSize);

            UltraGridRow row = lo.Rows[rowNum];
            for (int i = 1; i < targetCellLevel.Length - 1 && row != null; i++)
            {
                row = row.Rows[Int32.Parse(targetCellLevel[i])];
            }
            if (row == null)
            {
                return null;
            }

            return row.Cells[Int32.Parse(targetCellLevel[targetCellLevel.Length - 1])];
        }

        internal UltraGridColumn ResolveColumnLevel(String level)
        {
            // Find the level
            String[] targetCellLevel = level.Split('_');
            return lo.Bands[Int32.Parse(targetCellLevel[0])].Columns[Int32.Parse(targetCellLevel[1])];
        }
    }
}
