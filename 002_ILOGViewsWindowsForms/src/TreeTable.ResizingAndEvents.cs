/*
 * Handles mouse and window-message interaction for the tree table: drag selection, row and column
 * resizing, hover cursors and tooltips, and replayed clicks. OnMouseMove and OnMouseUp dispatch on
 * shared flags (FlagInMultipleSelection, FlagResizingRow, FlagResizingColumn, FlagMovingColumn) in
 * a fixed priority order, so at most one gesture runs at a time. A resize starts on mouse down, is
 * tracked on each move by an XOR guide line that is erased and redrawn, and is committed on mouse
 * up. WndProc clears every gesture flag when the mode is cancelled. The file also holds the event
 * keys, hit-test types, row records and the deferred edit timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using ILOG.Views.Windows.Forms.Design;
using ILOG.Views.Windows.Forms.Printing;
using ILOG.Views.Internal;

namespace ILOG.Views.Windows.Forms {
  public partial class TreeTable : Control, IRowController, ISupportInitialize {
    /// <summary>
    /// Windows sends this when the current mode, such as mouse capture, must be cancelled; WndProc
    /// then ends any gesture in progress.
    /// </summary>
    private const int WM_CANCELMODE = 0x001F;
    /// <summary>
    /// Sent for a right click or the context-menu key; WndProc suppresses it while a gesture is
    /// active.
    /// </summary>
    private const int WM_CONTEXTMENU = 0x007B;

    #region Resize Columns
    /// <summary>
    /// Commits a column resize: the guide line is drawn once more to erase it, then the width
    /// changes by the drag distance, with a minimum of 4 pixels.
    /// </summary>
    private void ColumnResizeUp(MouseEventArgs e) {
      ColumnResizeDrawLine();
      SetFlag(FlagResizingColumn, false);
      int w;
      if (IsRightToLeft()) {
        // In right-to-left layout, dragging left widens the column. Example: width 100, pressed at
        // X=200, released at X=230 gives 70 here but 130 in left-to-right layout.
        w = Math.Max(4, _columns[_resizedColumn].Width - (_resizeColumnPos - _lastMouseDown.X));
      } else {
        w = Math.Max(4, _columns[_resizedColumn].Width + (_resizeColumnPos - _lastMouseDown.X));
      }
      _columns[_resizedColumn].Width = w;
    }
    /// <summary>
    /// The line is drawn with ControlPaint.DrawReversibleLine, so drawing it twice at the same
    /// place removes it; every call that shows a line must be paired with one that erases it.
    /// </summary>
    private void ColumnResizeDrawLine() {
      // Pending paints are flushed first so that a later repaint does not overwrite or leave
      // behind part of the reversible line.
      Update();
      if (!ClientRectangle.Contains(new Point(_resizeColumnPos, 0))) {
        return;
      }
      // The line runs from the top of the client area down to the top of the horizontal scroll
      // bar, in screen coordinates.
      ControlPaint.DrawReversibleLine(
        PointToScreen(new Point(_resizeColumnPos, 0)),
        PointToScreen(new Point(_resizeColumnPos, ClientSize.Height - HScrollBarHeight)),
        Color.Black);
    }
    #endregion
    #region Resize Rows
    /// <summary>
    /// Starts a row resize: the row and current Y are recorded and the first guide line is drawn,
    /// which RowResizeMove later erases.
    /// </summary>
    private void RowResizeDown(MouseEventArgs e, int row) {
      SetFlag(FlagResizingRow, true);
      _resizedRow = row;
      _resizeRowPos = e.Y;
      RowResizeDrawLine();
    }
    private void RowResizeMove(MouseEventArgs e) {
      // Erase the old line before moving it, then draw at the new position.
      RowResizeDrawLine();
      _resizeRowPos = e.Y;
      // Keeps the guide line at least 2 pixels below the column header.
      _resizeRowPos = Math.Max(_resizeRowPos, VisibleColumnHeaderHeight + 2);
      // Keeps the line at or below the top of the row. Example: row height 20, pressed at Y=100,
      // moved to Y=70: 30 > 20, so the position becomes 80, which gives a height of 0 before
      // RowResizeUp raises it to 4.
      if (_lastMouseDown.Y - _resizeRowPos > GetRowHeight(_resizedRow)) {
        _resizeRowPos = _lastMouseDown.Y - GetRowHeight(_resizedRow);
      }
      RowResizeDrawLine();
    }
    private void RowResizeUp(MouseEventArgs e) {
      RowResizeDrawLine();
      SetFlag(FlagResizingRow, false);
      // New height is the old height plus the vertical drag, at least 4. Example: height 20,
      // pressed at Y=100, line at Y=112 gives 32.
      int val = Math.Max(4, GetRowHeight(_resizedRow) + (_resizeRowPos - _lastMouseDown.Y));
      SetRowHeight(_resizedRow, val);
    }
    private void RowResizeDrawLine() {
      Update();
      if (!ClientRectangle.Contains(new Point(0, _resizeRowPos))) {
        return;
      }
      ControlPaint.DrawReversibleLine(
        PointToScreen(new Point(0, _resizeRowPos)),
        PointToScreen(new Point(ClientSize.Width - VScrollBarWidth, _resizeRowPos)),
        Color.Black);
    }
    #endregion

    /// <summary>
    /// Gestures are checked in order: drag selection, row resize, column resize, column move; only
    /// when none is active does the hover logic update the cursor and tooltip.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e) {
      try {
        if (InMultipleSelection) {
          int d = SystemInformation.DragSize.Height;
          int row = ClosestRowFromPosition(e.Y);
          // The selection is only extended after the pointer moves more than the system drag
          // height since the last extension, and only while the anchor is a valid row.
          if (Math.Abs(_lastDragPosition - e.Y) > d
            && ValidSelectionAnchor()) {
            // A drag cancels the pending edit that a plain click would start on button up.
            _allowEditOnButtonUp = false;
            StopEditing();
            SetSelectionInterval(row, _selectionAnchor);
            // The previous FirstVisibleRowAdjusting value is restored after scrolling, so an outer
            // adjustment in progress is kept.
            bool adjust = FirstVisibleRowAdjusting;
            FirstVisibleRowAdjusting = true;
            EnsureRowVisible(row);
            FirstVisibleRowAdjusting = adjust;
            _lastDragPosition = e.Y;
          }
        } else if (GetFlag(FlagResizingRow)) {
          RowResizeMove(e);
        } else if (GetFlag(FlagResizingColumn)) {
          ColumnResizeMove(e);
        } else if (GetFlag(FlagMovingColumn)) {
          ColumnMovingMove(e);
        } else {
          HitTestInfo hitInfo = HitTest(new Point(e.X, e.Y));
          if (CanResizeColumns && hitInfo.Type
            == HitTestType.ColumnResize) {
            _restoreCursor = Cursor;
            Cursor = Cursors.SizeWE;
          } else if (CanResizeRows && hitInfo.Type
            == HitTestType.RowResize) {
            _restoreCursor = Cursor;
            Cursor = Cursors.SizeNS;
          } else {
            // Leaving a resize zone puts back the cursor saved when the zone was entered.
            Cursor = _restoreCursor;
            _restoreCursor = null;
          }
          if (hitInfo.Type == HitTestType.Cell && !IsEditing()) {
            TableColumn column = Columns[hitInfo.Column];
            if (column.ShowToolTip) {
              Point mousePoint = new Point(e.X, e.Y);
              // _tooltipObject caches the area of the last tooltip, with Width == -1 meaning no
              // area; the tip is only recomputed when the pointer leaves that area.
              if (_tooltipObject.Width == -1
                || !_tooltipObject.Contains(mousePoint)) {
                _tooltip.Active = false;
                Rectangle cellBounds =
                  GetCellBounds(hitInfo.Row, hitInfo.Column);
                // GetToolTipArea and the tooltip queries take the point relative to the cell; the
                // returned area is then moved back to control coordinates and clipped to the cell.
                Point pt = new Point(mousePoint.X - cellBounds.X,
                  mousePoint.Y - cellBounds.Y);
                Rectangle toolTipArea = column.GetToolTipArea(hitInfo.Row, pt);
                toolTipArea.Offset(cellBounds.Location);
                toolTipArea.Intersect(cellBounds);
                // An empty area or a false ShouldShowToolTip gives no tip, and the tooltip stays
                // inactive unless the text is non-empty.
                string tip = (toolTipArea.Width == 0 || toolTipArea.Height == 0
                  || !column.ShouldShowToolTip(hitInfo.Row, pt)) ? null :
                  column.GetToolTipValue(hitInfo.Row, pt);
                _tooltip.SetToolTip(this, tip);
                if (tip != null && tip.Length > 0) {
                  _tooltip.Active = true;
                }
                _tooltipObject = toolTipArea;
              }
            } else {
              _tooltip.SetToolTip(this, null);
              _tooltipObject.Width = -1;
            }
          } else {
            _tooltip.SetToolTip(this, null);
            _tooltipObject.Width = -1;
          }
        }
        Update();
        base.OnMouseMove(e);
      } catch (Exception exc) {
        // Exceptions from interaction go to OnInteractionException rather than propagating; the
        // false flag marks them as not terminating the runtime.
        UnhandledExceptionEventArgs eh = new UnhandledExceptionEventArgs(exc, false);
        OnInteractionException(eh);
      }
    }

    protected override void OnMouseUp(MouseEventArgs e) {
      try {
        base.OnMouseUp(e);
        // Ends whichever gesture is active, in the same flag order used by OnMouseMove.
        if (GetFlag(FlagMovingColumn)) {
          ColumnMoveUp(e);
        } else if (GetFlag(FlagResizingRow)) {
          RowResizeUp(e);
        } else if (GetFlag(FlagResizingColumn)) {
          ColumnResizeUp(e);
        } else if (e.Button == MouseButtons.Left) {
          if (InMultipleSelection) {
            InMultipleSelection = false;
          }
          // The hit test uses the mouse-down position, not the release point.
          HitTestInfo hitInfo = HitTest(_lastMouseDown);
          if (_allowEditOnButtonUp) {
            StartTreeEditTimer(hitInfo.Row, hitInfo.Column);
          } else if (hitInfo.Type == HitTestType.ColumnHeader) {
            int col = hitInfo.Column;
            hitInfo = HitTest(new Point(e.X, e.Y));
            // A header click only sets the current column when press and release hit the same
            // column header.
            if (hitInfo.Type == HitTestType.ColumnHeader &&
              hitInfo.column == col) {
              CurrentColumn = hitInfo.Column;
            }
          }
        }
        Update();
      } catch (Exception exc) {
        UnhandledExceptionEventArgs eh = new UnhandledExceptionEventArgs(exc, false);
        OnInteractionException(eh);
      }
    }

    /// <summary>
    /// A valid anchor lies in the range 0 to RowCount - 1; it can fall outside after rows are
    /// removed.
    /// </summary>
    private bool ValidSelectionAnchor() {
      return 0 <= _selectionAnchor && _selectionAnchor < RowCount;
    }

    private void RowMouseDown(MouseEventArgs e, HitTestInfo hti) {
      int row = hti.Row;
      // Only single clicks on a row are handled; double clicks and clicks outside rows are ignored
      // here.
      if (e.Clicks != 1 || (row == -1)) {
        return; // Nothing to do.
      }
      if (e.Button == MouseButtons.Right) {
        CurrentRow = row;
        _selectionAnchor = row;
        EnsureRowVisible(row);
        // If row is not in selection, clear selection and select row.
        if (!IsSelected(row)) {
          SetSelectionInterval(row, row);
        }
      } else if (e.Button == MouseButtons.Left) {
        // Shift only counts when MultiSelect is enabled; Ctrl is read regardless.
        bool shift = MultiSelect && ((ModifierKeys & Keys.Shift) != 0);
        bool ctrl = (ModifierKeys & Keys.Control) != 0;
        if (hti.Type == HitTestType.Cell) {
          SetCurrentCell(row, hti.Column);
        } else {
          // A click outside a cell, such as on the row header, makes column 0 current.
          SetCurrentCell(row, 0);
        }
        EnsureRowVisible(CurrentRow);
        // Shift extends from the anchor, which is left unchanged; Ctrl+Shift adds that range to
        // the existing selection.
        if (shift && ValidSelectionAnchor()) {
          if (ctrl) {
            AddSelectionInterval(_selectionAnchor, row);
          } else {
            SetSelectionInterval(_selectionAnchor, row);
          }
        } else {
          _selectionAnchor = row;
          if (ctrl) {
            // Toggle the specified row.
            if (IsSelected(row)) {
              RemoveSelectionInterval(row, row);
            } else if (MultiSelect) {
              AddSelectionInterval(row, row);
            } else {
              SetSelectionInterval(row, row);
            }
          } else {
            // Otherwise, clear previous selection and set the selection to the row 
            InMultipleSelection = MultiSelect;
            _lastDragPosition = e.Y;
            SetSelectionInterval(row, row);
          }
        }
      }
    }

    #region InMultipleSelection

    private bool InMultipleSelection {
      get {
        return GetFlag(FlagInMultipleSelection);
      }
      // SelectionAdjusting mirrors this flag and is only written when the flag actually changes,
      // so it stays true for the whole drag.
      set {
        if (GetFlag(FlagInMultipleSelection) != value) {
          SetFlag(FlagInMultipleSelection, value);
          SelectionAdjusting = value;
        }
      }
    }
    #endregion

    /// <summary>
    /// Replays a left click at a client point: a hit on a visible scroll bar goes to that bar in
    /// its own coordinates, anything else becomes a synthetic single click, down then up.
    /// </summary>
    public void OnImageClick(Point pt) {
      if (_hScrollBar != null && GetFlag(FlagHScrollBarVisible)) {
        if (_hScrollBar.Bounds.Contains(pt)) {
          using (ScrollBarWrapper sb = new ScrollBarWrapper(_hScrollBar)) {
            pt.Offset(-_hScrollBar.Left, -_hScrollBar.Top);
            sb.OnClick(pt);
          }
          return;
        }
      }
      if (_vScrollBar != null && GetFlag(FlagVScrollBarVisible)) {
        if (_vScrollBar.Bounds.Contains(pt)) {
          using (ScrollBarWrapper sb = new ScrollBarWrapper(_vScrollBar)) {
            pt.Offset(-_vScrollBar.Left, -_vScrollBar.Top);
            ScrollEventType sbhti = sb.HitTest(pt);
            switch (sbhti) {
              case ScrollEventType.SmallDecrement:
              case ScrollEventType.SmallIncrement:
                // Arrow clicks on the vertical bar use GetNewScrollBarValue; a negative result
                // leaves the value unchanged.
                int newvalue = GetNewScrollBarValue(sbhti);
                if (newvalue >= 0) {
                  _vScrollBar.Value = newvalue;
                }
                break;
              default:
                sb.OnClick(pt);
                break;
            }
          }
          return;
        }
      }
      MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
      OnMouseDown(e);
      OnMouseUp(e);
    }

    protected override void WndProc(ref Message m) {
      // Cancelling the mode ends all gestures, drops any pending edit, hides the tooltip and
      // restores the cursor; the message still reaches base.WndProc.
      if (m.Msg == WM_CANCELMODE) {
        SetFlag(FlagMovingColumn, false);
        SetFlag(FlagResizingRow, false);
        SetFlag(FlagResizingColumn, false);
        SetFlag(FlagInMultipleSelection, false);
        _allowEditOnButtonUp = false;
        _cancelInteraction = true;
        if (_tooltip != null) {
          _tooltip.SetToolTip(this, null);
          _tooltipObject.Width = -1;
          _tooltip.Active = false;
        }
        Cursor = _restoreCursor;
        _restoreCursor = null;
        InternalInvalidate();
      } else if (m.Msg == WM_CONTEXTMENU) {
        // The context menu is suppressed while any gesture or a pending button-up edit is in
        // progress.
        if (GetFlag(FlagMovingColumn) ||
          GetFlag(FlagResizingRow) ||
          GetFlag(FlagResizingColumn) ||
          InMultipleSelection ||
          _allowEditOnButtonUp) {
          return; // Do not display popup menu while performing any of these ops
        }
      }
      base.WndProc(ref m);
    }

    public void ScrollUp() {
      // Stops at row 0; ScrollDown does no bound check of its own.
      if (FirstVisibleRow > 0) {
        FirstVisibleRow--;
      }
    }

    public void ScrollDown() {
      FirstVisibleRow++;
    }

    /// <summary>
    /// Scrolls the rows up by the number of visible rows.
    /// </summary>
    public void PageUp() {
      // Moves by the vertical scroll bar's LargeChange, so the page size follows that setting.
      VerticalScrollTo(VerticalOffset - _vScrollBar.LargeChange);
    }

    /// <summary>
    /// Scrolls the rows down by the number of visible rows.
    /// </summary>
    public void PageDown() {
      VerticalScrollTo(VerticalOffset + _vScrollBar.LargeChange);
    }

    #region Events Declarations

    /// <summary>
    /// Each key is a distinct object instance; only its identity matters, so every event needs its
    /// own instance.
    /// </summary>
    private static System.Object EventQueryNewRow =
      new System.Object();
    private static System.Object EventEditingNavigationChanged =
      new System.Object();
    private static System.Object EventEditingValidated =
      new System.Object();
    private static System.Object EventBeginEdit =
      new System.Object();
    private static System.Object EventEndEdit =
      new System.Object();
    private static System.Object EventTreeModelChanged =
      new System.Object();
    private static System.Object EventOwnerDrawChanged =
      new System.Object();
    private static System.Object EventAlternatingBackColorChanged =
      new System.Object();
    private static System.Object EventSelectionForeColorChanged =
      new System.Object();
    private static System.Object EventSelectionBackColorChanged =
      new System.Object();
    private static System.Object EventRowHeaderWidthChanged =
      new System.Object();
    private static System.Object EventPreferredRowHeightChanged =
      new System.Object();
    private static System.Object EventRowHeadersVisibleChanged =
      new System.Object();
    private static System.Object EventPreferredColumnWidthChanged =
      new System.Object();
    private static System.Object EventHeaderForeColorChanged =
      new System.Object();
    private static System.Object EventGroupBackColorChanged =
      new System.Object();
    private static System.Object EventBackgroundColorChanged =
      new System.Object();
    private static System.Object EventBorderStyleChanged =
      new System.Object();
    private static System.Object EventCanResizeColumnsChanged =
      new System.Object();
    private static System.Object EventReadOnlyChanged =
      new System.Object();
    private static System.Object EventAutoExpandChanged =
      new System.Object();
    private static System.Object EventMultiSelectChanged =
      new System.Object();
    private static System.Object EventCanMoveColumnsChanged =
      new System.Object();
    private static System.Object EventCanResizeRowsChanged =
      new System.Object();
    private static System.Object EventColumnHeaderHeightChanged =
      new System.Object();
    private static System.Object EventColumnHeaderVisibleChanged =
      new System.Object();
    private static System.Object EventFlatStyleChanged =
      new System.Object();
    private static System.Object EventGridLineColorChanged =
      new System.Object();
    private static System.Object EventGridLineStyleChanged =
      new System.Object();
    private static System.Object EventHeaderBackColorChanged =
      new System.Object();
    private static System.Object EventHeaderFontChanged =
      new System.Object();
    private static System.Object EventCurrentCellChanged =
      new System.Object();
    private static System.Object EventScrollbarVisibilityChanged =
      new System.Object();
    #endregion

    #region Printing Support
    /// <summary>
    /// Describes the printed area: the given rectangle with both offsets fixed at 0, so printing
    /// starts from the origin and ignores the current scroll position.
    /// </summary>
    private class PrintingContext {
      private Rectangle _clientRect;
      public PrintingContext(Rectangle clientRect) {
        _clientRect = clientRect;
      }
      public Rectangle ClientRect {
        get {
          return _clientRect;
        }
      }
      public int HorizontalOffset {
        get {
          return 0;
        }
      }
      public int VerticalOffset {
        get {
          return 0;
        }
      }
    }
    #endregion

    #region TableRow
    /// <summary>
    /// Rows are ordered by index alone; the constructor does not set index or position, so callers
    /// must set them before sorting.
    /// </summary>
    private class TableRow : IComparable {

      public Object value;
      public int height;
      public int index;
      public int position;

      public TableRow(TreeTable table, object value, int height) {
        this.value = value;
        this.height = height;
      }
      // IComparable implementation
      public int CompareTo(object obj) {
        // The cast throws for any object that is not a TableRow.
        TableRow tr = (TableRow)obj;
        if (this.index == tr.index) {
          return 0;
        } else if (this.index < tr.index) {
          return -1;
        } else {
          return 1;
        }
      }
    }
    #endregion

    #region Interaction
    public enum HitTestType {
      ColumnHeader,
      ColumnResize,
      RowResize,
      Cell,
      RowHeader,
      None,
    }
    /// <summary>
    /// The fields are internal so the table can fill them during hit testing; callers only read
    /// them through the properties.
    /// </summary>
    public struct HitTestInfo {
      internal int column;
      internal int row;
      internal HitTestType type;

      /// <summary>
      /// Gets the type of object at the requested coordinates: <c>ColumnHeader</c>, <c>Cell</c>,
      /// or <c>None</c>.
      /// </summary>
      /// <value>
      /// The type of object at the requested coordinates.
      /// </value>
      public HitTestType Type {
        get { return type; }
      }

      /// <summary>
      /// Gets the index of the row at the requested coordinates or -1 if the coordinates are not on a row.
      /// </summary>
      /// <value>An integer value corresponding to the index of the row.</value>
      public int Row {
        get { return row; }
      }

      /// <summary>
      /// Gets the zero-based index of the column at the requested coordinates or -1 if the coordinates
      /// are not on a cell or a column header.
      /// </summary>
      /// <value>An integer value corresponding to the index of the column.</value>
      public int Column {
        get { return column; }
      }

      /// <summary>
      /// Returns a human-readable string representation of this <c>HitTestInfo</c> object.
      /// </summary>
      /// <returns>A string that represents the current <c>HitTestInfo</c>.</returns>
      public override string ToString() {
        // Produces text such as "Cell(3x2)", with the row first and the column second.
        return type + "(" + row + "x" + column + ")";
      }
    }
    #endregion

    /// <summary>
    /// Delays editing of a cell; OnTick acts only if this timer is still the table's _editTimer, so
    /// a timer that has been replaced does nothing.
    /// </summary>
    private sealed class EditTreeTimer : Timer {
      TreeTable table;
      int row;
      int column;
      public EditTreeTimer(TreeTable table, int row, int col)
        : base() {
        this.table = table;
        this.row = row;
        this.column = col;
      }
      protected override void OnTick(EventArgs e) {
        // Stopped first so the tick runs once; the timer is then disposed and cleared before
        // EditCell, and drag selection ends before editing starts.
        Stop();
        if (table._editTimer == this) {
          table._editTimer.Dispose();
          table._editTimer = null;
          table.InMultipleSelection = false;
          table.EditCell(row, column);
        }
      }
    }
  }
}
