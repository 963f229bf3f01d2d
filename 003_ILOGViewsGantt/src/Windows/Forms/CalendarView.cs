/*
 * Draws a week calendar control. Each visible week is a row below a strip of day names, and each
 * day is a column; Saturday and Sunday may share one column. Each activity from the Gantt model,
 * or only those reserving a chosen resource, is drawn as a bar over the days it covers in every
 * week it reaches. GetActivities gathers and sorts the activities, and IterateActivities lays them
 * out week by week into lanes and passes each piece to a callback. Paint and HitTest both go
 * through that one iteration, so a click lands on the bar that was drawn. Every column position
 * goes through DayBounds, which reads ColumnWidth, CellsRectangle and HorizontalOffset, and
 * property setters invalidate the control so the next paint picks up the change.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    using ILOG.Views.Gantt;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Internal;
    using ILOG.Views.Windows.Forms;

    /// <summary>
    /// A calendar of weeks: a row per week and a column per day from Monday, each activity
    /// drawn as a bar over the days it covers.
    /// </summary>
    [DefaultProperty("GanttModel")]
    [ToolboxItem(typeof(WinToolboxItem))]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class CalendarView : Control, ISupportInitialize
    {
        /// <summary>
        /// The value ShouldSerializeRowHeight compares against, so the designer writes RowHeight
        /// only when it differs from this.
        /// </summary>
        private const int DefaultRowHeight = 80;

        private License _license;
        /// <summary>
        /// Source of the activities while no resource is set; when it is null as well, the rows are
        /// drawn empty.
        /// </summary>
        private IGanttModel _model;
        /// <summary>
        /// When non-null this takes precedence over _model: the activities are read from its
        /// reservations and the model is not read.
        /// </summary>
        private IResource _resource;
        private CalendarViewBarStyleCollection _barStyles;
        /// <summary>
        /// Set by every change reported through OnBarStylesChanged and cleared after SetDefaults;
        /// it decides whether the designer writes BarStyles.
        /// </summary>
        private bool _barStylesModified;
        /// <summary>
        /// The setter keeps only the date part, and the first row starts on the Monday of this
        /// date's week, not on the date itself.
        /// </summary>
        private DateTime _firstVisibleDate = DateTime.Today;
        private int _rowHeight = DefaultRowHeight;
        private int _columnWidth = 100;
        /// <summary>
        /// Pixel scroll position subtracted from every column's left edge in DayBounds; the
        /// HorizontalOffset setter clamps it to the scrollable range.
        /// </summary>
        private int _horizontalOffset;
        /// <summary>
        /// When true the ColumnWidth getter ignores _columnWidth and shares the cell area width
        /// among the columns.
        /// </summary>
        private bool _autoFit;
        /// <summary>
        /// When true Saturday and Sunday share the sixth column, each taking half of it, so
        /// ColumnCount is 6 instead of 7.
        /// </summary>
        private bool _compactWeekEnd;
        private bool _compactLayout;
        private bool _ascendingSort = true;
        /// <summary>
        /// Empty means sort on StartTime; the setter turns null into empty so ActivityComparer can
        /// read Length.
        /// </summary>
        private string _sortBy = string.Empty;
        /// <summary>
        /// Null means ActivityToolTip falls back to the format stored in the Gantt resources.
        /// </summary>
        private string _activityToolTip;
        private bool _showTooltips = true;
        private bool _showEditingToolTips = true;
        /// <summary>
        /// Custom format for the day shown in each cell header; the percent sign lets the
        /// single-letter "d" pattern act as a custom format, giving the day of the month alone.
        /// </summary>
        private string _cellHeaderDateFormat = "%d";
        /// <summary>
        /// Empty means odd weeks are painted with BackColor like even ones.
        /// </summary>
        private Color _alternatingBackColor = Color.Empty;
        private Color _backgroundColor = SystemColors.AppWorkspace;
        private Color _cellHeaderColor = SystemColors.Control;
        private Color _headerBackColor = SystemColors.Control;
        private Color _headerForeColor = SystemColors.ControlText;
        private Color _dayGridLineColor = SystemColors.Control;
        private Color _weekGridLineColor = SystemColors.Control;
        private GridLineStyle _dayGridLineStyle = GridLineStyle.StippledLine;
        private GridLineStyle _weekGridLineStyle = GridLineStyle.StippledLine;
        /// <summary>
        /// Null means the control Font is used for the header and for HeaderHeight.
        /// </summary>
        private Font _headerFont;
        private FlatStyle _flatStyle = FlatStyle.Flat;
        private BorderStyle _borderStyle = BorderStyle.Fixed3D;
        /// <summary>
        /// Set between BeginInit and EndInit and reported by IsInitializing.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Null when the view was built without a scroll bar, and each method that reads it checks
        /// for null first.
        /// </summary>
        private HScrollBar _hScrollBar;
        private ToolTip _toolTip;
        /// <summary>
        /// The text last given to the ToolTip, so OnMouseMove sets it again only when the activity
        /// under the mouse changes.
        /// </summary>
        private string _toolTipText;

        /// <summary>
        /// The part of an activity drawn in a week row.
        /// </summary>
        public class ActivityData
        {
            /// <summary>
            /// The activity.
            /// </summary>
            public IActivity activity;

            /// <summary>
            /// The lane of the activity in its week, from 0 at the top.
            /// </summary>
            public int lane;

            /// <summary>
            /// Built fresh by IterateActivities for each piece it passes to the callback.
            /// </summary>
            internal ActivityData(IActivity activity, int lane)
            {
                this.activity = activity;
                this.lane = lane;
            }
        }

        /// <summary>
        /// Called for each part of an activity in view with the rectangle of the days it
        /// covers in its week row, the rectangle of its bar, and whether the part holds the
        /// start and the end of the activity; returning false stops the iteration.
        /// </summary>
        public delegate bool IterateActivityCallback(ActivityData ad, Rectangle cellRect,
            Rectangle activityRect, bool drawingStart, bool drawingEnd);

        /// <summary>
        /// What is at a point of a calendar view.
        /// </summary>
        public enum HitTestType
        {
            /// <summary>
            /// Neither the header nor a day column of a week row: above the client area, in the
            /// scroll bar strip, or right of the last column.
            /// </summary>
            None,
            /// <summary>
            /// Above the week rows, at a y of 0 or more.
            /// </summary>
            Header,
            /// <summary>
            /// Inside a day column of a week row but not on any bar.
            /// </summary>
            Cell,
            /// <summary>
            /// On an activity bar; Date still holds the day under the point.
            /// </summary>
            Activity
        }

        /// <summary>
        /// What is at a point of a calendar view: the day and the activity.
        /// </summary>
        public struct HitTestInfo
        {
            /// <summary>
            /// Set only by HitTest; the public properties expose them read-only.
            /// </summary>
            internal HitTestType type;
            internal DateTime date;
            internal IActivity activity;

            public HitTestType Type
            {
                get { return type; }
            }

            public DateTime Date
            {
                get { return date; }
            }

            public IActivity Activity
            {
                get { return activity; }
            }
        }

        /// <summary>
        /// The public constructor both checks the license and adds the scroll bar.
        /// </summary>
        public CalendarView() : this(true, true)
        {
        }

        /// <summary>
        /// Creates the view; without the scroll bar the columns are scrolled only through
        /// HorizontalOffset.
        /// </summary>
        internal CalendarView(bool checkLicense, bool scrollBar)
        {
            // The license check runs first, so a failure throws before any tooltip or child
            // control is created.
            if (checkLicense)
                ValidateLicense(typeof(CalendarView), this);
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer lets OnPaint draw everything
            // through an off-screen buffer. ResizeRedraw repaints on every resize, since column
            // widths and the number of visible weeks depend on the size.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            _barStyles = new CalendarViewBarStyleCollection(this);
            _barStyles.SetDefaults();
            // SetDefaults inserts styles, and each insert reports a change that sets
            // _barStylesModified, so the flag is cleared afterwards to keep the defaults out of
            // designer serialization.
            _barStylesModified = false;
            _toolTip = new ToolTip();
            if (scrollBar)
            {
                // Docked at the bottom, so CellsRectangle subtracts its height while it is
                // visible.
                _hScrollBar = new HScrollBar();
                _hScrollBar.Dock = DockStyle.Bottom;
                _hScrollBar.Scroll += new ScrollEventHandler(HorizontalScroll);
                Controls.Add(_hScrollBar);
            }
        }

        /// <summary>
        /// Asks LicenseManager for a license and throws a LicenseException unless its class is
        /// exactly the expected license type; the license is kept so Dispose can release it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ValidateLicense(Type type, object instance)
        {
            _license = LicenseManager.Validate(type, instance);
            if (_license.GetType() != typeof(ILOGLicense))
                throw new LicenseException(type, instance, "Invalid License");
        }

        /// <summary>
        /// Releases the tooltip and the license held since construction; the scroll bar is a child
        /// control, and the base call disposes it with the other controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _toolTip.Dispose();
                if (_license != null)
                {
                    _license.Dispose();
                    _license = null;
                }
            }
            base.Dispose(disposing);
        }

        public void BeginInit()
        {
            _initializing = true;
        }

        /// <summary>
        /// Repaints once after a batch of designer-set properties.
        /// </summary>
        public void EndInit()
        {
            _initializing = false;
            Invalidate();
        }

        public bool IsInitializing()
        {
            return _initializing;
        }

        #region Data
        [Category("Data")]
        [Description("The Gantt data model that contains the data to display in the calendar.")]
        [DefaultValue(null)]
        public IGanttModel GanttModel
        {
            get { return _model; }
            set
            {
                // Setting the model leaves Resource as it is; while a resource is set, the model
                // is not read at all.
                _model = value;
                Invalidate();
            }
        }

        /// <summary>
        /// When set, only the activities reserving this resource are shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IResource Resource
        {
            get { return _resource; }
            set
            {
                _resource = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The date of the first week shown.
        /// </summary>
        [Category("Appearance")]
        [Description("The first visible date.")]
        public DateTime FirstVisibleDate
        {
            get { return _firstVisibleDate; }
            set
            {
                // The time of day is dropped here, and WeekStart later moves the date back to its
                // Monday.
                _firstVisibleDate = value.Date;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The name of an activity property used to sort the activities displayed in a day.")]
        [DefaultValue("")]
        public string SortBy
        {
            get { return _sortBy; }
            set
            {
                _sortBy = value == null ? string.Empty : value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("Indicates whether the sorting of activities in a day is done in ascending or descending order.")]
        [DefaultValue(true)]
        public bool AscendingSort
        {
            get { return _ascendingSort; }
            set
            {
                _ascendingSort = value;
                Invalidate();
            }
        }

        // The activities shown, in lane order.
        private ArrayList GetActivities()
        {
            // With a resource, each activity it reserves is added once even if reserved several
            // times, and child activities are not walked. Without a resource, the whole model tree
            // is flattened.
            ArrayList activities = new ArrayList();
            if (_resource != null)
            {
                if (_resource.Reservations != null)
                    foreach (IReservation reservation in _resource.Reservations)
                        if (reservation.Activity != null && !activities.Contains(reservation.Activity))
                            activities.Add(reservation.Activity);
            }
            else if (_model != null)
                AddActivities(_model.Activities, activities);
            // The sorted order is the order in which IterateActivities hands out lanes, so an
            // activity earlier in this list sits in a higher or equal lane in each week.
            activities.Sort(new ActivityComparer(_sortBy, _ascendingSort));
            return activities;
        }

        /// <summary>
        /// Appends the list and, recursively, each activity's children in depth-first order, each
        /// parent before its children; a null list ends that branch.
        /// </summary>
        private static void AddActivities(IList list, ArrayList activities)
        {
            if (list == null)
                return;
            foreach (IActivity activity in list)
            {
                activities.Add(activity);
                AddActivities(activity.ChildActivities, activities);
            }
        }

        // Orders activities on a property (the start time by default); equal ones keep the
        // order of the model.
        private class ActivityComparer : IComparer
        {
            private string _property;
            private bool _ascending;

            public ActivityComparer(string property, bool ascending)
            {
                // An empty name falls back to StartTime; the name must not be null, which the
                // SortBy setter ensures.
                _property = property.Length == 0 ? "StartTime" : property;
                _ascending = ascending;
            }

            public int Compare(object x, object y)
            {
                // The descriptor is looked up on x and read from both objects. An unknown property
                // name makes both values null, so every pair compares equal.
                PropertyDescriptor property = TypeDescriptor.GetProperties(x)[_property];
                object a = property == null ? null : property.GetValue(x);
                object b = property == null ? null : property.GetValue(y);
                // Only a comparable first value and a non-null second one are ordered; any other
                // pair counts as equal. For example, start times Monday and Wednesday give a
                // negative result, so ascending puts Monday first, and negating for descending
                // puts it last.
                int order = a is IComparable && b != null ? ((IComparable)a).CompareTo(b) : 0;
                return _ascending ? order : -order;
            }
        }
        #endregion

        #region Layout
        [Category("Layout")]
        [Description("The height of the rows.")]
        public int RowHeight
        {
            get { return _rowHeight; }
            set
            {
                // A zero height would make VisibleWeeks and HitTest divide by zero, so only
                // positive values are accepted.
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value", value, "The row height must be positive.");
                _rowHeight = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Found by name by the designer: only a height other than 80 is written, and
        /// ResetRowHeight restores 80 through the setter so the control repaints.
        /// </summary>
        private bool ShouldSerializeRowHeight()
        {
            return _rowHeight != DefaultRowHeight;
        }

        private void ResetRowHeight()
        {
            RowHeight = DefaultRowHeight;
        }

        [Category("Layout")]
        [Description("The width of columns.")]
        [DefaultValue(100)]
        public int ColumnWidth
        {
            // Under AutoFit the width is worked out on each read. For example, 700 pixels over 7
            // columns gives 100 and over 6 compact columns gives 116. It is at least 1, so a tiny
            // control never gets zero-wide columns.
            get { return _autoFit ? Math.Max(1, CellsRectangle.Width / ColumnCount) : _columnWidth; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value", value, "The column width must be positive.");
                _columnWidth = value;
                // The total column width changes, so the scroll bar range is recomputed.
                UpdateScrollBar();
                Invalidate();
            }
        }

        [Category("Layout")]
        [Description("Indicates if the column width is automatically adjusted so that all columns are visible.")]
        [DefaultValue(false)]
        public bool AutoFit
        {
            get { return _autoFit; }
            set
            {
                // When on, UpdateScrollBar hides the scroll bar, because the columns then fit in
                // the visible width.
                _autoFit = value;
                UpdateScrollBar();
                Invalidate();
            }
        }

        [Category("Layout")]
        [Description("Indicates whether the weekend is displayed in one single column.")]
        [DefaultValue(false)]
        public bool CompactWeekEnd
        {
            get { return _compactWeekEnd; }
            set
            {
                // Switches ColumnCount between 6 and 7, which changes the total width and so the
                // scroll range.
                _compactWeekEnd = value;
                UpdateScrollBar();
                Invalidate();
            }
        }

        /// <summary>
        /// When set, an activity takes the first lane free over its days; otherwise every
        /// activity of a week has its own lane.
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates if the layout of activities attempt to compact the activities so that more activities are visible.")]
        [DefaultValue(false)]
        public bool CompactLayout
        {
            get { return _compactLayout; }
            set
            {
                _compactLayout = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The horizontal scroll position of the columns, in pixels.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0)]
        public int HorizontalOffset
        {
            get { return _horizontalOffset; }
            set
            {
                // Clamped to the range from 0 to total column width minus visible width. For
                // example, 7 columns of 100 in a 500 pixel area allow 0 to 200, and when
                // everything fits only 0 is allowed.
                _horizontalOffset = Math.Max(0, Math.Min(value, Math.Max(0, ColumnCount * ColumnWidth - CellsRectangle.Width)));
                // The scroll bar is written only when its value differs and the new value is
                // within its Maximum, since assigning a value outside its range would throw. When
                // the scroll bar itself raised the change, the two already match.
                if (_hScrollBar != null && _hScrollBar.Value != _horizontalOffset && _horizontalOffset <= _hScrollBar.Maximum)
                    _hScrollBar.Value = _horizontalOffset;
                Invalidate();
            }
        }

        private int ColumnCount
        {
            // With the compact weekend, Saturday and Sunday share the sixth column.
            get { return _compactWeekEnd ? 6 : 7; }
        }

        private int HeaderHeight
        {
            // One line of the header font plus 6 pixels; CellsRectangle starts right below it.
            get { return HeaderFont.Height + 6; }
        }

        private int LaneHeight
        {
            // One line of the control font plus 4 pixels; bars are drawn 2 pixels shorter so
            // neighbouring lanes have a gap.
            get { return Font.Height + 4; }
        }

        /// <summary>
        /// The area of the week rows: the client area below the column headers and above the
        /// scroll bar.
        /// </summary>
        [Browsable(false)]
        public Rectangle CellsRectangle
        {
            get
            {
                // The scroll bar takes space only while it is visible. The bottom is held at least
                // at the header height, so the rectangle never has a negative height.
                int bottom = ClientSize.Height - (_hScrollBar != null && _hScrollBar.Visible ? _hScrollBar.Height : 0);
                return Rectangle.FromLTRB(0, HeaderHeight, ClientSize.Width, Math.Max(HeaderHeight, bottom));
            }
        }

        private void UpdateScrollBar()
        {
            if (_hScrollBar == null)
                return;
            // visible is at least 1, so LargeChange stays positive before the control has a size.
            int width = ColumnCount * ColumnWidth, visible = Math.Max(1, CellsRectangle.Width);
            // For example, 7 columns of 100 (700 pixels) against 500 visible shows the bar with
            // Maximum 699 and LargeChange 500. The highest value the user can scroll to is then
            // 699 - 500 + 1 = 200, matching the HorizontalOffset clamp.
            _hScrollBar.Visible = !_autoFit && width > visible;
            _hScrollBar.Maximum = Math.Max(0, width - 1);
            _hScrollBar.LargeChange = visible;
            // Each arrow click moves a quarter of a column.
            _hScrollBar.SmallChange = Math.Max(1, ColumnWidth / 4);
        }

        private void HorizontalScroll(object sender, ScrollEventArgs e)
        {
            // Goes through the property, so the offset is clamped and the view repainted.
            HorizontalOffset = e.NewValue;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The cell area width has changed, so the scroll bar visibility and range are
            // refreshed; AutoFit column widths are recomputed on demand by ColumnWidth.
            UpdateScrollBar();
        }

        // The Monday of the week of a date.
        private static DateTime WeekStart(DateTime date)
        {
            // DayOfWeek counts Sunday as 0, so (n + 6) % 7 gives the days since Monday: Monday 0,
            // Wednesday 2, Sunday 6. A Sunday therefore belongs to the week of the Monday six days
            // before it.
            return date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        }

        // The left of a day (0 for Monday) in its week row, and its width.
        private void DayBounds(int day, out int x, out int width)
        {
            int column = ColumnWidth;
            Rectangle cells = CellsRectangle;
            // day runs from 0 for Monday to 6 for Sunday. With the compact weekend and a width of
            // 100, Saturday starts at 500 with width 50 and Sunday at 550 with width 50. A width
            // of 101 gives Saturday 50 and Sunday 51, so the pair still fills the column.
            if (_compactWeekEnd && day >= 5)
            {
                x = cells.X + 5 * column + (day - 5) * (column / 2) - _horizontalOffset;
                width = day == 5 ? column / 2 : column - column / 2;
            }
            else
            {
                // Every left edge is shifted left by the scroll offset, so columns scrolled out of
                // view get negative x values.
                x = cells.X + day * column - _horizontalOffset;
                width = column;
            }
        }

        private int VisibleWeeks
        {
            // Rounds up, so a partly visible last row is still drawn. For example, 250 pixels with
            // 80 pixel rows gives (250 + 79) / 80 = 4 weeks, and a zero-height area still gives 1.
            get { return Math.Max(1, (CellsRectangle.Height + _rowHeight - 1) / _rowHeight); }
        }
        #endregion

        #region Appearance
        [Category("Behavior")]
        [Description("The format of tooltip for activities.")]
        public string ActivityToolTip
        {
            get { return _activityToolTip != null ? _activityToolTip : GanttResourceManager.GetString(GanttResourceManager.ActivityToolTipFormat); }
            set { _activityToolTip = value; }
        }

        /// <summary>
        /// Only an explicitly set format is serialized; ResetActivityToolTip returns to the
        /// resource default.
        /// </summary>
        private bool ShouldSerializeActivityToolTip()
        {
            return _activityToolTip != null;
        }

        private void ResetActivityToolTip()
        {
            _activityToolTip = null;
        }

        public string GetActivityToolTip(IActivity activity)
        {
            // Formats through the static GanttSheet formatter with this view's format; the third
            // argument is left null.
            return GanttSheet.FormatToolTip(ActivityToolTip, activity, null);
        }

        [Category("Behavior")]
        [Description("Indicates whether tooltips should be displayed on activities.")]
        [DefaultValue(true)]
        public bool ShowTooltips
        {
            // Read on every mouse move; when false, OnMouseMove leaves the tooltip text as it is.
            get { return _showTooltips; }
            set { _showTooltips = value; }
        }

        [Category("Behavior")]
        [Description("Indicates whether tooltips are shown while activities are edited.")]
        [DefaultValue(true)]
        public bool ShowEditingToolTips
        {
            get { return _showEditingToolTips; }
            set { _showEditingToolTips = value; }
        }

        [Category("Appearance")]
        [Description("The collection of styles for activities.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CalendarViewBarStyleCollection BarStyles
        {
            // There is no setter: the view owns the collection, and the designer fills it in place
            // because it is serialized as content.
            get { return _barStyles; }
        }

        /// <summary>
        /// The collection calls this after any insert, remove, replace, clear or style property
        /// change; it marks the styles for serialization and repaints.
        /// </summary>
        internal void OnBarStylesChanged()
        {
            _barStylesModified = true;
            Invalidate();
        }

        private bool ShouldSerializeBarStyles()
        {
            return _barStylesModified;
        }

        private void ResetBarStyles()
        {
            // SetDefaults reports changes and so sets the flag, which is why the flag is cleared
            // only afterwards.
            _barStyles.SetDefaults();
            _barStylesModified = false;
        }

        [Category("Appearance")]
        [Description("The format of date in cell headers.")]
        [DefaultValue("%d")]
        public string CellHeaderDateFormat
        {
            get { return _cellHeaderDateFormat; }
            set
            {
                _cellHeaderDateFormat = value;
                Invalidate();
            }
        }

        [Category("Colors")]
        [Description("The alternating background color.")]
        [AmbientValue(typeof(Color), "")]
        public Color AlternatingBackColor
        {
            get { return _alternatingBackColor; }
            set
            {
                _alternatingBackColor = value;
                Invalidate();
            }
        }

        private bool ShouldSerializeAlternatingBackColor()
        {
            // The default is empty, meaning no alternating color, so only a color that was set is
            // written.
            return !_alternatingBackColor.IsEmpty;
        }

        [Category("Colors")]
        [Description("The color of the non-row area of the calendar.")]
        [DefaultValue(typeof(Color), "AppWorkspace")]
        public Color BackgroundColor
        {
            // Painted over the whole client area first, so it shows wherever no week row or column
            // reaches, such as right of the last column.
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                Invalidate();
            }
        }

        [Category("Colors")]
        [Description("The back color of cell headers.")]
        [DefaultValue(typeof(Color), "Control")]
        public Color CellHeaderColor
        {
            get { return _cellHeaderColor; }
            set
            {
                _cellHeaderColor = value;
                Invalidate();
            }
        }

        [Category("Colors")]
        [Description("The background color of column headers.")]
        [DefaultValue(typeof(Color), "Control")]
        public Color HeaderBackColor
        {
            get { return _headerBackColor; }
            set
            {
                _headerBackColor = value;
                Invalidate();
            }
        }

        [Category("Colors")]
        [Description("The foreground color of row and column headers.")]
        [DefaultValue(typeof(Color), "ControlText")]
        public Color HeaderForeColor
        {
            get { return _headerForeColor; }
            set
            {
                _headerForeColor = value;
                Invalidate();
            }
        }

        [Category("Colors")]
        [Description("The color of grid lines.")]
        [DefaultValue(typeof(Color), "Control")]
        public Color DayGridLineColor
        {
            get { return _dayGridLineColor; }
            set
            {
                _dayGridLineColor = value;
                Invalidate();
            }
        }

        [Category("Colors")]
        [Description("The color of grid lines.")]
        [DefaultValue(typeof(Color), "Control")]
        public Color WeekGridLineColor
        {
            get { return _weekGridLineColor; }
            set
            {
                _weekGridLineColor = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The style of grid lines.")]
        [DefaultValue(GridLineStyle.StippledLine)]
        public GridLineStyle DayGridLineStyle
        {
            get { return _dayGridLineStyle; }
            set
            {
                _dayGridLineStyle = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The style of horizontal grid lines that separates two weeks.")]
        [DefaultValue(GridLineStyle.StippledLine)]
        public GridLineStyle WeekGridLineStyle
        {
            get { return _weekGridLineStyle; }
            set
            {
                _weekGridLineStyle = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The font used for column headers.")]
        [AmbientValue(null)]
        public Font HeaderFont
        {
            // Falls back to Font, which then also sets HeaderHeight; ShouldSerializeHeaderFont
            // writes only an explicit font.
            get { return _headerFont != null ? _headerFont : Font; }
            set
            {
                _headerFont = value;
                Invalidate();
            }
        }

        private bool ShouldSerializeHeaderFont()
        {
            return _headerFont != null;
        }

        [Category("Appearance")]
        [Description("The drawing mode for headers.")]
        [DefaultValue(FlatStyle.Flat)]
        public FlatStyle FlatStyle
        {
            get { return _flatStyle; }
            set
            {
                _flatStyle = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The border style of the control.")]
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                // UpdateStyles makes the control read CreateParams again, so the new border is
                // applied to the existing window.
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    UpdateStyles();
                    Invalidate();
                }
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // None adds neither style bit, so the window has no border.
                CreateParams cp = base.CreateParams;
                if (_borderStyle == BorderStyle.FixedSingle)
                    cp.Style |= 0x00800000; // WS_BORDER
                else if (_borderStyle == BorderStyle.Fixed3D)
                    cp.ExStyle |= 0x00000200; // WS_EX_CLIENTEDGE
                return cp;
            }
        }
        #endregion

        #region Activities in view
        /// <summary>
        /// Calls back for each part of an activity in view, week row by week row, in lane
        /// order.
        /// </summary>
        public void IterateActivities(IterateActivityCallback callback)
        {
            // The list is rebuilt and re-sorted on every call, so each paint and each hit test,
            // including one per mouse move, reads the current model.
            ArrayList activities = GetActivities();
            Rectangle cells = CellsRectangle;
            // Bars start below the date header of each cell, which is one control-font line plus 2
            // pixels, the same height Paint uses.
            int cellHeader = Font.Height + 2;
            for (int week = 0; week < VisibleWeeks; week++)
            {
                // Each row covers Monday 00:00 up to, but not including, the next Monday.
                DateTime start = WeekStart(_firstVisibleDate).AddDays(7 * week), end = start.AddDays(7);
                int top = cells.Y + week * _rowHeight;
                // The end of the lanes taken: with the compact layout a lane is reused once free.
                ArrayList laneEnds = new ArrayList();
                // Lanes are worked out again for each week, so an activity spanning two weeks may
                // sit in different lanes in each row.
                foreach (IActivity activity in activities)
                {
                    DateTime first = activity.StartTime, last = activity.EndTime;
                    // An activity ending at midnight does not cover that day; a milestone covers
                    // its day.
                    if (last > first && last == last.Date)
                        last = last.AddTicks(-1);
                    // Skips activities entirely before or after this week. For example, an end of
                    // Wednesday 00:00 has just become Tuesday 23:59:59.9999999, so that activity
                    // covers Monday to Tuesday.
                    if (last < start || first >= end)
                        continue;
                    // Days are clipped to the week: an activity begun the week before starts at 0,
                    // and one running past Sunday ends at 6. For example, Tuesday 10:00 to
                    // Thursday 00:00 gives day0 1 and, after the tick adjustment, day1 2.
                    int day0 = first < start ? 0 : (int)(first.Date - start).TotalDays;
                    int day1 = last >= end ? 6 : (int)(last.Date - start).TotalDays;
                    // Without the compact layout, each activity of the week gets a new lane below
                    // the previous ones.
                    int lane = laneEnds.Count;
                    if (_compactLayout)
                    {
                        // First fit: the search stops at the first lane whose last taken day is
                        // before day0. For example, with lanes ending on days 3 and 1, an activity
                        // from day 2 passes lane 0 (3 >= 2) and reuses lane 1.
                        for (lane = 0; lane < laneEnds.Count && (int)laneEnds[lane] >= day0; lane++)
                        {
                        }
                    }
                    // A new lane is appended when none is free; otherwise the reused lane now ends
                    // at day1.
                    if (lane == laneEnds.Count)
                        laneEnds.Add(day1);
                    else
                        laneEnds[lane] = day1;
                    int x0, w0, x1, w1;
                    DayBounds(day0, out x0, out w0);
                    DayBounds(day1, out x1, out w1);
                    // cellRect spans the full row height over the covered days. activityRect is
                    // inset 2 pixels on each side and placed in its lane below the cell header.
                    Rectangle cellRect = Rectangle.FromLTRB(x0, top, x1 + w1, top + _rowHeight);
                    Rectangle activityRect = new Rectangle(x0 + 2, top + cellHeader + 2 + lane * LaneHeight,
                        x1 + w1 - x0 - 4, LaneHeight - 2);
                    // drawingStart and drawingEnd say whether the activity begins and ends within
                    // this week. For example, a Tuesday to Thursday activity sets both, and one
                    // begun the week before sets only drawingEnd.
                    if (!callback(new ActivityData(activity, lane), cellRect, activityRect, first >= start, last < end))
                        return;
                }
            }
        }

        public HitTestInfo HitTest(Point point)
        {
            // Starts as None with a default date and no activity.
            HitTestInfo info = new HitTestInfo();
            Rectangle cells = CellsRectangle;
            // Anything above the cells is the header when y is 0 or more; a negative y is None.
            if (point.Y < cells.Top)
            {
                info.type = point.Y >= 0 ? HitTestType.Header : HitTestType.None;
                return info;
            }
            if (!cells.Contains(point))
                return info;
            // Integer division picks the row. With cells starting at y 19 and 80-pixel rows, y 180
            // gives (180 - 19) / 80 = 2, the third week.
            int week = (point.Y - cells.Y) / _rowHeight;
            // Day columns span half-open ranges that do not overlap, so at most one matches; a
            // point right of the last column leaves the type None.
            for (int day = 0; day < 7; day++)
            {
                int x, width;
                DayBounds(day, out x, out width);
                if (point.X >= x && point.X < x + width)
                {
                    info.type = HitTestType.Cell;
                    info.date = WeekStart(_firstVisibleDate).AddDays(7 * week + day);
                }
            }
            if (info.type != HitTestType.Cell)
                return info;
            // Reuses the painting layout, so the bar that is hit is the bar that was drawn. The
            // first bar containing the point, in week and lane order, ends the iteration.
            IterateActivities(delegate(ActivityData ad, Rectangle cellRect, Rectangle activityRect, bool drawingStart, bool drawingEnd)
            {
                if (!activityRect.Contains(point))
                    return true;
                info.type = HitTestType.Activity;
                info.activity = ad.activity;
                return false;
            });
            return info;
        }
        #endregion

        #region Painting and mouse
        private void Paint(Graphics g)
        {
            // Painting the background first leaves its color wherever no week row or day column is
            // drawn afterwards.
            using (Brush background = new SolidBrush(_backgroundColor))
                g.FillRectangle(background, ClientRectangle);
            Rectangle cells = CellsRectangle;
            DateTime firstWeek = WeekStart(_firstVisibleDate);
            int cellHeader = Font.Height + 2;
            // The clip keeps week rows and bars off the header; the header is drawn after the clip
            // is reset.
            g.SetClip(cells);
            for (int week = 0; week < VisibleWeeks; week++)
            {
                int top = cells.Y + week * _rowHeight;
                // Odd weeks (the second, fourth and so on) use the alternating color when one is
                // set.
                Color back = week % 2 == 1 && !_alternatingBackColor.IsEmpty ? _alternatingBackColor : BackColor;
                for (int day = 0; day < 7; day++)
                {
                    int x, width;
                    DayBounds(day, out x, out width);
                    using (Brush brush = new SolidBrush(back))
                        g.FillRectangle(brush, x, top, width, _rowHeight);
                    using (Brush brush = new SolidBrush(_cellHeaderColor))
                        g.FillRectangle(brush, x, top, width, cellHeader);
                    // Each cell shows its own calendar date, formatted with CellHeaderDateFormat
                    // in the current culture.
                    using (Brush text = new SolidBrush(ForeColor))
                        g.DrawString(firstWeek.AddDays(7 * week + day).ToString(_cellHeaderDateFormat, CultureInfo.CurrentCulture),
                            Font, text, x + 2, top + 1);
                    // The day line runs down the last pixel column of each cell.
                    using (Pen pen = TimeGrid.CreatePen(_dayGridLineColor, _dayGridLineStyle))
                        if (_dayGridLineStyle != GridLineStyle.None)
                            g.DrawLine(pen, x + width - 1, top, x + width - 1, top + _rowHeight);
                }
                // The week line runs along the bottom pixel row of the week.
                using (Pen pen = TimeGrid.CreatePen(_weekGridLineColor, _weekGridLineStyle))
                    if (_weekGridLineStyle != GridLineStyle.None)
                        g.DrawLine(pen, cells.Left, top + _rowHeight - 1, cells.Right, top + _rowHeight - 1);
            }
            IterateActivities(delegate(ActivityData ad, Rectangle cellRect, Rectangle activityRect, bool drawingStart, bool drawingEnd)
            {
                // The first matching style gives the colors; when none matches, for example after
                // the styles were cleared, the system highlight colors are used.
                CalendarViewBarStyle style = _barStyles.GetStyle(ad.activity);
                Color bar = style == null ? SystemColors.Highlight : style.BarColor;
                Color text = style == null ? SystemColors.HighlightText : style.ForeColor;
                using (Brush brush = new SolidBrush(bar))
                    g.FillRectangle(brush, activityRect);
                using (Brush brush = new SolidBrush(text))
                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
                {
                    // One line only, cut with an ellipsis when the name is longer than the bar.
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    g.DrawString(ad.activity.Name, Font, brush, activityRect, format);
                }
                return true;
            });
            g.ResetClip();
            // The day names over the columns.
            Rectangle header = new Rectangle(0, 0, ClientSize.Width, cells.Top);
            // The header is drawn last and unclipped. It uses the same DayBounds as the cells, so
            // the day names stay over their columns while scrolling.
            using (Brush brush = new SolidBrush(_headerBackColor))
                g.FillRectangle(brush, header);
            using (Brush text = new SolidBrush(_headerForeColor))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                for (int day = 0; day < 7; day++)
                {
                    int x, width;
                    DayBounds(day, out x, out width);
                    Rectangle column = new Rectangle(x, 0, width, cells.Top);
                    // Flat and Popup draw one separator line at each column's right edge; the
                    // other styles draw a raised 3D border around the column.
                    if (_flatStyle == FlatStyle.Flat || _flatStyle == FlatStyle.Popup)
                        g.DrawLine(SystemPens.ControlDark, column.Right - 1, column.Top, column.Right - 1, column.Bottom - 1);
                    else
                        ControlPaint.DrawBorder3D(g, column, Border3DStyle.RaisedInner);
                    // firstWeek is a Monday, so the names run Monday to Sunday in the current
                    // culture's short form; with CompactWeekEnd, Saturday and Sunday each get half
                    // a column.
                    g.DrawString(firstWeek.AddDays(day).ToString("ddd", CultureInfo.CurrentCulture), HeaderFont, text, column, format);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Paint draws everything, then the base call raises the Paint event so handlers can
            // draw on top.
            Paint(e.Graphics);
            base.OnPaint(e);
        }

        /// <summary>
        /// Draws the client area into a new image.
        /// </summary>
        public Image ToImage()
        {
            // Creates the control first if its handle does not exist yet, before drawing
            // off-screen.
            if (!IsHandleCreated)
                CreateControl();
            // At least 1 by 1, since Bitmap rejects a zero size; the caller owns the returned
            // image and must dispose it.
            Bitmap image = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            using (Graphics g = Graphics.FromImage(image))
                Paint(g);
            return image;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_showTooltips)
                return;
            // Hit tests on every move, but the ToolTip is only updated when the text changes, so
            // moving within one bar does not reset it. Leaving all bars gives null, which clears
            // the tip.
            IActivity activity = HitTest(new Point(e.X, e.Y)).Activity;
            string text = activity == null ? null : GetActivityToolTip(activity);
            if (text != _toolTipText)
            {
                _toolTipText = text;
                _toolTip.SetToolTip(this, text);
            }
        }

        /// <summary>
        /// The wheel scrolls by weeks.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // A positive Delta moves one week earlier and a negative one a week later, whatever
            // the size of the delta.
            FirstVisibleDate = _firstVisibleDate.AddDays(e.Delta > 0 ? -7 : 7);
        }

        /// <summary>
        /// Replays a click of the web image at a point: a left press and release.
        /// </summary>
        internal void OnImageClick(Point pt)
        {
            // One click with no wheel delta; pressing and then releasing matches the order of a
            // real click.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
            OnMouseDown(e);
            OnMouseUp(e);
        }
        #endregion
    }

    /// <summary>
    /// The colors of the activities of a calendar view that match a filter.
    /// </summary>
    public class CalendarViewBarStyle
    {
        /// <summary>
        /// The default filter matches all activities, so a plain style placed last catches whatever
        /// the earlier ones did not.
        /// </summary>
        private ActivityBarStyleFilter _filter = ActivityBarStyleFilter.AllActivities;
        private Color _barColor = Color.LightSteelBlue;
        private Color _foreColor = Color.Black;
        /// <summary>
        /// Set by the collection on insert or replace and cleared on remove, so edits to a style
        /// that belongs to the collection reach the view.
        /// </summary>
        private CalendarViewBarStyleCollection _owner;

        public CalendarViewBarStyle()
        {
        }

        [DefaultValue(ActivityBarStyleFilter.AllActivities)]
        [Description("The activities the style is used for.")]
        public ActivityBarStyleFilter Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                Changed();
            }
        }

        [DefaultValue(typeof(Color), "LightSteelBlue")]
        [Description("The color of the bars.")]
        public Color BarColor
        {
            get { return _barColor; }
            set
            {
                _barColor = value;
                Changed();
            }
        }

        [DefaultValue(typeof(Color), "Black")]
        [Description("The color of the names in the bars.")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                _foreColor = value;
                Changed();
            }
        }

        internal CalendarViewBarStyleCollection Owner
        {
            set { _owner = value; }
        }

        /// <summary>
        /// A style with no owner changes without notifying anything.
        /// </summary>
        private void Changed()
        {
            if (_owner != null)
                _owner.OnChanged();
        }

        internal bool Applies(IActivity activity)
        {
            return ActivityBarStyle.Matches(_filter, activity);
        }
    }

    /// <summary>
    /// The bar styles of a calendar view: an activity is drawn with the first that matches
    /// it.
    /// </summary>
    public class CalendarViewBarStyleCollection : CollectionBase
    {
        /// <summary>
        /// The view notified of every change to the collection or its styles.
        /// </summary>
        private CalendarView _owner;

        internal CalendarViewBarStyleCollection(CalendarView owner)
        {
            _owner = owner;
        }

        public CalendarViewBarStyle this[int index]
        {
            get { return (CalendarViewBarStyle)List[index]; }
            set { List[index] = value; }
        }

        public int Add(CalendarViewBarStyle style)
        {
            return List.Add(style);
        }

        /// <summary>
        /// Order matters because GetStyle takes the first match: summary activities in silver, then
        /// milestones in gold, then all remaining activities in the default light steel blue. Each
        /// style is set up before it is added, while it has no owner, so only the Clear and the
        /// three inserts notify the view.
        /// </summary>
        internal void SetDefaults()
        {
            Clear();
            CalendarViewBarStyle summary = new CalendarViewBarStyle();
            summary.Filter = ActivityBarStyleFilter.SummaryActivities;
            summary.BarColor = Color.Silver;
            Add(summary);
            CalendarViewBarStyle milestone = new CalendarViewBarStyle();
            milestone.Filter = ActivityBarStyleFilter.Milestones;
            milestone.BarColor = Color.Gold;
            Add(milestone);
            Add(new CalendarViewBarStyle());
        }

        internal CalendarViewBarStyle GetStyle(IActivity activity)
        {
            // Searched in list order; returns null when no style applies.
            foreach (CalendarViewBarStyle style in InnerList)
                if (style.Applies(activity))
                    return style;
            return null;
        }

        internal void OnChanged()
        {
            _owner.OnBarStylesChanged();
        }

        /// <summary>
        /// Rejects anything but a style, whether it comes through the typed Add and indexer or
        /// through direct IList access.
        /// </summary>
        protected override void OnValidate(object value)
        {
            if (!(value is CalendarViewBarStyle))
                throw new ArgumentException("A calendar view bar style is expected.", "value");
        }

        /// <summary>
        /// Attaches the style so its later property changes notify this view.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ((CalendarViewBarStyle)value).Owner = this;
            OnChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((CalendarViewBarStyle)value).Owner = null;
            OnChanged();
        }

        /// <summary>
        /// Replacing a style detaches the old one before attaching the new one.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((CalendarViewBarStyle)oldValue).Owner = null;
            ((CalendarViewBarStyle)newValue).Owner = this;
            OnChanged();
        }

        protected override void OnClearComplete()
        {
            // Clear reports a single change for the whole collection.
            OnChanged();
        }
    }
}
