namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Windows.Forms;

    using ILOG.Views.Gantt;
    using ILOG.Views.Internal;

    /// <summary>
    /// The base of the controls that show time horizontally: a time scale, a Gantt sheet, a
    /// load chart.
    /// </summary>
    /// <remarks>
    /// The time is laid out in the <see cref="TimeRectangle"/>: its left edge shows the
    /// <see cref="FirstVisibleTime"/>, and a time line (<see cref="TimeLine"/>) converts times to
    /// pixels from there. Controls that share one time line show the same times at the same
    /// horizontal positions.
    /// </remarks>
    [ToolboxItem(false)]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public abstract class TimeControl : Control, ITimeScrollable, ISupportInitialize
    {
        private License _license;
        private ITimeLine _timeLine;
        private bool _defaultTimeLine;
        private Margins _margins;
        private Rectangle _timeRectangle;
        private BorderStyle _borderStyle = BorderStyle.Fixed3D;
        private Color _backgroundColor = SystemColors.AppWorkspace;
        private DateTime _referenceDate = DateTime.Today;
        private bool _referenceDateSet;
        private int _zoomAnimationSteps;
        private bool _initializing;
        private int _updating;

        /// <summary>
        /// The license is checked by the derived controls, each under its own type.
        /// </summary>
        internal TimeControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            _margins = new Margins(this);
            BackColor = SystemColors.Window;
            TimeLine = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ValidateLicense(Type type, object instance)
        {
            _license = LicenseManager.Validate(type, instance);
            if (_license.GetType() != typeof(ILOGLicense))
                throw new LicenseException(type, instance, "Invalid License");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachTimeLine();
                if (_license != null)
                {
                    _license.Dispose();
                    _license = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Initialization and updates
        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            UpdateTimeRectangle();
            OnEndInit();
        }

        /// <summary>
        /// Called by EndInit, once the properties set during initialization are all known.
        /// </summary>
        internal virtual void OnEndInit()
        {
            Invalidate();
        }

        [Browsable(false)]
        public bool IsInitializing
        {
            get { return _initializing; }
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
            if (_updating > 0 && --_updating == 0)
                Invalidate();
        }

        /// <summary>
        /// Repaints unless updates are suspended.
        /// </summary>
        internal void InternalInvalidate()
        {
            if (_updating == 0)
                Invalidate();
        }
        #endregion

        #region Appearance
        [Description("The border style of the control.")]
        [Category("Appearance")]
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    UpdateStyles();
                    UpdateTimeRectangle();
                    InternalInvalidate();
                }
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (_borderStyle == BorderStyle.FixedSingle)
                    cp.Style |= 0x00800000; // WS_BORDER
                else if (_borderStyle == BorderStyle.Fixed3D)
                    cp.ExStyle |= 0x00000200; // WS_EX_CLIENTEDGE
                return cp;
            }
        }

        /// <summary>
        /// The color of the area outside the time rectangle.
        /// </summary>
        [Category("Colors")]
        [Description("The color of the nontime rectangle area of the control.")]
        [DefaultValue(typeof(Color), "AppWorkspace")]
        public virtual Color BackgroundColor
        {
            get { return _backgroundColor; }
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

        internal bool ShouldSerializeBackgroundColor()
        {
            return _backgroundColor != SystemColors.AppWorkspace;
        }

        [Category("Property Changed")]
        [Description("Occurs when the BackgroundColor property is changed on the control.")]
        public event EventHandler BackgroundColorChanged;

        protected virtual void OnBackgroundColorChanged(EventArgs e)
        {
            if (BackgroundColorChanged != null)
                BackgroundColorChanged(this, e);
        }

        /// <summary>
        /// The number of intermediate steps drawn when zooming.
        /// </summary>
        [Category("Behavior")]
        [Description("The number of animation steps when zooming.")]
        [DefaultValue(0)]
        public int ZoomAnimationSteps
        {
            get { return _zoomAnimationSteps; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value", value, "The number of steps cannot be negative.");
                _zoomAnimationSteps = value;
            }
        }
        #endregion

        #region Time rectangle and margins
        /// <summary>
        /// The margins between the client area and the time rectangle.
        /// </summary>
        [TypeConverter(typeof(MarginsConverter))]
        public class Margins
        {
            private TimeControl _owner;
            private int _left;
            private int _right;

            internal Margins(TimeControl owner)
            {
                _owner = owner;
            }

            [DefaultValue(0)]
            [NotifyParentProperty(true)]
            public int Left
            {
                get { return _left; }
                set
                {
                    if (_left != value)
                    {
                        _left = value;
                        _owner.UpdateTimeRectangle();
                    }
                }
            }

            [DefaultValue(0)]
            [NotifyParentProperty(true)]
            public int Right
            {
                get { return _right; }
                set
                {
                    if (_right != value)
                    {
                        _right = value;
                        _owner.UpdateTimeRectangle();
                    }
                }
            }

            public override string ToString()
            {
                return _left.ToString(CultureInfo.CurrentCulture) + "; " + _right.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Shows the margins as their two members in a property grid.
        /// </summary>
        public class MarginsConverter : ExpandableObjectConverter
        {
        }

        [Category("Appearance")]
        [Description("The margins of the time rectangle.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Margins TimeMargins
        {
            get { return _margins; }
        }

        /// <summary>
        /// The area where times are shown, in client coordinates.
        /// </summary>
        /// <remarks>
        /// It is checked against the client area on each read: under Mono the client area
        /// takes the border set before the handle existed without raising Resize.
        /// </remarks>
        [Browsable(false)]
        public Rectangle TimeRectangle
        {
            get
            {
                UpdateTimeRectangle();
                return _timeRectangle;
            }
        }

        /// <summary>
        /// The height of the border around the client area.
        /// </summary>
        internal int BorderHeight
        {
            get
            {
                switch (_borderStyle)
                {
                case BorderStyle.FixedSingle: return 2 * SystemInformation.BorderSize.Height;
                case BorderStyle.Fixed3D: return 2 * SystemInformation.Border3DSize.Height;
                default: return 0;
                }
            }
        }

        /// <summary>
        /// Occurs when the time rectangle moves or changes size.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the rectangle displaying time related information has changed.")]
        public event EventHandler TimeRectangleChanged;

        /// <summary>
        /// The time rectangle for the current client area: the client area less the margins.
        /// </summary>
        internal virtual Rectangle ComputeTimeRectangle()
        {
            Rectangle r = ClientRectangle;
            r.X += _margins.Left;
            r.Width = Math.Max(0, r.Width - _margins.Left - _margins.Right);
            return r;
        }

        /// <summary>
        /// Recomputes the time rectangle and tells the listeners when it changed.
        /// </summary>
        internal void UpdateTimeRectangle()
        {
            Rectangle r = ComputeTimeRectangle();
            if (r == _timeRectangle)
                return;
            bool widthChanged = r.Width != _timeRectangle.Width;
            _timeRectangle = r;
            InternalInvalidate();
            OnTimeRectangleChanged(EventArgs.Empty);
            if (widthChanged)
            {
                OnVisibleWidthChanged(EventArgs.Empty);
                OnVisibleDurationChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnTimeRectangleChanged(EventArgs e)
        {
            if (TimeRectangleChanged != null)
                TimeRectangleChanged(this, e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateTimeRectangle();
        }

        /// <summary>
        /// The border set before the handle existed gives the client area its final size only
        /// now (Mono raises no Resize for it).
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            UpdateTimeRectangle();
        }

        /// <summary>
        /// Called by the time grids of the control when they change: repaints.
        /// </summary>
        internal virtual void OnGridsChanged(EventArgs e)
        {
            InternalInvalidate();
        }

        /// <summary>
        /// Called by the date indicators of the control when they change: repaints.
        /// </summary>
        internal virtual void OnDateIndicatorsChanged()
        {
            InternalInvalidate();
        }

        /// <summary>
        /// The vertical scroll position of the content, in pixels.
        /// </summary>
        [Browsable(false)]
        public virtual int VerticalOffset
        {
            get { return 0; }
        }
        #endregion

        #region Time line
        /// <summary>
        /// The time line that converts times to positions. Null installs a private
        /// LinearTimeLine.
        /// </summary>
        [Category("Data")]
        [Description("The time controller for the control.")]
        [RefreshProperties(RefreshProperties.All)]
        public ITimeLine TimeLine
        {
            get { return _timeLine; }
            set
            {
                if (DesignMode)
                    CheckForTimeLineCycles(this, value);
                DetachTimeLine();
                _defaultTimeLine = value == null;
                _timeLine = value != null ? value : new LinearTimeLine();
                if (_timeLine is IComponent)
                    ((IComponent)_timeLine).Disposed += new EventHandler(TimeLineDisposed);
                _timeLine.TimeLineChanging += new TimeLineChangeEventHandler(TimeLineIsChanging);
                _timeLine.TimeLineChanged += new TimeLineChangeEventHandler(TimeLineHasChanged);
                TimeLineHasChanged(_timeLine, new TimeLineChangeEventArgs());
            }
        }

        private bool ShouldSerializeTimeLine()
        {
            return !_defaultTimeLine;
        }

        private void ResetTimeLine()
        {
            TimeLine = null;
        }

        private void DetachTimeLine()
        {
            if (_timeLine == null)
                return;
            if (_timeLine is IComponent)
                ((IComponent)_timeLine).Disposed -= new EventHandler(TimeLineDisposed);
            _timeLine.TimeLineChanging -= new TimeLineChangeEventHandler(TimeLineIsChanging);
            _timeLine.TimeLineChanged -= new TimeLineChangeEventHandler(TimeLineHasChanged);
        }

        private void TimeLineDisposed(object sender, EventArgs e)
        {
            TimeLine = null;
        }

        /// <summary>
        /// Throws when following the TimeLine properties from timeLine leads back to control,
        /// which would make the controls drive each other endlessly.
        /// </summary>
        public static void CheckForTimeLineCycles(object control, ITimeLine timeLine)
        {
            object current = timeLine;
            for (int depth = 0; current != null && depth < 100; depth++)
            {
                if (current == control)
                    throw new ArgumentException("The time line refers back to this control.", "timeLine");
                PropertyDescriptor property = TypeDescriptor.GetProperties(current)["TimeLine"];
                if (property == null || !typeof(ITimeLine).IsAssignableFrom(property.PropertyType))
                    return;
                current = property.GetValue(current);
            }
        }

        [Category("Time")]
        [Description("Occurs when the time line is changing.")]
        public event TimeLineChangeEventHandler TimeLineChanging;

        [Category("Time")]
        [Description("Occurs when the time line has changed.")]
        public event TimeLineChangeEventHandler TimeLineChanged;

        [Category("Time")]
        [Description("Occurs when the visible width has changed.")]
        public event EventHandler VisibleWidthChanged;

        [Category("Time")]
        [Description("Occurs when the visible duration has changed.")]
        public event EventHandler VisibleDurationChanged;

        private void TimeLineIsChanging(object sender, TimeLineChangeEventArgs e)
        {
            if (TimeLineChanging != null)
                TimeLineChanging(this, e);
        }

        private void TimeLineHasChanged(object sender, TimeLineChangeEventArgs e)
        {
            OnTimeLineChanged(e);
        }

        /// <summary>
        /// Repaints and tells the listeners; a change of the conversion also changes the
        /// visible duration.
        /// </summary>
        protected virtual void OnTimeLineChanged(TimeLineChangeEventArgs e)
        {
            InternalInvalidate();
            if (TimeLineChanged != null)
                TimeLineChanged(this, e);
            if (e.EventType != TimeLineEventType.FirstVisibleTimeChanged)
                OnVisibleDurationChanged(EventArgs.Empty);
        }

        protected virtual void OnVisibleWidthChanged(EventArgs e)
        {
            if (VisibleWidthChanged != null)
                VisibleWidthChanged(this, e);
        }

        protected virtual void OnVisibleDurationChanged(EventArgs e)
        {
            if (VisibleDurationChanged != null)
                VisibleDurationChanged(this, e);
        }
        #endregion

        #region Visible time
        [Category("Time")]
        [Description("The first visible time of the control.")]
        [RefreshProperties(RefreshProperties.All)]
        public DateTime FirstVisibleTime
        {
            get { return _timeLine.FirstVisibleTime; }
            set { _timeLine.FirstVisibleTime = value; }
        }

        private bool ShouldSerializeFirstVisibleTime()
        {
            return _defaultTimeLine;
        }

        /// <summary>
        /// The time at the right edge of the time rectangle.
        /// </summary>
        [Category("Time")]
        [Description("The last visible time for the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        public DateTime LastVisibleTime
        {
            get { return _timeLine.GetTime(FirstVisibleTime, VisibleWidth); }
            set { SetTimeInterval(FirstVisibleTime, value); }
        }

        /// <summary>
        /// The duration shown in the time rectangle; setting it keeps the first visible time.
        /// </summary>
        [Category("Time")]
        [Description("The visible duration of the control.")]
        [RefreshProperties(RefreshProperties.All)]
        public TimeSpan VisibleDuration
        {
            get { return LastVisibleTime - FirstVisibleTime; }
            set
            {
                if (value.Ticks <= 0)
                    throw new ArgumentOutOfRangeException("value", value, "The visible duration must be positive.");
                SetTimeInterval(FirstVisibleTime, FirstVisibleTime + value);
            }
        }

        private bool ShouldSerializeVisibleDuration()
        {
            return _defaultTimeLine;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTimeInterval VisibleTimeInterval
        {
            get { return new DateTimeInterval(FirstVisibleTime, LastVisibleTime); }
            set { SetTimeInterval(value.Start, value.End); }
        }

        /// <summary>
        /// A date that patterns drawn over time are aligned on, so that they stay fixed to the
        /// content while it scrolls.
        /// </summary>
        [Category("Time")]
        [Description("A date used as a reference to compute date intervals.")]
        public DateTime ReferenceDate
        {
            get { return _referenceDate; }
            set
            {
                _referenceDate = value;
                _referenceDateSet = true;
                InternalInvalidate();
            }
        }

        private bool ShouldSerializeReferenceDate()
        {
            return _referenceDateSet;
        }

        private void ResetReferenceDate()
        {
            _referenceDate = DateTime.Today;
            _referenceDateSet = false;
            InternalInvalidate();
        }

        /// <summary>
        /// Shows the interval from startTime to endTime in the time rectangle.
        /// </summary>
        public void SetTimeInterval(DateTime startTime, DateTime endTime)
        {
            SetTimeInterval(startTime, endTime, VisibleWidth);
        }

        /// <summary>
        /// Shows the interval from startTime to endTime over width pixels.
        /// </summary>
        public void SetTimeInterval(DateTime startTime, DateTime endTime, float width)
        {
            _timeLine.SetTimeInterval(startTime, endTime, width);
        }

        /// <summary>
        /// Scrolls the least needed to show time.
        /// </summary>
        public void EnsureVisible(DateTime time)
        {
            if (time < FirstVisibleTime)
                FirstVisibleTime = time;
            else if (time > LastVisibleTime)
                FirstVisibleTime = _timeLine.GetTime(time, -VisibleWidth);
        }

        /// <summary>
        /// Shows half the visible duration around the same middle time.
        /// </summary>
        public void ZoomIn()
        {
            Zoom(0.5);
        }

        /// <summary>
        /// Shows twice the visible duration around the same middle time.
        /// </summary>
        public void ZoomOut()
        {
            Zoom(2);
        }

        private void Zoom(double factor)
        {
            long duration = VisibleDuration.Ticks;
            long newDuration = (long)(duration * factor);
            if (newDuration <= 0)
                return;
            try
            {
                DateTime start = FirstVisibleTime.AddTicks((duration - newDuration) / 2);
                new ZoomAnimator(this).SetTimeInterval(start, start.AddTicks(newDuration));
            }
            catch (ArgumentOutOfRangeException)
            {
                // The new interval would leave the DateTime range: the zoom stops there.
            }
        }

        /// <summary>
        /// The duration scrolled by ScrollLeft and ScrollRight: a tenth of the visible one.
        /// </summary>
        internal virtual TimeSpan ScrollIncrement
        {
            get { return TimeSpan.FromTicks(Math.Max(1, VisibleDuration.Ticks / 10)); }
        }

        public void ScrollLeft()
        {
            try
            {
                FirstVisibleTime -= ScrollIncrement;
            }
            catch (ArgumentOutOfRangeException)
            {
                FirstVisibleTime = DateTime.MinValue;
            }
        }

        public void ScrollRight()
        {
            try
            {
                DateTime first = FirstVisibleTime + ScrollIncrement;
                // The last visible time must stay in the DateTime range too.
                _timeLine.GetTime(first, VisibleWidth);
                FirstVisibleTime = first;
            }
            catch (ArgumentOutOfRangeException)
            {
                FirstVisibleTime = _timeLine.GetTime(DateTime.MaxValue, -VisibleWidth);
            }
        }
        #endregion

        #region Conversions
        /// <summary>
        /// The x position of a time, in client coordinates.
        /// </summary>
        public double GetLocation(DateTime time)
        {
            return TimeRectangle.X + _timeLine.GetUnits(FirstVisibleTime, time);
        }

        /// <summary>
        /// The time at an x position in client coordinates.
        /// </summary>
        public DateTime GetTime(int x)
        {
            return _timeLine.GetTime(FirstVisibleTime, x - TimeRectangle.X);
        }

        public float GetSizeOf(DateTime startTime, DateTime endTime)
        {
            return (float)_timeLine.GetUnits(startTime, endTime);
        }

        public float GetSizeOf(DateTimeInterval interval)
        {
            return GetSizeOf(interval.Start, interval.End);
        }

        /// <summary>
        /// The rectangle covering an interval over the height of the time rectangle.
        /// </summary>
        public RectangleF GetIntervalBounds(DateTimeInterval interval)
        {
            return GetIntervalBounds(interval.Start, interval.End);
        }

        public RectangleF GetIntervalBounds(DateTime startTime, DateTime endTime)
        {
            Rectangle r = TimeRectangle;
            return new RectangleF((float)GetLocation(startTime), r.Y, GetSizeOf(startTime, endTime), r.Height);
        }

        public double GetUnits(DateTime startTime, DateTime endTime)
        {
            return _timeLine.GetUnits(startTime, endTime);
        }

        public DateTime GetTime(DateTime reference, double units)
        {
            return _timeLine.GetTime(reference, units);
        }

        bool ITimeLine.Adjusting
        {
            get { return _timeLine.Adjusting; }
            set { _timeLine.Adjusting = value; }
        }

        bool ITimeLine.IsLinear
        {
            get { return _timeLine.IsLinear; }
        }

        double ITimeLine.GetSizeOf(TimeSpan duration)
        {
            return _timeLine.GetSizeOf(duration);
        }

        DateTime ITimeLine.GetNextTime(DateTime time)
        {
            return _timeLine.GetNextTime(time);
        }

        DateTime ITimeLine.GetPreviousTime(DateTime time)
        {
            return _timeLine.GetPreviousTime(time);
        }

        int ITimeScrollable.VisibleWidth
        {
            get { return VisibleWidth; }
        }

        private int VisibleWidth
        {
            get { return Math.Max(1, TimeRectangle.Width); }
        }
        #endregion

        #region Painting
        /// <summary>
        /// Paints the content of the control; ToImage paints through it too.
        /// </summary>
        internal abstract void PaintContent(Graphics g, Rectangle clip);

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintContent(e.Graphics, e.ClipRectangle);
            base.OnPaint(e);
        }

        /// <summary>
        /// Draws the client area of the control into a new image.
        /// </summary>
        public Image ToImage()
        {
            return ToImage(PixelFormat.Format32bppArgb);
        }

        public Image ToImage(PixelFormat format)
        {
            if (!IsHandleCreated)
                CreateControl();
            UpdateTimeRectangle();
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
                return null;
            Bitmap image = new Bitmap(ClientSize.Width, ClientSize.Height, format);
            using (Graphics g = Graphics.FromImage(image))
                PaintContent(g, ClientRectangle);
            return image;
        }

        /// <summary>
        /// Replays a click of the web image at a point: a left press and release.
        /// </summary>
        internal virtual void OnImageClick(Point pt)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
            OnMouseDown(e);
            OnMouseUp(e);
        }
        #endregion
    }
}
