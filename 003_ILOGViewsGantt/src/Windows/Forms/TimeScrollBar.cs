using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;
using ILOG.Views;
using ILOG.Views.Gantt;
using ILOG.Views.Internal;
using ILOG.Views.Internal.Drawing;
using ILOG.Views.Windows.Forms;

namespace ILOG.Views.Gantt.Windows.Forms
{
    /// <summary>
    /// Represents a <see cref="System.Windows.Forms.HScrollBar"/> 
    /// which controls two objects:
    /// <list type="number">
    /// <item>A time scrollable, which defines the scrolling interval</item>
    /// <item>A time range, which defines the content of the scrollbar</item>
    /// </list> 
    /// </summary>
    /// <remarks>
    /// <para>
    /// <b>Description</b>
    /// </para>
    /// <para>
    /// The time scrollable defines the interval controlled by the scrollbar.
    /// At design time, this object can be set through the 
    /// <see href="../overviews/propgrid/index.html">Property Grid</see>.<br/><br/>
    /// The time range is used by the scrollbar to compute its values. These values
    /// are computed as follows: first, the duration of the time range is compressed to
    /// an interval between 0 and int.MaxValue / 10. Then, two parts of the scrollbar are separated:
    /// <list type="bullet">
    /// <item>
    /// The part corresponding to the thumb which is the result of the translation
    /// of the time interval displayed by the time scrollable control
    /// </item>
    /// <item>
    /// The remainder of the scrollbar, deduced from the thumb.
    /// </item>
    /// </list>
    /// The range is extended by the <b>TimeMargin</b> property, which defaults to 50 pixels. 
    /// You can change the range by setting the <c>TimeRange</c> property, which should only be 
    /// done at design time. This property can not be set in the 
    /// <see href="../overviews/propgrid/index.html">Property Grid</see>.<br/><br/>
    /// If the <c>timeScrollable</c> property points to an object which is disposed, then
    /// the time scroll bar clears the connection automatically. This means that the <c>timeScrollable</c>
    /// property is reset to <c>null</c>.
    /// </para>
    /// <para></para>
    /// <para>
    /// <b>Tooltip support</b>
    /// </para>
    /// <para>
    /// The <b>TimeScrollBar</b> provides a simple tooltip support. When the user moves 
    /// the thumb cursor and keeps the left mouse button pressed, a small form will be 
    /// popped up automatically, showing a short date at the bottom of the thumb which indicates
    /// the first visible date in the time scrollable. The <b>ShowToolTip</b> property 
    /// controls this behavior. In any case, you can override the <see cref="GetTooltipText"/>() method.
    /// </para>
    /// <para></para>
    /// <para>
    /// <b>Popup menu support</b>
    /// </para>
    /// <para>
    /// The <b>TimeScrollBar</b> provides a simple popup menu support. The popup menu
    /// shows by default when the user clicks (and releases immediately) with the <i>right</i> mouse
    /// button pressed. Override the <see cref="Control.ContextMenu"/> property in order to customize
    /// the menu.</para>
    /// </remarks>
    [DefaultProperty("TimeScrollable")]
    [System.ComponentModel.ToolboxItem(typeof(WinToolboxItem))]
    [Designer("ILOG.Views.Gantt.Windows.Forms.Design.TimeScrollBarDesigner")]
    public partial class TimeScrollBar : HScrollBar
    {
        private static readonly int MaxScrollBarValue = 214748364; // int.MaxValue / 10 
        internal const int DefaultTimeMargin = 50;
        const int DefaultSmallIncrement = 0;

        #region Members

        internal class ToolTipWindow : Form
        {
            private const short SW_SHOWNA = 8;

            private ToolTipWindow()
            {
                this.ShowInTaskbar = false;
                this.SetStyle(ControlStyles.Selectable, false);
                this.FormBorderStyle = FormBorderStyle.None;
                this.BackColor = SystemColors.Info;
                this.ForeColor = SystemColors.InfoText;
                this.StartPosition = FormStartPosition.Manual;
                _label = new Label();
                _label.AutoSize = false;
                _label.Dock = DockStyle.Fill;
                _label.BorderStyle = BorderStyle.FixedSingle;
                _label.TextAlign = ContentAlignment.MiddleCenter;
                this.Controls.Add(_label);
            }

            #region Creation parameters

