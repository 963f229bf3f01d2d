using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Views;
using ILOG.Views.Internal;
using ILOG.Views.Internal.Collections;

namespace ILOG.Views.Windows.Forms {
    /// <summary>
    /// Represents a table control used to display a hierarchy of data.
    /// </summary>
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider)), ToolboxItem(typeof(WinToolboxItem))]
    [Designer("ILOG.Views.Windows.Forms.Design.TreeTableDesigner")]
    [DefaultProperty("Columns")]
    public partial class TreeTable :
        Control,
        IRowController,
        ISupportInitialize {

        private const UInt64 FlagMultiSelect =         0x0001;
        private const UInt64 FlagReadOnly =            0x0002;
        private const UInt64 FlagUpdatingScroll =      0x0004;
        private const UInt64 FlagInitializing =        0x0008;
        private const UInt64 FlagInMultipleSelection = 0x0010;
        private const UInt64 FlagResizingRow =         0x0020;
        private const UInt64 FlagResizingColumn =      0x0040;
        private const UInt64 FlagCanResizeRow =        0x0080;
        private const UInt64 FlagCanResizeColumn =     0x0100;
        private const UInt64 FlagSettingVerticalScrollbarValues = 0x200;
        private const UInt64 FlagScrollingHorizontally= 0x400;
        private const UInt64 FlagMovingColumn =        0x0800;
        private const UInt64 FlagCanMoveColumn =       0x1000;
        private const UInt64 FlagLargeExpandCollapse = 0x2000;
        private const UInt64 FlagVScrollBarVisible =   0x4000;
        private const UInt64 FlagHScrollBarVisible =   0x8000;
        private const UInt64 FlagAutoExpand          = 0x10000;

        internal const int defaultRowHeaderWidth = 35;

        internal const int defaultPreferredColumnWidth = 75;

        internal const int xmargin = 2;

        internal const int ymargin = 1;

        private const int MIN = -1;
        private const int MAX = 2147483647;

        private License _license;
        private PrintingContext _printingContext;
        private TreeModelView _view;
        private TableColumnCollection _columns;

        private ArrayList _rows;
        private HashSet _selectedRows;
        private HashSet _expandedCollapsedRows;

        private Hashtable _tableRowsCache;
        private Hashtable _rowIndexes;

        private bool _adjusting;
        private bool _oldAdjusting;
        private bool _editingNavigation;
        private int _updating;
        private Font _headerFont;
        private Color _headerBackColor;
        private Color _headerForeColor;
        private Color _alternatingBackColor;
        private Color _backgroundColor;
        private Color _selectionBackColor;
        private Color _selectionForeColor;
        private Color _groupBackColor;
        private Color _gridLineColor;
        private GridLineStyle _gridLineStyle;

        private int _columnHeaderHeight;
        private int _rowHeaderWidth;
        private bool _rowHeaderVisible;
        private bool _columnHeaderVisible;
        private int _preferredRowHeight;
        private int _currentRow;
        private int _currentCol;
        private int _selectionAnchor;
        private int _preferredColumnWidth;
        private int _editingRow;
        private int _editingColumn;
        private int _horizontalOffset;
        private int _verticalOffset;
        private HScrollBar _hScrollBar;
        private VScrollBar _vScrollBar;
        private ScrollBarVisibility _vScrollBarVisibility;
        private ScrollBarVisibility _hScrollBarVisibility;

        private int _resizeRowPos;
        private int _resizedRow;
        private int _resizeColumnPos;
        private int _movedColumnPos;
        private int _destinationColumnIndex;
        private int _initialMoveColumnPos;
        private Point _lastMouseDown;
        private int _resizedColumn;
        private int _movedColumn;
        private Cursor _restoreCursor;
        private BorderStyle _borderStyle;
        private Timer _editTimer;
        private bool _allowEditOnButtonUp;

        internal ToolTip _tooltip;
        internal Rectangle _tooltipObject;
                                
        private UInt64 _flags;
        private FlatStyle _flatStyle;
        private bool _ownerDraw;
        private ITreeTableCellEditor _defaultEditor;
        private ITreeTableCellEditor _defaultTimeSpanEditor;
        private ITreeTableCellEditor _cellEditor;
        private Control _editorComp;
        private int _lastDragPosition;
        private int _fontHeight;
        private bool _columnsModified;
        private bool _hideExpandedParents;
        private bool _settingValueWithEditor;
        private NodeStateChangeEventHandler NodeStateChangingEvent;
        private NodeStateChangeEventHandler NodeStateChangedEvent;
        private RowControllerChangeEventHandler RowControllerChangedEvent;
        private Control _designHost;
        private bool _selectionAdjusting;
        private int _minSelectedIndex;
        private int _maxSelectedIndex;
        private int _firstChangedIndex;
        private int _lastChangedIndex;
        private int _firstAdjustedIndex;
        private int _lastAdjustedIndex;
        private DrawTableCellEventHandler DrawCellEvent;
        private TableSelectionChangedEventHandler SelectionChangedEvent;
        private DrawTableCellEventArgs _ownerDrawArgs;
        private UnhandledExceptionEventHandler UnhandledExceptionEvent;
        private bool _cancelInteraction;

        public TreeTable() : this(true) {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ValidateLicense(Type type, Object instance) {
            _license = LicenseManager.Validate(type, instance);
            if (_license.GetType() != typeof(ILOGLicense)) {
                throw new LicenseException(type, instance, "Invalid License");
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                _view.TreeModelChanged -= new TreeModelChangeEventHandler(TreeChanged);
                _view.TreeModel = null;
               
                // Dispose scroll bars
                if (_vScrollBar != null) _vScrollBar.Dispose();
                if (_hScrollBar != null) _hScrollBar.Dispose();

                // Dispose columns.
                foreach (TableColumn col in Columns) {
                    col.Dispose();
                }
                if (_license != null) {
                    _license.Dispose();
                    _license = null;
                }
            }
            base.Dispose(disposing);
        }

        internal bool IsGroup(int index) {
            Object value = GetValueAt(index);
            return !TreeModel.Contains(value);
        }

        /// <summary>
        /// Gets the child at the specified index.
        /// </summary>
        ///
        /// <param name="node">The parent node</param>
        /// <param name="index">The index of the child node in
        ///                    the built in order of the parent node</param>
        /// <returns>
        ///  The child at the specified index.
        /// </returns>
        public object GetChild(object node, int index) {
            return _view.GetChild(node, index);
        }

        /// <summary>
        /// Gets the number of children of a node.
        /// </summary>
        /// <param name="node">Node to be processed</param>
        /// <returns>
        ///  The number of children of this node.
        /// </returns>
        public int GetChildCount(object node) {
            return _view.GetChildCount(node);
        }

        /// <summary>
        /// Indicates if the node is Leaf or not.
        /// </summary>
        /// <param name="node">Node to be processed</param>
        /// <returns>
        ///  The result of this method can not be a real indication of the
        /// status of a node. It is used to optimize the look
        /// of the Tree. If the result is true then the node
        /// does not have any visible children, otherwise, some children
        /// may be visible depending on the state of the parent node.
        /// </returns>
        public bool IsLeaf(object node) {
            return _view.IsLeaf(node);
        }

        /// <summary>
        /// Gets the index of a given child node.
        /// </summary>
        /// <param name="node">The parent node</param>
        /// <param name="child">The child node</param>
        /// <returns>
        /// if "child" is a child of "node", the index of the child
        /// between [0, GetChildCount(node)-1] 
        /// If "child" is not a child of "node", the result is undefined.
        /// </returns>
        public int GetIndexOfChild(object node, object child) {
            return _view.GetIndexOfChild(node, child);
        }

        /// <summary>
        /// Gets the parent of a node.
        /// </summary>
        /// <param name="node">Node to be processed</param>
        /// <returns>
        ///  if "node" is not null or the root. The result is valid and is the
        /// parent of "node"
        /// else null.
        /// </returns>
        public object GetParent(object node) {
            return _view.GetParent(node);
        }

        /// <summary>
        /// Occurs when a node is about to be expanded or collapsed.
        /// </summary>
        [Category("Behavior"),Description("Occurs when a node is being expanded or collapsed.")]    
        public event NodeStateChangeEventHandler NodeStateChanging {
            add {
                NodeStateChangingEvent += value;
            }
            remove {
                NodeStateChangingEvent -= value;
            }
        }
        
        /// <summary>
        /// Fires the NodeStateChanging event.
        /// </summary>
        /// <param name="args">
        /// The arguments of the event
        /// </param>
        protected virtual void OnNodeStateChanging(NodeStateChangeEventArgs args) {
            if (NodeStateChangingEvent != null) {
                NodeStateChangingEvent(this, args);
            }
        }

        /// <summary>
        /// Occurs after a node has been expanded or collapsed.
        /// </summary>
        [Category("Behavior"),
        Description("Event fired after a node has been expanded or collapsed.")]    
        public event NodeStateChangeEventHandler NodeStateChanged {
            add {
                NodeStateChangedEvent += value;
            }
            remove {
                NodeStateChangedEvent -= value;
            }
        }
        
        /// <summary>
        /// Fires the NodeStateChanged event.
        /// </summary>
        /// <param name="args">
        /// The arguments of the event
        /// </param>
        protected virtual void OnNodeStateChanged(NodeStateChangeEventArgs args) {
            if (NodeStateChangedEvent != null) {
                NodeStateChangedEvent(this, args);
            }
        }

        /// <summary>
        /// Indicates if a row is a leaf row or not.
        /// </summary>
        /// <param name="row">The row number</param>
        /// <returns>
        ///  True if <c>row</c> is a leaf, false otherwise.
        /// </returns>
        public bool IsLeaf(int row) {
            Object value = GetValueAt(row);
            return _view.IsLeaf(value);
        }

        /// <summary>
        /// Indicates if a row is expanded or not.
        /// </summary>
        /// <param name="row"></param>
        /// <returns>
        ///  True if the row <c>row</c> is expanded, false
        /// otherwise.
        /// </returns>
        public bool IsRowExpanded(int row) {
            Object value = GetValueAt(row);
            // Under AutoExpand the set holds collapsed nodes; otherwise it holds expanded nodes.
            // The same membership test therefore flips meaning with the flag.
            return AutoExpand ? !_expandedCollapsedRows.Contains(value) : _expandedCollapsedRows.Contains(value);
        }

        /// <summary>
        /// Indicates if a row is expanded or not.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>
        ///   True if the row associated with <c>node</c> is expanded, false
        ///   otherwise.
        /// </returns>
        public bool IsRowExpanded(object node) {
            // A null node stands for the invisible root, which is always treated as expanded so
            // that top-level rows show.
            if (node == null) {
                return true;
            }
            return AutoExpand ? !_expandedCollapsedRows.Contains(node) : _expandedCollapsedRows.Contains(node);
        }

        /// <summary>
        /// If true, all rows are expanded by default.
        /// If false, all rows are collapsed by default. Rows are then displayed
        /// by expanding appropriate parent rows using ExpandRow.
        /// </summary>
        [Category("Behavior"),
        Description("Indicates the default expand/collapse state of tree nodes."),
        DefaultValue(true)]    
        public bool AutoExpand {
            get {
                return GetFlag(FlagAutoExpand);
            }
            set {
                // The flag is set before the set is recomputed, because the recompute reads
                // AutoExpand to decide which nodes to keep.
                if (AutoExpand != value) {
                    SetFlag(FlagAutoExpand, value);
                    if (DesignMode) {
                        RefreshFromModel();
                    } else {
                        RecomputeExpandedCollapsedRows();
                    }
                    OnAutoExpandChanged(EventArgs.Empty);
                    InternalInvalidate();
                }
            }
        }

        /// <summary>
        /// Builds the set for the new AutoExpand value from the old set, so each node keeps its
        /// visible state. When AutoExpand has just turned off, the old set holds the collapsed
        /// nodes, and a node that was not collapsed is now recorded as expanded. When it has just
        /// turned on, the old set holds the expanded nodes, and a node that was not expanded is now
        /// recorded as collapsed. Leaves are dropped because their state has no meaning.
        /// </summary>
        private void RecomputeExpandedCollapsedRow(object node, HashSet expandedCollapsedRows) {
            // This reads the old set in the field, while additions go to the new set passed in.
            // This works only because the field is replaced after the whole pass.
            bool isCollapsed = AutoExpand ? !_expandedCollapsedRows.Contains(node) : _expandedCollapsedRows.Contains(node);
            if (!AutoExpand) {
                if (!isCollapsed && !IsLeaf(node)) {
                    expandedCollapsedRows.Add(node);
                }
            } else if (isCollapsed && !IsLeaf(node)) {
                expandedCollapsedRows.Add(node);
            }
        }

        private void RecomputeExpandedCollapsedRows() {
            HashSet expandedCollapsedRows = new HashSet();
            foreach (TableRow row in _rows) {
                RecomputeExpandedCollapsedRow(row.value, expandedCollapsedRows);
            }
            // Cached rows are nodes that are hidden but still known. They are included so a node
            // keeps its state when it becomes visible again.
            foreach (TableRow row in _tableRowsCache.Values) {
                RecomputeExpandedCollapsedRow(row.value, expandedCollapsedRows);
            }
            // The old set is swapped out only at the end, because every call above still reads it.
            _expandedCollapsedRows = expandedCollapsedRows;
        }

        /// <summary>
        /// Occurs when the AutoExpand property is changed on the control.
        /// </summary>
        [Category("Property Changed"),
        Description("Occurs when the AutoExpand property is changed on the control.")]    
        public event EventHandler AutoExpandChanged {
            add {
                Events.AddHandler(EventAutoExpandChanged, value);
            } remove {
                Events.RemoveHandler(EventAutoExpandChanged, value);
            }
        }
        
        /// <summary>
        /// Raises the <c>AutoExpandChanged</c> event.
        /// </summary>
        protected virtual void OnAutoExpandChanged(EventArgs e) {
            FireEvent(EventAutoExpandChanged, e);
        }

        /// <summary>
        /// Indicates if expanded parent rows are hidden or not.
        /// </summary>
        [Browsable(false)]
        public bool HideExpandedParent {
            get { 
                return _hideExpandedParents;
            } set {
                _hideExpandedParents = value;
                RefreshFromModel();
            }
        }

        /// <summary>
        /// Expands the node passed as parameter.
        /// </summary>
        /// <param name="node">The node</param>
        public void ExpandRow(object node) {
            if (!IsRowExpanded(node) && !IsLeaf(node)) {
                NodeStateChangeEventArgs args = 
                    new NodeStateChangeEventArgs(node, true);
                    
                OnNodeStateChanging(args);
                if (args.Cancel) {
                    return;
                }

                // The set's meaning depends on AutoExpand: under AutoExpand, expanding removes the
                // node from the collapsed set; otherwise it adds the node to the expanded set.
                if (AutoExpand) {
                    _expandedCollapsedRows.Remove(node);
                } else {
                    _expandedCollapsedRows.Add(node);
                }
                // A node that is not shown as a row gets only its state changed. Its children
                // appear later, when an ancestor is expanded.
                int nodeIndex = IndexOfRow(node);
                if (nodeIndex != -1) {
                    ArrayList rows = GetVisibleRows(node);
                    // Children are inserted directly below the parent. With useCache true, heights
                    // stored when rows were removed are reused.
                    InsertRows(nodeIndex+1, rows, true);
                    // The parent is removed after its children are inserted, so nodeIndex still
                    // points at the parent when RemoveRows runs.
                    if (HideExpandedParent) {
                        RemoveRows(nodeIndex, 1, true);
                    }
                }

                OnNodeStateChanged(args);
            }
        }

        /// <summary>
        /// Expands a row.
        /// </summary>
        /// <param name="row">
        /// The row number to expand.
        /// </param>
        public void ExpandRow(int row) {
            ExpandRow(GetValueAt(row));
        }

        /// <summary>
        /// Collapses the node passed as a parameter.
        /// </summary>
        /// <param name="node">The node.</param>
        public void CollapseRow(object node) {
            if (IsRowExpanded(node)) {

                NodeStateChangeEventArgs args = 
                    new NodeStateChangeEventArgs(node, false);
                OnNodeStateChanging(args);

                if (args.Cancel) {
                    return;
                }

                int nodeIndex = IndexOfRow(node);
                if (nodeIndex != -1) {
                    int count;
                    // GetLastDescendant returns null when the node has no expanded children.
                    // Falling back to the node itself makes count zero, so nothing is removed.
                    object lastDescendant = GetLastDescendant(node);
                    // This runs while the node still counts as expanded, so the walk goes through
                    // its visible subtree. The set is updated only after the rows are removed.
                    if (lastDescendant == null) {
                        lastDescendant = node;
                    }
                    int lastDescendantIndex = IndexOfRow(lastDescendant);
                    if (lastDescendantIndex == -1) {
                        // is not visible
                        throw new IndexOutOfRangeException("CollapseRow: lastIndex == -1 !");
                    }
                    // The rows strictly after the node, up to and including its last visible
                    // descendant. For example, node at 4 and last descendant at 9 gives count 5,
                    // which removes rows 5 to 9.
                    count = IndexOfRow(lastDescendant)-nodeIndex;
                    if (count >0) {
                        // Removed rows go to the cache so their heights survive a later expand.
                        RemoveRows(nodeIndex+1, count, true);
                    }
                } else if (HideExpandedParent && GetChildCount(node) != 0) {
                    // if row node is not visible we may have to move it up since
                    // its expanded parent node is not visible any more
                    int indexFirst = IndexOfFirstDescendant(node);
                    int indexLast = IndexOfLastDescendant(node);
                    // no children or no index ?
                    if (indexFirst == -1 || indexLast == -1) {
                        return;
                    }
                    // For example, descendants at 3 to 7 remove 5 rows, and the node is then
                    // inserted at 3.
                    RemoveRows(indexFirst, indexLast - indexFirst + 1, true);
                    InsertRows(indexFirst, new object[] {node}, true);
                }

                // The state is recorded last, so the row removal above still sees the node as
                // expanded.
                if (AutoExpand) {
                    _expandedCollapsedRows.Add(node);
                } else {
                    _expandedCollapsedRows.Remove(node);
                }

                OnNodeStateChanged(args);
            }
        }

        /// <summary>
        /// Returns the first descendant of a given node.
        /// </summary>
        /// <param name="node">a tree node</param>
        /// <returns>the first descendant of the given node.
        ///          If it is not visible (i.e is an expanded parent) :
        ///          returns the first visible child of the node.
        /// </returns>
        public int IndexOfFirstDescendant(Object node) {
            // Walks down first children until one has a row. This skips expanded parents that are
            // hidden because HideExpandedParent is on.
            object child = TreeModelUtil.GetFirstChild(_view, node);
            while (child!=null) {
                int index = IndexOfRow(child);
                if (index!= -1) {
                    return index;
                }
                child = TreeModelUtil.GetFirstChild(_view, child);
            }
            return -1;
        }

        /// <summary>
        /// Returns the last descendant of a given node.
        /// </summary>
        /// <param name="node">a tree node</param>
        /// <returns>The last descendant of the given node.
        /// </returns>
        public int IndexOfLastDescendant(Object node) {
            object lastDescendant = GetLastDescendant(node);
            if (lastDescendant == null) {
                return -1;
            }
            return IndexOfRow(lastDescendant);
        }

        /// <summary>
        /// Collapses the node at <c>row</c> index.
        /// </summary>
        /// <param name="row">The row number to collapse. It must be a valid number.</param>
        public void CollapseRow(int row) {
            CollapseRow(GetValueAt(row));
        }

        /// <summary>
        /// Indicates if a node is visible.
        /// </summary>
        /// <param name="node">Node to be processed</param>
        /// <returns>
        /// True if the node is one of the rows in the table,
        /// or if the node is null.
        /// </returns>
        public bool IsRowVisible(
            object node) {
            return node == null || _rowIndexes.Contains(node);
        }

        private object GetPreviousVisible(object node) {
            // The previous row is the last visible descendant of the previous sibling, or the
            // sibling itself, or the parent when there is no previous sibling.
            object previousBrother = TreeModelUtil.GetUpSibling(_view, node);
            if (previousBrother == null) {
                return GetParent(node);
            }
            object lastDescendant = GetLastDescendant(previousBrother);
            if (lastDescendant == null) {
                return previousBrother;
            }
            return lastDescendant;
        }
        
        /// <summary>
        /// Pre-order successor: the first child if the node is expanded, otherwise the next sibling
        /// of the node or of its nearest ancestor that has one. Null means this is the last row.
        /// </summary>
        private object GetNextVisible(object node) {
            if (_view.GetChildCount(node)!= 0 &&
                IsRowExpanded(node)) {
                return TreeModelUtil.GetFirstChild(_view, node);
            }
            object brother = TreeModelUtil.GetSibling(_view, node);
            if (brother != null) {
                return brother;
            }
            object parentNode = _view.GetParent(node);
            while (parentNode != null) {
                brother = TreeModelUtil.GetSibling(_view, parentNode);
                if (brother != null) {
                    return brother;
                }
                parentNode = _view.GetParent(parentNode);
            }
            return null;
        }
               
        /// <summary>
        /// Expands all the descendants of the node passed as parameter, including
        /// this node.
        /// </summary>
        /// <param name="node"></param>
        public void ExpandAll(object node) {
            // Children are expanded before their parent. When the parent then expands,
            // GetVisibleRows already sees the whole expanded subtree, so the rows are inserted in
            // one batch.
            int count = GetChildCount(node);
            for (int i = 0; i < count; i++) {
                ExpandAll(GetChild(node, i));
            }
            // A null node is the root; it has no row and is never expanded itself.
            if (node != null && !IsRowExpanded(node)) {
                ExpandRow(node);
            }
        }

        /// <summary>
        /// Expands all the rows recursively starting at node <c>row</c>.
        /// </summary>
        /// <param name="row">The row number.</param>
        public void ExpandAll(int row) {
            ExpandAll(GetValueAt(row));
        }

        /// <summary>
        /// Expands all the node of the tree.
        /// </summary>
        public void ExpandAll() {
            // The flag stops InsertRows and RemoveRows from notifying, scrolling and repainting on
            // every node. A single notification is sent once all nodes are done. The finally block
            // makes sure an exception cannot leave the flag set.
            this.SetFlag(TreeTable.FlagLargeExpandCollapse, true);
            try {
                ExpandAll(null);
                OnRowControllerChanged(new RowControllerChangeEventArgs());
                UpdateScroll();
                InternalInvalidate();
            } finally {
                SetFlag(TreeTable.FlagLargeExpandCollapse, false);
            }
        }

        /// <summary>
        /// Expands the rows down to the given outline level and collapses
        /// the rows at that level.
        /// </summary>
        /// <param name="level">
        /// The expand level, starting at 1.
        /// </param>
        public void ShowOutlineLevel(int level) {
            // Levels start at 1, meaning only top-level rows are shown.
            if (level < 1) {
                throw new ArgumentOutOfRangeException("level must be greater or equal to 1");
            }
            this.SetFlag(TreeTable.FlagLargeExpandCollapse, true);
            try {
                // The internal level is one higher because the null root counts as a level.
                // Notification happens only if some node actually changed state.
                if (ShowOutlineLevel(null, level+1)) {
                    OnRowControllerChanged(new RowControllerChangeEventArgs());
                    UpdateScroll();
                    InternalInvalidate();
                }
            } finally {
                SetFlag(TreeTable.FlagLargeExpandCollapse, false);
            }
        }

        /// <summary>
        /// Returns true if any node below or at this one changed state. A level greater than 1
        /// means the node must be expanded; a level of exactly 1 means it must be collapsed.
        /// </summary>
        private bool ShowOutlineLevel(object node, int level) {
            bool result = false;
            if (level > 1) {
                int count = GetChildCount(node);
                // Nodes at the deepest expanded level collapse their children. Children are
                // visited last to first, so each collapse leaves the row indexes of earlier
                // siblings unchanged.
                if (level == 2) {
                    for (int i = 0; i < count; i++) {
                        // The recursive call is made first, so the ternary only accumulates the
                        // result and every child is still visited.
                        result = ShowOutlineLevel(GetChild(node, count - i - 1), level - 1) ? true : result;
                    }
                } else {
                    for (int i = 0; i < count; i++) {
                        result = ShowOutlineLevel(GetChild(node, i), level - 1) ? true : result;
                    }
                }
                // Children are handled before their parent is expanded, for the same reason as in
                // ExpandAll.
                if (node != null
                    && !IsLeaf(node)
                    && !IsRowExpanded(node)) {
                    ExpandRow(node);
                    result = true;
                }
            } else if (node != null
                && IsRowExpanded(node)) {
                CollapseRow(node);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Collapses all the descendants of the node passed as parameter, including
        /// this node.
        /// </summary>
        /// <param name="node"></param>
        public void CollapseAll(object node) {
            // Top-level nodes are collapsed first, which removes their rows quickly. The second
            // loop then resets the deeper nodes, which are now hidden and only have their state
            // changed. Both loops run last to first so earlier indexes stay stable.
            if (node == null) {
                int count = GetChildCount(null);
                for (int i = 0; i < count; i++) {
                    CollapseRow(GetChild(null, count - 1 - i));
                }
                for (int i = 0; i < count; i++) {
                    CollapseAll(GetChild(null, count - 1 - i));
                }
            } else {
                // The node is collapsed before its descendants, so its rows leave in one removal.
                // The descendants that are then hidden only have their state reset.
                if (IsRowExpanded(node)) {
                    CollapseRow(node);
                }
                int count = GetChildCount(node);
                for (int i = 0; i < count; i++) {
                    CollapseAll(GetChild(node, count - 1 - i));
                }
            }
        }

        /// <summary>
        /// Collapses all rows recursively starting at node <c>row</c>.
        /// </summary>
        /// <param name="row">The row number.</param>
        public void CollapseAll(int row) {
            CollapseAll(GetValueAt(row));
        }

        /// <summary>
        /// Collapses all the nodes of the tree.
        /// </summary>
        public void CollapseAll() {
            SetFlag(TreeTable.FlagLargeExpandCollapse, true);
            try {
                CollapseAll(null);
                OnRowControllerChanged(new RowControllerChangeEventArgs());
                UpdateScroll();
                InternalInvalidate();
            } finally {
                SetFlag(TreeTable.FlagLargeExpandCollapse, false);
            }
        }

        internal void ToggleExpandRow(int row) {
            if (IsLeaf(row)) {
                return;
            }
            
            if (IsRowExpanded(row)) {
                CollapseRow(row);
            } else {
                // The row after the node is saved before expanding. Its new index, minus one, is
                // the last inserted descendant. When there is no next row, the end of the table is
                // used instead.
                object bottomRow = (row + 1 < RowCount ? GetValueAt(row + 1) : null);
                ExpandRow(row);
                // If the row is still expanded (ExpandRow can fail if a NodeStateChanging event is cancelled),
                // ensure that all descendants are visible.
                if (IsRowExpanded(row)) {
                    // If the expand was cancelled the row is not expanded, so this block is
                    // skipped.
                    int nextRow = bottomRow != null ? IndexOfRow(bottomRow) : RowCount;
                    int lastVisibleRow = nextRow - 1;
                    // EnsureRowVisible scrolls so the span from the node to its last shown
                    // descendant is in view.
                    if (lastVisibleRow >= 0) {
                        EnsureRowVisible(row, lastVisibleRow);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the last child while each node is expanded, to find the last visible row of the
        /// subtree. Returns null when the node itself is not expanded or has no children.
        /// </summary>
        private object GetLastDescendant(object node) {
            object result = node;
            while (_view.GetChildCount(result) != 0
                && IsRowExpanded(result)) {
                result = TreeModelUtil.GetLastChild(_view, result);
            }
            return (result != node) ? result : null;
        }

        private object GetLastChild(object node) {
            return TreeModelUtil.GetLastChild(_view, node);
        }

        private object GetFirstChild(object node) {
            return TreeModelUtil.GetFirstChild(_view, node);
        }
                
        /// <summary>
        /// Indicates the beginning of the initialization process for this control.
        /// </summary>
        public void BeginInit() {
            // Nested BeginInit calls are not counted, so the first EndInit always ends
            // initialization.
            if (IsInitializing()) {
                return;
            }
            SetFlag(TreeTable.FlagInitializing, true);
        }

        /// <summary>
        /// Indicates the end of the initialization process for this control.
        /// </summary>
        public void EndInit() {
            if (!IsInitializing()) {
                return;
            }
            SetFlag(TreeTable.FlagInitializing, false);
            // Columns finish their own initialization only after the table leaves the initializing
            // state.
            foreach( TableColumn col in Columns ) {
                col.EndInitTable();
            }
        }

        /// <summary>
        ///   Indicates if this control is being initialized.
        /// </summary>
        /// <returns>
        ///   true if this control is being initialized,
        ///   false otherwise.
        /// </returns>
        public bool IsInitializing () {
            return GetFlag(TreeTable.FlagInitializing);
        }
#region IRowController interface
        /// <summary>
        /// Occurs when the row controller is changed.
        /// </summary>
        [Browsable(false)]
        public event RowControllerChangeEventHandler RowControllerChanged {
            add {
                RowControllerChangedEvent += value;
            }
            remove {
                RowControllerChangedEvent -= value;
            }            
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the first visible row
        /// is being changed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the first visible row is being changed.
        ///  <c>false</c> otherwise.
        /// When this property is set to false, a 
        /// <see cref="RowControllerChangeEventHandler"/> is sent and the <see cref="TreeTable"/>
        /// changes it display.
        /// </value>
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FirstVisibleRowAdjusting {
            get {   
                return _adjusting;
            }
            set {
                // The change event is sent only when adjusting ends, so a drag reports one final
                // position.
                if (_adjusting != value) {
                    _adjusting = value;
                    if (!_adjusting) {
                        OnRowControllerChanged(new RowControllerChangeEventArgs(FirstVisibleRow));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the first visible row.
        /// </summary>
        /// <value>
        /// The index of the first visible row in
        /// the TreeTable.
        /// </value>
        /// <exception cref="System.IndexOutOfRangeException">
        /// Setting this value with a value which is not between 0 and
        /// the <see cref="RowCount"/> minus 1 or between 0 and 0 when the
        /// <see cref="RowCount"/> is 0
        /// </exception>
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int FirstVisibleRow {
            get {
                return RowIndexFromPosition(VerticalOffset);
            }
            set {
                // An empty table accepts 0, which the check lets through.
                if (value < 0 || (RowCount != 0 && value >= RowCount)) {
                    throw new IndexOutOfRangeException("FirstVisibleRow must be  between 0 and the row count-1");
                }
                int position = PositionFromRowIndex(value);
                // The offset is clamped to the last full page, so setting a late row cannot scroll
                // past the end of the content.
                position = System.Math.Min(position, _vScrollBar.Maximum - _vScrollBar.LargeChange + 1);
                if (position != VerticalOffset) {
                    // A pending edit is validated before scrolling, because scrolling moves the
                    // editor's cell.
                    this.InternalValidateEditing();
                    VerticalScrollTo(position);
                }
            }
        }
#endregion IRowController interface

        /// <summary>
        /// Gets or sets the currently selected row.
        /// </summary>
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentRow {
            get {
                return _currentRow;
            }
            set {
                if (_currentRow != value) {
                    SetCurrentCell(value, _currentCol);
                    OnRowControllerChanged(new RowControllerChangeEventArgs(RowControllerAction.CurrentRow, CurrentRow));
                }
            }
        }

        /// <summary>
        /// Gets the position of the specified row.
        /// </summary>
        /// <param name="row">The row index</param>
        /// <returns>
        /// The position.
        /// </returns>
        public int GetRowPosition(int row) {
            // Converts a content position into client coordinates. The header height is added and
            // the scroll offset is subtracted, so the result can be negative or past the bottom.
            return VisibleColumnHeaderHeight + PositionFromRowIndex(row) - VerticalOffset;
        }
        
        /// <summary>
        /// Gets the height, in pixels, of the specified row.
        /// </summary>
        /// <param name="rowIndex">The row index. It must be a valid
        /// number between 0 and <see cref="RowCount"/>-1.</param>
        /// <returns>
        /// The height of the specified row.
        /// </returns>
        public int GetRowHeight(int rowIndex) {
            if (rowIndex < 0 || rowIndex >= _rows.Count) {
                throw new IndexOutOfRangeException("The value must be between 0 and RowCount-1");
            }
            return GetRow(rowIndex).height;
        }

        private bool InternalSetRowHeight(int rowIndex, int newHeight) {
            int prevHeight = this.GetRowHeight(rowIndex);
            if (prevHeight != newHeight) {
                TableRow row = GetRow(rowIndex);
                row.height = newHeight;
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Gets the height, in pixels, of the specified node.
        /// </summary>
        /// <param name="node">The node</param>
        /// <returns>
        /// The height of the specified node.
        /// </returns>
        public int GetRowHeight(object node) {
            // Nodes without a row still have a height: the cached height if there is one,
            // otherwise the preferred height.
            if (!_view.Contains(node)) {
                throw new ArgumentException(
                    "The node is not part of the tree table",
                    "node");
            }
            
            int index = IndexOfRow(node);
            if (index != -1) {
                return GetRowHeight(index);
            } else {
                TableRow row = _tableRowsCache[node] as TableRow;
                return row != null ? row.height : PreferredRowHeight;
            }
        }
        
        /// <summary>
        /// Sets the height, in pixels, of the specified node.
        /// </summary>
        /// <param name="node">The node</param>
        /// <param name="height">The height of the node.</param>
        public void SetRowHeight(object node, int height) {
            if (!_view.Contains(node)) {
                throw new ArgumentException(
                    "The node is not part of the tree table",
                    "node");
            }
            // A node that is hidden gets its height stored in the cache, where FindOrCreateRow
            // picks it up when the node is shown.
            int index = IndexOfRow(node);
            if (index != -1) {
                SetRowHeight(index, height);
            } else {
                TableRow row = _tableRowsCache[node] as TableRow;
                if (row != null) {
                    row.height = height;
                } else {
                    _tableRowsCache[node] = new TableRow(this, node, height);
                }
            }
        }

        /// <summary>
        /// Sets the height, in pixels, of the specified row.
        /// </summary>
        /// <param name="rowIndex">The row index. It must be a valid
        /// number between 0 and <see cref="RowCount"/>-1.</param>
        /// <param name="newHeight">The new height of the specified row.
        /// It must be a positive number.
        /// </param>
        /// <exception cref="System.IndexOutOfRangeException">
        /// <c>rowIndex</c> is the index of a unexisting row.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <c>newHeight</c> is the negative.
        /// </exception>
        public void SetRowHeight(int rowIndex, int newHeight) {
            if (rowIndex < 0 || rowIndex >= _rows.Count) {
                throw new IndexOutOfRangeException("rowIndex must be between 0 and RowCount-1");
            }

            if (newHeight < 0) {
                throw new ArgumentOutOfRangeException("row height must be a positive integer");
            }

            // Only the rows after the changed one move, so positions are recomputed from rowIndex
            // + 1 on. Nothing is done when the height is unchanged.
            if (InternalSetRowHeight(rowIndex, newHeight)) {
                RecomputeRowIndexesAndPositions(rowIndex + 1);
                OnRowControllerChanged(new RowControllerChangeEventArgs(rowIndex, newHeight));
                UpdateScroll();
                InternalInvalidate();
            }
        }

        /// <summary>
        /// Sets the height of all rows.
        /// </summary>
        /// <param name="height">The new height. It must be a non negative
        /// number.
        /// </param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <c>newHeight</c> is a negative number.
        /// </exception>
        public void SetRowHeights(int height) {
            // A height of 0 is allowed.
            if (height < 0) {
                throw new ArgumentOutOfRangeException("row height must be a positive integer");
            }

            foreach (TableRow row in _rows) {
                row.height = height;
            }

            // Cached rows are updated too, so rows that become visible later match the new height.
            foreach (TableRow row in _tableRowsCache.Values) {
                row.height = height;
            }

            if (PreferredRowHeight != height) {
                _preferredRowHeight = height;
            }

            RecomputeRowIndexesAndPositions(0);
            OnRowControllerChanged(new RowControllerChangeEventArgs());
            UpdateScroll();
            InternalInvalidate();
        }
        
        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        /// <value>
        /// The number of rows in this TreeTable. If the
        /// rows are collapsed. They are counted in this
        /// number even if they are not visible on the display.
        /// </value>
        [Browsable(false)]
        public int RowCount {
            get { return _rows.Count; }
        }
#region Rows management
                
        // public interface
        /// <summary>
        /// Gets the value associated with a row.
        /// </summary>
        /// <param name="rowIndex">The index of the row.
        /// It has to be a number between 0 and
        /// <see cref="RowCount"/>-1
        /// </param>
        /// <returns></returns>
        /// <exception cref="System.IndexOutOfRangeException">
        /// <c>rowIndex</c> is the index of a unexisting row.
        /// </exception>
        public object GetValueAt(int rowIndex) {
            if (rowIndex < 0 || rowIndex >= _rows.Count ) {
                throw new IndexOutOfRangeException(
                    "rowIndex must be between 0 and RowCount-1");
            }
            return ((TableRow)_rows[rowIndex]).value;
        }

        /// <summary>
        /// Gets the row index that is associated to the specified node.
        /// </summary>
        /// <param name="node">The node associated to the row.</param>
        /// <returns>
        /// The number of the row of the specified node.
        /// If the node is not displayed in the TreeTable because
        /// it is hidden under an expanded parent row, the returned
        /// value is -1.
        /// </returns>
        public int IndexOfRow(object node) {
            TableRow row = (TableRow)_rowIndexes[node];
            return (row != null) ? row.index : -1;
        }

        /// <summary>
        /// Removes all rows.
        /// </summary>
        /// <seealso cref="IRowController"/>
        private void RemoveAllRows() {
            if (this.RowCount != 0) {
                StopEditing();
                ClearSelection();
                // No row is current in the empty table; InsertRows makes the first row current.
                _currentRow = -1;
                _selectionAnchor = -1;
                _rows.Clear();
                _rowIndexes.Clear();
                _selectedRows.Clear();
                OnRowControllerChanged(new RowControllerChangeEventArgs());
                UpdateScroll();
                InternalInvalidate();
            }
        }
      
        /// <summary>
        /// Removes count rows starting at index. When cacheRows is true, removed rows are kept by
        /// node so their heights come back on reinsertion. A count of 0 is a no-op.
        /// </summary>
        protected void RemoveRows(int index, int count, bool cacheRows) {
            if (count == 0) {
                return;
            }
            
            // Selection and editing are adjusted before the rows go away, while the indexes still
            // refer to the old layout.
            RemoveSelectionInterval(index, index + count - 1, false);
            _selectionAnchor = -1;

            if (_cellEditor != null) {
                if ((EditingRow >= index) 
                    && (EditingRow <= index + count - 1)) {     
                    StopEditing();
                } else if (EditingRow > index + count - 1) {
                    // An editor below the removed span moves up by count rows.
                    _editingRow -= count;
                }
            }
                            
            for (int i = 0; i < count; i++) {
                TableRow row = (TableRow)_rows[index + i];
                // Index entries are removed one by one before RemoveRange, while each row is still
                // reachable by position.
                _rowIndexes.Remove(row.value);
                if (cacheRows) {
                    _tableRowsCache[row.value] = row;
                }
            }
            _rows.RemoveRange(index, count);

            // A current row below the span moves up by count. One inside the span stays put and is
            // only clamped below.
            if (_currentRow > index + count - 1) {
                _currentRow = System.Math.Max(0,_currentRow - count);
            }

            int rowCount = _rows.Count;
            // For example, removing the last 3 of 10 rows while the current row is 9 gives 7.
            // Moving it up by count would leave 6, so the clamp keeps it a valid index, or 0 when
            // the table is empty.
            if(_currentRow >= rowCount) {
                _currentRow = System.Math.Max(rowCount - 1, 0);
            }
            if (_selectedRows.Count > 0) {
                // The bounds shift only for the parts of the selection below the removed span. The
                // min and max bounds are approximate, not exact.
                if (index + count - 1 < _minSelectedIndex) {
                    _minSelectedIndex -= count;
                    _maxSelectedIndex -= count;
                } else if (index + count - 1 < _maxSelectedIndex) {
                    _maxSelectedIndex -= count;
                }
            }
            
            // Every row from index on gets a new index and position, because the rows after the
            // span moved up.
            RecomputeRowIndexesAndPositions(index);
            // During a large expand or collapse, notification, scrolling and repainting are
            // deferred to the caller.
            if (!GetFlag(TreeTable.FlagLargeExpandCollapse)) {
                OnRowControllerChanged(new RowControllerChangeEventArgs(RowControllerAction.Delete, index, count));
                UpdateScroll();
                InternalInvalidate();
            }
        }

        private void SetRows(IList rows, bool useCache) {
            // delete removed rows 
            RemoveAllRows();
   
            // Capacity is trimmed only when it is far larger than needed, to avoid reallocating
            // for small tables.
            if (_rows.Capacity > 3 *rows.Count &&
                _rows.Capacity > 1000) {
                _rows.TrimToSize();
            }
            InsertRows(0, rows, useCache);
        }

        private void EnsureRowCapacity(int count) {
            int capacity = _rows.Count + count;
            if (_rows.Capacity < capacity) {
                _rows.Capacity = capacity;
            }
        }

        protected void InsertRows(
            int index, 
            IList objects,
            bool useCache) {

            // Inserts the nodes as rows starting at index, which may range from 0 to RowCount.
            // Editing row, current row and selection bounds are shifted first, while they still
            // refer to the old indexes.
            int count = objects.Count;
            if (count == 0) {
                return;
            }
            
            // Move the editor if needed
            if (IsEditing() && EditingRow >= index) {
                _editingRow += count;
            }
            if (_currentRow >= index) {
                _currentRow += count;
            }

            if (!IsSelectionEmpty()) {
                if (_minSelectedIndex >= index) {
                    _minSelectedIndex += count;
                    _maxSelectedIndex += count;
                } else if (_maxSelectedIndex >= index) {
                    _maxSelectedIndex += count;
                }
            }

            _selectionAnchor = -1;
            // Clamps the current row into the new range, from 0 to the old count plus count minus
            // one.
            if (_currentRow < 0) {
                _currentRow = 0;
            } else if (_currentRow > _rows.Count + count - 1) {
                _currentRow = _rows.Count + count - 1;
            }

            // The raw nodes are inserted first to open space. Each slot is then replaced by its
            // TableRow below.
            _rows.InsertRange(index, objects);
 
            TableRow prevRow = index == 0 ? null : (TableRow)_rows[index - 1];
            for (int i = 0; i < count; i++) {
                Object value = objects[i];
                
                TableRow row = FindOrCreateRow(value, useCache);
                row.index = index + i;
                _rows[index + i] = row;
                _rowIndexes[value] = row;
                // Positions run on from the row before index. For example, with a previous row at
                // position 40 and height 20, the first new row starts at 60.
                row.position = prevRow == null ? 0 : prevRow.position + prevRow.height;
                prevRow = row;
            }

            // Rows after the inserted block move down, so their indexes and positions are
            // recomputed.
            RecomputeRowIndexesAndPositions(index + count);
            if (!GetFlag(TreeTable.FlagLargeExpandCollapse)) {
                OnRowControllerChanged(new RowControllerChangeEventArgs(RowControllerAction.Add, index, count));
                UpdateScroll();
                InternalInvalidate();
            }
        }

        private TableRow FindOrCreateRow(object value, bool useCache) {
            // A cached row carries the node's earlier height. It is removed from the cache so each
            // node has a single live row object.
            TableRow row = useCache ? _tableRowsCache[value] as TableRow : null;
            if (row != null) {
                // the row is taken out of the cache
                row.value = value;
                _tableRowsCache.Remove(value);
            }
            return row != null? row : new TableRow(this, value, PreferredRowHeight);
        }

        // rowIndex must from 0 to RowCount
        private void RecomputeRowIndexesAndPositions(int index) {
            TableRow prevRow = index == 0 ? null : (TableRow)_rows[index - 1];
            for (int rowCount = RowCount, i = index; i < rowCount; i++) {
                TableRow row = (TableRow)_rows[i];
                row.index = i;
                row.position = (prevRow == null) ? 0 : prevRow.position + prevRow.height;
                prevRow = row;
            }
        }

        // returns the position corresponding to a row index
        // by summing the heights of all the rows between
        // [0, rowIndex-1]
        // rowIndex must from 0 to RowCount
        private int PositionFromRowIndex(int rowIndex) {
            int rowCount = _rows.Count;
            if (rowCount == 0) {
                return 0;
            }
            // RowCount maps to the bottom edge of the last row. This is the total content height,
            // and it is used as an end position.
            if (rowIndex == rowCount) {
                // return position of last row
                TableRow row = GetRow(rowCount - 1);
                return row.position + row.height;
            }
            return GetRow(rowIndex).position;
        }
            

        // returns the rowIndex corresponding to a position
        // by using a binary search in the rows list
        // the result is between [0, RowCount]
        private int RowIndexFromPosition(int position) {
            int rowCount = _rows.Count;
            if (rowCount == 0) {
                return 0;
            }

            // performs a binary search for the first row ending after the position
            int rowMin = 0;
            int rowMax = rowCount;

            while (rowMax > rowMin) {
                int mid = ((rowMin + rowMax) / 2);
                // A row's bottom edge is the next row's start, or position plus height for the
                // last row.
                int positionMid = mid + 1 >= rowCount ? GetRow(mid).position + GetRow(mid).height : GetRow(mid + 1).position;
                if (position < positionMid) {
                    rowMax = mid;
                } else {
                    rowMin = mid + 1;
                }
            }

            return rowMin;
        }
               
        // internal
        private TableRow GetRow(int rowIndex) {
            return (TableRow)_rows[rowIndex];
        }

        private ArrayList GetVisibleRows(
            object node) {
            // The initial capacity only avoids regrowth for large subtrees. The list grows past it
            // as needed.
            ArrayList visibleRows = new ArrayList(2048);
            ComputeVisibleRows(node, visibleRows);
            return visibleRows;
        }
#endregion Rows management
    }
}
