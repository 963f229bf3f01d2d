/*
 * Draws a stack of labelled time cell rows above a time line and lets the mouse pan and zoom it.
 * Under the TwoRows policy, AdjustRowsNow picks the finest bottom row whose labels fit and a
 * coarser top row. It reruns on time line changes other than the first visible time, and on width,
 * font and policy changes and at the end of initialization. The control's height follows the
 * number of rows. Painting fills the background, clips to the time rectangle and draws each row
 * either through DrawRow or through PaintRow. A left-button drag pans the time while
 * TimeLine.Adjusting is held true, and the mouse wheel zooms.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using ILOG.Views.Gantt;
    using ILOG.Views.Internal;
    using ILOG.Views.Windows.Forms;

    /// <summary>
    /// A control that shows rows of labelled time cells over the time of its time line.
    /// </summary>
    /// <remarks>
    /// The user pans the scale by dragging it (<see cref="CanPan"/>) and zooms it with the
    /// mouse wheel (<see cref="CanZoom"/>). With the <see cref="TimeScaleRowPolicy.TwoRows"/>
    /// policy the rows follow the zoom level.
    /// </remarks>
    [DefaultProperty("RowPolicy")]
    [DefaultEvent("AdjustRows")]
    [ToolboxItem(typeof(WinToolboxItem))]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class TimeScale : TimeControl
    {
        // The candidate cells of the bottom row with the TwoRows policy, finest first.
        private static readonly TimeUnit[] StepUnits = {
            TimeUnit.Second, TimeUnit.Second, TimeUnit.Minute, TimeUnit.Minute, TimeUnit.Minute, TimeUnit.Minute,
            TimeUnit.Hour, TimeUnit.Hour, TimeUnit.Hour, TimeUnit.Hour, TimeUnit.Day, TimeUnit.Week,
            TimeUnit.Month, TimeUnit.Month, TimeUnit.Year, TimeUnit.Year };
        /// <summary>
        /// Parallel to StepUnits, index for index: index 4 is 15 minutes and index 15 is 10 years.
        /// The last pair is used when no finer step fits.
        /// </summary>
        private static readonly int[] StepCounts = { 1, 15, 1, 5, 15, 30, 1, 3, 6, 12, 1, 1, 1, 3, 1, 10 };

        private TimeScaleRowCollection _rows;
        private TimeScaleRowPolicy _rowPolicy = TimeScaleRowPolicy.TwoRows;
        private FlatStyle _flatStyle = FlatStyle.Standard;
        private Color _tickColor = SystemColors.ControlDark;
        private bool _paintTicks = true;
        private bool _canPan = true;
        private bool _canZoom = true;
        private bool _instantTimeScrolling = true;
        private bool _ownerDraw;
        /// <summary>
        /// While this is set, OnRowsChanged ignores the clear and adds done by AdjustRowsNow, so
        /// one notification follows the whole replacement.
        /// </summary>
        private bool _adjustingRows;
        // Panning with the mouse: the start point and time, and the time to apply on release.
        private bool _panning;
        private int _panX;
        private DateTime _panTime;
        private DateTime _panPending;
        /// <summary>
        /// The value of TimeLine.Adjusting before the drag, restored when the button is released.
        /// </summary>
        private bool _oldAdjusting;

        public TimeScale() : this(true)
        {
        }

        internal TimeScale(bool checkLicense)
        {
            // Internal callers pass false to skip the license check.
            if (checkLicense)
                ValidateLicense(typeof(TimeScale), this);
            // AdjustRowsNow and UpdateHeight return early while _rows is null, so the collection
            // must exist before they are called.
            _rows = new TimeScaleRowCollection(this);
            BackColor = SystemColors.Control;
            ForeColor = SystemColors.ControlText;
            AdjustRowsNow();
            UpdateHeight();
        }

        #region Rows
        /// <summary>
        /// The rows of the scale, from top to bottom.
        /// </summary>
        [Category("Appearance")]
        [Description("The collection of rows of the time scale.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(TimeScaleRowCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public TimeScaleRowCollection Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Rows chosen by the TwoRows policy are made again from the zoom level, so only
        /// manual rows are serialized.
        /// </summary>
        internal bool ShouldSerializeRows()
        {
            return _rowPolicy == TimeScaleRowPolicy.Manual && _rows.Count > 0;
        }

        [Category("Appearance")]
        [Description("The policy used to handle the time scale rows.")]
        [DefaultValue(TimeScaleRowPolicy.TwoRows)]
        [RefreshProperties(RefreshProperties.All)]
        public TimeScaleRowPolicy RowPolicy
        {
            get { return _rowPolicy; }
            set
            {
                // Switching to Manual makes AdjustRowsNow keep the current rows as they are and
                // only raise AdjustRows.
                if (_rowPolicy != value)
                {
                    _rowPolicy = value;
                    AdjustRowsNow();
                }
            }
        }

        /// <summary>
        /// Occurs when the rows of the scale change.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the rows of the time scale have changed.")]
        public event EventHandler RowsChanged;

        /// <summary>
        /// Occurs when the rows must be recomputed because the zoom level or the width of the
        /// scale changed; a handler may change the rows.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when the rows of the time scale must be recomputed.")]
        public event EventHandler AdjustRows;

        internal void OnRowsChanged(EventArgs e)
        {
            // Ignored while AdjustRowsNow fills the rows; otherwise the row count drives the
            // height, which is updated before the repaint and the event.
            if (_adjustingRows)
                return;
            UpdateHeight();
            InternalInvalidate();
            if (RowsChanged != null)
                RowsChanged(this, e);
        }

        protected virtual void OnAdjustRows(EventArgs e)
        {
            if (AdjustRows != null)
                AdjustRows(this, e);
        }

        /// <summary>
        /// Chooses the rows of the TwoRows policy, then raises AdjustRows.
        /// </summary>
        private void AdjustRowsNow()
        {
            // Skipped during initialization; OnEndInit calls it again.
            if (_rows == null || IsInitializing)
                return;
            if (_rowPolicy == TimeScaleRowPolicy.TwoRows)
            {
                TimeScaleRow bottom = ChooseBottomRow();
                TimeScaleRow top = GetTopRow(bottom);
                // Rows are replaced only when they differ from the chosen pair, so a repeated call
                // at the same zoom sends no RowsChanged and no repaint. AdjustRows is still raised
                // on every call.
                if (_rows.Count != 2 || !_rows[0].SameCells(top) || !_rows[1].SameCells(bottom))
                {
                    _adjustingRows = true;
                    // The finally block resets the flag even if an Add throws, so later row
                    // changes are not ignored for good.
                    try
                    {
                        _rows.Clear();
                        _rows.Add(top);
                        _rows.Add(bottom);
                    }
                    finally
                    {
                        _adjustingRows = false;
                    }
                    OnRowsChanged(EventArgs.Empty);
                }
            }
            OnAdjustRows(EventArgs.Empty);
        }

        // The finest cells whose labels fit in them.
        private TimeScaleRow ChooseBottomRow()
        {
            ITimeLine line = TimeLine;
            int i = 0;
            // Each candidate formats a fixed sample date with its unit's default format and adds 4
            // px of margin. The first candidate whose span is at least that wide on the time line
            // wins. For example, if an hour spans 30 px and an hour label needs 40 px, one hour
            // fails and three hours (90 px) wins. The loop stops before the last index, so 10
            // years is the fallback.
            for (; i < StepUnits.Length - 1; i++)
            {
                string sample = new DateTime(2000, 12, 28, 23, 59, 59).ToString(TimeScaleRow.DefaultFormat(StepUnits[i]));
                int labelWidth = TextRenderer.MeasureText(sample, Font).Width + 4;
                if (line.GetSizeOf(ApproximateDuration(StepUnits[i], StepCounts[i])) >= labelWidth)
                    break;
            }
            return new TimeScaleRow(StepUnits[i], StepCounts[i], null);
        }

        /// <summary>
        /// Used only for that fit test, so a month counts as 30 days and a year as 365.
        /// </summary>
        private static TimeSpan ApproximateDuration(TimeUnit unit, int count)
        {
            switch (unit)
            {
            case TimeUnit.Second: return TimeSpan.FromSeconds(count);
            case TimeUnit.Minute: return TimeSpan.FromMinutes(count);
            case TimeUnit.Hour: return TimeSpan.FromHours(count);
            case TimeUnit.Day: return TimeSpan.FromDays(count);
            case TimeUnit.Week: return TimeSpan.FromDays(7 * count);
            case TimeUnit.Month: return TimeSpan.FromDays(30 * count);
            default: return TimeSpan.FromDays(365 * count);
            }
        }

        // The row above a bottom row: the next coarser unit.
        private static TimeScaleRow GetTopRow(TimeScaleRow bottom)
        {
            // Seconds and minutes get hour cells with resource formats, hours get days, days and
            // weeks get months, and months get years. Year bottoms get ten times their count, so a
            // 1-year row gets 10-year cells and a 10-year row gets 100-year cells.
            switch (bottom.Unit)
            {
            case TimeUnit.Second:
            case TimeUnit.Minute:
                return new TimeScaleRow(TimeUnit.Hour, 1,
                    GanttResourceManager.GetString(GanttResourceManager.LongDayMonthNotationFormat) + ", " +
                    GanttResourceManager.GetString(GanttResourceManager.HourNotationFormat));
            case TimeUnit.Hour:
                return new TimeScaleRow(TimeUnit.Day, 1,
                    GanttResourceManager.GetString(GanttResourceManager.LongDayMonthNotationFormat));
            case TimeUnit.Day:
            case TimeUnit.Week:
                return new TimeScaleRow(TimeUnit.Month, 1, "MMMM yyyy");
            case TimeUnit.Month:
                return new TimeScaleRow(TimeUnit.Year, 1, "yyyy");
            default:
                return new TimeScaleRow(TimeUnit.Year, bottom.UnitCount * 10, "yyyy");
            }
        }

        protected override void OnTimeLineChanged(TimeLineChangeEventArgs e)
        {
            base.OnTimeLineChanged(e);
            // A change of the first visible time alone leaves the rows; every other time line
            // change picks them again.
            if (e.EventType != TimeLineEventType.FirstVisibleTimeChanged)
                AdjustRowsNow();
        }

        protected override void OnVisibleWidthChanged(EventArgs e)
        {
            base.OnVisibleWidthChanged(e);
            AdjustRowsNow();
        }

        internal override void OnEndInit()
        {
            // AdjustRowsNow and UpdateHeight do nothing while IsInitializing is true; this is
            // where they are called again at the end of initialization.
            AdjustRowsNow();
            UpdateHeight();
            base.OnEndInit();
        }

        /// <summary>
        /// The height of a row: the font and a margin.
        /// </summary>
        internal int RowHeight
        {
            // For example, a font height of 13 gives 19 px rows.
            get { return Font.Height + 6; }
        }

        // The scale is as high as its rows.
        private void UpdateHeight()
        {
            // At least one row's height is kept, even with no rows. For example, two rows of 19 px
            // give 38 px plus BorderHeight.
            if (_rows != null && !IsInitializing)
                Height = Math.Max(1, _rows.Count) * RowHeight + BorderHeight;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            UpdateHeight();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateHeight();
            // A new font changes the label widths, so the bottom row is chosen again.
            AdjustRowsNow();
        }
        #endregion

        #region Appearance and behavior
        [Category("Appearance")]
        [Description("The drawing mode for the time scale.")]
        [DefaultValue(FlatStyle.Standard)]
        public FlatStyle FlatStyle
        {
            get { return _flatStyle; }
            set
            {
                _flatStyle = value;
                InternalInvalidate();
            }
        }

        [Category("Colors")]
        [Description("The color of the separators between the cells.")]
        public Color TickColor
        {
            get { return _tickColor; }
            set
            {
                _tickColor = value;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// TickColor has no DefaultValue because its default is a system color; this tells the
        /// designer when to write it.
        /// </summary>
        private bool ShouldSerializeTickColor()
        {
            return _tickColor != SystemColors.ControlDark;
        }

        [Category("Appearance")]
        [Description("Indicates whether the separators of the time scale should be drawn.")]
        [DefaultValue(true)]
        public bool PaintTicks
        {
            get { return _paintTicks; }
            set
            {
                _paintTicks = value;
                InternalInvalidate();
            }
        }

        [Category("Behavior")]
        [Description("Indicates whether the user can pan the time scale with the mouse pointer.")]
        [DefaultValue(true)]
        public bool CanPan
        {
            get { return _canPan; }
            set { _canPan = value; }
        }

        [Category("Behavior")]
        [Description("Indicates whether the user can modify the zoom level of the time scale with the mouse pointer.")]
        [DefaultValue(true)]
        public bool CanZoom
        {
            get { return _canZoom; }
            set { _canZoom = value; }
        }

        /// <summary>
        /// When false, a pan with the mouse moves the time only when the button is released.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether the scrolling with the time scale is instantaneous or delayed until the user stops the interaction.")]
        [DefaultValue(true)]
        public bool InstantTimeScrolling
        {
            get { return _instantTimeScrolling; }
            set { _instantTimeScrolling = value; }
        }

        [Category("Behavior")]
        [Description("Indicates if the user will handle the painting of time scale rows.")]
        [DefaultValue(false)]
        public bool OwnerDraw
        {
            get { return _ownerDraw; }
            set
            {
                _ownerDraw = value;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// Occurs for each row while OwnerDraw is set.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when the time scale draws rows in owner draw mode.")]
        public event DrawTimeScaleRowEventHandler DrawRow;

        protected virtual void OnDrawRow(DrawTimeScaleRowEventArgs e)
        {
            // Without a handler the row gets the default drawing; a handler can ask for it too by
            // setting DrawDefault.
            if (DrawRow != null)
                DrawRow(this, e);
            else
                e.DrawDefault = true;
        }
        #endregion

        #region Painting
        internal override void PaintContent(Graphics g, Rectangle clip)
        {
            // The whole client area gets BackgroundColor and the time rectangle gets BackColor.
            // The clip then keeps labels and ticks inside the time rectangle and is restored
            // afterwards.
            using (Brush background = new SolidBrush(BackgroundColor))
                g.FillRectangle(background, ClientRectangle);
            Rectangle time = TimeRectangle;
            using (Brush back = new SolidBrush(BackColor))
                g.FillRectangle(back, time);
            Region oldClip = g.Clip;
            g.IntersectClip(time);
            for (int i = 0; i < _rows.Count; i++)
            {
                // Row i starts i row heights down; with 19 px rows, row 1 starts at time.Y + 19.
                Rectangle bounds = new Rectangle(time.X, time.Y + i * RowHeight, time.Width, RowHeight);
                if (_ownerDraw)
                {
                    DrawTimeScaleRowEventArgs e = new DrawTimeScaleRowEventArgs(g, bounds, _rows[i], i);
                    OnDrawRow(e);
                    if (!e.DrawDefault)
                        continue;
                }
                PaintRow(g, bounds, _rows[i]);
            }
            g.Clip = oldClip;
        }

        private void PaintRow(Graphics g, Rectangle bounds, TimeScaleRow row)
        {
            ITimeSampler sampler = row.GetTimeSampler();
            DateTime last = LastVisibleTime;
            // Flat and Popup styles draw only the dark tick, with no light line beside it.
            bool flat = _flatStyle == FlatStyle.Flat || _flatStyle == FlatStyle.Popup;
            using (Pen tick = new Pen(_tickColor))
            using (Brush text = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                try
                {
                    // Each pass draws the cell from t to next. A label wider than the visible part
                    // of its cell is skipped, not truncated.
                    for (DateTime t = sampler.GetPreviousTime(FirstVisibleTime); t < last; )
                    {
                        DateTime next = sampler.GetNextTime(t);
                        float x0 = (float)GetLocation(t), x1 = (float)GetLocation(next);
                        // The label is centered in the visible part of its cell.
                        RectangleF cell = RectangleF.FromLTRB(Math.Max(x0, bounds.Left), bounds.Top,
                            Math.Min(x1, bounds.Right), bounds.Bottom);
                        string label = row.GetLabel(t);
                        if (g.MeasureString(label, Font).Width <= cell.Width)
                            g.DrawString(label, Font, text, cell, format);
                        if (_paintTicks)
                        {
                            // The tick sits at the start of the cell; outside the flat styles, a
                            // light line one pixel to its right gives a raised edge.
                            g.DrawLine(tick, x0, bounds.Top, x0, bounds.Bottom - 1);
                            if (!flat)
                                g.DrawLine(SystemPens.ControlLightLight, x0 + 1, bounds.Top, x0 + 1, bounds.Bottom - 1);
                        }
                        t = next;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // The next tick is past DateTime.MaxValue.
                }
                // The bottom separator is drawn after the loop, so it appears even when the loop
                // ended early on the exception.
                g.DrawLine(tick, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
            }
        }
        #endregion

        #region Mouse
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The drag records the start x and time, holds TimeLine.Adjusting true and captures
            // the mouse so moves outside the control still arrive.
            if (_canPan && e.Button == MouseButtons.Left)
            {
                _panning = true;
                _panX = e.X;
                _panTime = _panPending = FirstVisibleTime;
                _oldAdjusting = TimeLine.Adjusting;
                TimeLine.Adjusting = true;
                Capture = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_panning)
                return;
            try
            {
                // The time is recomputed from the start point on every move, so errors do not add
                // up. Dragging 50 px to the right passes -50 and moves the time earlier. An
                // out-of-range result keeps the last pending time.
                _panPending = TimeLine.GetTime(_panTime, _panX - e.X);
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            // When InstantTimeScrolling is false, only _panPending moves until the release.
            if (_instantTimeScrolling)
                FirstVisibleTime = _panPending;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_panning)
                return;
            _panning = false;
            Capture = false;
            // The pending time is applied before Adjusting is restored, so the final move still
            // happens while the time line is adjusting.
            FirstVisibleTime = _panPending;
            TimeLine.Adjusting = _oldAdjusting;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!_canZoom)
                return;
            // A zero delta zooms out.
            if (e.Delta > 0)
                ZoomIn();
            else
                ZoomOut();
        }
        #endregion
    }
}