            protected override CreateParams CreateParams
            {
                get
                {
                    CreateParams p = base.CreateParams;
                    if (DrawUtil.UseDropShadows)
                    {
                        // Adds a drop shadow to the window class when shadows are enabled.
                        p.ClassStyle |= 0x00020000; /* CS_DROPSHADOW */
                    }
                    return p;
                }
            }
            #endregion

            #region Tooltip management

            /// <summary>
            /// One shared tooltip window serves every scrollbar. _scrollbar records which one
            /// currently owns it.
            /// </summary>
            private static ToolTipWindow _Instance = null;
            private Label _label;
            private object _screen;

            internal static void ShowTooltip(TimeScrollBar scrollbar)
            {
                if (_Instance == null)
                {
                    _Instance = new ToolTipWindow();
                }
                _Instance.ShowTooltipInternal(scrollbar);
            }

            private void ShowTooltipInternal(TimeScrollBar scrollbar)
            {
                _scrollbar = scrollbar;
                if (_scrollbar.TimeScrollable == null)
                {
                    return;
                }

                UpdateLabel();
                UpdateTooltipBounds();

                if (!Visible)
                {
                    // SW_SHOWNA shows the window without activating it, so the scrollbar keeps
                    // focus and capture during the drag.
                    UnsafeNativeMethods.ShowWindow(Handle, SW_SHOWNA);
                }
                else
                {
                    Update();
                }
            }

            private void UpdateLabel()
            {
                this._label.Text = _scrollbar.GetTooltipText(_scrollbar.FirstVisibleTime);
            }

            private TimeScrollBar _scrollbar = null;

            private void UpdateTooltipBounds()
            {
                IntPtr handle = this.Handle;
                Rectangle r = _scrollbar.GetTooltipRectangle(_label.Text, _label.Font, _scrollbar.FirstVisibleTime);
                // The working area is cached for each drag and cleared in HideTooltipInternal, so
                // the tooltip stays on the monitor where dragging began.
                if (_screen == null)
                {
                    _screen = UnsafeNativeMethods.GetWorkingArea(Control.MousePosition);
                }
                Rectangle screen = (Rectangle)_screen;
                if (r.Top < screen.Top)
                {
                    r.Y = screen.Top;
                }
                if (r.Left < screen.Left)
                {
                    r.X = screen.Left;
                }
                if (r.Right > screen.Right)
                {
                    r.X = screen.Right - r.Width;
                }
                if (Visible)
                {
                    Rectangle current = this.Bounds;
                    // While the tooltip is visible it never shrinks, which avoids jitter as the
                    // text width changes during the drag.
                    if (r.Width < current.Width)
                    {
                        r.Width = current.Width;
                        r.X = current.X;
                    }
                }
                this.Location = new Point(r.Left, r.Top);
                this.Size = new Size(r.Width, r.Height);
                if (Visible)
                {
                    this.UpdateBounds();
                }
            }

            internal static void HideTooltip(TimeScrollBar scrollbar)
            {
                if (_Instance != null)
                {
                    _Instance.HideTooltipInternal(scrollbar);
                }
            }

            internal static Boolean IsVisible(TimeScrollBar scrollbar)
            {
                return (_Instance != null) && (_Instance._scrollbar == scrollbar) && _Instance.Visible;
            }

            private void HideTooltipInternal(TimeScrollBar scrollbar)
            {
                _screen = null;
                // The window is hidden only if this scrollbar owns it, so one scrollbar cannot
                // close another's tooltip.
                if (IsVisible(scrollbar))
                {
                    this._scrollbar = null;
                    this.Hide();
                }
            }

            #endregion
        }

        private ITimeScrollable _timeScrollable;
        private DateTimeInterval _interval = DateTimeInterval.Empty;
        private ITimeRange _timeRange;
        private int _timeMargin = DefaultTimeMargin;
        private int _smallIncrement = DefaultSmallIncrement;
        private bool _defaultTimeRange = false;
        private bool _instantScrolling = true;
        private DateTime _firstVisibleTime;
        private bool _showTooltip = true;
        private string _dateFormat = "D";
        private bool _updating = false;
        private bool _arrowScrolling = false;
        private bool _oldAdjusting = false;
        #endregion

        #region Construction and disposal

		public TimeScrollBar()
            : this(null)
        { }

        public TimeScrollBar(ITimeScrollable timeScrollable)
            : base()
        {
            // Sets up a default time range before the scrollable is attached, so the first
            // UpdateValues has a range to work with.
            this.TimeRange = null;
            this.TimeScrollable = timeScrollable;
            this.ContextMenu = GetContextMenu();
        }

