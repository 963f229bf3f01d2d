/*
 * Builds a tree-shaped table control. Its rows are the visible nodes of a TreeModelView, flattened
 * in display order, and its columns come from a TableColumnCollection. Changes arrive through
 * TreeChanged and ColumnsChanged, which rebuild rows, stop editing and repaint. The selection is a
 * set of TableRow objects, and the range of changed indexes is gathered between
 * BeginSelectionChange and EndSelectionChange. Geometry methods turn row and column indexes into
 * pixel bounds from the scroll offsets, and painting, hit testing, mouse, keyboard and the cell
 * editor all build on them; repaints pass through InternalInvalidate so that BeginUpdate and
 * EndUpdate can batch them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ILOG.Views.Internal;
using ILOG.Views.Internal.Collections;

namespace ILOG.Views.Windows.Forms
{
    ////////////////////////////////////////////////////////////////////////
    //// Construction, model and columns, selection, scrolling, geometry,
    //// painting, mouse and keyboard, editing
    public partial class TreeTable
        : Control, IRowController, ISupportInitialize
    {
        // The width of one level of indentation in the tree column; the expand box is centered
        // in the slot of the node's own level.
        private const int TreeIndent = 16;
        /// <summary>
        /// GetExpandBox centres a box of ExpandBoxSize - 1 = 8 pixels in a 16-pixel slot, at offset
        /// (16 - 9) / 2 = 3. DrawRectangle then covers 9 pixels including its outline.
        /// </summary>
        private const int ExpandBoxSize = 9;

        /// <summary>
        /// Creates a table. With checkLicense false the license is not validated here; the
        /// caller validates it against its own type.
        /// </summary>
        internal TreeTable(bool checkLicense)
        {
            if (checkLicense)
                ValidateLicense(typeof(TreeTable), this);
            // UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint, DoubleBuffer
            // avoids flicker, and ResizeRedraw repaints on every resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            // Several flags can be set at once by ORing them. These are the bits behind the
            // properties whose DefaultValue is true.
            SetFlag(FlagAutoExpand | FlagMultiSelect | FlagCanResizeColumn | FlagCanResizeRow |
                FlagCanMoveColumn, true);
            _rows = new ArrayList();
            _selectedRows = new HashSet();
            _expandedCollapsedRows = new HashSet();
            _tableRowsCache = new Hashtable();
            _rowIndexes = new Hashtable();
            _headerBackColor = SystemColors.Control;
            _headerForeColor = SystemColors.ControlText;
            _backgroundColor = SystemColors.AppWorkspace;
            _gridLineColor = SystemColors.Control;
            _selectionBackColor = SystemColors.Highlight;
            _selectionForeColor = SystemColors.HighlightText;
            _alternatingBackColor = Color.Empty;
            _groupBackColor = Color.Empty;
            BackColor = SystemColors.Window;
            _gridLineStyle = GridLineStyle.Solid;
            _borderStyle = BorderStyle.Fixed3D;
            _flatStyle = FlatStyle.Standard;
            _columnHeaderHeight = -1;
            _rowHeaderWidth = defaultRowHeaderWidth;
            _rowHeaderVisible = true;
            _columnHeaderVisible = true;
            _preferredRowHeight = -1;
            _preferredColumnWidth = defaultPreferredColumnWidth;
            _fontHeight = Font.Height;
            _editingRow = -1;
            _editingColumn = -1;
            _selectionAnchor = -1;
            // An empty index range is stored as min = MAX and max = MIN, so the first Math.Min and
            // Math.Max calls set both ends. A range is empty while its first value exceeds its
            // last.
            _minSelectedIndex = MAX;
            _maxSelectedIndex = MIN;
            _firstChangedIndex = _firstAdjustedIndex = MAX;
            _lastChangedIndex = _lastAdjustedIndex = MIN;
            _currentRow = -1;
            // One args object is reused for every owner-drawn cell. PaintCell fills it before
            // raising DrawTableCell and blanks it afterwards.
            _ownerDrawArgs = new DrawTableCellEventArgs(null, Rectangle.Empty, -1, -1, null,
                Color.Empty, Color.Empty, false);
            _columns = new TableColumnCollection(this);
            // Every column add, remove, replace, move or clear reaches ColumnsChanged, which also
            // marks the columns for serialization.
            _columns.CollectionChanged += new TableColumnsChangeEventHandler(ColumnsChanged);
            // The view starts with no model. Setting TreeModel gives it one, and the view's change
            // event drives TreeChanged.
            _view = new TreeModelView(null);
            _view.TreeModelChanged += new TreeModelChangeEventHandler(TreeChanged);
            _tooltip = new ToolTip();
            _tooltipObject = new Rectangle(0, 0, -1, 0);
            CreateScrollBars();
        }

        internal void SetFlag(ulong flag, bool value)
        {
            // _flags is a bit set, so a value that ORs several flags sets or clears all of them
            // together.
            if (value)
                _flags |= flag;
            else
                _flags &= ~flag;
        }

        internal bool GetFlag(ulong flag)
        {
            return (_flags & flag) != 0;
        }

        /// <summary>
        /// Raises the EventHandler stored in Events under key.
        /// </summary>
        internal void FireEvent(object key, EventArgs e)
        {
            // Handlers are kept in the Component's Events list. A key with no handler gives null
            // and nothing is raised. The cast requires the stored delegate to be an EventHandler.
            EventHandler handler = (EventHandler)Events[key];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Repaints the control unless updates are suspended by BeginUpdate.
        /// </summary>
        internal void InternalInvalidate()
        {
            // _updating counts nested BeginUpdate calls. While it is above zero, repaint requests
            // are dropped and EndUpdate repaints once.
            if (_updating == 0)
                Invalidate();
        }

        private void InternalInvalidate(Rectangle bounds)
        {
            if (_updating == 0)
                Invalidate(bounds);
        }

        /// <summary>
        /// Suspends repainting until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        public void EndUpdate()
        {
            // An EndUpdate at zero does nothing. Only the call that brings the count back to zero
            // recomputes scrolling and repaints; for example, Begin, Begin, End, End repaints
            // once, on the second End.
            if (_updating > 0 && --_updating == 0)
            {
                UpdateScroll();
                Invalidate();
            }
        }

        /// <summary>
        /// Sets the control that hosts this table at design time, whose site tells the design
        /// mode.
        /// </summary>
        internal void SetDesignHost(Control host)
        {
            _designHost = host;
        }

        [Browsable(false)]
        internal bool InternalDesignMode
        {
            get
            {
                // Design mode counts for the table's own site or for the host's site, so a table
                // placed inside another design-time control still acts as in the designer.
                return DesignMode || (_designHost != null && _designHost.Site != null &&
                    _designHost.Site.DesignMode);
            }
        }

        internal bool IsRightToLeft()
        {
            return RightToLeft == RightToLeft.Yes;
        }

        /// <summary>
        /// Occurs when an exception is thrown while handling the mouse. Without a handler the
        /// exception is thrown again.
        /// </summary>
        [Category("Behavior"), Description("Occurs when an exception is thrown during an interaction.")]
        public event UnhandledExceptionEventHandler UnhandledException
        {
            add { UnhandledExceptionEvent += value; }
            remove { UnhandledExceptionEvent -= value; }
        }

        protected virtual void OnInteractionException(UnhandledExceptionEventArgs e)
        {
            // With no handler, the exception is wrapped as the inner exception of an
            // InvalidOperationException and thrown out of the mouse handler.
            if (UnhandledExceptionEvent == null)
                throw new InvalidOperationException("Interaction failed", (Exception)e.ExceptionObject);
            UnhandledExceptionEvent(this, e);
        }

        /// <summary>
        /// Tells the columns, then the listeners, that the rows changed.
        /// </summary>
        protected virtual void OnRowControllerChanged(RowControllerChangeEventArgs e)
        {
            // Columns are told before the RowControllerChanged listeners, in column order.
            foreach (TableColumn column in _columns)
                column.RowControllerChanged(e);
            if (RowControllerChangedEvent != null)
                RowControllerChangedEvent(this, e);
        }

#region Model and columns
        /// <summary>
        /// The columns of the table, in display order; the first one shows the tree.
        /// </summary>
        [Category("Appearance"),
         Description("The collection of columns."),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Editor("ILOG.Views.Windows.Forms.Design.TableColumnCollectionEditor",
                typeof(System.Drawing.Design.UITypeEditor))]
        public TableColumnCollection Columns
        {
            get { return _columns; }
        }

        private bool ShouldSerializeColumns()
        {
            // True after any column change since construction or the last reset, so the designer
            // writes the columns only once they differ from the defaults.
            return _columnsModified;
        }

        private void ResetColumns()
        {
            _columns.Clear();
            _columnsModified = false;
        }

        /// <summary>
        /// Marks the current columns as the defaults, which are not serialized.
        /// </summary>
        internal void ResetColumnsModified()
        {
            _columnsModified = false;
        }

        private void ColumnsChanged(object sender, TableColumnsChangeEventArgs e)
        {
            _columnsModified = true;
            StopEditing();
            // Keeps the current column in range after removals. With no columns left, Min gives -1
            // and Max brings it back to 0.
            _currentCol = Math.Max(0, Math.Min(_currentCol, _columns.Count - 1));
            UpdateScroll();
            InternalInvalidate();
        }

        /// <summary>
        /// Called by a column whose appearance changed; relayout when its width changed.
        /// </summary>
        internal void ColumnChanged(TableColumn column, bool relayout)
        {
            // Only a width change needs new scroll ranges. The editor bounds are recomputed in
            // either case.
            if (relayout)
                UpdateScroll();
            PlaceEditControl();
            InvalidateColumn(column);
        }

        public void InvalidateColumn(TableColumn column)
        {
            // A column that is not in this table gives -1, and nothing is invalidated.
            int index = _columns.IndexOf(column);
            if (index >= 0)
                InternalInvalidate(GetColumnBounds(index));
        }

        public void InvalidateCell(int row, int column)
        {
            // Cells out of range are ignored rather than reported.
            if (row >= 0 && row < RowCount && column >= 0 && column < _columns.Count)
                InternalInvalidate(GetCellBounds(row, column));
        }

        /// <summary>
        /// The tree shown by the table. The table shows it through its TreeModelView, which may
        /// filter, group and sort its rows.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITreeModel TreeModel
        {
            get { return _view.TreeModel; }
            set
            {
                // Setting the same model again keeps the rows, the expanded state and any edit as
                // they are.
                if (_view.TreeModel == value)
                    return;
                StopEditing();
                // The expanded state and the cached rows refer to the old model's nodes, so they
                // are dropped before the view switches.
                _expandedCollapsedRows.Clear();
                _tableRowsCache.Clear();
                _view.TreeModel = value;
                FireEvent(EventTreeModelChanged, EventArgs.Empty);
            }
        }

        [Category("Property Changed"), Description("Occurs when the TreeModel property is changed.")]
        public event EventHandler TreeModelChanged
        {
            add { Events.AddHandler(EventTreeModelChanged, value); }
            remove { Events.RemoveHandler(EventTreeModelChanged, value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeModelView TreeModelView
        {
            get { return _view; }
        }

        public void SetRowFilter(IRowFilter filter)
        {
            _view.RowFilter = filter;
        }

        public void SetRowGroup(IRowGroup group)
        {
            _view.RowGroup = group;
        }

        /// <summary>
        /// Sorts the rows under node (null for the top level) on a column's property, down to
        /// depth levels (-1 for all).
        /// </summary>
        public void SortRows(object node, string mappingName, bool ascending, int depth)
        {
            StopEditing();
            _view.SortRows(node, mappingName, ascending, depth);
        }

        public void SortRows(object node, IComparer comparer, int depth)
        {
            StopEditing();
            _view.SortRows(node, comparer, depth);
        }

        /// <summary>
        /// Rebuilds every row from the model, keeping the expanded state and row heights.
        /// </summary>
        public void RefreshFromModel()
        {
            StopEditing();
            // GetVisibleRows(null) starts from the top level, so every visible row is listed
            // again.
            SetRows(GetVisibleRows(null), true);
        }

        /// <summary>
        /// Adds to rows the visible descendants of node, in display order: a child is followed
        /// by its own visible descendants when it is expanded. An expanded parent has no row of
        /// its own when HideExpandedParent is set.
        /// </summary>
        private void ComputeVisibleRows(object node, ArrayList rows)
        {
            // Example: if A is expanded with children A1 and A2, and B is collapsed, the rows are
            // A, A1, A2, B. With HideExpandedParent they are A1, A2, B.
            int count = _view.GetChildCount(node);
            for (int i = 0; i < count; i++)
            {
                object child = _view.GetChild(node, i);
                // A node with no children is not treated as expanded here, whatever state it has
                // stored, so the recursion stops at leaves.
                bool expanded = _view.GetChildCount(child) != 0 && IsRowExpanded(child);
                if (!expanded || !HideExpandedParent)
                    rows.Add(child);
                if (expanded)
                    ComputeVisibleRows(child, rows);
            }
        }

        /// <summary>
        /// Follows a change of the view: rebuilds the rows of the changed subtree, or tells the
        /// columns which rows have a changed property.
        /// </summary>
        private void TreeChanged(object sender, TreeModelChangeEventArgs e)
        {
            switch (e.Action)
            {
            case TreeModelAction.PropertyChange:
                // Each changed node is mapped to its row index, which is -1 for a node that has no
                // row. A null node list reaches the columns with null indexes.
                object[] nodes = e.Nodes;
                int[] indexes = null;
                if (nodes != null)
                {
                    indexes = new int[nodes.Length];
                    for (int i = 0; i < nodes.Length; i++)
                        indexes[i] = IndexOfRow(nodes[i]);
                }
                foreach (TableColumn column in _columns)
                    column.RowsChanged(nodes, indexes, e.Property);
                InternalInvalidate();
                break;
            case TreeModelAction.Move:
                // A move touches two parents, so both subtrees are rebuilt. A null parent makes
                // RefreshNode rebuild the whole table.
                RefreshNode(e.OldParent);
                RefreshNode(e.NewParent);
                break;
            default:
                RefreshNode(e.Node);
                break;
            }
        }

        /// <summary>
        /// Replaces the rows below a shown node by its current visible descendants.
        /// </summary>
        private void RefreshNode(object node)
        {
            // While EditorValidated writes a value, a resulting model change comes back here.
            // Keeping the edit open then avoids closing the editor in the middle of its own
            // commit.
            if (!_settingValueWithEditor)
                StopEditing();
            // A null node stands for the whole tree. With HideExpandedParent, a hidden parent has
            // no row to anchor a partial rebuild, so everything is rebuilt.
            if (node == null || (HideExpandedParent && !IsRowVisible(node)))
            {
                RefreshFromModel();
                return;
            }
            int index = IndexOfRow(node);
            // -1 means the node has no row, so no rows are replaced.
            if (index == -1)
            {
                // Hidden under a collapsed parent: only its state is kept.
                InternalInvalidate();
                return;
            }
            // The rows to replace run from just after the node up to the row of the next node
            // outside its subtree, or to the end. Example: a node at row 3 whose next outside node
            // is at row 7 removes rows 4, 5 and 6 (count 7 - 3 - 1 = 3).
            object next = GetNextAfterSubtree(node);
            int end = next == null ? RowCount : IndexOfRow(next);
            // An end below index + 1, including -1 for a next node with no row, means the row list
            // no longer matches the view, so it is rebuilt from scratch.
            if (end < index + 1)
            {
                RefreshFromModel();
                return;
            }
            RemoveRows(index + 1, end - index - 1, true);
            // A collapsed node keeps only its own row. An expanded node gets its visible
            // descendants inserted right after it.
            if (IsRowExpanded(node))
                InsertRows(index + 1, GetVisibleRows(node), true);
            // Only the tree column of the node's own row is redrawn, since its expand box may have
            // changed.
            InvalidateCell(index, 0);
        }

        // The node shown after the whole subtree of node: the next sibling of the node or of its
        // nearest ancestor that has one.
        private object GetNextAfterSubtree(object node)
        {
            // Walks up until the node or an ancestor has a later sibling. For the last node of the
            // last branch it returns null, meaning the subtree runs to the end of the rows.
            for (object n = node; n != null; n = _view.GetParent(n))
            {
                object sibling = TreeModelUtil.GetSibling(_view, n);
                if (sibling != null)
                    return sibling;
            }
            return null;
        }

        // The depth of a node: 0 for the top-level rows.
        private int GetNodeLevel(object node)
        {
            int level = 0;
            // Counts parents up to the root: a top-level node has a null parent and level 0, and
            // its child has level 1.
            for (object parent = _view.GetParent(node); parent != null; parent = _view.GetParent(parent))
                level++;
            return level;
        }
#endregion Model and columns

#region Appearance and behavior
        [Category("Colors")]
        [AmbientValue(typeof(Color), "")]
        [Description("The background color of odd-numbered rows; when empty, BackColor.")]
        public Color AlternatingBackColor
        {
            get
            {
                // An empty color falls back to BackColor, so rows alternate only once a color is
                // set. The stored value, not the fallback, is what serialization checks.
                return _alternatingBackColor.IsEmpty ? BackColor : _alternatingBackColor;
            }
            set
            {
                // Setting an equal value raises no event and causes no repaint, as with the other
                // properties below.
                if (_alternatingBackColor != value)
                {
                    _alternatingBackColor = value;
                    InternalInvalidate();
                    OnAlternatingBackColorChanged(EventArgs.Empty);
                }
            }
        }

        private bool ShouldSerializeAlternatingBackColor()
        {
            // Only an explicitly set color is serialized.
            return !_alternatingBackColor.IsEmpty;
        }

        private void ResetAlternatingBackColor()
        {
            AlternatingBackColor = Color.Empty;
        }

        [Description("Occurs when the AlternatingBackColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler AlternatingBackColorChanged
        {
            add
            {
                Events.AddHandler(EventAlternatingBackColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventAlternatingBackColorChanged, value);
            }
        }

        protected virtual void OnAlternatingBackColorChanged(EventArgs e)
        {
            FireEvent(EventAlternatingBackColorChanged, e);
        }

        [Category("Colors")]
        [AmbientValue(typeof(Color), "")]
        [Description("The background color of group rows; when empty, HeaderBackColor.")]
        public Color GroupBackColor
        {
            get
            {
                // While the value is empty, group rows use HeaderBackColor.
                return _groupBackColor.IsEmpty ? HeaderBackColor : _groupBackColor;
            }
            set
            {
                if (_groupBackColor != value)
                {
                    _groupBackColor = value;
                    InternalInvalidate();
                    OnGroupBackColorChanged(EventArgs.Empty);
                }
            }
        }

        private bool ShouldSerializeGroupBackColor()
        {
            return !_groupBackColor.IsEmpty;
        }

        private void ResetGroupBackColor()
        {
            GroupBackColor = Color.Empty;
        }

        [Description("Occurs when the GroupBackColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler GroupBackColorChanged
        {
            add
            {
                Events.AddHandler(EventGroupBackColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventGroupBackColorChanged, value);
            }
        }

        protected virtual void OnGroupBackColorChanged(EventArgs e)
        {
            FireEvent(EventGroupBackColorChanged, e);
        }

        [Category("Colors")]
        [DefaultValue(typeof(Color), "AppWorkspace")]
        [Description("The color of the area outside the rows and columns.")]
        public Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;
                    InternalInvalidate();
                    OnBackgroundColorChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the BackgroundColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler BackgroundColorChanged
        {
            add
            {
                Events.AddHandler(EventBackgroundColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventBackgroundColorChanged, value);
            }
        }

        protected virtual void OnBackgroundColorChanged(EventArgs e)
        {
            FireEvent(EventBackgroundColorChanged, e);
        }

        [Category("Colors")]
        [DefaultValue(typeof(Color), "Control")]
        [Description("The color of grid lines.")]
        public Color GridLineColor
        {
            get
            {
                return _gridLineColor;
            }
            set
            {
                if (_gridLineColor != value)
                {
                    _gridLineColor = value;
                    InternalInvalidate();
                    OnGridLineColorChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the GridLineColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler GridLineColorChanged
        {
            add
            {
                Events.AddHandler(EventGridLineColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventGridLineColorChanged, value);
            }
        }

        protected virtual void OnGridLineColorChanged(EventArgs e)
        {
            FireEvent(EventGridLineColorChanged, e);
        }

        [Category("Colors")]
        [DefaultValue(typeof(Color), "Control")]
        [Description("The background color of row and column headers.")]
        public Color HeaderBackColor
        {
            get
            {
                return _headerBackColor;
            }
            set
            {
                if (_headerBackColor != value)
                {
                    _headerBackColor = value;
                    InternalInvalidate();
                    OnHeaderBackColorChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the HeaderBackColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler HeaderBackColorChanged
        {
            add
            {
                Events.AddHandler(EventHeaderBackColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventHeaderBackColorChanged, value);
            }
        }

        protected virtual void OnHeaderBackColorChanged(EventArgs e)
        {
            FireEvent(EventHeaderBackColorChanged, e);
        }

        [Category("Colors")]
        [DefaultValue(typeof(Color), "ControlText")]
        [Description("The foreground color of row and column headers.")]
        public Color HeaderForeColor
        {
            get
            {
                return _headerForeColor;
            }
            set
            {
                if (_headerForeColor != value)
                {
                    _headerForeColor = value;
                    InternalInvalidate();
                    OnHeaderForeColorChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the HeaderForeColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler HeaderForeColorChanged
        {
            add
            {
                Events.AddHandler(EventHeaderForeColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventHeaderForeColorChanged, value);
            }
        }

        protected virtual void OnHeaderForeColorChanged(EventArgs e)
        {
            FireEvent(EventHeaderForeColorChanged, e);
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Indicates whether the cells can be edited.")]
        public bool ReadOnly
        {
            get
            {
                return GetFlag(FlagReadOnly);
            }
            set
            {
                if (GetFlag(FlagReadOnly) != value)
                {
                    SetFlag(FlagReadOnly, value);
                    // Turning ReadOnly on closes an open editor without committing its value.
                    if (value)
                        StopEditing();
                    OnReadOnlyChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the ReadOnly property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler ReadOnlyChanged
        {
            add
            {
                Events.AddHandler(EventReadOnlyChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventReadOnlyChanged, value);
            }
        }

        protected virtual void OnReadOnlyChanged(EventArgs e)
        {
            FireEvent(EventReadOnlyChanged, e);
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether several rows can be selected.")]
        public bool MultiSelect
        {
            get
            {
                return GetFlag(FlagMultiSelect);
            }
            set
            {
                if (GetFlag(FlagMultiSelect) != value)
                {
                    SetFlag(FlagMultiSelect, value);
                    // Leaving multi-select narrows a selection of several rows to the current row.
                    if (!value && _selectedRows.Count > 1)
                        SetSelectionInterval(_currentRow, _currentRow);
                    OnMultiSelectChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the MultiSelect property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler MultiSelectChanged
        {
            add
            {
                Events.AddHandler(EventMultiSelectChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventMultiSelectChanged, value);
            }
        }

        protected virtual void OnMultiSelectChanged(EventArgs e)
        {
            FireEvent(EventMultiSelectChanged, e);
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether columns can be resized with the mouse.")]
        public bool CanResizeColumns
        {
            get
            {
                return GetFlag(FlagCanResizeColumn);
            }
            set
            {
                if (GetFlag(FlagCanResizeColumn) != value)
                {
                    SetFlag(FlagCanResizeColumn, value);
                    OnCanResizeColumnsChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the CanResizeColumns property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler CanResizeColumnsChanged
        {
            add
            {
                Events.AddHandler(EventCanResizeColumnsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCanResizeColumnsChanged, value);
            }
        }

        protected virtual void OnCanResizeColumnsChanged(EventArgs e)
        {
            FireEvent(EventCanResizeColumnsChanged, e);
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether rows can be resized with the mouse.")]
        public bool CanResizeRows
        {
            get
            {
                return GetFlag(FlagCanResizeRow);
            }
            set
            {
                if (GetFlag(FlagCanResizeRow) != value)
                {
                    SetFlag(FlagCanResizeRow, value);
                    OnCanResizeRowsChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the CanResizeRows property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler CanResizeRowsChanged
        {
            add
            {
                Events.AddHandler(EventCanResizeRowsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCanResizeRowsChanged, value);
            }
        }

        protected virtual void OnCanResizeRowsChanged(EventArgs e)
        {
            FireEvent(EventCanResizeRowsChanged, e);
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether columns can be moved with the mouse.")]
        public bool CanMoveColumns
        {
            get
            {
                return GetFlag(FlagCanMoveColumn);
            }
            set
            {
                if (GetFlag(FlagCanMoveColumn) != value)
                {
                    SetFlag(FlagCanMoveColumn, value);
                    OnCanMoveColumnsChanged(EventArgs.Empty);
                }
            }
        }

        [Description("Occurs when the CanMoveColumns property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler CanMoveColumnsChanged
        {
            add
            {
                Events.AddHandler(EventCanMoveColumnsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCanMoveColumnsChanged, value);
            }
        }

        protected virtual void OnCanMoveColumnsChanged(EventArgs e)
        {
            FireEvent(EventCanMoveColumnsChanged, e);
        }
#endregion Appearance and behavior

#region Selection
        // The selection holds TableRow objects, so it follows the rows when rows above are
        // inserted or removed. _minSelectedIndex and _maxSelectedIndex are approximate bounds.

        /// <summary>
        /// Occurs when the selection has changed; while SelectionAdjusting is set, once at the
        /// end for all the rows changed meanwhile.
        /// </summary>
        [Category("Behavior"), Description("Occurs when the selection has changed on the control.")]
        public event TableSelectionChangedEventHandler SelectionChanged
        {
            add { SelectionChangedEvent += value; }
            remove { SelectionChangedEvent -= value; }
        }

        protected virtual void OnSelectionChanged(TableSelectionChangedEventArgs e)
        {
            // The row controller gets the changed range as an index and a count: rows 2 to 5 give
            // index 2 and count 4.
            OnRowControllerChanged(new RowControllerChangeEventArgs(RowControllerAction.SelectionChanged,
                e.FirstIndex, e.LastIndex - e.FirstIndex + 1));
            if (SelectionChangedEvent != null)
                SelectionChangedEvent(this, e);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionAdjusting
        {
            get { return _selectionAdjusting; }
            set
            {
                if (_selectionAdjusting == value)
                    return;
                _selectionAdjusting = value;
                // Turning adjusting off sends one event for the range gathered meanwhile. Nothing
                // is sent when no row changed.
                if (!value && _firstAdjustedIndex <= _lastAdjustedIndex)
                {
                    TableSelectionChangedEventArgs e =
                        new TableSelectionChangedEventArgs(_firstAdjustedIndex, _lastAdjustedIndex);
                    // The range is cleared before the event is raised, so a handler that changes
                    // the selection starts a new range.
                    _firstAdjustedIndex = MAX;
                    _lastAdjustedIndex = MIN;
                    OnSelectionChanged(e);
                }
            }
        }

        private void BeginSelectionChange()
        {
            // Starts an empty changed range. SelectRow widens it, and EndSelectionChange reads it.
            _firstChangedIndex = MAX;
            _lastChangedIndex = MIN;
        }

        private void EndSelectionChange()
        {
            // No row changed its state, so there is no repaint and no event.
            if (_firstChangedIndex > _lastChangedIndex)
                return;
            // The min and max bounds only widen while rows are selected, and they are reset once
            // the set is empty.
            if (_selectedRows.Count == 0)
            {
                _minSelectedIndex = MAX;
                _maxSelectedIndex = MIN;
            }
            InternalInvalidate();
            // While adjusting, the range is merged into the pending one instead of being raised.
            // For example, changes on row 3 and then row 8 give one event for rows 3 to 8 when
            // SelectionAdjusting goes false.
            if (_selectionAdjusting)
            {
                _firstAdjustedIndex = Math.Min(_firstAdjustedIndex, _firstChangedIndex);
                _lastAdjustedIndex = Math.Max(_lastAdjustedIndex, _lastChangedIndex);
            }
            else
                OnSelectionChanged(new TableSelectionChangedEventArgs(_firstChangedIndex, _lastChangedIndex));
        }

        private void SelectRow(int row, bool value)
        {
            TableRow r = GetRow(row);
            // A row already in the wanted state changes nothing and does not widen the changed
            // range.
            if (value == _selectedRows.Contains(r))
                return;
            if (value)
            {
                _selectedRows.Add(r);
                // Bounds widen on select but are not narrowed on deselect, which is why they are
                // only approximate.
                _minSelectedIndex = Math.Min(_minSelectedIndex, row);
                _maxSelectedIndex = Math.Max(_maxSelectedIndex, row);
            }
            else
                _selectedRows.Remove(r);
            // Selecting and deselecting both widen the changed range.
            _firstChangedIndex = Math.Min(_firstChangedIndex, row);
            _lastChangedIndex = Math.Max(_lastChangedIndex, row);
        }

        private void CheckRowRange(int index0, int index1)
        {
            // Both ends must be existing rows. The order of index0 and index1 does not matter.
            if (index0 < 0 || index0 >= RowCount || index1 < 0 || index1 >= RowCount)
                throw new IndexOutOfRangeException("row indexes must be between 0 and RowCount-1");
        }

        /// <summary>
        /// Selects the rows from index0 to index1 only; without MultiSelect, row index1 only.
        /// </summary>
        public void SetSelectionInterval(int index0, int index1)
        {
            CheckRowRange(index0, index1);
            // Without multi-select only index1 is kept, so the row named last wins.
            if (!MultiSelect)
                index0 = index1;
            int from = Math.Min(index0, index1), to = Math.Max(index0, index1);
            BeginSelectionChange();
            // The sorted array is a copy, so SelectRow can remove from the set during the loop.
            foreach (TableRow row in GetSelectedTableRows())
            {
                // Rows outside the new range are dropped first, then the range is filled. Rows
                // already in both stay untouched and are not reported as changed.
                if (row.index < from || row.index > to)
                    SelectRow(row.index, false);
            }
            for (int i = from; i <= to; i++)
                SelectRow(i, true);
            EndSelectionChange();
        }

        /// <summary>
        /// Adds the rows from index0 to index1 to the selection; without MultiSelect, selects
        /// row index1 only.
        /// </summary>
        public void AddSelectionInterval(int index0, int index1)
        {
            if (!MultiSelect)
            {
                // With single selection, adding replaces the selection instead of extending it.
                SetSelectionInterval(index1, index1);
                return;
            }
            CheckRowRange(index0, index1);
            BeginSelectionChange();
            for (int i = Math.Min(index0, index1); i <= Math.Max(index0, index1); i++)
                SelectRow(i, true);
            EndSelectionChange();
        }

        public void RemoveSelectionInterval(int index0, int index1)
        {
            RemoveSelectionInterval(index0, index1, true);
        }

        // Without notify, used when the rows are about to be removed, no event is sent.
        private void RemoveSelectionInterval(int index0, int index1, bool notify)
        {
            CheckRowRange(index0, index1);
            BeginSelectionChange();
            for (int i = Math.Min(index0, index1); i <= Math.Max(index0, index1); i++)
                SelectRow(i, false);
            // Without notify, the changed range is gathered but no repaint or event follows.
            if (notify)
                EndSelectionChange();
        }

        public void SetSelected(int row, bool value)
        {
            if (value)
                AddSelectionInterval(row, row);
            else
                RemoveSelectionInterval(row, row);
        }

        public bool IsSelected(int row)
        {
            // An index outside the rows gives false instead of throwing.
            return row >= 0 && row < RowCount && _selectedRows.Contains(GetRow(row));
        }

        public bool IsSelectionEmpty()
        {
            return _selectedRows.Count == 0;
        }

        public void ClearSelection()
        {
            BeginSelectionChange();
            foreach (TableRow row in GetSelectedTableRows())
                SelectRow(row.index, false);
            EndSelectionChange();
        }

        // The selected rows in row order.
        private TableRow[] GetSelectedTableRows()
        {
            TableRow[] rows = new TableRow[_selectedRows.Count];
            _selectedRows.CopyTo(rows, 0);
            // A HashSet keeps no order, so the rows are sorted by TableRow's own comparison.
            Array.Sort(rows);
            return rows;
        }

        /// <summary>
        /// The indexes of the selected rows, in increasing order.
        /// </summary>
        public int[] GetSelection()
        {
            TableRow[] rows = GetSelectedTableRows();
            int[] indexes = new int[rows.Length];
            // Each TableRow carries its current index, so the result follows any inserted or
            // removed rows.
            for (int i = 0; i < rows.Length; i++)
                indexes[i] = rows[i].index;
            return indexes;
        }

        /// <summary>
        /// The nodes of the selected rows, in row order.
        /// </summary>
        public object[] GetSelectedRows()
        {
            TableRow[] rows = GetSelectedTableRows();
            object[] values = new object[rows.Length];
            for (int i = 0; i < rows.Length; i++)
                values[i] = rows[i].value;
            return values;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentColumn
        {
            get { return _currentCol; }
            // Setting goes through SetCurrentCell, so the value is clamped and an edit open in
            // another cell is committed and closed.
            set { SetCurrentCell(_currentRow, value); }
        }

        [Category("Property Changed"), Description("Occurs when the current cell is changed.")]
        public event EventHandler CurrentCellChanged
        {
            add { Events.AddHandler(EventCurrentCellChanged, value); }
            remove { Events.RemoveHandler(EventCurrentCellChanged, value); }
        }

        /// <summary>
        /// Makes a cell current; an edit in another cell is validated and stopped first.
        /// </summary>
        public void SetCurrentCell(int row, int column)
        {
            // Indexes are clamped, not rejected: with 10 rows, row 15 becomes 9 and -3 becomes 0.
            // With no rows, Min gives -1 and Max brings it to 0.
            row = Math.Max(0, Math.Min(row, RowCount - 1));
            column = Math.Max(0, Math.Min(column, _columns.Count - 1));
            // An unchanged cell raises no CurrentCellChanged.
            if (row == _currentRow && column == _currentCol)
                return;
            // Moving to another cell commits the open edit first. Staying on the editing cell
            // keeps the editor open.
            if (IsEditing() && (row != _editingRow || column != _editingColumn))
            {
                InternalValidateEditing();
                StopEditing();
            }
            _currentRow = row;
            _currentCol = column;
            InternalInvalidate();
            FireEvent(EventCurrentCellChanged, EventArgs.Empty);
        }
#endregion Selection

#region Scrolling and geometry
        /// <summary>
        /// The horizontal scroll position of the cells, in pixels.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HorizontalOffset
        {
            // While printing, the printing context's offset is reported instead of the on-screen
            // one, and the same holds for VerticalOffset.
            get { return _printingContext != null ? _printingContext.HorizontalOffset : _horizontalOffset; }
            set
            {
                // Only negative values are refused here; UpdateScroll limits the offset to the
                // columns' width once the layout is known.
                value = Math.Max(0, value);
                if (value == _horizontalOffset)
                    return;
                _horizontalOffset = value;
                // The scroll bar moves only when the value is within its Maximum. A larger value
                // stays in the field until UpdateScroll limits it.
                if (_hScrollBar != null && value <= _hScrollBar.Maximum && _hScrollBar.Value != value)
                    _hScrollBar.Value = value;
                PlaceEditControl();
                InternalInvalidate();
            }
        }

        /// <summary>
        /// The vertical scroll position of the rows, in pixels.
        /// </summary>
        [Browsable(false)]
        public int VerticalOffset
        {
            get { return _printingContext != null ? _printingContext.VerticalOffset : _verticalOffset; }
        }

        // The largest vertical offset: Maximum - LargeChange + 1 of the scroll bar.
        private int MaxVerticalOffset
        {
            // Example: rows totalling 500 pixels in a 200-pixel view give 500 - 200 + 1 = 301.
            // Rows shorter than the view give 0.
            get { return Math.Max(0, GetRowHeightSum() - Math.Max(1, GetVisibleHeight()) + 1); }
        }

        /// <summary>
        /// Scrolls the rows to a vertical position, kept within the rows' height.
        /// </summary>
        public void VerticalScrollTo(int position)
        {
            position = Math.Max(0, Math.Min(position, MaxVerticalOffset));
            if (position == _verticalOffset)
                return;
            _verticalOffset = position;
            // The flag stops HandleVerticalScroll, which the Value change raises, from scrolling a
            // second time. The try/finally clears the flag even if setting Value throws.
            if (_vScrollBar != null && !GetFlag(FlagSettingVerticalScrollbarValues) &&
                position <= _vScrollBar.Maximum)
            {
                SetFlag(FlagSettingVerticalScrollbarValues, true);
                try
                {
                    _vScrollBar.Value = position;
                }
                finally
                {
                    SetFlag(FlagSettingVerticalScrollbarValues, false);
                }
            }
            // While the thumb is being dragged, no Scroll notice goes to the columns or listeners.
            if (!FirstVisibleRowAdjusting)
                OnRowControllerChanged(new RowControllerChangeEventArgs(FirstVisibleRow));
            PlaceEditControl();
            InternalInvalidate();
        }

        /// <summary>
        /// Sets the vertical scroll bar's range from the rows' height, like the horizontal one
        /// from the columns' width.
        /// </summary>
        internal void UpdateVerticalScroll()
        {
            int max = GetRowHeightSum();
            int largeChange = Math.Max(1, GetVisibleHeight());
            // LargeChange may be at most the range size, max + 1. When the view is taller than all
            // the rows it equals that, and the bar is disabled because nothing can scroll; for
            // example, rows of 150 pixels in a 200-pixel view give largeChange 151 and Enabled
            // false.
            if (largeChange > max + 1)
                largeChange = max + 1;
            // The offset is clamped before Value is set, so it stays at or below Maximum -
            // LargeChange + 1.
            _verticalOffset = Math.Max(0, Math.Min(_verticalOffset, max - largeChange + 1));
            SetFlag(FlagSettingVerticalScrollbarValues, true);
            try
            {
                _vScrollBar.Minimum = 0;
                _vScrollBar.Maximum = max;
                _vScrollBar.LargeChange = largeChange;
                // SmallChange is one preferred row height, at least 1.
                // HandleVerticalScrollBarScroll replaces arrow steps with exact row positions.
                _vScrollBar.SmallChange = Math.Max(1, PreferredRowHeight);
                _vScrollBar.Value = _verticalOffset;
                _vScrollBar.Enabled = largeChange != max + 1;
            }
            finally
            {
                SetFlag(FlagSettingVerticalScrollbarValues, false);
            }
            InternalInvalidate();
        }

        /// <summary>
        /// Places the scroll bars along the right (left when right to left) and bottom edges;
        /// a hidden bar has no size.
        /// </summary>
        internal void LayoutScrollBars()
        {
            if (_vScrollBar == null || _hScrollBar == null)
                return;
            Size size = ClientSize;
            int vWidth = VScrollBarWidth;
            int hHeight = HScrollBarHeight;
            _vScrollBar.Visible = vWidth != 0;
            _hScrollBar.Visible = hHeight != 0;
            // In right-to-left layout the vertical bar sits at x 0 and the horizontal bar starts
            // after it. Each bar stops short of the other, so the corner between them stays free.
            _vScrollBar.Bounds = new Rectangle(IsRightToLeft() ? 0 : size.Width - vWidth, 0,
                vWidth, Math.Max(0, size.Height - hHeight));
            _hScrollBar.Bounds = new Rectangle(IsRightToLeft() ? vWidth : 0, size.Height - hHeight,
                Math.Max(0, size.Width - vWidth), hHeight);
        }

        private void HandleHorizontalScroll(object sender, EventArgs e)
        {
            HorizontalOffset = _hScrollBar.Value;
        }

        private void HandleVerticalScroll(object sender, EventArgs e)
        {
            // Ignores Value changes the table made itself, which are already applied.
            if (GetFlag(FlagSettingVerticalScrollbarValues))
                return;
            // A pending edit is committed before its row may scroll away.
            InternalValidateEditing();
            VerticalScrollTo(_vScrollBar.Value);
        }

        /// <summary>
        /// The arrows scroll by whole rows; dragging the thumb marks the first visible row as
        /// adjusting until it is released.
        /// </summary>
        private void HandleVerticalScrollBarScroll(object sender, ScrollEventArgs e)
        {
            switch (e.Type)
            {
            case ScrollEventType.SmallDecrement:
            case ScrollEventType.SmallIncrement:
                // An arrow moves to a row boundary instead of by a fixed pixel step. A result of
                // -1 leaves the bar's own proposed value.
                int value = GetNewScrollBarValue(e.Type);
                if (value >= 0)
                    e.NewValue = value;
                break;
            case ScrollEventType.ThumbTrack:
                // FirstVisibleRowAdjusting stays true until ThumbPosition or EndScroll ends the
                // drag.
                FirstVisibleRowAdjusting = true;
                break;
            case ScrollEventType.ThumbPosition:
            case ScrollEventType.EndScroll:
                FirstVisibleRowAdjusting = false;
                break;
            }
        }

        /// <summary>
        /// The vertical position after scrolling one row up or down, or -1 when the rows cannot
        /// scroll that way.
        /// </summary>
        internal int GetNewScrollBarValue(ScrollEventType type)
        {
            if (RowCount == 0)
                return -1;
            int first = FirstVisibleRow;
            if (type == ScrollEventType.SmallDecrement)
            {
                // If the first visible row is partly scrolled off, Up first shows its top;
                // otherwise Up goes to the previous row. With 20-pixel rows at offset 30, row 1
                // starts at 20 < 30, giving 20; at offset 20, row 0 gives 0.
                int position = PositionFromRowIndex(first);
                if (position < VerticalOffset)
                    return position;
                return first > 0 ? PositionFromRowIndex(first - 1) : -1;
            }
            if (type == ScrollEventType.SmallIncrement)
            {
                // Down stops at the last row or at the bottom. The target is capped at
                // MaxVerticalOffset, so the last page is not scrolled past.
                if (first + 1 >= RowCount || VerticalOffset >= MaxVerticalOffset)
                    return -1;
                return Math.Min(PositionFromRowIndex(first + 1), MaxVerticalOffset);
            }
            return -1;
        }

        public int GetColumnsWidth()
        {
            int width = 0;
            foreach (TableColumn column in _columns)
                width += column.Width;
            return width;
        }

        public void EnsureRowVisible(int row)
        {
            EnsureRowVisible(row, row);
        }

        /// <summary>
        /// Scrolls so that the rows from first to last are shown, or as many as fit from first.
        /// </summary>
        public void EnsureRowVisible(int first, int last)
        {
            if (RowCount == 0)
                return;
            first = Math.Max(0, Math.Min(first, RowCount - 1));
            // A last index below first is raised to first, so a reversed range shows only the
            // first row.
            last = Math.Max(first, Math.Min(last, RowCount - 1));
            int top = PositionFromRowIndex(first);
            int bottom = PositionFromRowIndex(last + 1);
            int offset = VerticalOffset;
            // The bottom is fitted first and the top last, so when the range is taller than the
            // view its first row wins. With a 100-pixel view and rows from 0 to 300 wanted, the
            // bottom gives offset 200, then the top resets it to 0.
            if (bottom > offset + GetVisibleHeight())
                offset = bottom - GetVisibleHeight();
            if (top < offset)
                offset = top;
            if (offset != VerticalOffset)
                VerticalScrollTo(offset);
        }

        /// <summary>
        /// Scrolls so that a cell is shown.
        /// </summary>
        public void EnsureVisible(int row, int column)
        {
            EnsureRowVisible(row);
            // A column out of range still scrolls its row into view.
            if (column < 0 || column >= _columns.Count)
                return;
            // A column's start is the sum of the widths before it, in unscrolled pixels.
            int start = 0;
            for (int i = 0; i < column; i++)
                start += _columns[i].Width;
            int end = start + _columns[column].Width;
            int offset = HorizontalOffset;
            int width = CellsRectangle.Width;
            if (end > offset + width)
                offset = end - width;
            if (start < offset)
                offset = start;
            // The HorizontalOffset setter clamps at 0 and repaints only on a change.
            HorizontalOffset = offset;
        }

        /// <summary>
        /// The bounds of a column from the top of its header to the bottom of the cells.
        /// </summary>
        public Rectangle GetColumnBounds(int column)
        {
            Rectangle cells = CellsRectangle;
            int start = 0;
            for (int i = 0; i < column; i++)
                start += _columns[i].Width;
            int width = _columns[column].Width;
            // Left to right, columns run rightward from the cells' left edge minus the offset;
            // right to left, they run leftward from the right edge plus it. With cells.X 40,
            // widths 100 and 80, and offset 30, column 1 starts at 40 + 100 - 30 = 110.
            int x = IsRightToLeft() ? cells.Right - start - width + HorizontalOffset
                : cells.X + start - HorizontalOffset;
            // The rectangle starts at y 0, so it includes the column header.
            return new Rectangle(x, 0, width, cells.Bottom);
        }

        /// <summary>
        /// The bounds of a row, its header included.
        /// </summary>
        public Rectangle GetRowBounds(int row)
        {
            Rectangle cells = CellsRectangle;
            // The row header lies left of the cells, or right of them in right-to-left layout,
            // where x stays at the cells' left and the width runs past them.
            int x = IsRightToLeft() ? cells.X : cells.X - VisibleRowHeaderWidth;
            return new Rectangle(x, GetRowPosition(row), cells.Width + VisibleRowHeaderWidth, GetRowHeight(row));
        }

        public Rectangle GetRowBounds(int fromIndex, int toIndex)
        {
            // The union of the two end rows also covers every row between them.
            return Rectangle.Union(GetRowBounds(fromIndex), GetRowBounds(toIndex));
        }

        public Rectangle GetCellBounds(int row, int column)
        {
            Rectangle bounds = GetColumnBounds(column);
            // The column gives x and width, and the row gives y and height.
            return new Rectangle(bounds.X, GetRowPosition(row), bounds.Width, GetRowHeight(row));
        }

        /// <summary>
        /// The column under an x position of the cells area, or -1.
        /// </summary>
        public int ColumnFromPoint(int x)
        {
            Rectangle cells = CellsRectangle;
            // An x outside the cells area, such as in a row header, gives -1 even if a scrolled
            // column lies behind it.
            if (x < cells.Left || x >= cells.Right)
                return -1;
            for (int i = 0; i < _columns.Count; i++)
            {
                Rectangle bounds = GetColumnBounds(i);
                if (x >= bounds.Left && x < bounds.Right)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The row nearest to a y position, or -1 when there are no rows.
        /// </summary>
        internal int ClosestRowFromPosition(int y)
        {
            if (RowCount == 0)
                return -1;
            // The header height is removed and the scroll offset added to turn client y into a row
            // position. A y above or below the rows is clamped to the first or last row.
            int row = RowIndexFromPosition(y - VisibleColumnHeaderHeight + VerticalOffset);
            return Math.Max(0, Math.Min(row, RowCount - 1));
        }

        /// <summary>
        /// Tells what is at a point: a column header or its resize edge, a row header or its
        /// resize edge, or a cell.
        /// </summary>
        public HitTestInfo HitTest(Point point)
        {
            HitTestInfo info = new HitTestInfo();
            info.row = -1;
            info.column = -1;
            info.type = HitTestType.None;
            bool rtl = IsRightToLeft();
            Rectangle cells = CellsRectangle;
            // Points below the cells area or over the vertical scroll bar hit nothing.
            if (point.Y < 0 || point.Y >= cells.Bottom || point.X < (rtl ? VScrollBarWidth : 0) ||
                point.X >= (rtl ? ClientSize.Width : ClientSize.Width - VScrollBarWidth))
                return info;
            // The row header is left of the cells, or right of them in right-to-left layout.
            bool inRowHeader = rtl ? point.X >= cells.Right : point.X < cells.X;
            if (point.Y < VisibleColumnHeaderHeight)
            {
                // The corner where the two headers meet hits nothing.
                if (inRowHeader)
                    return info;
                // A resize edge is 2 pixels on either side of a column's right border, or left
                // border in right-to-left layout. It is tested before the header, so it wins near
                // the border.
                for (int i = 0; i < _columns.Count; i++)
                {
                    Rectangle bounds = GetColumnBounds(i);
                    if (Math.Abs(point.X - (rtl ? bounds.Left : bounds.Right)) <= 2)
                    {
                        info.column = i;
                        info.type = HitTestType.ColumnResize;
                        return info;
                    }
                }
                info.column = ColumnFromPoint(point.X);
                if (info.column >= 0)
                    info.type = HitTestType.ColumnHeader;
                return info;
            }
            int row = RowIndexFromPosition(point.Y - VisibleColumnHeaderHeight + VerticalOffset);
            // Below the last row nothing is hit.
            if (row >= RowCount)
                return info;
            info.row = row;
            if (inRowHeader)
            {
                Rectangle bounds = GetRowBounds(row);
                info.type = HitTestType.RowHeader;
                // The bottom 2 pixels of a row header resize that row. The top 2 pixels resize the
                // row above, except on row 0.
                if (point.Y >= bounds.Bottom - 2)
                    info.type = HitTestType.RowResize;
                else if (point.Y <= bounds.Top + 1 && row > 0)
                {
                    info.row = row - 1;
                    info.type = HitTestType.RowResize;
                }
                return info;
            }
            info.column = ColumnFromPoint(point.X);
            if (info.column >= 0)
                info.type = HitTestType.Cell;
            return info;
        }

        // The slot of the expand box in the tree column of a row.
        private Rectangle GetExpandBoxSlot(Rectangle cell, int level)
        {
            // Slot l covers 16 pixels starting l * 16 from the cell's left, or from its right in
            // right-to-left layout. For example, level 2 in a cell at x 100 gives a slot at x 132.
            int x = IsRightToLeft() ? cell.Right - (level + 1) * TreeIndent : cell.X + level * TreeIndent;
            return new Rectangle(x, cell.Y, TreeIndent, cell.Height);
        }

        // The part of a tree column cell left for the text, after the indentation and box.
        private Rectangle GetTreeTextBounds(Rectangle cell, int row)
        {
            // The text starts after level + 1 slots, the last of which holds the expand box, so
            // level 1 leaves 32 pixels. The indent is capped at the cell width, so a narrow cell
            // gives width 0 rather than a negative one.
            int indent = Math.Min(cell.Width, (GetNodeLevel(GetValueAt(row)) + 1) * TreeIndent);
            // In right-to-left layout the indent is taken off the right, so only the width
            // shrinks.
            if (!IsRightToLeft())
                cell.X += indent;
            cell.Width -= indent;
            return cell;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Scroll ranges are updated before the bars are laid out and the editor placed.
            UpdateScroll();
            LayoutScrollBars();
            PlaceEditControl();
            InternalInvalidate();
        }
#endregion Scrolling and geometry

#region Painting
        /// <summary>
        /// Occurs for each cell while OwnerDraw is set.
        /// </summary>
        [Category("Behavior"), Description("Occurs when the table draw cells in owner draw mode.")]
        public event DrawTableCellEventHandler DrawTableCell
        {
            add { DrawCellEvent += value; }
            remove { DrawCellEvent -= value; }
        }

        protected virtual void OnDrawTableCell(DrawTableCellEventArgs e)
        {
            // With no DrawTableCell handler, the cell falls back to the default drawing.
            if (DrawCellEvent != null)
                DrawCellEvent(this, e);
            else
                e.DrawDefault = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintTable(e.Graphics);
            base.OnPaint(e);
        }

        /// <summary>
        /// Draws the table into an image of its client area, scroll bars included.
        /// </summary>
        public Image ToImage()
        {
            // A handle is created first, so the control has its layout before drawing into an
            // image.
            if (!IsHandleCreated)
                CreateControl();
            UpdateScroll();
            LayoutScrollBars();
            // The size is at least 1 by 1, because a Bitmap cannot have a zero dimension.
            Bitmap image = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            using (Graphics g = Graphics.FromImage(image))
            {
                PaintTable(g);
                // PaintTable draws the table alone. The child scroll bars are drawn by
                // ScrollBarWrapper, and the corner between them is filled by hand.
                if (IsVScrollBarVisible)
                    using (ScrollBarWrapper scrollBar = new ScrollBarWrapper(_vScrollBar))
                        scrollBar.Paint(g);
                if (IsHScrollBarVisible)
                    using (ScrollBarWrapper scrollBar = new ScrollBarWrapper(_hScrollBar))
                        scrollBar.Paint(g);
                if (IsVScrollBarVisible && IsHScrollBarVisible)
                    g.FillRectangle(SystemBrushes.Control, _vScrollBar.Left, _hScrollBar.Top,
                        _vScrollBar.Width, _hScrollBar.Height);
            }
            return image;
        }

        private void PaintTable(Graphics g)
        {
            using (Brush background = new SolidBrush(BackgroundColor))
                g.FillRectangle(background, ClientRectangle);
            Rectangle cells = CellsRectangle;
            // PaintRows returns the bottom of the last painted row, so vertical grid lines stop
            // there instead of running into the empty area.
            int last = PaintRows(g, cells);
            PaintGridLines(g, cells, last);
            // Headers are drawn after the rows and grid lines.
            if (ColumnHeadersVisible)
                PaintColumnHeaders(g, cells);
        }

        // Paints the rows in view and returns the bottom of the last one.
        private int PaintRows(Graphics g, Rectangle cells)
        {
            int bottom = cells.Y;
            bool rtl = IsRightToLeft();
            // Painting starts at the first visible row and stops at the first row whose top is
            // past the cells' bottom.
            for (int row = FirstVisibleRow; row < RowCount; row++)
            {
                int y = GetRowPosition(row);
                if (y >= cells.Bottom)
                    break;
                int height = GetRowHeight(row);
                bottom = y + height;
                if (RowHeadersVisible)
                {
                    Rectangle header = new Rectangle(rtl ? cells.Right : cells.X - VisibleRowHeaderWidth, y,
                        VisibleRowHeaderWidth, height);
                    GraphicsState headerState = g.Save();
                    // The header is clipped to the cells' vertical span, so a partly scrolled row
                    // header stays out of the column header band.
                    g.IntersectClip(new Rectangle(header.X, cells.Y, header.Width, cells.Height));
                    PaintHeaderCell(g, header);
                    if (row == _currentRow)
                        PaintCurrentRowMarker(g, header);
                    g.Restore(headerState);
                }
                GraphicsState state = g.Save();
                g.IntersectClip(cells);
                for (int column = 0; column < _columns.Count; column++)
                {
                    Rectangle bounds = GetCellBounds(row, column);
                    // Only columns that overlap the cells area are painted.
                    if (bounds.Right > cells.Left && bounds.Left < cells.Right)
                        PaintCell(g, bounds, row, column);
                }
                g.Restore(state);
            }
            return bottom;
        }

        private void PaintCell(Graphics g, Rectangle bounds, int row, int column)
        {
            bool selected = IsSelected(row);
            bool group = IsGroup(row);
            // Selection wins over the group color, which wins over alternation. Even rows use
            // BackColor and odd rows AlternatingBackColor.
            Color back = selected ? SelectionBackColor
                : group ? GroupBackColor : (row % 2 == 0 ? BackColor : AlternatingBackColor);
            Color fore = selected ? SelectionForeColor : ForeColor;
            if (_ownerDraw)
            {
                _ownerDrawArgs.Set(g, bounds, row, column, Font, fore, back, selected);
                OnDrawTableCell(_ownerDrawArgs);
                bool drawDefault = _ownerDrawArgs.DrawDefault;
                // The shared args are blanked, so no Graphics stays referenced after the call.
                _ownerDrawArgs.Set(null, Rectangle.Empty, -1, -1, null, Color.Empty, Color.Empty, false);
                // A handler that leaves DrawDefault false has drawn the cell itself.
                if (!drawDefault)
                    return;
            }
            using (Brush backBrush = new SolidBrush(back))
            using (Brush foreBrush = new SolidBrush(fore))
            {
                g.FillRectangle(backBrush, bounds);
                Rectangle textBounds = bounds;
                if (column == 0)
                {
                    PaintTreePart(g, bounds, row, fore);
                    // The tree lines and box take the indented part, and the value gets only what
                    // is left.
                    textBounds = GetTreeTextBounds(bounds, row);
                }
                // Group rows draw their value's ToString in the tree column only. Other rows hand
                // the text area to the column, which is skipped when the indentation has used up
                // the whole width.
                if (group)
                {
                    // A group row shows its group in the tree column only.
                    if (column == 0)
                        using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
                        {
                            format.LineAlignment = StringAlignment.Center;
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            if (IsRightToLeft())
                                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                            g.DrawString(GetValueAt(row).ToString(), Font, foreBrush, textBounds, format);
                        }
                }
                else if (textBounds.Width > 0)
                    _columns[column].Paint(g, textBounds, row, null, foreBrush, Font, IsRightToLeft());
            }
        }

        /// <summary>
        /// Draws the tree lines of a row and, for a parent, its expand box with a minus when
        /// expanded and a plus when collapsed.
        /// </summary>
        private void PaintTreePart(Graphics g, Rectangle cell, int row, Color color)
        {
            object node = GetValueAt(row);
            int level = GetNodeLevel(node);
            using (Pen pen = new Pen(Color.Gray))
            {
                pen.DashStyle = DashStyle.Dot;
                // Ancestors with a later sibling continue their vertical line through this row.
                object ancestor = node;
                // Walks from the node's own level up to level 0, moving to the parent at each
                // step, so slot l is paired with the ancestor at depth l.
                for (int l = level; l >= 0; l--, ancestor = _view.GetParent(ancestor))
                {
                    Rectangle slot = GetExpandBoxSlot(cell, l);
                    int cx = slot.X + slot.Width / 2;
                    int cy = slot.Y + slot.Height / 2;
                    bool hasNext = TreeModelUtil.GetSibling(_view, ancestor) != null;
                    if (l == level)
                    {
                        // At the node's own level, the line runs from the top to the middle, or
                        // through the whole row when a later sibling follows. A stub then points
                        // toward the text.
                        g.DrawLine(pen, cx, cell.Y, cx, hasNext ? cell.Bottom : cy);
                        g.DrawLine(pen, cx, cy, IsRightToLeft() ? slot.X : slot.Right, cy);
                    }
                    else if (hasNext)
                        g.DrawLine(pen, cx, cell.Y, cx, cell.Bottom);
                }
            }
            // Leaves get lines but no box.
            if (IsLeaf(row))
                return;
            Rectangle box = GetExpandBox(cell, level);
            g.FillRectangle(Brushes.White, box);
            g.DrawRectangle(Pens.Gray, box);
            int mx = box.X + box.Width / 2;
            int my = box.Y + box.Height / 2;
            g.DrawLine(Pens.Black, box.X + 2, my, box.Right - 2, my);
            if (!IsRowExpanded(row))
                g.DrawLine(Pens.Black, mx, box.Y + 2, mx, box.Bottom - 2);
        }

        private Rectangle GetExpandBox(Rectangle cell, int level)
        {
            Rectangle slot = GetExpandBoxSlot(cell, level);
            return new Rectangle(slot.X + (slot.Width - ExpandBoxSize) / 2,
                slot.Y + (slot.Height - ExpandBoxSize) / 2, ExpandBoxSize - 1, ExpandBoxSize - 1);
        }

        private void PaintHeaderCell(Graphics g, Rectangle bounds)
        {
            using (Brush back = new SolidBrush(HeaderBackColor))
                g.FillRectangle(back, bounds);
            // Flat mode draws only the bottom and right edges as separators. Otherwise a raised 3D
            // border is drawn.
            if (FlatMode)
            {
                g.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                g.DrawLine(SystemPens.ControlDark, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }
            else
                ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.RaisedInner);
        }

        private void PaintCurrentRowMarker(Graphics g, Rectangle header)
        {
            int cy = header.Y + header.Height / 2;
            int cx = header.X + header.Width / 2;
            // The marker points toward the cells: right in left-to-right layout, left in
            // right-to-left.
            Point[] triangle = IsRightToLeft()
                ? new Point[] { new Point(cx + 2, cy - 4), new Point(cx + 2, cy + 4), new Point(cx - 2, cy) }
                : new Point[] { new Point(cx - 2, cy - 4), new Point(cx - 2, cy + 4), new Point(cx + 2, cy) };
            using (Brush brush = new SolidBrush(HeaderForeColor))
                g.FillPolygon(brush, triangle);
        }

        private void PaintColumnHeaders(Graphics g, Rectangle cells)
        {
            int height = VisibleColumnHeaderHeight;
            bool rtl = IsRightToLeft();
            if (RowHeadersVisible)
                PaintHeaderCell(g, new Rectangle(rtl ? cells.Right : cells.X - VisibleRowHeaderWidth, 0,
                    VisibleRowHeaderWidth, height));
            GraphicsState state = g.Save();
            // Column headers are clipped to the cells' horizontal span, so scrolled columns do not
            // spill into the row header.
            g.IntersectClip(new Rectangle(cells.X, 0, cells.Width, height));
            using (Brush fore = new SolidBrush(HeaderForeColor))
            using (Brush back = new SolidBrush(HeaderBackColor))
            {
                for (int column = 0; column < _columns.Count; column++)
                {
                    Rectangle bounds = GetColumnBounds(column);
                    bounds.Height = height;
                    if (bounds.Right <= cells.Left || bounds.Left >= cells.Right)
                        continue;
                    PaintHeaderCell(g, bounds);
                    // Header content is inset by 2 pixels on each side.
                    bounds.Inflate(-2, 0);
                    _columns[column].PaintHeader(g, bounds, fore, back, rtl);
                }
                // While a column is dragged, a bar marks where it would go.
                if (GetFlag(FlagMovingColumn) && _destinationColumnIndex >= 0 &&
                    _destinationColumnIndex < _columns.Count)
                {
                    Rectangle target = GetColumnBounds(_destinationColumnIndex);
                    // The bar goes at the target's far edge when the drag moves away from the
                    // start side, and at its near edge otherwise; comparing with rtl mirrors this.
                    // Left to right, moving column 0 to 2 puts the bar at column 2's right edge.
                    int x = (_destinationColumnIndex > _movedColumn) != rtl ? target.Right - 2 : target.Left;
                    g.FillRectangle(fore, x, 0, 2, height);
                }
            }
            g.Restore(state);
        }

        private void PaintGridLines(Graphics g, Rectangle cells, int bottom)
        {
            if (_gridLineStyle == GridLineStyle.None || RowCount == 0)
                return;
            GraphicsState state = g.Save();
            g.IntersectClip(cells);
            using (Pen pen = new Pen(GridLineColor))
            {
                switch (_gridLineStyle)
                {
                case GridLineStyle.Dash: pen.DashStyle = DashStyle.Dash; break;
                case GridLineStyle.Dot: pen.DashStyle = DashStyle.Dot; break;
                case GridLineStyle.DashDot: pen.DashStyle = DashStyle.DashDot; break;
                case GridLineStyle.DashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
                }
                int left = cells.Left, right = cells.Right;
                // Horizontal lines span from the first to the last column, whichever side each is
                // on, so they end with the columns rather than at the cells' edge.
                if (_columns.Count > 0)
                {
                    Rectangle first = GetColumnBounds(0);
                    Rectangle lastColumn = GetColumnBounds(_columns.Count - 1);
                    left = Math.Min(first.Left, lastColumn.Left);
                    right = Math.Max(first.Right, lastColumn.Right);
                }
                for (int row = FirstVisibleRow; row < RowCount; row++)
                {
                    int y = GetRowPosition(row) + GetRowHeight(row) - 1;
                    // A row whose top is past the cells' bottom ends the loop, since y - height is
                    // its top minus one.
                    if (y - GetRowHeight(row) >= cells.Bottom)
                        break;
                    g.DrawLine(pen, left, y, right, y);
                }
                for (int column = 0; column < _columns.Count; column++)
                {
                    Rectangle bounds = GetColumnBounds(column);
                    int x = IsRightToLeft() ? bounds.Left : bounds.Right - 1;
                    // Vertical lines stop at the bottom of the last painted row.
                    g.DrawLine(pen, x, cells.Top, x, bottom - 1);
                }
            }
            g.Restore(state);
        }
#endregion Painting

#region Mouse and keyboard
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                base.OnMouseDown(e);
                _cancelInteraction = false;
                if (CanFocus && !ContainsFocus)
                    Focus();
                _lastMouseDown = new Point(e.X, e.Y);
                // Editing on button up is allowed only if this press qualifies below.
                _allowEditOnButtonUp = false;
                // Any new press cancels a pending delayed edit.
                if (_editTimer != null)
                {
                    _editTimer.Dispose();
                    _editTimer = null;
                }
                HitTestInfo hit = HitTest(_lastMouseDown);
                // A press anywhere but the editing cell commits and closes the edit before
                // anything else happens.
                if (IsEditing() && (hit.Type != HitTestType.Cell || hit.Row != _editingRow ||
                    hit.Column != _editingColumn))
                {
                    InternalValidateEditing();
                    StopEditing();
                }
                // Other buttons only select through RowMouseDown. They do not start resizing,
                // moving or expanding.
                if (e.Button != MouseButtons.Left)
                {
                    if (hit.Type == HitTestType.Cell || hit.Type == HitTestType.RowHeader)
                        RowMouseDown(e, hit);
                    return;
                }
                switch (hit.Type)
                {
                case HitTestType.ColumnResize:
                    if (CanResizeColumns)
                    {
                        SetFlag(FlagResizingColumn, true);
                        _resizedColumn = hit.Column;
                        _resizeColumnPos = e.X;
                        ColumnResizeDrawLine();
                    }
                    break;
                case HitTestType.RowResize:
                    if (CanResizeRows)
                        RowResizeDown(e, hit.Row);
                    break;
                case HitTestType.ColumnHeader:
                    if (CanMoveColumns)
                    {
                        // The drag starts with its target at the pressed column, so a release
                        // without motion moves nothing.
                        SetFlag(FlagMovingColumn, true);
                        _movedColumn = hit.Column;
                        _destinationColumnIndex = hit.Column;
                        _initialMoveColumnPos = e.X;
                        _movedColumnPos = e.X;
                    }
                    break;
                case HitTestType.Cell:
                case HitTestType.RowHeader:
                    // A double-click anywhere in the tree column of a parent row, or a single
                    // click on its expand box, toggles the row and skips selection.
                    if (hit.Type == HitTestType.Cell && hit.Column == 0 && !IsLeaf(hit.Row) &&
                        (e.Clicks == 2 || GetExpandBox(GetCellBounds(hit.Row, 0),
                            GetNodeLevel(GetValueAt(hit.Row))).Contains(e.X, e.Y)))
                    {
                        ToggleExpandRow(hit.Row);
                        break;
                    }
                    // A second click on the current cell of a selected row edits it, once the
                    // double-click time has passed (see OnMouseUp).
                    bool onCurrentCell = hit.Type == HitTestType.Cell && e.Clicks == 1 &&
                        hit.Row == _currentRow && hit.Column == _currentCol && IsSelected(hit.Row) &&
                        (ModifierKeys & (Keys.Shift | Keys.Control)) == 0;
                    RowMouseDown(e, hit);
                    // In a read-only table the delayed edit is never armed.
                    _allowEditOnButtonUp = onCurrentCell && !ReadOnly;
                    break;
                }
            }
            catch (Exception exc)
            {
                // Any failure during the press goes to UnhandledException, or is rethrown wrapped
                // when no handler listens.
                OnInteractionException(new UnhandledExceptionEventArgs(exc, false));
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // An edit is committed before the rows move.
            InternalValidateEditing();
            // Each notch scrolls by lines-per-notch row heights. One notch up (delta 120) with 3
            // lines and 20-pixel rows moves 60 pixels up.
            VerticalScrollTo(VerticalOffset -
                e.Delta * SystemInformation.MouseWheelScrollLines * PreferredRowHeight / 120);
        }

        private void ColumnResizeMove(MouseEventArgs e)
        {
            // Called once before and once after the position is updated.
            ColumnResizeDrawLine();
            Rectangle bounds = GetColumnBounds(_resizedColumn);
            // The column keeps at least 4 pixels.
            _resizeColumnPos = IsRightToLeft() ? Math.Min(e.X, bounds.Right - 4) : Math.Max(e.X, bounds.Left + 4);
            ColumnResizeDrawLine();
        }

        private void ColumnMovingMove(MouseEventArgs e)
        {
            _movedColumnPos = e.X;
            int column = ColumnFromPoint(e.X);
            // Past either end of the cells, the target is the nearest end column. Left of the
            // cells gives column 0 in left-to-right layout and the last column in right-to-left.
            if (column < 0)
                column = (e.X < CellsRectangle.Left) != IsRightToLeft() ? 0 : _columns.Count - 1;
            if (column != _destinationColumnIndex)
            {
                _destinationColumnIndex = column;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// Ends a column drag: a short drag is a click that makes the column current, a longer
        /// one moves the column to the column under the mouse.
        /// </summary>
        private void ColumnMoveUp(MouseEventArgs e)
        {
            SetFlag(FlagMovingColumn, false);
            // A drag within the system drag width counts as a click and makes the column current.
            if (Math.Abs(e.X - _initialMoveColumnPos) <= SystemInformation.DragSize.Width)
                CurrentColumn = _movedColumn;
            else if (_destinationColumnIndex != _movedColumn && _destinationColumnIndex >= 0)
                _columns.Move(_movedColumn, _destinationColumnIndex);
            InternalInvalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Arrows, Home and End are input keys, so they reach OnKeyDown instead of moving
            // focus.
            switch (keyData & Keys.KeyCode)
            {
            case Keys.Up:
            case Keys.Down:
            case Keys.Left:
            case Keys.Right:
            case Keys.Home:
            case Keys.End:
                return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Arrows, Home and End move the current row, Shift extending the selection from its
        /// anchor and Control leaving the selection; Left collapses a row or goes to its parent,
        /// Right expands it; F2 edits the current cell.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys are left to the editor while one is open, and ignored when there are no rows.
            if (e.Handled || RowCount == 0 || IsEditing())
                return;
            int row = _currentRow;
            switch (e.KeyCode)
            {
            case Keys.Up: row--; break;
            case Keys.Down: row++; break;
            case Keys.Home: row = 0; break;
            case Keys.End: row = RowCount - 1; break;
            case Keys.Left:
                // Left collapses an expanded parent in place. Otherwise it goes to the parent's
                // row when the parent is shown as a row.
                if (!IsLeaf(row) && IsRowExpanded(row))
                    CollapseRow(row);
                else if (IndexOfRow(GetParent(GetValueAt(row))) >= 0)
                    row = IndexOfRow(GetParent(GetValueAt(row)));
                break;
            case Keys.Right:
                // Right only expands the row; the current row does not move to a child.
                if (!IsLeaf(row) && !IsRowExpanded(row))
                    ToggleExpandRow(row);
                break;
            case Keys.F2:
                EditCell(_currentRow, _currentCol);
                e.Handled = true;
                return;
            default:
                return;
            }
            // Clamping keeps Up at row 0 and Down at the last row.
            row = Math.Max(0, Math.Min(row, RowCount - 1));
            SetCurrentCell(row, _currentCol);
            EnsureRowVisible(row);
            // Shift selects from the anchor to the new row. Control moves the current row without
            // touching the selection. A plain key selects only the new row and makes it the
            // anchor.
            if (e.Shift && MultiSelect && ValidSelectionAnchor())
                SetSelectionInterval(_selectionAnchor, row);
            else if (!e.Control)
            {
                _selectionAnchor = row;
                SetSelectionInterval(row, row);
            }
            e.Handled = true;
        }
#endregion Mouse and keyboard

#region Editing
        public bool IsEditing()
        {
            // Editing is tracked by the editor reference, which StopEditing clears first.
            return _cellEditor != null;
        }

        [Browsable(false)]
        public int EditingRow
        {
            get { return _editingRow; }
        }

        [Browsable(false)]
        public int EditingColumn
        {
            get { return _editingColumn; }
        }

        /// <summary>
        /// Starts editing a cell with its column's editor, or the default one, unless the table
        /// or the cell is read-only.
        /// </summary>
        public void EditCell(int row, int column)
        {
            if (ReadOnly || row < 0 || row >= RowCount || column < 0 || column >= _columns.Count)
                return;
            TableColumn tableColumn = _columns[column];
            if (!tableColumn.IsRowEditable(row))
                return;
            // Any previous edit is dropped without a commit before the new cell becomes current.
            StopEditing();
            SetCurrentCell(row, column);
            EnsureVisible(row, column);
            ITreeTableCellEditor editor = tableColumn.CellEditor;
            // Columns without their own editor get a default one, created on first use. TimeSpan
            // columns share a separate instance from the other columns.
            if (editor == null && tableColumn.PropertyDescriptor.PropertyType == typeof(TimeSpan))
            {
                if (_defaultTimeSpanEditor == null)
                    _defaultTimeSpanEditor = new DefaultTreeTableCellEditor();
                editor = _defaultTimeSpanEditor;
            }
            else if (editor == null)
            {
                if (_defaultEditor == null)
                    _defaultEditor = new DefaultTreeTableCellEditor();
                editor = _defaultEditor;
            }
            _cellEditor = editor;
            _editingRow = row;
            _editingColumn = column;
            // The editor gets its control from the cell's current value and selection state.
            _editorComp = editor.GetEditorControl(this, tableColumn.GetColumnValueAtRow(row),
                IsSelected(row), row, column);
            editor.EditingValidated += new EventHandler(EditorValidated);
            editor.EditingStopped += new EventHandler(EditorStopped);
            // The control is added to the table only when it is not already a child.
            if (_editorComp.Parent != this)
                Controls.Add(_editorComp);
            PlaceEditControl();
            _editorComp.Focus();
            InternalInvalidate();
        }

        // The editor validated its value: it goes to the cell.
        private void EditorValidated(object sender, EventArgs e)
        {
            TableColumn column = _columns[_editingColumn];
            // The flag makes RefreshNode keep the editor open if the write raises a model change.
            _settingValueWithEditor = true;
            try
            {
                column.SetColumnValueAtRow(_editingRow, _cellEditor.Value);
            }
            finally
            {
                _settingValueWithEditor = false;
            }
            // The column is then told that its own property changed on this row.
            column.RowsChanged(new object[] { GetValueAt(_editingRow) }, new int[] { _editingRow },
                column.MappingName);
            InvalidateCell(_editingRow, _editingColumn);
        }

        private void EditorStopped(object sender, EventArgs e)
        {
            StopEditing();
        }

        /// <summary>
        /// Commits the edited value; a value the editor cannot read ends the edit unchanged.
        /// </summary>
        internal void InternalValidateEditing()
        {
            if (!IsEditing())
                return;
            try
            {
                // A FormatException means the entered text could not be read, so the edit is
                // closed and the cell keeps its value. Other exceptions go to the caller.
                _cellEditor.ValidateEditing();
            }
            catch (FormatException)
            {
                StopEditing();
            }
        }

        /// <summary>
        /// Ends editing without committing.
        /// </summary>
        public void StopEditing()
        {
            if (_cellEditor == null)
                return;
            ITreeTableCellEditor editor = _cellEditor;
            Control control = _editorComp;
            // State is cleared and handlers are removed before editor.StopEditing, so an
            // EditingStopped raised there does not run this method again.
            editor.EditingValidated -= new EventHandler(EditorValidated);
            editor.EditingStopped -= new EventHandler(EditorStopped);
            _cellEditor = null;
            _editorComp = null;
            _editingRow = -1;
            _editingColumn = -1;
            editor.StopEditing();
            if (control != null)
            {
                // Focus returns to the table only if the editor had it, so closing an edit does
                // not pull focus from elsewhere.
                bool focused = control.ContainsFocus;
                control.Visible = false;
                Controls.Remove(control);
                if (focused && CanFocus)
                    Focus();
            }
            InternalInvalidate();
        }

        /// <summary>
        /// Puts the editor over the text part of its cell, hidden when the cell is scrolled out.
        /// </summary>
        internal void PlaceEditControl()
        {
            if (_editorComp == null)
                return;
            Rectangle bounds = GetCellBounds(_editingRow, _editingColumn);
            // In the tree column the editor covers only the text part, leaving the lines and box
            // visible.
            if (_editingColumn == 0)
                bounds = GetTreeTextBounds(bounds, _editingRow);
            // The bounds are clipped to the cells area, and an editor scrolled out entirely is
            // hidden.
            bounds.Intersect(CellsRectangle);
            _editorComp.Visible = bounds.Width > 0 && bounds.Height > 0;
            if (_editorComp.Visible)
                _editorComp.Bounds = bounds;
        }

        /// <summary>
        /// Edits a cell once the double-click time has passed without another click.
        /// </summary>
        internal void StartTreeEditTimer(int row, int column)
        {
            // The mouse-up flag is cleared so the click does not also edit at once. The timer
            // waits one double-click time, at least 1 ms, and a new press in OnMouseDown disposes
            // it.
            _allowEditOnButtonUp = false;
            if (_editTimer != null)
                _editTimer.Dispose();
            _editTimer = new EditTreeTimer(this, row, column);
            _editTimer.Interval = Math.Max(1, SystemInformation.DoubleClickTime);
            _editTimer.Start();
        }
#endregion Editing
    }
}
