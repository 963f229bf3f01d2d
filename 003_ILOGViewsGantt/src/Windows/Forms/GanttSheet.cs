/*
 * Draws and edits the bars of the rows supplied by an IGanttRowController over a time axis. Row
 * positions, heights, selection and the current row all come from the controller. The sheet
 * listens to the controller's change event and either recomputes its time bounds and layout
 * (reset, add, delete) or only updates the vertical scroll bar and repaints. Painting works in
 * layers: row backgrounds, time grids, row lines, the bar styles of each item placed by LayoutRow
 * and GetBarArea, links, a drag ghost, and date indicators. HitTest serves both the cursor and
 * tooltips and the start of a drag on an editable bar. DragTo snaps the times and applies the new
 * interval through ApplyEdit either at once or on mouse up, and each applied edit or model change
 * recomputes the default time bounds from the model's activities.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;

    using ILOG.Views.Gantt;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Internal;
    using ILOG.Views.Windows.Forms;

    /// <summary>
    /// A time control showing the rows of a row controller (usually the table of a chart) with
    /// the bars of their activities over time.
    /// </summary>
    /// <remarks>
    /// A row holding an activity or a reservation shows the bars of its activity, drawn with
    /// the <see cref="ActivityBarStyles"/>. The user selects rows, and moves and resizes bars
    /// with the mouse when <see cref="CanEditActivities"/> is set. The time scroll bar at the
    /// bottom scrolls between the <see cref="TimeBounds"/>, which by default are those of the
    /// activities of the model.
    /// </remarks>
    [DefaultProperty("RowController")]
    [ToolboxItem(typeof(WinToolboxItem))]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class GanttSheet : TimeControl
    {
        /// <summary>
        /// The cursor of the styles whose end changes the done part of an activity.
        /// </summary>
        public static readonly Cursor PercentCursor = Cursors.Hand;

        /// <summary>
        /// The half-width, in pixels, of the zone around a bar's left or right edge that counts as
        /// a resize handle. The same value widens each bar's hit box on both sides.
        /// </summary>
        private const int EdgeWidth = 3;

        /// <summary>
        /// These are keys into Control.Events. Each property setter raises its change event by
        /// passing its key to FireEvent, and each event accessor adds or removes handlers under the
        /// same key.
        /// </summary>
        private static readonly object EventActivityBarHeightChanged = new object();
        private static readonly object EventActivityToolTipChanged = new object();
        private static readonly object EventAlternatingBackColorChanged = new object();
        private static readonly object EventCanEditActivitiesChanged = new object();
        private static readonly object EventEnableStyleToolTipsChanged = new object();
        private static readonly object EventGridLineColorChanged = new object();
        private static readonly object EventGridLineStyleChanged = new object();
        private static readonly object EventInstantEditingChanged = new object();
        private static readonly object EventMoveCursorChanged = new object();
        private static readonly object EventMultiSelectChanged = new object();
        private static readonly object EventOwnerDrawChanged = new object();
        private static readonly object EventSelectionBackColorChanged = new object();
        private static readonly object EventSelectionForeColorChanged = new object();
        private static readonly object EventShowSelectedRowsChanged = new object();
        private static readonly object EventShowToolTipsChanged = new object();
        private static readonly object EventSizeEastCursorChanged = new object();
        private static readonly object EventSizeWestCursorChanged = new object();
        private static readonly object EventVerticalGridToBottomChanged = new object();
        private static readonly object EventGridsChanged = new object();

        private IGanttRowController _rowController;
        private ActivityBarStyleCollection _styles;
        /// <summary>
        /// This flag is set by any change to the styles and cleared by SetDefaultStyles, so the
        /// designer persists the styles only after they differ from the defaults.
        /// </summary>
        private bool _stylesModified;
        private TimeGridCollection _grids;
        /// <summary>
        /// This flag is set by OnGridsChanged and cleared by ResetTimeGrids or ResetGridsModified;
        /// it decides whether the grids are serialized.
        /// </summary>
        private bool _gridsModified;
        private DateIndicatorCollection _indicators;
        /// <summary>
        /// The range computed from the model's activities. TimeBounds falls back to this object
        /// when it is set to null, and ShouldSerializeTimeBounds compares against it by reference.
        /// </summary>
        private SheetTimeRange _defaultBounds;
        private ITimeRange _timeBounds;
        private TimeScrollBar _hScrollBar;
        private InternalVScrollBar _vScrollBar;
        private ScrollBarVisibility _hScrollBarVisibility = ScrollBarVisibility.AsNeeded;
        private ScrollBarVisibility _vScrollBarVisibility = ScrollBarVisibility.AsNeeded;
        /// <summary>
        /// This flag is true while UpdateVerticalScrollBar writes the bar's values, so
        /// VerticalScroll ignores any scroll events those writes raise.
        /// </summary>
        private bool _settingScrollBar;
        private ToolTip _toolTip;
        /// <summary>
        /// The last text given to the ToolTip, which lets SetToolTip skip identical updates on
        /// every mouse move.
        /// </summary>
        private string _toolTipText;
        /// <summary>
        /// A control whose site can put the sheet into design mode when the sheet itself has no
        /// design site.
        /// </summary>
        private Control _designHost;

        /// <summary>
        /// A value of zero or less means the bar height is computed from the lane height in
        /// GetBarHeight; -1 matches the AmbientValue of ActivityBarHeight.
        /// </summary>
        private int _activityBarHeight = -1;
        private string _activityToolTip;
        private Color _alternatingBackColor = Color.Empty;
        private Color _gridLineColor = SystemColors.Control;
        private GridLineStyle _gridLineStyle = GridLineStyle.ShortDash;
        private Color _selectionBackColor = SystemColors.Highlight;
        private Color _selectionForeColor = SystemColors.HighlightText;
        private bool _canEditActivities = true;
        private bool _enableStyleToolTips = true;
        private bool _instantEditing = true;
        private bool _multiSelect = true;
        private bool _ownerDraw;
        private bool _showSelectedRows = true;
        private bool _showTooltips = true;
        private bool _showEditingToolTips = true;
        private bool _verticalGridToBottom;
        private TimeUnit _snapUnit = TimeUnit.Hour;
        private Cursor _moveCursor;
        private Cursor _moveActivityCursor;
        private Cursor _sizeEastCursor;
        private Cursor _sizeWestCursor;

        // Editing an activity with the mouse.
        private enum DragMode { None, Move, Start, End }
        /// <summary>
        /// The drag state lives from OnMouseDown to EndDrag. _dragInterval is the interval at the
        /// press, and each DragTo recomputes from it plus the whole pointer offset since _dragTime,
        /// so snapping errors do not pile up over many moves.
        /// </summary>
        private DragMode _dragMode = DragMode.None;
        private IActivity _dragActivity;
        private int _dragRow;
        private DateTime _dragTime;
        private DateTimeInterval _dragInterval;
        /// <summary>
        /// The interval the drag would give. It is applied on each move with InstantEditing;
        /// otherwise it is applied on mouse up and drawn as a ghost until then.
        /// </summary>
        private DateTimeInterval _dragNewInterval;

        public GanttSheet() : this(true)
        {
        }

        internal GanttSheet(bool checkLicense)
        {
            if (checkLicense)
                ValidateLicense(typeof(GanttSheet), this);
            // The collections are created before SetDefaultStyles runs, because that method clears
            // and fills _styles.
            _styles = new ActivityBarStyleCollection(this);
            _grids = new TimeGridCollection(this);
            _indicators = new DateIndicatorCollection(this);
            _defaultBounds = new SheetTimeRange();
            // TimeBounds starts as the model-derived range, and the time scroll bar is given this
            // same object just below.
            _timeBounds = _defaultBounds;
            _toolTip = new ToolTip();
            // The defaults leave _stylesModified false, so a new sheet persists no styles.
            SetDefaultStyles();
            _hScrollBar = new TimeScrollBar(this);
            _hScrollBar.TabStop = false;
            _hScrollBar.TimeRange = _timeBounds;
            _vScrollBar = new InternalVScrollBar();
            _vScrollBar.Scroll += new ScrollEventHandler(VerticalScroll);
            Controls.Add(_hScrollBar);
            Controls.Add(_vScrollBar);
            // The bars get their first bounds here. LayoutScrollBars does nothing until both bars
            // exist, so it can only run after both have been created; OnResize, OnCreateControl
            // and each paint lay them out again later.
            LayoutScrollBars();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting RowController to null unhooks the change handler, so the controller no
                // longer holds a reference to this sheet after disposal.
                RowController = null;
                _toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        internal void SetDesignHost(Control host)
        {
            _designHost = host;
        }

        internal bool InternalDesignMode
        {
            // The sheet counts as being in design mode when its own site says so or when the host
            // set by SetDesignHost is sited in design mode.
            get { return DesignMode || (_designHost != null && _designHost.Site != null && _designHost.Site.DesignMode); }
        }

        private void FireEvent(object key)
        {
            // Handlers are looked up by key; when none is registered the lookup gives null and
            // nothing is raised.
            EventHandler handler = (EventHandler)Events[key];
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #region Row controller and model
        /// <summary>
        /// The object giving the rows: their number, objects, positions, heights and selection.
        /// </summary>
        [Category("Data")]
        [Description("The row controller for the sheet.")]
        [DefaultValue(null)]
        public IGanttRowController RowController
        {
            get { return _rowController; }
            set
            {
                // Assigning the same controller again returns at once, so the handler is never
                // attached twice.
                if (_rowController == value)
                    return;
                if (_rowController != null)
                    _rowController.RowControllerChanged -= new RowControllerChangeEventHandler(RowControllerHasChanged);
                _rowController = value;
                if (_rowController != null)
                    _rowController.RowControllerChanged += new RowControllerChangeEventHandler(RowControllerHasChanged);
                ModelChanged();
            }
        }

        private void RowControllerHasChanged(object sender, RowControllerChangeEventArgs e)
        {
            // Reset, add and delete can change which activities exist, and so the default time
            // bounds. Any other action only updates the vertical scroll bar and repaints.
            if (e.Action == RowControllerAction.Reset || e.Action == RowControllerAction.Add ||
                e.Action == RowControllerAction.Delete)
                ModelChanged();
            else
            {
                UpdateVerticalScrollBar();
                InternalInvalidate();
            }
        }

        /// <summary>
        /// The rows or the model changed: the default time bounds follow the model.
        /// </summary>
        internal void ModelChanged()
        {
            // The default bounds are pointed at the current model and recomputed from its
            // activities before the scroll bars are laid out with them.
            _defaultBounds.GanttModel = GanttModel;
            _defaultBounds.Update();
            LayoutScrollBars();
            InternalInvalidate();
        }

        /// <summary>
        /// The model of the row controller.
        /// </summary>
        [Browsable(false)]
        public IGanttModel GanttModel
        {
            get { return _rowController == null ? null : _rowController.GanttModel; }
        }
        #endregion

        #region Rows
        [Browsable(false)]
        public int RowCount
        {
            // With no controller there are zero rows, which keeps the row loops in painting, hit
            // testing and scrolling empty.
            get { return _rowController == null ? 0 : _rowController.RowCount; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FirstVisibleRow
        {
            // With no controller the first visible row reads as 0, and setting it is ignored.
            get { return _rowController == null ? 0 : _rowController.FirstVisibleRow; }
            set
            {
                if (_rowController != null)
                    _rowController.FirstVisibleRow = value;
            }
        }

        internal object GetValueAt(int row)
        {
            // Rows out of range, including the -1 from RowFromPosition, give null without asking
            // the controller.
            return row >= 0 && row < RowCount ? _rowController.GetValueAt(row) : null;
        }

        public IActivity GetActivityAt(int row)
        {
            // This gives null when the row holds something other than an activity, such as a
            // resource.
            return GetValueAt(row) as IActivity;
        }

        public IReservation GetReservationAt(int row)
        {
            return GetValueAt(row) as IReservation;
        }

        public IResource GetResourceAt(int row)
        {
            return GetValueAt(row) as IResource;
        }

        /// <summary>
        /// The top of a row in the sheet. A tree table controller gives positions below its
        /// column header, which is beside the time scale: the header height is taken off.
        /// </summary>
        public int GetRowPosition(int row)
        {
            TreeTable table = _rowController as TreeTable;
            if (table != null)
                return table.GetRowPosition(row) - table.CellsRectangle.Top;
            // For other controllers, positions are shifted so the first visible row is at 0.
            // Example: with the first visible row at 200 and this row at 260, the result is 60.
            return _rowController.GetRowPosition(row) - _rowController.GetRowPosition(FirstVisibleRow);
        }

        public int GetRowHeight(int row)
        {
            return _rowController.GetRowHeight(row);
        }

        public void SetRowHeight(int row, int height)
        {
            _rowController.SetRowHeight(row, height);
        }

        public Rectangle GetRowBounds(int row)
        {
            // A row spans the whole width of the time area at the row's sheet position.
            Rectangle time = TimeRectangle;
            return new Rectangle(time.X, GetRowPosition(row), time.Width, GetRowHeight(row));
        }

        /// <summary>
        /// The row at a vertical position in the sheet, or -1.
        /// </summary>
        public int RowFromPosition(int y)
        {
            // The scan runs from row 0 and stops at the first row that starts below y. Example:
            // rows 20 pixels high from 0 put y = 45 in row 2, which spans 40 to 60.
            for (int row = 0; row < RowCount; row++)
            {
                int top = GetRowPosition(row);
                if (y >= top && y < top + GetRowHeight(row))
                    return row;
                if (top > y)
                    break;
            }
            return -1;
        }

        public void EnsureRowVisible(int row)
        {
            TreeTable table = _rowController as TreeTable;
            if (table != null)
                table.EnsureRowVisible(row);
            else if (row < FirstVisibleRow || GetRowPosition(row) + GetRowHeight(row) > TimeRectangle.Bottom)
                FirstVisibleRow = row;
        }

        /// <summary>
        /// The height of a lane when the sheet has no rows to take it from.
        /// </summary>
        internal int DefaultLaneHeight
        {
            // Example: a font 13 pixels high gives lanes 21 pixels high.
            get { return Font.Height + 8; }
        }

        /// <summary>
        /// The items (activities or reservations) a row shows, with the area of each: the row
        /// itself for a row holding an activity or a reservation.
        /// </summary>
        internal virtual void LayoutRow(int row, ArrayList items, ArrayList areas)
        {
            // The base layout gives at most one item per row, filling the row. LayoutRow is
            // virtual, and its items and areas are what HitTest, PaintContent and
            // GetActivityBarBounds all use, so an override changes all three together.
            object value = GetValueAt(row);
            if (value is IActivity || value is IReservation)
            {
                items.Add(value);
                areas.Add(GetRowBounds(row));
            }
        }

        /// <summary>
        /// The row showing an item, or -1.
        /// </summary>
        internal virtual int GetRowOf(object item)
        {
            // This returns the controller's row index of the item, or -1 without a controller.
            return _rowController == null ? -1 : _rowController.IndexOfRow(item);
        }
        #endregion

        #region Bars
        /// <summary>
        /// The height of the bars in an area of a lane.
        /// </summary>
        internal int GetBarHeight(int laneHeight)
        {
            // A positive ActivityBarHeight is used but capped at the lane height. Example: a
            // height of 30 in a 24-pixel lane gives 24.
            if (_activityBarHeight > 0)
                return Math.Min(_activityBarHeight, laneHeight);
            // Otherwise the margin above and below the bar is a sixth of the lane, at least 2, and
            // the bar is at least 4 pixels high. Example: a 24-pixel lane gives a margin of 4 and
            // a bar of 16; a 6-pixel lane gives a margin of 2, leaving 2, so the bar is 4.
            return Math.Max(4, laneHeight - 2 * Math.Max(2, laneHeight / 6));
        }

        // The bar area of an item in its lane: over its time, centered in the lane.
        private RectangleF GetBarArea(object item, Rectangle lane)
        {
            // ActivityOf gives the activity whose times are drawn for the item, whether the item
            // is an activity or a reservation.
            IActivity activity = ActivityBarStyle.ActivityOf(item);
            int height = GetBarHeight(lane.Height);
            // X is the pixel of the start time and the width is the pixel length of the interval.
            // The bar is centered vertically; for example, a lane at Y 40 that is 24 high, with a
            // 16-pixel bar, gives a top of 44.
            return new RectangleF((float)GetLocation(activity.StartTime), lane.Y + (lane.Height - height) / 2,
                GetSizeOf(activity.StartTime, activity.EndTime), height);
        }

        /// <summary>
        /// The bar area of an item (an activity or a reservation) shown by the sheet, or an
        /// empty rectangle.
        /// </summary>
        public RectangleF GetActivityBarBounds(object item)
        {
            // An item that no row shows has no bar, so an empty rectangle is returned.
            int row = GetRowOf(item);
            if (row < 0)
                return RectangleF.Empty;
            ArrayList items = new ArrayList(), areas = new ArrayList();
            LayoutRow(row, items, areas);
            for (int i = 0; i < items.Count; i++)
            {
                // The item matches itself, or, when an activity is asked for, any item in the row
                // whose activity it is, such as its reservation.
                if (items[i] == item || (item is IActivity && ActivityBarStyle.ActivityOf(items[i]) == item))
                    return GetBarArea(items[i], (Rectangle)areas[i]);
            }
            return RectangleF.Empty;
        }

        /// <summary>
        /// The styles drawn for an item, in drawing order.
        /// </summary>
        public ActivityBarStyleCollection InternalGetActivityBarStyles(object item)
        {
            // A new collection is built on each call, listing the sheet's styles whose Applies
            // accepts the item's activity, in the sheet's order. An item with no activity gives an
            // empty collection.
            ActivityBarStyleCollection styles = new ActivityBarStyleCollection();
            IActivity activity = ActivityBarStyle.ActivityOf(item);
            if (activity != null)
            {
                foreach (ActivityBarStyle style in _styles)
                    if (style.Applies(activity))
                        styles.Add(style);
            }
            return styles;
        }

        [Category("Appearance")]
        [Description("The collection of styles for activities.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("ILOG.Views.Gantt.Windows.Forms.Design.ActivityBarStyleCollectionEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public ActivityBarStyleCollection ActivityBarStyles
        {
            get { return _styles; }
        }

        internal void OnActivityBarStylesChanged()
        {
            // Any style change marks the styles as modified so that the designer persists them,
            // and the sheet is repainted.
            _stylesModified = true;
            InternalInvalidate();
        }

        internal bool ShouldSerializeActivityBarStyles()
        {
            return _stylesModified;
        }

        /// <summary>
        /// Restores the default styles: a bar for normal activities with their done part, a
        /// bar with triangles for summaries, a diamond for milestones.
        /// </summary>
        public void ResetActivityBarStyles(bool designMode)
        {
            // The defaults are rebuilt from scratch, which also clears the modified flag, so reset
            // styles are no longer serialized.
            SetDefaultStyles();
            InternalInvalidate();
        }

        private void SetDefaultStyles()
        {
            // The order matters, because PaintItem draws the styles in collection order. The
            // Progress bar therefore lands on top of the normal Activity bar.
            _styles.Clear();
            ActivityBarStyle summary = new ActivityBarStyle();
            summary.Name = "Summary";
            summary.Filter = ActivityBarStyleFilter.SummaryActivities;
            summary.BarColor = Color.Black;
            summary.BarPosition = ActivityBarPosition.Top;
            summary.StartSymbol = ActivityBarSymbol.Triangle;
            summary.EndSymbol = ActivityBarSymbol.Triangle;
            _styles.Add(summary);
            ActivityBarStyle normal = new ActivityBarStyle();
            normal.Name = "Activity";
            _styles.Add(normal);
            ActivityBarStyle done = new ActivityBarStyle();
            done.Name = "Progress";
            // This style's bar reaches to the value named by ActivityBarStyle.WorkComplete rather
            // than to the end time, and that end shows PercentCursor.
            done.ToProperty = ActivityBarStyle.WorkComplete;
            done.BarColor = Color.Navy;
            done.BarPosition = ActivityBarPosition.Middle;
            done.ToPropertyCursor = PercentCursor;
            _styles.Add(done);
            ActivityBarStyle milestone = new ActivityBarStyle();
            milestone.Name = "Milestone";
            milestone.Filter = ActivityBarStyleFilter.Milestones;
            milestone.BarPosition = ActivityBarPosition.None;
            milestone.StartSymbol = ActivityBarSymbol.Diamond;
            _styles.Add(milestone);
            // Adding the defaults may have marked the styles as modified; clearing the flag last
            // makes the defaults count as unmodified.
            _stylesModified = false;
        }

        /// <summary>
        /// Called by the style editor of the designer: sets the styles of the sheet of the
        /// edited component.
        /// </summary>
        internal static void SetDesignTimeBarStyles(object instance, ActivityBarStyleCollection styles,
            ActivityBarStyleCollection newStyles)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(instance)["ActivityBarStyles"];
            // The new styles are copied into the existing collection with Set; refreshing the
            // component makes property browsers read its properties again.
            styles.Set(newStyles);
            if (property != null)
                TypeDescriptor.Refresh(instance);
        }

        [Category("Layout")]
        [Description("The height of activity bars.")]
        [AmbientValue(-1)]
        public int ActivityBarHeight
        {
            get { return _activityBarHeight; }
            set
            {
                // The bars are repainted and the event is raised only when the value really
                // changes.
                if (_activityBarHeight != value)
                {
                    _activityBarHeight = value;
                    InternalInvalidate();
                    FireEvent(EventActivityBarHeightChanged);
                }
            }
        }

        internal bool ShouldSerializeActivityBarHeight()
        {
            // Only a positive height is persisted; the -1 ambient value stands for the computed
            // height.
            return _activityBarHeight > 0;
        }

        [Category("Property Changed")]
        [Description("Occurs when the ActivityBarHeight property is changed on the control.")]
        public event EventHandler ActivityBarHeightChanged
        {
            add { Events.AddHandler(EventActivityBarHeightChanged, value); }
            remove { Events.RemoveHandler(EventActivityBarHeightChanged, value); }
        }
        #endregion

        #region Tooltips
        /// <summary>
        /// The format of the activity tooltips: $name, $id, $start, $end and $duration stand
        /// for the values of the activity, $resource for the resource of a reservation.
        /// </summary>
        [Category("Behavior")]
        [Description("The format of tooltip for activities.")]
        public string ActivityToolTip
        {
            // A null field means the format is read from the resource manager, so setting null
            // restores the default format.
            get { return _activityToolTip != null ? _activityToolTip : GanttResourceManager.GetString(GanttResourceManager.ActivityToolTipFormat); }
            set
            {
                _activityToolTip = value;
                FireEvent(EventActivityToolTipChanged);
            }
        }

        internal bool ShouldSerializeActivityToolTip()
        {
            return _activityToolTip != null;
        }

        internal void ResetActivityToolTip()
        {
            // Going through the setter raises ActivityToolTipChanged for the reset too.
            ActivityToolTip = null;
        }

        [Category("Property Changed")]
        [Description("Occurs when the ActivityToolTip property is changed on the control.")]
        public event EventHandler ActivityToolTipChanged
        {
            add { Events.AddHandler(EventActivityToolTipChanged, value); }
            remove { Events.RemoveHandler(EventActivityToolTipChanged, value); }
        }

        public string GetActivityToolTip(IActivity activity)
        {
            return FormatToolTip(ActivityToolTip, activity, null);
        }

        /// <summary>
        /// The tooltip of a style for an item: the format of the style, or the activity one.
        /// </summary>
        public string GetStyleToolTip(object item, ActivityBarStyle style)
        {
            IActivity activity = ActivityBarStyle.ActivityOf(item);
            if (activity == null)
                return string.Empty;
            IReservation reservation = item as IReservation;
            // The style's own format is used when it is not null, otherwise the activity format. A
            // reservation supplies its resource for $resource.
            return FormatToolTip(style.ToolTip != null ? style.ToolTip : ActivityToolTip, activity,
                reservation == null ? null : reservation.Resource);
        }

        internal static string FormatToolTip(string format, IActivity activity, IResource resource)
        {
            // A null format gives an empty text instead of throwing.
            if (format == null)
                return string.Empty;
            // $start and $end use the same date format as the tooltip shown while editing.
            string dates = GanttResourceManager.GetString(GanttResourceManager.EditingToolTipDateFormat);
            StringBuilder text = new StringBuilder(format);
            // The placeholders are replaced as plain text, in this order. Example: "$name: $start
            // - $end" for an activity named Design gives "Design: " followed by its two formatted
            // dates.
            text.Replace("$name", activity.Name).Replace("$id", activity.ID);
            text.Replace("$start", activity.StartTime.ToString(dates, CultureInfo.CurrentCulture));
            text.Replace("$end", activity.EndTime.ToString(dates, CultureInfo.CurrentCulture));
            text.Replace("$duration", activity.Duration.ToString());
            text.Replace("$resource", resource == null ? string.Empty : resource.Name);
            return text.ToString();
        }

        [Category("Behavior")]
        [Description("Indicates whether tooltips should be displayed on activities.")]
        [DefaultValue(true)]
        public bool ShowTooltips
        {
            get { return _showTooltips; }
            set
            {
                _showTooltips = value;
                // Turning tooltips off also clears the tooltip currently set.
                if (!value)
                    SetToolTip(null);
                FireEvent(EventShowToolTipsChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the ShowTooltips property is changed on the control.")]
        public event EventHandler ShowToolTipsChanged
        {
            add { Events.AddHandler(EventShowToolTipsChanged, value); }
            remove { Events.RemoveHandler(EventShowToolTipsChanged, value); }
        }

        [Category("Behavior")]
        [Description("Indicates whether tooltips should be displayed using activity bar styles.")]
        [DefaultValue(true)]
        public bool EnableStyleToolTips
        {
            get { return _enableStyleToolTips; }
            set
            {
                _enableStyleToolTips = value;
                FireEvent(EventEnableStyleToolTipsChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the EnableStyleToolTips property is changed on the control.")]
        public event EventHandler EnableStyleToolTipsChanged
        {
            add { Events.AddHandler(EventEnableStyleToolTipsChanged, value); }
            remove { Events.RemoveHandler(EventEnableStyleToolTipsChanged, value); }
        }

        /// <summary>
        /// Whether the new dates are shown in a tooltip while an activity is changed with the
        /// mouse.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether the new times are shown while an activity is edited.")]
        [DefaultValue(true)]
        public bool ShowEditingToolTips
        {
            get { return _showEditingToolTips; }
            set { _showEditingToolTips = value; }
        }

        private void SetToolTip(string text)
        {
            // Setting the same text again is skipped, since this runs on every mouse move.
            if (text == _toolTipText)
                return;
            _toolTipText = text;
            _toolTip.SetToolTip(this, text);
        }

        /// <summary>
        /// The tooltip of the bar under a point: the style tooltip of the topmost style there,
        /// or the activity tooltip.
        /// </summary>
        internal virtual string GetToolTipAt(Point pt)
        {
            HitTestInfo hit = HitTest(pt);
            if (hit.Item == null)
                return null;
            if (_enableStyleToolTips)
            {
                ActivityBarStyleCollection styles = InternalGetActivityBarStyles(hit.Item);
                // The styles are searched from the last one, which is drawn on top, down to the
                // first. The first style that has ShowToolTip set and whose bar or symbols contain
                // the point supplies the text.
                for (int i = styles.Count - 1; i >= 0; i--)
                {
                    if (styles[i].ShowToolTip && styles[i].GetBarAndSymbolBounds(null, hit.Item, this, 0).Contains(pt))
                        return GetStyleToolTip(hit.Item, styles[i]);
                }
            }
            // When no style claims the point, or style tooltips are off, the general activity
            // tooltip is used.
            return GetActivityToolTip(hit.Activity);
        }
        #endregion

        #region Appearance
        [Category("Colors")]
        [Description("The alternating background color.")]
        [AmbientValue(typeof(Color), "")]
        public Color AlternatingBackColor
        {
            get { return _alternatingBackColor; }
            set
            {
                _alternatingBackColor = value;
                InternalInvalidate();
                FireEvent(EventAlternatingBackColorChanged);
            }
        }

        private bool ShouldSerializeAlternatingBackColor()
        {
            // An empty color means rows do not alternate, so only a set color is persisted.
            return !_alternatingBackColor.IsEmpty;
        }

        [Category("Property Changed")]
        [Description("Occurs when the AlternatingBackColor property is changed on the control.")]
        public event EventHandler AlternatingBackColorChanged
        {
            add { Events.AddHandler(EventAlternatingBackColorChanged, value); }
            remove { Events.RemoveHandler(EventAlternatingBackColorChanged, value); }
        }

        [Category("Colors")]
        [Description("The color of grid lines.")]
        [DefaultValue(typeof(Color), "Control")]
        public Color GridLineColor
        {
            get { return _gridLineColor; }
            set
            {
                _gridLineColor = value;
                InternalInvalidate();
                FireEvent(EventGridLineColorChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the GridLineColor property is changed on the control.")]
        public event EventHandler GridLineColorChanged
        {
            add { Events.AddHandler(EventGridLineColorChanged, value); }
            remove { Events.RemoveHandler(EventGridLineColorChanged, value); }
        }

        /// <summary>
        /// The style of the lines between rows.
        /// </summary>
        [Category("Appearance")]
        [Description("The style of horizontal grid lines.")]
        [DefaultValue(GridLineStyle.ShortDash)]
        public GridLineStyle GridLineStyle
        {
            get { return _gridLineStyle; }
            set
            {
                _gridLineStyle = value;
                InternalInvalidate();
                FireEvent(EventGridLineStyleChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the GridLineStyle property is changed on the control.")]
        public event EventHandler GridLineStyleChanged
        {
            add { Events.AddHandler(EventGridLineStyleChanged, value); }
            remove { Events.RemoveHandler(EventGridLineStyleChanged, value); }
        }

        [Category("Colors")]
        [Description("The background color of selected rows.")]
        [DefaultValue(typeof(Color), "Highlight")]
        public Color SelectionBackColor
        {
            get { return _selectionBackColor; }
            set
            {
                _selectionBackColor = value;
                InternalInvalidate();
                FireEvent(EventSelectionBackColorChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the SelectionBackColor property is changed on the control.")]
        public event EventHandler SelectionBackColorChanged
        {
            add { Events.AddHandler(EventSelectionBackColorChanged, value); }
            remove { Events.RemoveHandler(EventSelectionBackColorChanged, value); }
        }

        [Category("Colors")]
        [Description("The foreground color of selected rows.")]
        [DefaultValue(typeof(Color), "HighlightText")]
        public Color SelectionForeColor
        {
            get { return _selectionForeColor; }
            set
            {
                _selectionForeColor = value;
                InternalInvalidate();
                FireEvent(EventSelectionForeColorChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the SelectionForeColor property is changed on the control.")]
        public event EventHandler SelectionForeColorChanged
        {
            add { Events.AddHandler(EventSelectionForeColorChanged, value); }
            remove { Events.RemoveHandler(EventSelectionForeColorChanged, value); }
        }

        [Category("Appearance")]
        [Description("Indicates whether selected rows should be painted on the Gantt sheet.")]
        [DefaultValue(true)]
        public bool ShowSelectedRows
        {
            get { return _showSelectedRows; }
            set
            {
                _showSelectedRows = value;
                InternalInvalidate();
                FireEvent(EventShowSelectedRowsChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the ShowSelectedRows property is changed on the control.")]
        public event EventHandler ShowSelectedRowsChanged
        {
            add { Events.AddHandler(EventShowSelectedRowsChanged, value); }
            remove { Events.RemoveHandler(EventShowSelectedRowsChanged, value); }
        }

        [Category("Appearance")]
        [Description("Indicates whether the vertical grid should be painted on the non-row area of the Gantt sheet.")]
        [DefaultValue(false)]
        public bool VerticalGridToBottom
        {
            get { return _verticalGridToBottom; }
            set
            {
                _verticalGridToBottom = value;
                InternalInvalidate();
                FireEvent(EventVerticalGridToBottomChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the VerticalGridToBottom property is changed on the control.")]
        public event EventHandler VerticalGridToBottomChanged
        {
            add { Events.AddHandler(EventVerticalGridToBottomChanged, value); }
            remove { Events.RemoveHandler(EventVerticalGridToBottomChanged, value); }
        }

        [Category("Behavior")]
        [Description("Indicates if the user will handle the painting of Gantt sheet rows.")]
        [DefaultValue(false)]
        public bool OwnerDraw
        {
            get { return _ownerDraw; }
            set
            {
                _ownerDraw = value;
                InternalInvalidate();
                FireEvent(EventOwnerDrawChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the OwnerDraw property is changed on the control.")]
        public event EventHandler OwnerDrawChanged
        {
            add { Events.AddHandler(EventOwnerDrawChanged, value); }
            remove { Events.RemoveHandler(EventOwnerDrawChanged, value); }
        }

        /// <summary>
        /// Occurs for each row while OwnerDraw is set.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when the Gantt sheet draws rows in owner draw mode.")]
        public event DrawGanttSheetRowEventHandler DrawRow;

        protected virtual void OnDrawRow(DrawGanttSheetRowEventArgs e)
        {
            // With no handler the default drawing is requested, so OwnerDraw without a handler
            // still paints plain rows.
            if (DrawRow != null)
                DrawRow(this, e);
            else
                e.DrawDefault = true;
        }

        [Category("Appearance")]
        [Description("The collection of vertical grids of the Gantt sheet.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeGridCollection TimeGrids
        {
            get { return _grids; }
        }

        internal override void OnGridsChanged(EventArgs e)
        {
            // Any grid change marks the grids as modified so that the designer persists them, and
            // then the base handling and the event follow.
            _gridsModified = true;
            base.OnGridsChanged(e);
            FireEvent(EventGridsChanged);
        }

        /// <summary>
        /// Occurs when the time grids or one of them change.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the time grids are changed.")]
        public event EventHandler GridsChanged
        {
            add { Events.AddHandler(EventGridsChanged, value); }
            remove { Events.RemoveHandler(EventGridsChanged, value); }
        }

        internal bool IsGridsModified()
        {
            return _gridsModified;
        }

        internal void ResetGridsModified()
        {
            _gridsModified = false;
        }

        internal bool ShouldSerializeTimeGrids()
        {
            return _gridsModified;
        }

        internal void ResetTimeGrids()
        {
            // Clearing the grids raises grid changes that set the flag again, so the flag is
            // cleared after the grids are emptied.
            _grids.Clear();
            _gridsModified = false;
        }

        [Category("Appearance")]
        [Description("The collection of date indicators.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DateIndicatorCollection DateIndicators
        {
            get { return _indicators; }
        }

        internal bool ShouldSerializeDateIndicators()
        {
            // The indicators are persisted whenever there is at least one.
            return _indicators.Count > 0;
        }

        internal void ResetDateIndicators()
        {
            _indicators.Clear();
        }
        #endregion

        #region Behavior
        [Category("Behavior")]
        [Description("Allows multiple rows to be selected.")]
        [DefaultValue(true)]
        public bool MultiSelect
        {
            get { return _multiSelect; }
            set
            {
                _multiSelect = value;
                FireEvent(EventMultiSelectChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the MultiSelect property is changed on the control.")]
        public event EventHandler MultiSelectChanged
        {
            add { Events.AddHandler(EventMultiSelectChanged, value); }
            remove { Events.RemoveHandler(EventMultiSelectChanged, value); }
        }

        [Category("Behavior")]
        [Description("Indicates whether the user can modify the start time, end time or duration of the displayed activities with the mouse pointer.")]
        [DefaultValue(true)]
        public bool CanEditActivities
        {
            get { return _canEditActivities; }
            set
            {
                _canEditActivities = value;
                FireEvent(EventCanEditActivitiesChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the CanEditActivities property is changed on the control.")]
        public event EventHandler CanEditActivitiesChanged
        {
            add { Events.AddHandler(EventCanEditActivitiesChanged, value); }
            remove { Events.RemoveHandler(EventCanEditActivitiesChanged, value); }
        }

        /// <summary>
        /// When false, an activity dragged with the mouse is shown as a ghost bar and changed
        /// only when the button is released.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether the modification of the time interval of an activity with the mouse pointer is instantaneous.")]
        [DefaultValue(true)]
        public bool InstantEditing
        {
            get { return _instantEditing; }
            set
            {
                _instantEditing = value;
                FireEvent(EventInstantEditingChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the InstantEditing property is changed on the control.")]
        public event EventHandler InstantEditingChanged
        {
            add { Events.AddHandler(EventInstantEditingChanged, value); }
            remove { Events.RemoveHandler(EventInstantEditingChanged, value); }
        }

        /// <summary>
        /// The unit times are rounded to when activities are changed with the mouse.
        /// </summary>
        [Category("Behavior")]
        [Description("The time unit used for snapping date and time values.")]
        [DefaultValue(TimeUnit.Hour)]
        public TimeUnit SnapUnit
        {
            get { return _snapUnit; }
            set { _snapUnit = value; }
        }

        [Category("Behavior")]
        [Description("Event fired before the time interval of an activity is changed using the mouse pointer.")]
        public event BeforeEditActivityEventHandler BeforeEditActivity;

        [Category("Behavior")]
        [Description("Event fired to check if an activity can be edited.")]
        public event QueryActivityEditableEventHandler QueryActivityEditable;

        protected virtual void OnBeforeEditActivity(BeforeEditActivityEventArgs e)
        {
            if (BeforeEditActivity != null)
                BeforeEditActivity(this, e);
        }

        /// <summary>
        /// Asks QueryActivityEditable; by default an activity with children follows them and
        /// is not edited.
        /// </summary>
        protected virtual void OnQueryActivityEditable(QueryActivityEditableEventArgs e)
        {
            if (QueryActivityEditable != null)
                QueryActivityEditable(this, e);
        }

        private bool IsEditable(IActivity activity)
        {
            // Editing turned off, or no activity under the point, makes nothing editable, and the
            // event is not raised.
            if (!_canEditActivities || activity == null)
                return false;
            QueryActivityEditableEventArgs e = new QueryActivityEditableEventArgs(activity);
            // By default only activities without children are editable. A QueryActivityEditable
            // handler may change Editable in either direction.
            e.Editable = activity.ChildActivities == null || activity.ChildActivities.Count == 0;
            OnQueryActivityEditable(e);
            return e.Editable;
        }

        [Category("Behavior")]
        [Description("The cursor used to indicate that an activity can be moved in the Gantt sheet.")]
        public Cursor MoveCursor
        {
            // A null field means the system SizeAll cursor is shown on hover over a movable bar.
            get { return _moveCursor != null ? _moveCursor : Cursors.SizeAll; }
            set
            {
                _moveCursor = value;
                FireEvent(EventMoveCursorChanged);
            }
        }

        internal bool ShouldSerializeMoveCursor()
        {
            return _moveCursor != null;
        }

        internal void ResetMoveCursor()
        {
            MoveCursor = null;
        }

        [Category("Property Changed")]
        [Description("Occurs when the MoveCursor property is changed on the control.")]
        public event EventHandler MoveCursorChanged
        {
            add { Events.AddHandler(EventMoveCursorChanged, value); }
            remove { Events.RemoveHandler(EventMoveCursorChanged, value); }
        }

        [Category("Behavior")]
        [Description("The cursor used to move an activity.")]
        public Cursor MoveActivityCursor
        {
            get { return _moveActivityCursor != null ? _moveActivityCursor : Cursors.SizeAll; }
            // This cursor is shown during a move drag rather than on hover; unlike MoveCursor,
            // setting it raises no event.
            set { _moveActivityCursor = value; }
        }

        internal bool ShouldSerializeMoveActivityCursor()
        {
            return _moveActivityCursor != null;
        }

        internal void ResetMoveActivityCursor()
        {
            _moveActivityCursor = null;
        }

        [Category("Behavior")]
        [Description("The cursor used to resize an activity to the east.")]
        public Cursor SizeEastCursor
        {
            // A null field means the system SizeWE cursor; SizeWestCursor falls back to the same
            // cursor.
            get { return _sizeEastCursor != null ? _sizeEastCursor : Cursors.SizeWE; }
            set
            {
                _sizeEastCursor = value;
                FireEvent(EventSizeEastCursorChanged);
            }
        }

        internal bool ShouldSerializeSizeEastCursor()
        {
            return _sizeEastCursor != null;
        }

        internal void ResetSizeEastCursor()
        {
            SizeEastCursor = null;
        }

        [Category("Property Changed")]
        [Description("Occurs when the SizeEastCursor property is changed on the control.")]
        public event EventHandler SizeEastCursorChanged
        {
            add { Events.AddHandler(EventSizeEastCursorChanged, value); }
            remove { Events.RemoveHandler(EventSizeEastCursorChanged, value); }
        }

        [Category("Behavior")]
        [Description("The cursor used to resize an activity to the west.")]
        public Cursor SizeWestCursor
        {
            get { return _sizeWestCursor != null ? _sizeWestCursor : Cursors.SizeWE; }
            set
            {
                _sizeWestCursor = value;
                FireEvent(EventSizeWestCursorChanged);
            }
        }

        internal bool ShouldSerializeSizeWestCursor()
        {
            return _sizeWestCursor != null;
        }

        internal void ResetSizeWestCursor()
        {
            SizeWestCursor = null;
        }

        [Category("Property Changed")]
        [Description("Occurs when the SizeWestCursor property is changed on the control.")]
        public event EventHandler SizeWestCursorChanged
        {
            add { Events.AddHandler(EventSizeWestCursorChanged, value); }
            remove { Events.RemoveHandler(EventSizeWestCursorChanged, value); }
        }
        #endregion

        #region Time bounds and scroll bars
        /// <summary>
        /// The time range the time scroll bar ranges over; by default the interval of the
        /// activities of the model.
        /// </summary>
        [Category("Data")]
        [Description("The scrolling time bounds of the Gantt sheet.")]
        [RefreshProperties(RefreshProperties.All)]
        public ITimeRange TimeBounds
        {
            get { return _timeBounds; }
            set
            {
                // Null restores the model-derived bounds, and the scroll bar always ranges over
                // whichever range is current.
                _timeBounds = value != null ? value : _defaultBounds;
                _hScrollBar.TimeRange = _timeBounds;
            }
        }

        internal bool ShouldSerializeTimeBounds()
        {
            // The bounds are persisted only when an object other than the default range is set.
            return _timeBounds != _defaultBounds;
        }

        internal void ResetTimeBounds()
        {
            TimeBounds = null;
        }

        /// <summary>
        /// The margin in pixels the time scroll bar adds on both sides of the time bounds.
        /// </summary>
        [Category("Behavior")]
        [Description("The right and left margin for time scrolling.")]
        [DefaultValue(TimeScrollBar.DefaultTimeMargin)]
        public int TimeMargin
        {
            get { return _hScrollBar.TimeMargin; }
            set { _hScrollBar.TimeMargin = value; }
        }

        [Browsable(false)]
        public TimeScrollBar TimeScrollBar
        {
            get { return _hScrollBar; }
        }

        [Category("Behavior")]
        [Description("Indicates whether the scrolling with the scroll bar is instantaneous or delayed until the user stops the interaction.")]
        [DefaultValue(true)]
        public bool InstantTimeScrolling
        {
            get { return _hScrollBar.InstantTimeScrolling; }
            set { _hScrollBar.InstantTimeScrolling = value; }
        }

        [Category("Layout")]
        [Description("The visibility of the horizontal scrollbar.")]
        [DefaultValue(ScrollBarVisibility.AsNeeded)]
        public ScrollBarVisibility HScrollBar
        {
            get { return _hScrollBarVisibility; }
            set
            {
                _hScrollBarVisibility = value;
                LayoutScrollBars();
            }
        }

        [Category("Layout")]
        [Description("The visibility of the vertical scrollbar.")]
        [DefaultValue(ScrollBarVisibility.AsNeeded)]
        public ScrollBarVisibility VScrollBar
        {
            get { return _vScrollBarVisibility; }
            set
            {
                _vScrollBarVisibility = value;
                LayoutScrollBars();
            }
        }

        // The time scroll bar is shown unless hidden: there is always time to scroll to.
        private bool IsHScrollBarShown
        {
            get { return _hScrollBarVisibility != ScrollBarVisibility.Hidden; }
        }

        private bool IsVScrollBarShown
        {
            get
            {
                // Visible and Hidden decide directly; only AsNeeded looks at the rows.
                if (_vScrollBarVisibility != ScrollBarVisibility.AsNeeded)
                    return _vScrollBarVisibility == ScrollBarVisibility.Visible;
                int count = RowCount;
                if (count == 0)
                    return false;
                // The height available to rows is the client height minus the time scroll bar when
                // that bar is shown.
                int height = ClientSize.Height - (IsHScrollBarShown ? SystemInformation.HorizontalScrollBarHeight : 0);
                // The bar is needed when the last row ends below that height or the first row is
                // scrolled above the top. Example: 20 rows of 20 pixels end at 400, which is more
                // than 300 available pixels, so the bar is shown.
                return GetRowPosition(count - 1) + GetRowHeight(count - 1) > height || GetRowPosition(0) < 0;
            }
        }

        internal override Rectangle ComputeTimeRectangle()
        {
            Rectangle r = base.ComputeTimeRectangle();
            // The base time area loses the size of each bar shown; Math.Max keeps a tiny control
            // from getting a negative width or height.
            if (_vScrollBar != null && IsVScrollBarShown)
                r.Width = Math.Max(0, r.Width - SystemInformation.VerticalScrollBarWidth);
            if (_hScrollBar != null && IsHScrollBarShown)
                r.Height = Math.Max(0, r.Height - SystemInformation.HorizontalScrollBarHeight);
            return r;
        }

        private void LayoutScrollBars()
        {
            // Nothing is laid out until both scroll bars exist.
            if (_hScrollBar == null || _vScrollBar == null)
                return;
            Size size = ClientSize;
            int vWidth = IsVScrollBarShown ? SystemInformation.VerticalScrollBarWidth : 0;
            int hHeight = IsHScrollBarShown ? SystemInformation.HorizontalScrollBarHeight : 0;
            _hScrollBar.Visible = hHeight != 0;
            _vScrollBar.Visible = vWidth != 0;
            // The time bar runs along the bottom and stops short of the vertical bar's column. The
            // vertical bar runs down the right side and stops above the time bar, so the corner
            // stays empty.
            _hScrollBar.Bounds = new Rectangle(0, size.Height - hHeight, Math.Max(0, size.Width - vWidth), hHeight);
            _vScrollBar.Bounds = new Rectangle(size.Width - vWidth, 0, vWidth, Math.Max(0, size.Height - hHeight));
            // The time area is shrunk for the bars before the vertical bar counts the rows that
            // fit in it.
            UpdateTimeRectangle();
            UpdateVerticalScrollBar();
        }

        // The vertical scroll bar counts rows.
        private void UpdateVerticalScrollBar()
        {
            if (_vScrollBar == null || _rowController == null)
                return;
            int count = RowCount;
            int visible = 0;
            int bottom = TimeRectangle.Bottom;
            // This counts the rows from FirstVisibleRow that end within the time area; a row cut
            // off at the bottom is not counted.
            for (int row = FirstVisibleRow; row < count && GetRowPosition(row) + GetRowHeight(row) <= bottom; row++)
                visible++;
            _settingScrollBar = true;
            try
            {
                _vScrollBar.Minimum = 0;
                // Example: with 50 rows and 10 fitting, LargeChange is 10 and Maximum is 49. A
                // scroll bar's highest value is then 49 - 10 + 1 = 40, which shows rows 40 to 49.
                _vScrollBar.LargeChange = Math.Max(1, visible);
                _vScrollBar.Maximum = Math.Max(0, count - 1);
                // Value is clamped to Maximum because the rows may have shrunk below the stored
                // first visible row.
                _vScrollBar.Value = Math.Min(FirstVisibleRow, _vScrollBar.Maximum);
            }
            finally
            {
                _settingScrollBar = false;
            }
        }

        private void VerticalScroll(object sender, ScrollEventArgs e)
        {
            // Scroll events raised while the bar is being updated are ignored. A user scroll sets
            // the first visible row, clamped to the rows that exist.
            if (!_settingScrollBar && _rowController != null && RowCount > 0)
                FirstVisibleRow = Math.Max(0, Math.Min(e.NewValue, RowCount - 1));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutScrollBars();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            LayoutScrollBars();
        }

        /// <summary>
        /// Shows the interval of the activities of the model, with TimeMargin pixels on both
        /// sides.
        /// </summary>
        public void ZoomToFit(bool animate)
        {
            // The bounds are recomputed first so that edits made since the last update are
            // included.
            _defaultBounds.Update();
            DateTimeInterval bounds = _defaultBounds.RealBounds;
            int width = TimeRectangle.Width - 2 * TimeMargin;
            // An empty or inverted interval, or no room left inside the margins, leaves the view
            // unchanged.
            if (bounds.Duration <= TimeSpan.Zero || width <= 0)
                return;
            // The margin in ticks is the time per pixel times TimeMargin pixels. Example: 10 days
            // over 500 pixels with a 20-pixel margin gives 0.4 day on each side.
            long margin = bounds.Duration.Ticks / width * TimeMargin;
            try
            {
                DateTime start = bounds.Start.AddTicks(-margin), end = bounds.End.AddTicks(margin);
                if (animate)
                    new ZoomAnimator(this).SetTimeInterval(start, end);
                else
                    SetTimeInterval(start, end);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Extending past the limits of DateTime throws, and in that case the interval is
                // shown with no margin.
                SetTimeInterval(bounds.Start, bounds.End);
            }
        }

        /// <summary>
        /// The time bounds the sheet makes from the interval of the activities of its model.
        /// </summary>
        private class SheetTimeRange : GanttTimeRange
        {
            internal void Update()
            {
                DateTimeInterval bounds = DateTimeInterval.Empty;
                bool first = true;
                if (GanttModel != null)
                    Add(GanttModel.Activities, ref bounds, ref first);
                // With no activities the range keeps its previous interval instead of becoming
                // empty.
                if (!first)
                    SetTimeInterval(bounds, false);
            }

            private static void Add(IList activities, ref DateTimeInterval bounds, ref bool first)
            {
                if (activities == null)
                    return;
                foreach (IActivity activity in activities)
                {
                    // The first activity found seeds the union, and each later one widens it.
                    // Children are walked recursively, so nested activities count. Example: a
                    // parent from Monday to Wednesday and a child from Tuesday to Friday give
                    // Monday to Friday.
                    if (first)
                        bounds = activity.TimeInterval;
                    else
                        bounds = new DateTimeInterval(
                            activity.StartTime < bounds.Start ? activity.StartTime : bounds.Start,
                            activity.EndTime > bounds.End ? activity.EndTime : bounds.End);
                    first = false;
                    Add(activity.ChildActivities, ref bounds, ref first);
                }
            }
        }
        #endregion

        #region Hit testing
        /// <summary>
        /// What is at a point of a Gantt sheet.
        /// </summary>
        public enum HitTestType
        {
            None,
            Row,
            Activity,
            ActivityStart,
            ActivityEnd,
            Constraint
        }

        /// <summary>
        /// What is at a point of a Gantt sheet: the row, the bar of an item (activity or
        /// reservation) or its ends, a constraint link, and the time.
        /// </summary>
        public struct HitTestInfo
        {
            internal HitTestType type;
            internal int row;
            internal object item;
            internal IConstraint constraint;
            internal DateTime time;

            public HitTestType Type
            {
                get { return type; }
            }

            public int Row
            {
                get { return row; }
            }

            /// <summary>
            /// The activity or the reservation whose bar is at the point.
            /// </summary>
            public object Item
            {
                get { return item; }
            }

            public IActivity Activity
            {
                get { return ActivityBarStyle.ActivityOf(item); }
            }

            public IConstraint Constraint
            {
                get { return constraint; }
            }

            public DateTime Time
            {
                get { return time; }
            }
        }

        public HitTestInfo HitTest(Point pt)
        {
            HitTestInfo info = new HitTestInfo();
            // A row of -1 and the type None mean nothing was hit; a point outside the time area
            // returns this at once.
            info.row = -1;
            if (!TimeRectangle.Contains(pt))
                return info;
            try
            {
                // A point whose time falls outside the range of DateTime leaves Time at its
                // default, and the hit test goes on.
                info.time = GetTime(pt.X);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            info.row = RowFromPosition(pt.Y);
            if (info.row < 0)
            {
                // Below the last row only a constraint link can be hit.
                HitTestConstraint(pt, ref info);
                return info;
            }
            info.type = HitTestType.Row;
            ArrayList items = new ArrayList(), areas = new ArrayList();
            LayoutRow(info.row, items, areas);
            // The items drawn last are on top.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                RectangleF bar = GetBarArea(items[i], (Rectangle)areas[i]);
                RectangleF bounds = bar;
                // The hit box is the bar grown to cover every style's bar and symbols, such as a
                // milestone diamond on a zero-width bar. It is then widened by EdgeWidth on each
                // side so the resize zones reach past the bar's ends.
                foreach (ActivityBarStyle style in InternalGetActivityBarStyles(items[i]))
                {
                    RectangleF r = style.GetBarAndSymbolBounds(null, items[i], this, 0);
                    if (!r.IsEmpty)
                        bounds = RectangleF.Union(bounds, r);
                }
                bounds.Inflate(EdgeWidth, 0);
                if (!bounds.Contains(pt))
                    continue;
                info.item = items[i];
                // Ends are checked only on bars wider than both zones together, so the start and
                // end zones never overlap. With EdgeWidth 3, a bar 6 pixels wide or narrower can
                // only be moved.
                if (Math.Abs(pt.X - bar.Right) <= EdgeWidth && bar.Width > 2 * EdgeWidth)
                    info.type = HitTestType.ActivityEnd;
                else if (Math.Abs(pt.X - bar.Left) <= EdgeWidth && bar.Width > 2 * EdgeWidth)
                    info.type = HitTestType.ActivityStart;
                else
                    info.type = HitTestType.Activity;
                return info;
            }
            // The links pass between the bars.
            HitTestConstraint(pt, ref info);
            return info;
        }

        /// <summary>
        /// Sets info to the constraint link at a point, if any.
        /// </summary>
        internal virtual bool HitTestConstraint(Point pt, ref HitTestInfo info)
        {
            // The base sheet draws no links and finds none, so info is left as it is.
            return false;
        }
        #endregion

        #region Mouse
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CanFocus && !ContainsFocus)
                Focus();
            HitTestInfo hit = HitTest(new Point(e.X, e.Y));
            // A click on any row selects it before a drag can start, even when the click is not on
            // a bar.
            if (hit.Row >= 0)
                SelectRow(hit.Row);
            // Only a left press on an editable bar starts a drag; the zone that was hit chooses
            // between moving and resizing the start or the end.
            if (e.Button == MouseButtons.Left && hit.Item != null && hit.Type != HitTestType.Constraint &&
                IsEditable(hit.Activity))
            {
                _dragMode = hit.Type == HitTestType.ActivityStart ? DragMode.Start
                    : hit.Type == HitTestType.ActivityEnd ? DragMode.End : DragMode.Move;
                _dragActivity = hit.Activity;
                _dragRow = hit.Row;
                _dragTime = hit.Time;
                // Both intervals start as the activity's current interval. DragTo computes from
                // _dragInterval, and CancelDrag restores it.
                _dragInterval = _dragNewInterval = _dragActivity.TimeInterval;
                // Capturing the mouse keeps move and up events arriving while the pointer leaves
                // the control during the drag.
                Capture = true;
            }
        }

        private void SelectRow(int row)
        {
            if (_rowController == null)
                return;
            Keys modifiers = ModifierKeys;
            // Ctrl toggles the row, and Shift selects from the current row to this one; otherwise
            // only this row is selected. Without MultiSelect, every click selects just the one
            // row.
            if (_multiSelect && (modifiers & Keys.Control) != 0)
                _rowController.SetSelected(row, !_rowController.IsSelected(row));
            else if (_multiSelect && (modifiers & Keys.Shift) != 0 && _rowController.CurrentRow >= 0)
                _rowController.SetSelectionInterval(_rowController.CurrentRow, row);
            else
                _rowController.SetSelectionInterval(row, row);
            // The clicked row always becomes current, so the next Shift click extends from it.
            _rowController.CurrentRow = row;
            InternalInvalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point pt = new Point(e.X, e.Y);
            // During a drag, every move goes to DragTo, with no hover cursor or bar tooltip.
            if (_dragMode != DragMode.None)
            {
                DragTo(pt);
                return;
            }
            HitTestInfo hit = HitTest(pt);
            bool editable = hit.Item != null && hit.Type != HitTestType.Constraint && IsEditable(hit.Activity);
            // Bars that cannot be edited get the default cursor, so the cursor shows what a press
            // would do.
            switch (editable ? hit.Type : HitTestType.None)
            {
            case HitTestType.ActivityStart:
                Cursor = SizeWestCursor;
                break;
            case HitTestType.ActivityEnd:
                Cursor = SizeEastCursor;
                break;
            case HitTestType.Activity:
                Cursor = MoveCursor;
                break;
            default:
                Cursor = Cursors.Default;
                break;
            }
            if (_showTooltips)
                SetToolTip(GetToolTipAt(pt));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_dragMode == DragMode.None)
                return;
            // With instant editing the activity already has its new interval; otherwise the
            // pending interval is applied now, once.
            if (!_instantEditing)
                ApplyEdit(_dragActivity, _dragNewInterval);
            EndDrag();
        }

        /// <summary>
        /// Ends a drag started on a bar, putting the cursor and the tooltip back.
        /// </summary>
        internal void EndDrag()
        {
            // Clearing the mode and the activity ends the drag state that OnMouseMove, OnMouseUp
            // and the ghost painting check.
            _dragMode = DragMode.None;
            _dragActivity = null;
            Capture = false;
            Cursor = Cursors.Default;
            SetToolTip(null);
            InternalInvalidate();
        }

        internal bool IsDragging
        {
            get { return _dragMode != DragMode.None; }
        }

        internal int DraggedRow
        {
            get { return _dragRow; }
        }

        /// <summary>
        /// Puts the dragged activity back where it was; returns it.
        /// </summary>
        internal IActivity CancelDrag()
        {
            IActivity activity = _dragActivity;
            // With instant editing the activity was changed during the drag, so it gets its
            // original interval back; otherwise only the pending interval is dropped. The drag
            // stays active until EndDrag.
            if (_instantEditing && activity != null)
                ApplyEdit(activity, _dragInterval);
            _dragNewInterval = _dragInterval;
            return activity;
        }

        // Moves or resizes the dragged activity for the pointer at pt.
        internal virtual void DragTo(Point pt)
        {
            DateTime time;
            try
            {
                // A pointer outside the time range ignores this move and keeps the last interval.
                time = GetTime(pt.X);
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            Cursor = _dragMode == DragMode.Move ? MoveActivityCursor
                : _dragMode == DragMode.Start ? SizeWestCursor : SizeEastCursor;
            // The offset is measured from the press and applied to the original interval each
            // time.
            TimeSpan delta = time - _dragTime;
            DateTimeInterval interval = _dragInterval;
            try
            {
                switch (_dragMode)
                {
                case DragMode.Move:
                    DateTime start = Snap(interval.Start + delta);
                    // A move keeps the duration, so only the start is snapped.
                    interval = new DateTimeInterval(start, interval.Duration);
                    break;
                case DragMode.Start:
                    DateTime newStart = Snap(interval.Start + delta);
                    // A start dragged past the end is clamped to the end, which gives a
                    // zero-length interval and never a negative one. Example: with an end of
                    // 12:00, a start dragged to 13:00 gives 12:00 to 12:00.
                    interval = new DateTimeInterval(newStart < interval.End ? newStart : interval.End, interval.End);
                    break;
                case DragMode.End:
                    DateTime newEnd = Snap(interval.End + delta);
                    // An end dragged before the start is clamped to the start in the same way.
                    interval = new DateTimeInterval(interval.Start, newEnd > interval.Start ? newEnd : interval.Start);
                    break;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Snapping or building the interval beyond the range of DateTime ignores this
                // move.
                return;
            }
            _dragNewInterval = interval;
            if (_instantEditing)
                ApplyEdit(_dragActivity, interval);
            else
                InternalInvalidate();
            if (_showEditingToolTips)
            {
                string format = GanttResourceManager.GetString(GanttResourceManager.EditingToolTipDateFormat);
                // The tooltip shows the pending start and end, whether or not they have been
                // applied yet.
                SetToolTip(interval.Start.ToString(format, CultureInfo.CurrentCulture) + " - " +
                    interval.End.ToString(format, CultureInfo.CurrentCulture));
            }
        }

        // The nearest tick of the snap unit.
        private DateTime Snap(DateTime time)
        {
            ITimeSampler sampler = new TimeUnitSampler(_snapUnit, 1);
            DateTime before = sampler.GetPreviousTime(time);
            DateTime after = sampler.GetNextTime(time);
            // Example with hours: 10:20 lies between 10:00 and 11:00, and 10:00 is nearer, so it
            // is chosen. An exact tie goes to the earlier tick.
            return time - before <= after - time ? before : after;
        }

        /// <summary>
        /// Gives an activity a new interval unless BeforeEditActivity cancels it, then tells
        /// the row controller.
        /// </summary>
        private void ApplyEdit(IActivity activity, DateTimeInterval interval)
        {
            // With no activity or no change, no event is raised and nothing is updated, so
            // repeated moves to the same snapped time cost nothing.
            if (activity == null || activity.TimeInterval == interval)
                return;
            BeforeEditActivityEventArgs e = new BeforeEditActivityEventArgs(activity, interval);
            OnBeforeEditActivity(e);
            if (e.Cancel)
                return;
            // A handler may change the interval in the arguments, and that value, not the dragged
            // one, is applied.
            activity.TimeInterval = e.TimeInterval;
            GanttTable table = _rowController as GanttTable;
            // A GanttTable controller is told which activity and property changed.
            if (table != null)
                table.NodeChanged(activity, "TimeInterval");
            // The bounds follow the edit so the scroll range covers the changed activity.
            _defaultBounds.Update();
            InternalInvalidate();
        }

        internal override void OnImageClick(Point pt)
        {
            if (_hScrollBar.Visible && _hScrollBar.Bounds.Contains(pt))
            {
                // A click inside the time bar is made relative to the bar. A hit on the thumb is
                // passed on as a click, and any other part scrolls by the scroll type of that
                // part.
                pt.Offset(-_hScrollBar.Left, -_hScrollBar.Top);
                using (ScrollBarWrapper wrapper = new ScrollBarWrapper(_hScrollBar))
                {
                    ScrollEventType type = wrapper.HitTest(pt);
                    if (type == ScrollEventType.ThumbPosition)
                        wrapper.OnClick(pt);
                    else
                        _hScrollBar.DoScroll(type);
                }
                return;
            }
            if (_vScrollBar.Visible && _vScrollBar.Bounds.Contains(pt))
            {
                // A click inside the vertical bar is made relative to the bar and passed on as a
                // click.
                pt.Offset(-_vScrollBar.Left, -_vScrollBar.Top);
                using (ScrollBarWrapper wrapper = new ScrollBarWrapper(_vScrollBar))
                    wrapper.OnClick(pt);
                return;
            }
            base.OnImageClick(pt);
        }
        #endregion

        #region Painting
        internal override void PaintContent(Graphics g, Rectangle clip)
        {
            // The layout runs before painting so that the time area and the scroll bars match the
            // current rows.
            LayoutScrollBars();
            Rectangle time = TimeRectangle;
            using (Brush background = new SolidBrush(BackgroundColor))
                g.FillRectangle(background, ClientRectangle);
            GraphicsState state = g.Save();
            // Rows, grids, bars and indicators are clipped to the time area so they never draw
            // over the scroll bars; the graphics state is restored before the bars are painted.
            g.IntersectClip(time);
            int bottom = time.Top;
            int first = Math.Max(0, FirstVisibleRow);
            for (int row = first; row < RowCount; row++)
            {
                Rectangle bounds = GetRowBounds(row);
                if (bounds.Top >= time.Bottom)
                    break;
                // bottom ends at the last painted row, so the vertical grid stops there unless
                // VerticalGridToBottom is set.
                bottom = bounds.Bottom;
                PaintRowBackground(g, row, bounds);
            }
            _grids.Paint(g, RectangleF.FromLTRB(time.Left, time.Top, time.Right, _verticalGridToBottom ? time.Bottom : bottom));
            if (_gridLineStyle != GridLineStyle.None)
            {
                using (Pen pen = TimeGrid.CreatePen(_gridLineColor, _gridLineStyle))
                {
                    for (int row = first; row < RowCount; row++)
                    {
                        Rectangle bounds = GetRowBounds(row);
                        if (bounds.Top >= time.Bottom)
                            break;
                        // Each line is drawn on the last pixel row of its row.
                        g.DrawLine(pen, time.Left, bounds.Bottom - 1, time.Right, bounds.Bottom - 1);
                    }
                }
            }
            ArrayList items = new ArrayList(), areas = new ArrayList();
            for (int row = first; row < RowCount; row++)
            {
                Rectangle bounds = GetRowBounds(row);
                if (bounds.Top >= time.Bottom)
                    break;
                items.Clear();
                areas.Clear();
                LayoutRow(row, items, areas);
                for (int i = 0; i < items.Count; i++)
                    PaintItem(g, items[i], GetBarArea(items[i], (Rectangle)areas[i]), 255);
            }
            PaintLinks(g);
            // The ghost of an activity dragged without instant editing.
            if (_dragMode != DragMode.None && !_instantEditing && _dragNewInterval != _dragActivity.TimeInterval)
            {
                // The ghost takes the vertical place of the real bar and the horizontal span of
                // the pending interval, as a translucent highlight with alpha 96.
                RectangleF area = GetActivityBarBounds(_dragActivity);
                area.X = (float)GetLocation(_dragNewInterval.Start);
                area.Width = GetSizeOf(_dragNewInterval);
                using (Brush ghost = new SolidBrush(Color.FromArgb(96, SystemColors.Highlight)))
                    g.FillRectangle(ghost, area);
            }
            // The indicators are painted after the links, as the last layer inside the clip.
            _indicators.Paint(g, time);
            g.Restore(state);
            if (_hScrollBar.Visible)
                using (ScrollBarWrapper wrapper = new ScrollBarWrapper(_hScrollBar))
                    wrapper.Paint(g);
            if (_vScrollBar.Visible)
                using (ScrollBarWrapper wrapper = new ScrollBarWrapper(_vScrollBar))
                    wrapper.Paint(g);
        }

        private void PaintRowBackground(Graphics g, int row, Rectangle bounds)
        {
            bool selected = _showSelectedRows && _rowController.IsSelected(row);
            if (_ownerDraw)
            {
                // The handler may draw the row itself and leave DrawDefault false, or set it to
                // true to get the standard background as well.
                DrawGanttSheetRowEventArgs e = new DrawGanttSheetRowEventArgs(g, bounds, row, GetValueAt(row), selected);
                OnDrawRow(e);
                if (!e.DrawDefault)
                    return;
            }
            // Selected rows take SelectionBackColor. Odd rows (1, 3, ...) take the alternating
            // color when one is set, and all other rows take BackColor.
            Color back = selected ? _selectionBackColor
                : (row % 2 == 1 && !_alternatingBackColor.IsEmpty ? _alternatingBackColor : BackColor);
            using (Brush brush = new SolidBrush(back))
                g.FillRectangle(brush, bounds);
        }

        /// <summary>
        /// Draws the styles of an item in its bar area.
        /// </summary>
        internal void PaintItem(Graphics g, object item, RectangleF area, int alpha)
        {
            IActivity activity = ActivityBarStyle.ActivityOf(item);
            if (activity == null)
                return;
            // Every style that applies paints in collection order, so later styles draw over
            // earlier ones, and each receives the given alpha.
            foreach (ActivityBarStyle style in _styles)
            {
                if (style.Applies(activity))
                    style.Paint(g, activity, this, area, alpha);
            }
        }

        /// <summary>
        /// Draws the links between activities over the bars.
        /// </summary>
        internal virtual void PaintLinks(Graphics g)
        {
        }
        #endregion
    }
}