        /// <summary>
        /// Performs finalization events.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
        /// <remarks>
        /// <para>
        /// In case the <see cref="TimeScrollable"/> or the <see cref="TimeRange"/> was a 
        /// <see cref="System.ComponentModel.Component"/>, the <c>TimeScrollBar</c> disconnects 
        /// at that moment.
        /// </para>
        /// </remarks>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (_timeScrollable is IComponent)
                {
                    ((IComponent)_timeScrollable).Disposed -= new EventHandler(DetachTimeScrollable);
                }

                if (_timeScrollable != null)
                {
                    _timeScrollable.TimeLineChanged -= new TimeLineChangeEventHandler(TimeLineHasChanged);
                    _timeScrollable.VisibleWidthChanged -= new EventHandler(VisibleWidthChanged);
                    _timeScrollable = null;
                }
                if (_timeRange is IComponent)
                {
                    ((IComponent)_timeRange).Disposed -= new EventHandler(DetachTimeRange);
                }
                if (_timeRange != null)
                {
                    _timeRange.TimeRangeChanged -= new TimeRangeChangeEventHandler(TimeRangeHasChanged);
                    // A fresh range replaces the disposed one so that MinimumTime and MaximumTime
                    // still work after disposal.
                    _timeRange = new TimeRange();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties

        #region Common properties

        /// <summary>
        /// Gets or sets the instance of the object controled by the scrollbar.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The time scrollable object is usually a <see cref="GanttChart"/> 
        /// instance, but the time scrollable can be connected to any
        /// object implementing the <see cref="ITimeScrollable"/> interface.
        /// It is the only connexion between the scrollbar and the controlled object.<br/>
        /// </para>
        /// </remarks>
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("The object to scroll in time accordingly to the scrollbar.")]
        [Category("Data")]
        public ITimeScrollable TimeScrollable
        {
            get
            {
                return _timeScrollable;
            }
            set
            {
                if (_timeScrollable != value)
                {
                    if (_timeScrollable is IComponent)
                    {
                        ((IComponent)_timeScrollable).Disposed -= new EventHandler(DetachTimeScrollable);
                    }

                    if (_timeScrollable != null)
                    {
                        _timeScrollable.TimeLineChanged -= TimeLineHasChanged;
                        _timeScrollable.VisibleWidthChanged -= VisibleWidthChanged;
                    }
                    _timeScrollable = value;

                    if (_timeScrollable is IComponent)
                    {
                        ((IComponent)_timeScrollable).Disposed += new EventHandler(DetachTimeScrollable);
                    }

                    if (_timeScrollable != null)
                    {
                        _timeScrollable.TimeLineChanged += TimeLineHasChanged;
                        _timeScrollable.VisibleWidthChanged += VisibleWidthChanged;
                    }
                    OnTimeScrollableChanged();
                }
            }
        }

        private void DetachTimeScrollable(object sender, EventArgs e)
        {
            this.TimeScrollable = null;
        }


        /// <summary>
        /// Gets or sets the time range displayed by the scrollbar.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The scrollbar is divided into a thumb, which displays the interval
        /// displayed in the associated chart, and a main part, which is
        /// divided into two small parts (left and right) for fine scrolling.
        /// The main part of the scrollbar corresponds to the time range.
        /// One very useful scenario consists in defining time ranges which
        /// are wider than the gantt: one can set an additional margin before
        /// and after the data, in order to make the thumb smaller.
        /// </para>
        /// <para>
        /// By default the time range is extended by its TimeMargin.
        /// </para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ITimeRange TimeRange
        {
            get
            {
                return _timeRange;
            }
            set
            {
                // Passing null always reinstalls a fresh default range, even when the current
                // range is already a default one.
                if (_timeRange == null || _timeRange != value)
                {
                    if (_timeRange is IComponent)
                    {
                        ((IComponent)_timeRange).Disposed -= new EventHandler(DetachTimeRange);
                    }
                    if (_timeRange != null)
                    {
                        _timeRange.TimeRangeChanged -= TimeRangeHasChanged;
                    }
                    // Remembers that the range is internal, so the range itself is not serialized,
                    // while MinimumTime and MaximumTime are serialized when they differ from the
                    // defaults.
                    _defaultTimeRange = value == null;
                    _timeRange = (value != null) ? value : new TimeRange();
                    if (_timeRange is IComponent)
                    {
                        ((IComponent)_timeRange).Disposed += new EventHandler(DetachTimeRange);
                    }
                    _timeRange.TimeRangeChanged += TimeRangeHasChanged;
                    OnTimeRangeChanged();
                }
            }
        }

