/*
 * Presents a Windows Forms tree table as an ASP.NET image control. It owns one inner tree table,
 * forwards most properties, methods and IRowController members to it, and re-raises its events
 * with itself as sender. The inner control enters initialization on construction. It leaves it in
 * OnInit on a first request, or in LoadViewState on a postback once saved properties are restored.
 * Rendering draws the inner control to a bitmap, clicks on the image go back to it as pixel
 * points, and RenderImageMapAreas adds tooltip hotspots over visible cells.
 */
namespace ILOG.Views.Web.UI
{
    using ILOG.Views.Windows.Forms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Collections;

    using ILOG.Views.Internal;

    /// <summary>
    /// ParseChildren(false) makes ASP.NET hand each child element of the tag to AddParsedSubObject
    /// instead of mapping it to a property, which is how column markup reaches the Columns
    /// collection below.
    /// </summary>
    [DefaultProperty("Columns"),
     DefaultEvent("SelectionChanged"),
     ParseChildren(false),
     PersistChildren(false),
     ToolboxData("<{0}:TreeTable runat=server></{0}:TreeTable>"),
     Designer("ILOG.Views.Web.UI.Design.TreeTableDesigner"),
     LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    // CLASS
    public class TreeTable : ImageControl, IRowController
    {
        /// <summary>
        /// The single inner control that holds all tree, column, color and selection state; almost
        /// every public member of this class reads or writes it through InnerControl, and Dispose
        /// releases it.
        /// </summary>
        ILOG.Views.Windows.Forms.TreeTable _innerControl;

        // PUBLIC

        public TreeTable()
            : this(new ILOG.Views.Windows.Forms.TreeTable(false))
        {
        }

        /// <summary>
        /// Plain field, not a view state property, so its value comes from markup or code on each
        /// request and is consulted by FilterViewStateProperties when view state is saved or
        /// loaded.
        /// </summary>
        bool _enableColumnViewState = true;

        /// <summary>
        /// The order matters: the inner control is configured and its events hooked before
        /// BeginInit, and initialization is left open here so OnInit or LoadViewState can close it
        /// after markup and view state have been applied.
        /// </summary>
        protected TreeTable(ILOG.Views.Windows.Forms.TreeTable table)
        {
            // Runs before any field is set, so a failed license check leaves no half-built wrapper
            // with live event handlers on the inner control.
            table.ValidateLicense(typeof(TreeTable), this);
            _innerControl = table;
            _innerControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // The web control is only rendered as an image and clicked through OnClick, so the
            // inner grid is kept read-only and its cells are not edited in place.
            _innerControl.ReadOnly = true;
            // Each relay handler replaces the inner control as sender with this wrapper, so page
            // code subscribed to the wrapper's events sees the web control.
            _innerControl.RowControllerChanged += new RowControllerChangeEventHandler(RowControllerHasChanged);
            _innerControl.DrawTableCell += new DrawTableCellEventHandler(DrawOwnerTableCell);
            _innerControl.SelectionChanged += new TableSelectionChangedEventHandler(SelectionHasChanged);
            _innerControl.NodeStateChanging += new NodeStateChangeEventHandler(NodeStateIsChanging);
            _innerControl.NodeStateChanged += new NodeStateChangeEventHandler(NodeStateHasChanged);
            _innerControl.Columns.CollectionChanged += new TableColumnsChangeEventHandler(Columns_CollectionChanged);
            _innerControl.BeginInit();
        }

        /// <summary>
        /// Creates the inner control's window handle on first access, so every forwarded call below
        /// runs against a control whose handle exists even though it is never shown on screen.
        /// </summary>
        internal ILOG.Views.Windows.Forms.TreeTable InnerControl
        {
            get
            {
                if (_innerControl.IsHandleCreated == false)
                {
                    _innerControl.CreateControl();
                }
                return _innerControl;
            }
        }

        /// <summary>
        /// Handlers are removed with new delegate instances; this works because delegate removal
        /// compares target object and method, not the delegate reference.
        /// </summary>
        public override void Dispose()
        {
            _innerControl.RowControllerChanged -= new RowControllerChangeEventHandler(RowControllerHasChanged);
            _innerControl.DrawTableCell -= new DrawTableCellEventHandler(DrawOwnerTableCell);
            _innerControl.SelectionChanged -= new TableSelectionChangedEventHandler(SelectionHasChanged);
            _innerControl.NodeStateChanging -= new NodeStateChangeEventHandler(NodeStateIsChanging);
            _innerControl.NodeStateChanged -= new NodeStateChangeEventHandler(NodeStateHasChanged);
            _innerControl.Columns.CollectionChanged -= new TableColumnsChangeEventHandler(Columns_CollectionChanged);
            // The wrapper's own disposal runs first, and the inner control is disposed last, after
            // it no longer calls back into this object.
            base.Dispose();

            _innerControl.Dispose();
        }

        /// <summary>
        /// In design mode, each column that has a designer site is removed from that site's
        /// container whenever the column collection changes. Outside design mode, or when no site
        /// is set, the handler does nothing.
        /// </summary>
        void Columns_CollectionChanged(Object sender, TableColumnsChangeEventArgs e)
        {
            if (Site != null && Site.DesignMode)
            {
                foreach (TableColumn column in Columns)
                {
                    if (column.Site != null)
                    {
                        column.Site.Container.Remove(column);
                    }
                }
            }
        }

        /// <summary>
        /// Relays the inner control's row controller change to subscribers of RowControllerChanged;
        /// with no subscribers the event is dropped.
        /// </summary>
        void RowControllerHasChanged(Object sender, RowControllerChangeEventArgs e)
        {
            if (RowControllerChanged != null)
            {
                RowControllerChanged(this, e);
            }
        }

        /// <summary>
        /// Relays owner-draw requests; the same event args object is passed on, so drawing done by
        /// the page handler goes onto the inner control's graphics.
        /// </summary>
        void DrawOwnerTableCell(Object sender, DrawTableCellEventArgs e)
        {
            if (DrawTableCell != null)
            {
                DrawTableCell(this, e);
            }
        }

        /// <summary>
        /// Re-raises selection changes from the inner control, for example those caused by
        /// SetSelected or by a click forwarded in OnClick.
        /// </summary>
        void SelectionHasChanged(Object sender, TableSelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Passes the same args object through, so anything a page handler sets on it is visible to
        /// the inner control once the handler returns.
        /// </summary>
        void NodeStateIsChanging(Object sender, NodeStateChangeEventArgs e)
        {
            if(NodeStateChanging != null) {
                NodeStateChanging(this, e);
            }
        }

        void NodeStateHasChanged(Object sender, NodeStateChangeEventArgs e)
        {
            if(NodeStateChanged != null) {
                NodeStateChanged(this, e);
            }
        }

        // IMPLEMENTES IROWCONTROLLER

        public object GetChild(object node, int index)
        {
            // IRowController tree navigation is delegated unchanged; node objects are those of the
            // inner control's tree model.
            return InnerControl.GetChild(node, index);
        }

        public int GetChildCount(object node)
        {
            return InnerControl.GetChildCount(node);
        }

        public bool IsLeaf(object node)
        {
            return InnerControl.IsLeaf(node);
        }

        public int GetIndexOfChild(object node, object child)
        {
            return InnerControl.GetIndexOfChild(node, child);
        }

        public object GetParent(object node)
        {
            return InnerControl.GetParent(node);
        }

        [DefaultValue(true),
         Description("Whether the control automatically saves its columns for use in round-trips."),
         Category("Behavior")]
        public bool EnableColumnViewState
        {
            // Read by FilterViewStateProperties; when false, column definitions are not
            // round-tripped and must be rebuilt from markup or code on each request.
            get 
            {
                return _enableColumnViewState;
            }
            set
            {
                _enableColumnViewState = value;
            }
        }

        // OVERRIDED WEB CONTROL PROPERTIES

        [Category("Colors")]
        public override System.Drawing.Color BorderColor
        {
            get { return base.BorderColor; }
            set { base.BorderColor = value; }
        }

        /// <summary>
        /// The getter always reports pixels, because the inner control stores an integer width.
        /// </summary>
        [ViewStateProperty]
        public override Unit Width
        {
            get
            {
                return Unit.Pixel(InnerControl.Width);
            }
            set
            {
                // Only the numeric part of the Unit is used and truncated: Unit.Percentage(50)
                // becomes a width of 50 pixels, and 120.7px becomes 120.
                InnerControl.Width = (Int32)value.Value;
                // override the Unit type with the pixel (set in the previous line) value.
                base.Width = InnerControl.Width;
            }
        }

        [ViewStateProperty]
        public override Unit Height
        {
            get
            {
                return Unit.Pixel(InnerControl.Height);
            }
            set
            {
                // Same conversion as Width: the unit type is dropped and the value truncated to
                // whole pixels.
                InnerControl.Height = (Int32)value.Value;
                // override the Unit type with the pixel (set in the previous line) value.
                base.Height = InnerControl.Height;
            }
        }

        // TEXT PROPERTIES

        [ViewStateProperty,
         AmbientValue(null),
         Description("The font used to draw text."),
         Category("Appearance")]
        public System.Drawing.Font TextFont
        {
            get
            {
                // Text drawing uses this System.Drawing font of the inner control, not the ASP.NET
                // FontInfo exposed by Font.
                return InnerControl.Font;
            }
            set
            {
                InnerControl.Font = value;
            }
        }

        /// <summary>
        /// Defers to the inner control's own property descriptor, so the designer persists TextFont
        /// only when the inner control would persist its Font.
        /// </summary>
        bool ShouldSerializeTextFont()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["Font"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // OVERRIDED WEB CONTROL PROPERTIES

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override FontInfo Font
        {
            // Hidden from the property grid and from designer serialization, so page authors set
            // fonts through TextFont and HeaderFont instead.
            get
            {
                return base.Font;
            }
        }

		// PROPERTY IS HIDDEN FROM USER

		[Browsable(false),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeModelView TreeModelView
		{
			get
			{
				// Read-only pass-through of the inner control's view over its tree model; hidden
				// from the designer and from persistence.
				return InnerControl.TreeModelView;
			}
		}

		// TREE SPECIFIC PROPERTIES

		[Browsable(false),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITreeModel TreeModel
		{
			get
			{
				return InnerControl.TreeModel;
			}
			set
			{
				// Replacing the model goes straight to the inner control, which raises its own
				// change events that are relayed through the handlers wired in the constructor.
				InnerControl.TreeModel = value;
			}
		}

		// TREE SPECIFIC EVENTS

        [Description("Occurs when a node is being expanded or collapsed."),
         Category("Behavior")]
        public event NodeStateChangeEventHandler NodeStateChanging;


        [Description("Event fired after a node has been expanded or collapsed."),
         Category("Behavior")]
        public event NodeStateChangeEventHandler NodeStateChanged;


        // TREE SPECIFIC METHODS

        public bool IsLeaf(int row)
        {
            // Row-index overloads take positions in the currently displayed rows, while object
            // overloads take model nodes; IndexOfRow and GetValueAt convert between the two.
            return InnerControl.IsLeaf(row);
        }

        public bool IsRowExpanded(int row)
        {
            return InnerControl.IsRowExpanded(row);
        }

        public bool IsRowExpanded(object node)
        {
            return InnerControl.IsRowExpanded(node);
        }

        public void ExpandRow(object node)
        {
            InnerControl.ExpandRow(node);
        }

        public void ExpandRow(int row)
        {
            InnerControl.ExpandRow(row);
        }

        public void CollapseRow(object node)
        {
            InnerControl.CollapseRow(node);
        }

        public void CollapseRow(int row)
        {
            InnerControl.CollapseRow(row);
        }

        public bool IsRowVisible(object node)
        {
            return InnerControl.IsRowVisible(node);
        }

        public void ExpandAll(object node)
        {
            InnerControl.ExpandAll(node);
        }

        public void ExpandAll(int row)
        {
            InnerControl.ExpandAll(row);
        }

        public void ExpandAll()
        {
            InnerControl.ExpandAll();
        }

        /// <summary>
        /// Forwarded as is; the meaning of the level number is defined by the inner control.
        /// </summary>
        public void ShowOutlineLevel(int level)
        {
            InnerControl.ShowOutlineLevel(level);
        }

        public void CollapseAll(object node)
        {
            InnerControl.CollapseAll(node);
        }

        public void CollapseAll(int row)
        {
            InnerControl.CollapseAll(row);
        }

        public void CollapseAll()
        {
            InnerControl.CollapseAll();
        }

        // IROWCONTROLLER EVENT

        [Browsable(false)]
        public event RowControllerChangeEventHandler RowControllerChanged;

        /// <summary>
        /// Explicit implementation that always reports false and ignores assignments, so this
        /// wrapper never signals an ongoing first-visible-row adjustment.
        /// </summary>
        bool IRowController.FirstVisibleRowAdjusting
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FirstVisibleRow
        {
            get
            {
                return InnerControl.FirstVisibleRow;
            }
            set
            {
                // Sets which row is drawn at the top of the image; RenderImageMapAreas starts its
                // row scan from this value.
                InnerControl.FirstVisibleRow = value;
            }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentRow
        {
            get
            {
                return InnerControl.CurrentRow;
            }
            set
            {
                InnerControl.CurrentRow = value;
            }
        }

        /// <summary>
        /// Returns the inner control's vertical position for a row; RenderImageMapAreas compares it
        /// with the bottom of CellsRectangle to stop at the first row below the visible area.
        /// </summary>
        public int GetRowPosition(int row)
        {
            return InnerControl.GetRowPosition(row);
        }

        public int GetRowHeight(int rowIndex)
        {
            return InnerControl.GetRowHeight(rowIndex);
        }

        public void SetRowHeight(int rowIndex, int newHeight)
        {
            InnerControl.SetRowHeight(rowIndex, newHeight);
        }

        /// <summary>
        /// Applies one height to all rows; PreferredRowHeight calls it in design mode.
        /// </summary>
        public void SetRowHeights(int height)
        {
            InnerControl.SetRowHeights(height);
        }

        public int GetRowHeight(object node)
        {
            return InnerControl.GetRowHeight(node);
        }

        public void SetRowHeight(object node, int height)
        {
            InnerControl.SetRowHeight(node, height);
        }

        [Browsable(false)]
        public int RowCount
        {
            get
            {
                return InnerControl.RowCount;
            }
        }

        /// <summary>
        /// Maps a displayed row index to its model node, the inverse of IndexOfRow.
        /// </summary>
        public object GetValueAt(int rowIndex)
        {
            return InnerControl.GetValueAt(rowIndex);
        }

        public int IndexOfRow(object node)
        {
            return InnerControl.IndexOfRow(node);
        }

        // COLUMNS PROPERTY

        [ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string)),
         Description("The collection of columns."),
         Category("Appearance"),
         MergableProperty(false),
         Browsable(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         PersistenceMode(PersistenceMode.InnerProperty),
         Editor("ILOG.Views.Windows.Forms.Design.TableColumnCollectionEditor",
                typeof(System.Drawing.Design.UITypeEditor))]
        public TableColumnCollection Columns
        {
            get
            {
                return InnerControl.Columns;
            }
        }

        /// <summary>
        /// Used by AddParsedSubObject to tell whether the inner control's columns are still in a
        /// state its descriptor would not persist.
        /// </summary>
        internal bool ShouldSerializeColumns()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["Columns"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Resets the columns through the inner control's property descriptor, so the reset follows
        /// the inner control's own rule for its default.
        /// </summary>
        internal void ResetColumns()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["Columns"];
            pd.ResetValue(InnerControl);
        }

        // BACK COLOR PROPERTIES

        [DefaultValue(typeof(System.Drawing.Color), "Window"),
         Description("The background color."),
         Category("Colors"),
         RefreshProperties( RefreshProperties.All), 
         ViewStateProperty]
        override public System.Drawing.Color BackColor
        {
            // Color getters and setters store nothing here; the value lives only in the inner
            // control and is round-tripped through the ViewStateProperty attribute.
            get
            {
                return InnerControl.BackColor;
            }
            set
            {
                InnerControl.BackColor = value;
            }
        }

        [Description("The alternating background color."),
         Category("Colors"),
         ViewStateProperty,
         AmbientValue(typeof(System.Drawing.Color), "")]
        public System.Drawing.Color AlternatingBackColor
        {
            get
            {
                return InnerControl.AlternatingBackColor;
            }
            set
            {
                InnerControl.AlternatingBackColor = value;
            }
        }

        /// <summary>
        /// Serialization check delegated to the inner control's descriptor, so the designer writes
        /// AlternatingBackColor only when the inner control considers it changed.
        /// </summary>
        bool ShouldSerializeAlternatingBackColor()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["AlternatingBackColor"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        [Description("The background color for rows groups."),
         Category("Colors"),
         ViewStateProperty,
         AmbientValue(typeof(System.Drawing.Color), "")]
        public System.Drawing.Color GroupBackColor
        {
            get
            {
                return InnerControl.GroupBackColor;
            }
            set
            {
                InnerControl.GroupBackColor = value;
            }
        }

        /// <summary>
        /// Same delegation as for AlternatingBackColor, applied to the group row background.
        /// </summary>
        bool ShouldSerializeGroupBackColor()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["GroupBackColor"];
            return pd.ShouldSerializeValue(InnerControl);
        }


        // FORE COLOR PROPERTIES

        [DefaultValue(typeof(System.Drawing.Color), "WindowText"),
         Description("The foreground color."),
         Category("Colors"),
         ViewStateProperty]
        override public System.Drawing.Color ForeColor
        {
            get
            {
                return InnerControl.ForeColor;
            }
            set
            {
                InnerControl.ForeColor = value;
            }
        }

        /// <summary>
        /// The area of the grid outside any row, which shows in the rendered image when rows do not
        /// fill the control.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "AppWorkspace"),
         Description("The color of the nonrow area of the grid."),
         Category("Colors"),
         ViewStateProperty]
        public System.Drawing.Color BackgroundColor
        {
            get
            {
                return InnerControl.BackgroundColor;
            }
            set
            {
                InnerControl.BackgroundColor = value;
            }
        }

        [DefaultValue(typeof(System.Drawing.Color), "Control"),
         Description("The color of grid lines."),
         Category("Colors"),
         ViewStateProperty]
        public System.Drawing.Color GridLineColor
        {
            get
            {
                return InnerControl.GridLineColor;
            }
            set
            {
                InnerControl.GridLineColor = value;
            }
        }

        [DefaultValue(typeof(System.Drawing.Color), "Control"),
         Description("The background color of row and column headers."),
         Category("Colors"),
         ViewStateProperty]
        public System.Drawing.Color HeaderBackColor
        {
            get
            {
                return InnerControl.HeaderBackColor;
            }
            set
            {
                InnerControl.HeaderBackColor = value;
            }
        }

        [DefaultValue(typeof(System.Drawing.Color), "ControlText"),
         Description("The foreground color of row and column headers."),
         Category("Colors"),
         ViewStateProperty]
        public System.Drawing.Color HeaderForeColor
        {
            get
            {
                return InnerControl.HeaderForeColor;
            }
            set
            {
                InnerControl.HeaderForeColor = value;
            }
        }

        [DefaultValue(typeof(System.Drawing.Color), "Highlight"),
         Description("The background color of selected rows."),
         Category("Colors"),
         ViewStateProperty]
        public System.Drawing.Color SelectionBackColor
        {
            get
            {
                return InnerControl.SelectionBackColor;
            }
            set
            {
                InnerControl.SelectionBackColor = value;
            }
        }

        [DefaultValue(typeof(System.Drawing.Color), "HighlightText"),
         Description("The foreground color of selected rows."),
         Category("Colors"),
         ViewStateProperty]
        public System.Drawing.Color SelectionForeColor
        {
            get
            {
                return InnerControl.SelectionForeColor;
            }
            set
            {
                InnerControl.SelectionForeColor = value;
            }
        }

        // APPEARANCE PROPERTIES

        [DefaultValue(false),
         Description("Indicates if the user will handle the painting of cells."),
         Category("Behavior"),
         ViewStateProperty]
        public bool OwnerDraw
        {
            // When true, cell drawing is left to DrawTableCell handlers, which receive the inner
            // control's events relayed by DrawOwnerTableCell.
            get
            {
                return InnerControl.OwnerDraw;
            }
            set
            {
                InnerControl.OwnerDraw = value;
            }
        }

        [DefaultValue(ILOG.Views.Windows.Forms.GridLineStyle.Solid),
         Description("The style of grid lines."),
         Category("Appearance"),
         ViewStateProperty]
        public ILOG.Views.Windows.Forms.GridLineStyle GridLineStyle
        {
            get
            {
                return InnerControl.GridLineStyle;
            }
            set
            {
                InnerControl.GridLineStyle = value;
            }
        }

        [AmbientValue(null),
         Description("The font used for column headers."),
         Category("Appearance"),
         ViewStateProperty]
        public System.Drawing.Font HeaderFont
        {
            get
            {
                return InnerControl.HeaderFont;
            }
            set
            {
                InnerControl.HeaderFont = value;
            }
        }

        bool ShouldSerializeHeaderFont()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["HeaderFont"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Converted between the two enumerations by numeric cast, so each member of this web
        /// FlatStyle maps to the System.Windows.Forms.FlatStyle member with the same underlying
        /// value.
        /// </summary>
        [DefaultValue(ILOG.Views.Web.UI.FlatStyle.Standard),
         Description("The drawing mode for headers."),
         Category("Appearance"),
         ViewStateProperty]
        public ILOG.Views.Web.UI.FlatStyle FlatStyle
        {
            get
            {
                return (ILOG.Views.Web.UI.FlatStyle)InnerControl.FlatStyle;
            }
            set
            {
                InnerControl.FlatStyle = (System.Windows.Forms.FlatStyle)value;
            }
        }

        [DefaultValue(true),
         Description("The visibility of column headers."),
         Category("Layout"),
         ViewStateProperty]
        public bool ColumnHeadersVisible
        {
            get
            {
                return InnerControl.ColumnHeadersVisible;
            }
            set
            {
                InnerControl.ColumnHeadersVisible = value;
            }
        }

        [DefaultValue(true), 
         Description("The visibility of row headers."),
         Category("Layout"),
         ViewStateProperty]
        public bool RowHeadersVisible
        {
            get
            {
                return InnerControl.RowHeadersVisible;
            }
            set
            {
                InnerControl.RowHeadersVisible = value;
            }
        }

        /// <summary>
        /// AmbientValue(-1) together with ShouldSerializeColumnHeaderHeight leaves the persistence
        /// decision to the inner control instead of a fixed default.
        /// </summary>
        [AmbientValue(-1),
         Description("The height of column header."),
         Category("Layout"),
         ViewStateProperty]
        public int ColumnHeaderHeight
        {
            get
            {
                return InnerControl.ColumnHeaderHeight;
            }
            set
            {
                InnerControl.ColumnHeaderHeight = value;
            }
        }

        bool ShouldSerializeColumnHeaderHeight()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["ColumnHeaderHeight"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        [DefaultValue(35),
         Description("The width of row headers."),
         Category("Layout"),
         ViewStateProperty]
        public int RowHeaderWidth
        {
            get
            {
                return InnerControl.RowHeaderWidth;
            }
            set
            {
                InnerControl.RowHeaderWidth = value;
            }
        }

        [AmbientValue(-1),
         Description("The preferred height of rows."),
         Category("Layout"),
         Browsable(true),
         ViewStateProperty]
        public int PreferredRowHeight
        {
            // The getter returns the inner control's preferred height; it does not read back any
            // individual row height.
            get
            {
                return InnerControl.PreferredRowHeight;
            }
            set
            {
                InnerControl.PreferredRowHeight = value;
                // In the designer, existing rows are resized at once so the preview matches the
                // new preferred height; at run time only the preference is stored.
                if (this.Site != null && this.Site.DesignMode)
                {
                    SetRowHeights(PreferredRowHeight);
                }
            }

        }

        /// <summary>
        /// Delegates to the inner control's descriptor for the same reason as the other
        /// ShouldSerialize methods.
        /// </summary>
        bool ShouldSerializePreferredRowHeight()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["PreferredRowHeight"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        [Browsable(true),
         DefaultValue(ScrollBarVisibility.AsNeeded),
         Description("The visibility of the vertical scrollbar."),
         Category("Layout"),
         ViewStateProperty]
        public ILOG.Views.Windows.Forms.ScrollBarVisibility VScrollBar
        {
            get
            {
                return InnerControl.VScrollBar;
            }
            set
            {
                InnerControl.VScrollBar = value;
            }
        }

        [Browsable(true),
         DefaultValue(ScrollBarVisibility.AsNeeded),
         Description("The visibility of the horizontal scrollbar."),
         Category("Layout"),
         ViewStateProperty]
        public ILOG.Views.Windows.Forms.ScrollBarVisibility HScrollBar
        {
            get
            {
                return InnerControl.HScrollBar;
            }
            set
            {
                InnerControl.HScrollBar = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid but still kept in view state, so a horizontal scroll
        /// position set in code survives a postback.
        /// </summary>
        [Browsable(false),
         DefaultValue(0),
         ViewStateProperty]
        public int HorizontalOffset
        {
            get
            {
                return InnerControl.HorizontalOffset;
            }
            set
            {
                InnerControl.HorizontalOffset = value;
            }
        }

        /// <summary>
        /// Forwarded to the inner control; the next GenerateImageURL then draws the control with
        /// its current scroll state.
        /// </summary>
        public void EnsureRowVisible(int rowIndex)
        {
            InnerControl.EnsureRowVisible(rowIndex);
        }

        [Description("Occurs when the table draw cells in owner draw mode."),
         Category("Behavior")]
        public event DrawTableCellEventHandler DrawTableCell;

        [Description("Occurs when the selection has changed on the control."),
         Category("Behavior")]
        public event TableSelectionChangedEventHandler SelectionChanged;

        // IROWCONTROLLER PROPERTIES

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool IRowController.SelectionAdjusting
        {
            // Explicit implementation that always reports false and discards assignments, like
            // FirstVisibleRowAdjusting.
            get
            {
                return false;
            }
            set
            {
            }
        }

        // IROWCONTROLLER METHODS

        public bool IsSelected(int rowIndex)
        {
            // Selection members work on displayed row indexes and are forwarded; changes made
            // through them surface as SelectionChanged via SelectionHasChanged.
            return InnerControl.IsSelected(rowIndex);
        }

        public void SetSelected(int rowIndex, bool value)
        {
            InnerControl.SetSelected(rowIndex, value);
        }

        public int[] GetSelection()
        {
            return InnerControl.GetSelection();
        }

        public object[] GetSelectedRows()
        {
            return InnerControl.GetSelectedRows();
        }

        public bool IsSelectionEmpty()
        {
            return InnerControl.IsSelectionEmpty();
        }

        public void ClearSelection()
        {
            InnerControl.ClearSelection();
        }

        /// <summary>
        /// Both interval ends are passed unchanged; how reversed or out-of-range ends are handled
        /// is up to the inner control.
        /// </summary>
        public void RemoveSelectionInterval(int index0, int index1)
        {
            InnerControl.RemoveSelectionInterval(index0, index1);
        }

        public void AddSelectionInterval(int index0, int index1)
        {
            InnerControl.AddSelectionInterval(index0, index1);
        }

        public void SetSelectionInterval(int index0, int index1)
        {
            InnerControl.SetSelectionInterval(index0, index1);
        }

        /// <summary>
        /// Scroll and page moves change the inner control's first visible row, which alters both
        /// the next rendered image and the rows scanned for tooltip areas.
        /// </summary>
        public void ScrollUp()
        {
            InnerControl.ScrollUp();
        }

        public void ScrollDown()
        {
            InnerControl.ScrollDown();
        }

        public void PageUp()
        {
            InnerControl.PageUp();
        }

        public void PageDown()
        {
            InnerControl.PageDown();
        }

        /// <summary>
        /// Initialization closes here on a first request, when view state is off, or when there is
        /// no page. On a postback with view state enabled it stays open until LoadViewState has
        /// restored the saved properties.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            if (!EnableViewState ||
                (Page == null) ||
                !Page.IsPostBack)
            {
                InnerControl.EndInit();
            }
            base.OnInit(e);
        }

        /// <summary>
        /// Restored view state properties are applied by the base call first; only then is
        /// initialization ended, and only if OnInit has not already ended it.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            if (InnerControl.IsInitializing())
            {
                InnerControl.EndInit();
            }
        }

        // INTERNALS

        protected override void GenerateImageURL()
        {
            // The bitmap is drawn from the inner control's current state before the base class
            // builds the image URL, so the URL refers to this request's image.
            Image = InnerControl.ToImage();
            base.GenerateImageURL();
        }

        // UTILS

        [Browsable(false)]
        public Rectangle CellsRectangle
        {
            // The pixel area of the image that holds cells, which the image map uses to clip
            // tooltip areas and to decide which columns and rows are visible.
            get
            {
                return this.InnerControl.CellsRectangle;
            }
        }

        public Rectangle GetRowBounds(int row)
        {
            return this.InnerControl.GetRowBounds(row);
        }

        public Rectangle GetColumnBounds(int column)
        {
            return this.InnerControl.GetColumnBounds(column);
        }

        public Rectangle GetRowBounds(int fromIndex, int toIndex)
        {
            return this.InnerControl.GetRowBounds(fromIndex, toIndex);
        }

        public Rectangle GetCellBounds(int rowIndex, int columnIndex)
        {
            return this.InnerControl.GetCellBounds(rowIndex, columnIndex);
        }

        /// <summary>
        /// Returns a negative value when x lies over no column; RenderImageMapAreas treats that as
        /// nothing to map.
        /// </summary>
        public int ColumnFromPoint(int x)
        {
            return this.InnerControl.ColumnFromPoint(x);
        }

        public ILOG.Views.Windows.Forms.TreeTable.HitTestInfo HitTest(Point point)
        {
            return this.InnerControl.HitTest(point);
        }

        /// <summary>
        /// Clicks are handled only while the control is enabled.
        /// </summary>
        protected override bool IsInteractive
        {
            get
            {
                return Enabled;
            }
        }

        /// <summary>
        /// The click position in image pixels is handed to the inner control first, so its state,
        /// such as a changed selection, is updated before the base class raises the click event.
        /// </summary>
        protected override void OnClick(ImageClickEventArgs e)
        {
            InnerControl.OnImageClick(new Point(e.X, e.Y));
            base.OnClick(e);
        }

        /// <summary>
        /// Walks visible columns from the one at the left edge of the cell area, and within each
        /// column with ShowToolTip set, rows from FirstVisibleRow, stopping at the first column
        /// past the right edge or row past the bottom edge.
        /// </summary>
        protected override void RenderImageMapAreas(HtmlTextWriter writer)
        {
            Rectangle cr = CellsRectangle;
            int beginColumn = ColumnFromPoint(cr.Left);
            // A negative index means the left edge of the cell area is over no column, so no image
            // map areas are written.
            if (beginColumn < 0)
            {
                return;
            }
            int last = Columns.Count;
            for (int columnIndex = beginColumn; columnIndex < last; columnIndex++)
            {
                TableColumn column = Columns[columnIndex];
                Rectangle cb = GetColumnBounds(columnIndex);
                // Columns are assumed to be laid out left to right, so the first column starting
                // beyond the cell area ends the scan.
                if (cb.Left > cr.Right)
                {
                    break;
                }
                if (column.ShowToolTip)
                {
                    for (int rowIndex = FirstVisibleRow; rowIndex < RowCount; rowIndex++)
                    {
                        if (GetRowPosition(rowIndex) > cr.Bottom)
                        {
                            break;
                        }
                        // Tooltip areas are relative to the cell; the cell bounds supply the
                        // offset into image coordinates.
                        Rectangle[] areas = column.GetToolTipAreas(rowIndex);
                        Rectangle rb = GetCellBounds(rowIndex, columnIndex);
                        foreach (Rectangle r in areas)
                        {
                            // The center of the area, still relative to the cell, chooses the
                            // tooltip: for r = (4, 2, 10, 6) the point is (9, 5).
                            Point point = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                            Rectangle area = r;
                            // Continuing that case, a cell at (100, 40) moves the area to (104,
                            // 42, 10, 6), which is then clipped to the cell area; anything fully
                            // clipped is skipped below.
                            area.Offset(rb.Location);
                            area.Intersect(cr);
                            if ((area.Width != 0) && (area.Height != 0))
                            {
                                // A column may decline a tooltip at that point; null and empty
                                // strings both produce no map area.
                                string tooltipString = column.ShouldShowToolTip(rowIndex, point)
                                  ? column.GetToolTipValue(rowIndex, point)
                                  : null;
                                if ((tooltipString != null)&&
                                    (tooltipString.Length != 0))
                                {
                                    AddToolTipMapArea(writer, area, tooltipString, null);
                                }
                            }                            
                        }
                    }
                }
            }
        }

        protected override void
            FilterViewStateProperties(IDictionary properties)
        {
            // The base filter runs first; then Columns is removed from what view state persists
            // when EnableColumnViewState is false.
            base.FilterViewStateProperties(properties);

            if (EnableColumnViewState == false)
            {
                properties.Remove("Columns");
            }
        }

        protected override void AddParsedSubObject(object obj)
        {
            // Column elements from the markup go into Columns; every other child goes to the base
            // handling.
            if (obj is ILOG.Views.Windows.Forms.TableColumn)
            {
                // If the inner control's descriptor reports nothing to persist, the existing
                // columns are cleared before adding, so markup columns replace that set instead of
                // being appended to it.
                if (ShouldSerializeColumns() == false)
                {
                    Columns.Clear();
                }
                Columns.Add(obj as ILOG.Views.Windows.Forms.TableColumn);
            }
            else
            {
                base.AddParsedSubObject(obj);
            }
        }
    }
}