        private bool ShouldSerializeTimeRange()
        {
            return !_defaultTimeRange;
        }

        private void DetachTimeRange(object sender, EventArgs e)
        {
            this.TimeRange = null;
        }

        /// <summary>
        /// Gets or sets the time margin in pixel added to the interval.
        /// </summary>
        /// <value>
        /// The specified value shall be positive. 
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">
        /// This exception is thrown in either of the following cases:
        /// <list type="bullet">
        /// <item>
        /// The specified value is negative.
        /// </item>
        /// </list>
        /// </exception>
        [Description("The margin in pixels added to the interval of the time range.")]
        [LocalizableAttribute(true)]
        [DefaultValue(DefaultTimeMargin)]
        [Category("Behavior")]
        [RefreshProperties(RefreshProperties.All)]
        public int TimeMargin
        {
            get
            {
                return _timeMargin;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Cannot set a negative margin !");
                }
                if (_timeMargin != value)
                {
                    _timeMargin = value;
                    OnTimeMarginChanged();
                }
            }
        }


        /// <summary>
        /// Gets or sets the width in pixels for the arrows modification.
        /// </summary>
        /// <value>
        /// The specified value shall be a non negative. 
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">
        /// This exception is thrown in either of the following cases:
        /// <list type="bullet">
        /// <item>
        /// The specified value is negative.
        /// </item>
        /// </list>
        /// </exception>
        [DefaultValue(DefaultSmallIncrement)]
        [Category("Behavior")]
        [LocalizableAttribute(true)]
        [Description("The number of pixels added or removed to the current scrollbar value when the arrows are pressed.")]
        public int SmallIncrement
        {
            get
            {
                return _smallIncrement;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Cannot set a negative increment !");
                }
                _smallIncrement = value;
            }
        }

        private int GetSmallIncrement()
        {
            if (_smallIncrement != 0)
            {
                return _smallIncrement;
            }

            if (_timeScrollable == null)
            {
                return 0;
            }

            // Default small step is a tenth of the visible width, and at least 1 pixel.
            return Math.Max(1, _timeScrollable.VisibleWidth / 10);
        }


        /// <summary>
        /// Gets or sets the smallest time associated to the scrollbar.
        /// </summary>
        [Description("The minimum time for the thumb.")]
        [Category("Behavior")]
        public DateTime MinimumTime
        {
            get
            {
                return _timeRange.StartTime;
            }
            set
            {
                _timeRange.StartTime = value;
            }
        }

        // Private method, used for serialization of the GanttChart.
        private bool ShouldSerializeMinimumTime()
        {
            return _defaultTimeRange && (ILOG.Views.Gantt.TimeRange.DefaultStartTime != MinimumTime);
        }

        /// <summary>
        /// Gets or sets the greatest time associated to the scrollbar.
        /// </summary>
        [Category("Behavior")]
        [Description("The maximum time for the thumb.")]
        public DateTime MaximumTime
        {
            get
            {
                return _timeRange.EndTime;
            }
            set
            {
                _timeRange.EndTime = value;
            }
        }

        // Private method, used for serialization of the GanttChart.
        private bool ShouldSerializeMaximumTime()
        {
            return _defaultTimeRange && (ILOG.Views.Gantt.TimeRange.DefaultEndTime != MaximumTime);
        }

        /// <summary>
        /// Gets the range of dates to be scrolled.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <b>TimeBounds</b> property is calculated from the maximum
        /// and minimum times authorized to be displayed by the gantt.
        /// </para>
        /// </remarks>
        [Browsable(false)]
        public DateTimeInterval TimeBounds
        {
            get
            {
                return _timeRange.TimeInterval;
            }
            set
            {
                _timeRange.TimeInterval = value;
            }
        }

        // Private method, used for serialization of the GanttChart.
        private bool ShouldSerializeTimeBounds()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the linked controls scrolling is instantly
        /// applied when the scroll thumb is dragged.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether the scrolling occurs every time the user moves the thumb or only when the thumb is released.")]
        public bool InstantTimeScrolling
        {
            get
            {
                return _instantScrolling;
            }
            set
            {
                _instantScrolling = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display a tooltip
        /// while moving the scroll thumb.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether a tooltip will be displayed when moving the thumb.")]
        public bool ShowToolTip
        {
            get
            {
                return _showTooltip;
            }
            set
            {
                _showTooltip = value;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip date format.
        /// </summary>
        /// <remarks>
        /// Valid values are the same as the format used in <c>DateTime.ToString(String,IFormatProvider)</c>
        /// </remarks>
        [DefaultValue("D")]
        [Category("Appearance")]
        [Description("The date format for the tooltip.")]
        public string DateFormat
        {
            get
            {
                return _dateFormat;
            }
            set
            {
                _dateFormat = value;
            }
        }

        #region HScrollBar stuff

        /// <summary>
        /// Gets or sets the minimum value for the scrollbar.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected new int Minimum
        {
            get
            {
                return base.Minimum;
            }
            set
            {
                base.Minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum value for the scrollbar.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected new int Maximum
        {
            get
            {
                return base.Maximum;
            }
            set
            {
                base.Maximum = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the scrollbar.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected new int Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the small change.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected new int SmallChange
        {
            get
            {
                return base.SmallChange;
            }
            set
            {
                base.SmallChange = value;
            }
        }

        /// <summary>
        /// Gets or sets the large change.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected new int LargeChange
        {
            get
            {
                return base.LargeChange;
            }
            set
            {
                base.LargeChange = value;
            }
        }
        #endregion
        #endregion

        #region Events

        private void TimeRangeHasChanged(object sender, TimeRangeChangeEventArgs e)
        {
            OnTimeRangeChanged();
        }

        private void TimeLineHasChanged(object sender, TimeLineChangeEventArgs e)
        {
            OnTimeScrollableChanged();
        }

        private void VisibleWidthChanged(object sender, EventArgs e)
        {
            OnTimeScrollableChanged();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Called when the chart property has been set.
        /// </summary>
        protected virtual void OnTimeScrollableChanged()
        {
            UpdateIntervalWithMargin();
            UpdateValues();
        }

        /// <summary>
        /// Called when the TimeRange property has been set.
        /// </summary>
        protected virtual void OnTimeRangeChanged()
        {
            UpdateIntervalWithMargin();
            UpdateValues();
        }

        /// <summary>
        /// Called when the TimeMargin property has been set.
        /// </summary>
        protected virtual void OnTimeMarginChanged()
        {
            UpdateIntervalWithMargin();
            UpdateValues();
        }

        #endregion

        #region Tooltip management

        /// <summary>
        /// Gets the tooltip text for the time scroll bar.
        /// </summary>
        /// <param name="time">The first visible time to display.</param>
        protected virtual string GetTooltipText(DateTime time)
        {
            return time.ToString(this.DateFormat, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the bounding rectangle of the tooltip.
        /// </summary>
        protected virtual Rectangle GetTooltipRectangle(string tooltipText, Font font, DateTime time)
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                SizeF tipSize = graphics.MeasureString(tooltipText, font);
                // Adds 4 pixels around the text for the label's border.
                Size size = new Size((int)tipSize.Width + 4, (int)tipSize.Height + 4);
                Rectangle r = this.ClientRectangle;
                // Centred above the scrollbar, 10 pixels above its top edge.
                Point pt = new Point(r.X + r.Width / 2 - size.Width / 2, r.Top - 10 - size.Height);
                return this.RectangleToScreen(new Rectangle(pt, size));
            }
        }

        private DateTime FirstVisibleTime
        {
            get
            {
                if (InstantTimeScrolling)
                {
                    // In instant mode the chart is the source of truth. Otherwise a local copy
                    // holds the position until EndScroll.
                    return _timeScrollable.FirstVisibleTime;
                }
                else
                {
                    return _firstVisibleTime;
                }
            }
            set {
                if (InstantTimeScrolling)
                {
                    _timeScrollable.FirstVisibleTime = value;
                }
                else
                {
                    _firstVisibleTime = value;
                }
            }
        }

        private DateTime LastVisibleTime
        {
            get
            {
                // Time at the right edge of the visible area, one visible width after the first
                // visible time.
                return _timeScrollable.GetTime(this.FirstVisibleTime, _timeScrollable.VisibleWidth);
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Determine the scrolling.
        /// </summary>
        /// <param name="e">ScrollEventArgs</param>
        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);

            if (_timeScrollable == null)
            {
                return;
            }
            switch (e.Type)
            {
                case ScrollEventType.SmallDecrement:
                case ScrollEventType.SmallIncrement:
                case ScrollEventType.LargeDecrement:
                case ScrollEventType.LargeIncrement:
                    {
                        // Arrow and page scrolls are handled in time by DoScroll. The flag stops
                        // OnValueChanged from moving the chart a second time, and NewValue is then
                        // reset to match the resulting time.
                        _arrowScrolling = true;
                        DoScroll(e.Type);
                        e.NewValue = GetValue(FirstVisibleTime);
                        break;
                    }

                case ScrollEventType.EndScroll:
                    {
                        // Restores the Adjusting state saved when dragging started, so a chart
                        // that was already adjusting is left as it was.
                        if (_timeScrollable.Adjusting)
                        {
                            _timeScrollable.Adjusting = _oldAdjusting;
                        }

                        _arrowScrolling = false;
                        if (!InstantTimeScrolling)
                        {
                            // In deferred mode the chart only moves now, once the thumb is
                            // released.
                            _timeScrollable.FirstVisibleTime = _firstVisibleTime;
                        }

                        if (this.ShowToolTip)
                        {
                            ToolTipWindow.HideTooltip(this);
                        }
                        break;
                    }
                default:
                    {
                        // Marks the chart as adjusting for the length of the drag and remembers
                        // the previous state for EndScroll.
                        if (!_timeScrollable.Adjusting)
                        {
                            _oldAdjusting = _timeScrollable.Adjusting;
                            _timeScrollable.Adjusting = true;
                        }

                        if (this.ShowToolTip && !ToolTipWindow.IsVisible(this))
                        {
                            ToolTipWindow.ShowTooltip(this);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Fires the value changed event when appropriate.
        /// </summary>
        protected override void OnValueChanged(EventArgs e)
        {
            // Skipped during arrow scrolling and during UpdateValues, whose values come from the
            // chart itself.
            if (_timeScrollable != null && !_arrowScrolling && !_updating)
            {
                DateTime firstTime = this.FirstVisibleTime;
                _updating = true;
                DateTime timeToMove = this.GetTime(Value);
                // The target time is snapped to whole units from the current first time before it
                // is applied.
                this.FirstVisibleTime = _timeScrollable.GetTime(
                    firstTime,
                    (int)_timeScrollable.GetUnits(firstTime, timeToMove));
                // Refreshes the tooltip text and position while the thumb is dragged.
                if (ToolTipWindow.IsVisible(this))
                {
                    ToolTipWindow.ShowTooltip(this);
                }
                _updating = false;
            }
            base.OnValueChanged(e);
        }

        private ContextMenu GetContextMenu()
        {
            MenuItem leftEdge = new MenuItem(GanttResourceManager.GetString(GanttResourceManager.PopupMenuLeftEdge), new EventHandler(MenuLeftEdge));
            MenuItem rightEdge = new MenuItem(GanttResourceManager.GetString(GanttResourceManager.PopupMenuRightEdge), new EventHandler(MenuRightEdge));
            MenuItem pageLeft = new MenuItem(GanttResourceManager.GetString(GanttResourceManager.PopupMenuPageLeft), new EventHandler(MenuPageLeft));
            MenuItem pageRight = new MenuItem(GanttResourceManager.GetString(GanttResourceManager.PopupMenuPageRight), new EventHandler(MenuPageRight));
            MenuItem scrollLeft = new MenuItem(GanttResourceManager.GetString(GanttResourceManager.PopupMenuScrollLeft), new EventHandler(MenuScrollLeft));
            MenuItem scrollRight = new MenuItem(GanttResourceManager.GetString(GanttResourceManager.PopupMenuScrollRight), new EventHandler(MenuScrollRight));
            MenuItem[] items = new MenuItem[] {
					leftEdge,
					rightEdge,
					new MenuItem("-"),
					pageLeft,
					pageRight,
					new MenuItem("-"),
					scrollLeft,
					scrollRight
				};

            return new ContextMenu(items);
        }

        private void MenuLeftEdge(object sender, EventArgs e)
        {
            this.Value = Minimum;
        }

        private void MenuRightEdge(object sender, EventArgs e)
        {
            // Rightmost reachable value: the native scrollbar stops at Maximum - LargeChange + 1.
            this.Value = Maximum - LargeChange + 1;
        }

        private void MenuPageLeft(object sender, EventArgs e)
        {
            DoScroll(ScrollEventType.LargeDecrement);
        }

        private void MenuPageRight(object sender, EventArgs e)
        {
            DoScroll(ScrollEventType.LargeIncrement);
        }

        private void MenuScrollLeft(object sender, EventArgs e)
        {
            DoScroll(ScrollEventType.SmallDecrement);
        }

        private void MenuScrollRight(object sender, EventArgs e)
        {
            DoScroll(ScrollEventType.SmallIncrement);
        }

        internal void DoScroll(ScrollEventType type)
        {
            if (_timeScrollable == null)
            {
                return;
            }

            bool left = type == ScrollEventType.LargeDecrement || type == ScrollEventType.SmallDecrement;
            bool large = type == ScrollEventType.LargeIncrement || type == ScrollEventType.LargeDecrement;
            try
            {
                // A page is one visible width of pixels. A small step uses GetSmallIncrement,
                // which falls back to a tenth of the visible width.
                int step = large ? _timeScrollable.VisibleWidth : GetSmallIncrement();
                if (left)
                {
                    step = -step;
                }
                DateTime newFirst = _timeScrollable.GetTime(FirstVisibleTime, step);
                if (large)
                {
                    if (left)
                    {
                        // A page to the left stops at the start of the extended range rather than
                        // going past the data margin.
                        if (newFirst < MinimumTimeWithMargin)
                        {
                            newFirst = MinimumTimeWithMargin;
                        }
                    }
                    else
                    {
                        // A page to the right is limited so that the last visible time does not
                        // exceed the extended end. The first time is backed off by one visible
                        // width from that end.
                        DateTime last = _timeScrollable.GetTime(newFirst, _timeScrollable.VisibleWidth);
                        if (last > MaximumTimeWithMargin)
                        {
                            newFirst = _timeScrollable.GetTime(MaximumTimeWithMargin, -_timeScrollable.VisibleWidth);
                        }
                    }
                }

                DateTime oldFirst = FirstVisibleTime;
                // The move is expressed as a whole number of units from the old position, which
                // snaps the new first time to the chart's unit grid.
                FirstVisibleTime = _timeScrollable.GetTime(oldFirst, (int)_timeScrollable.GetUnits(oldFirst, newFirst));
            }
            catch (Exception)
            {
                if (left)
                {
                    FirstVisibleTime = DateTime.MinValue;
                }
                else
                {
                    FirstVisibleTime = _timeScrollable.GetTime(DateTime.MaxValue, -_timeScrollable.VisibleWidth);
                }
            }
        }
        #endregion

        #region DateTime internal methods

        #region MinimumTimeWithMargin & MaximumTimeWithMargin

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal DateTime MinimumTimeWithMargin
        {
            get
            {
                // The lower bound grows to include the current first visible time when the chart
                // has scrolled before the margin interval. This keeps GetValue from going negative
                // for the thumb position.
                return _interval.Start < this.FirstVisibleTime ? _interval.Start : this.FirstVisibleTime;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal DateTime MaximumTimeWithMargin
        {
            get
            {
                // The upper bound grows to include the last visible time in the same way, so the
                // thumb never runs past the end of the scale.
                return _interval.End < this.LastVisibleTime ? this.LastVisibleTime : _interval.End;
            }
        }
        #endregion

        /// <summary>
        /// Gets the approximate time which corresponds to the given value.
        /// </summary>
        public DateTime GetTime(int value)
        {
            if (_timeScrollable == null)
            {
                return DateTime.MinValue;
            }

            double totalUnits = _timeScrollable.GetUnits(MinimumTimeWithMargin, MaximumTimeWithMargin);
            double part = (double)value / (Maximum - Minimum);
            // Inverse of GetValue. The value is turned into a fraction of Maximum - Minimum and
            // then back into units of the time scrollable, so a round trip can drift by a unit
            // through rounding, which is why the result is called approximate.
            return _timeScrollable.GetTime(MinimumTimeWithMargin, totalUnits * part);
        }

        /// <summary>
        /// Gets the approximate scrollbar value corresponding to a given time.
        /// </summary>
        public int GetValue(DateTime time)
        {
            if (_timeScrollable == null)
            {
                return Minimum;
            }

            double maxUnit = _timeScrollable.GetUnits(
                MinimumTimeWithMargin,
                MaximumTimeWithMargin);
            double currentUnit = _timeScrollable.GetUnits(MinimumTimeWithMargin, time);
            double p = currentUnit / maxUnit;
            // Maps a time to a value on the 0..MaxScrollBarValue scale as its share of the span
            // from MinimumTimeWithMargin to MaximumTimeWithMargin. For example, a time 25 units
            // into a 100-unit span gives floor(0.25 * 214748364) = 53687091. A time before the
            // start gives a negative value, and UpdateValues clamps it.
            return (int)Math.Floor(p * (Maximum - Minimum));
        }

        private int GetExtent(int width)
        {
            double maxUnit = _timeScrollable.GetUnits(
                MinimumTimeWithMargin,
                MaximumTimeWithMargin);
            double ratio = width / (double)maxUnit;
            // Converts a pixel width into scrollbar units with the same ratio GetValue uses, so
            // the thumb length matches the share of the span that is visible. For example, 100
            // visible units out of 400 gives a LargeChange of a quarter of MaxScrollBarValue.
            return (int)Math.Floor(ratio * (Maximum - Minimum));
        }

        private void UpdateValues()
        {
            if (this._timeScrollable == null) { return; }
            // Blocks OnValueChanged while Minimum, Maximum and Value are rewritten, so that
            // setting them does not feed back into the chart's first visible time.
            _updating = true;
            // Resyncs the deferred copy with the chart, so that the non-instant mode starts from
            // the chart's real position.
            this._firstVisibleTime = _timeScrollable.FirstVisibleTime;
            this.Minimum = 0;
            // The range is fixed at int.MaxValue / 10. Keeping it well below int.MaxValue leaves
            // room for Value + LargeChange and similar sums without overflowing an int.
            this.Maximum = MaxScrollBarValue;
            int newValue = GetValue(this.FirstVisibleTime);
            if (newValue < this.Minimum)
            {
                newValue = this.Minimum;
            }
            else if (newValue > this.Maximum)
            {
                newValue = this.Maximum;
            }
            // Clamped to at least 1, because LargeChange must be positive. A zero extent would
            // otherwise occur when the visible width is tiny compared with the span.
            LargeChange = Math.Max(1, GetExtent(_timeScrollable.VisibleWidth));
            // The arrow step is a tenth of the page. Arrow clicks are still redirected to DoScroll
            // through OnScroll, so this mainly keeps the native scrollbar consistent.
            SmallChange = Math.Max(1, LargeChange / 10);
            // base.Value is set last, after LargeChange, so the clamped value is checked against
            // the final range.
            base.Value = newValue;
            _updating = false;
        }
        #endregion

        /// <summary>
        /// Handles the Windows messages.
        /// </summary>
        /// <remarks>
        /// This method is overridden in order to handle the WM_CAPTURECHANGED message,
        /// which was causing problems, and to discard the touches on the arrows.
        /// </remarks>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // When mouse capture is lost, the capture is released and the handle is recreated,
            // which resets the native scrollbar's tracking state. The message is not passed to the
            // base class.
            if (m.Msg == UnsafeNativeMethods.WM_CAPTURECHANGED)
            {
                this.Capture = false;
                base.RecreateHandle();
                return;
            }
            // Width of the track between the two arrow buttons.
            int w = this.Width - 2 * SystemInformation.HorizontalScrollBarArrowWidth;

            if ((m.Msg == UnsafeNativeMethods.WM_LBUTTONDOWN) || (m.Msg == UnsafeNativeMethods.WM_LBUTTONDBLCLK))
            {
                int xPos = (int)m.LParam;
                // The low word of lParam is the client x coordinate of the click.
                xPos = xPos & 0xffff;

                if ((xPos >= SystemInformation.HorizontalScrollBarArrowWidth) &&
                    (base.Width > 0))
                {
                    int max = this.Maximum;
                    int min = this.Minimum;
                    int large = this.LargeChange;

                    // Left clicks are ignored when there is nothing to scroll, meaning the range
                    // is empty or the thumb already covers the whole range.
                    if (min == max ||
                        ((max - min) == large - 1))
                    {
                        return;
                    }

                    // Check if we clicked on the sizable scroll thumb
                    int thumbPos = (int)(((float)large / (float)(max - min)) * w) + 1;
                    if (thumbPos >= w)
                    {
                        return;
                    }
                }
                else if ((xPos > (w + SystemInformation.HorizontalScrollBarArrowWidth)) &&
                         (m.Msg == UnsafeNativeMethods.WM_LBUTTONDOWN))
                {
                    return;
                }
            }
            base.WndProc(ref m);
        }
    }
}
