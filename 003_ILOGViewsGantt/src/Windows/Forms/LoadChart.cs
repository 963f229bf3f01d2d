/*
 * Draws, for one resource, a step chart of how many of its reservations' activities are under way
 * at each time, with a numbered scale in the left margin. The resource is either set directly or
 * found in the model by ResourceID on every read. Painting collects the distinct start and end
 * times of those activities, fills a bar for each interval between consecutive times at that
 * interval's load, and scales the bars against either the largest visible load or MaxScaleValue.
 * Time grids, level lines, the capacity line at one reservation and date indicators are drawn
 * clipped to the time rectangle; the level labels are drawn afterwards in the margin. Every
 * property setter invalidates the control.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;

    using ILOG.Views.Gantt;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Windows.Forms;

    /// <summary>
    /// A time control showing the load of a resource over time: the number of its
    /// reservations whose activities are under way, with a scale at the left.
    /// </summary>
    [DefaultProperty("Resource")]
    [ToolboxItem(typeof(WinToolboxItem))]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class LoadChart : TimeControl
    {
        /// <summary>
        /// Vertical inset, in pixels, between the time rectangle and the bars at both top and
        /// bottom.
        /// </summary>
        private const int Padding = 4;

        private IGanttModel _model;
        private IResource _resource;
        /// <summary>
        /// Used only while no resource is set directly.
        /// </summary>
        private string _resourceID = string.Empty;
        private TimeGridCollection _grids;
        /// <summary>
        /// Set by OnGridsChanged and read for designer serialization.
        /// </summary>
        private bool _gridsModified;
        private DateIndicatorCollection _indicators;
        private Color _chartColor = SystemColors.ActiveCaption;
        private Color _gridLineColor = SystemColors.Control;
        private GridLineStyle _gridLineStyle = GridLineStyle.Hidden;
        private Color _maxLineColor = SystemColors.HotTrack;
        private bool _autoScaleUpdate = true;
        private bool _materialResource;
        /// <summary>
        /// Kept at 1 or more by its setter, since it divides heights in painting.
        /// </summary>
        private int _maxScaleValue = 1;

        public LoadChart() : this(true)
        {
        }

        internal LoadChart(bool checkLicense)
        {
            if (checkLicense)
                ValidateLicense(typeof(LoadChart), this);
            _grids = new TimeGridCollection(this);
            _indicators = new DateIndicatorCollection(this);
            // Set false again after both collections are built, so the grids count as unmodified
            // until OnGridsChanged runs.
            _gridsModified = false;
            // The left margin is the scale area; ChartPosition reads and writes this same value.
            TimeMargins.Left = 40;
        }

        /// <summary>
        /// Occurs when the time grids or one of them change.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the time grids are changed.")]
        public event EventHandler GridsChanged;

        internal override void OnGridsChanged(EventArgs e)
        {
            _gridsModified = true;
            base.OnGridsChanged(e);
            if (GridsChanged != null)
                GridsChanged(this, e);
        }

        [Category("Appearance")]
        [Description("The collection of vertical grids of the chart.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeGridCollection TimeGrids
        {
            get { return _grids; }
        }

        private bool ShouldSerializeTimeGrids()
        {
            return _gridsModified;
        }

        private void ResetTimeGrids()
        {
            _grids.Clear();
            // The flag is reset after Clear, so the grids count as unmodified even if clearing
            // raises OnGridsChanged.
            _gridsModified = false;
        }

        [Category("Appearance")]
        [Description("The collection of date indicators.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DateIndicatorCollection DateIndicators
        {
            get { return _indicators; }
        }

        private bool ShouldSerializeDateIndicators()
        {
            return _indicators.Count > 0;
        }

        private void ResetDateIndicators()
        {
            _indicators.Clear();
        }

        #region Data
        [Category("Data")]
        [Description("The Gantt data model holding the resource.")]
        [DefaultValue(null)]
        public IGanttModel GanttModel
        {
            get { return _model; }
            set
            {
                // No equality check, and a directly set resource stays in use after the model
                // changes.
                _model = value;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// The resource shown; by default the resource of the model with the ResourceID.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IResource Resource
        {
            get
            {
                // A resource set directly wins; otherwise the model's resources are scanned on
                // every read for the first whose ID equals ResourceID, giving null when none does.
                if (_resource != null)
                    return _resource;
                if (_model != null && _model.Resources != null)
                {
                    foreach (IResource resource in _model.Resources)
                        if (resource.ID == _resourceID)
                            return resource;
                }
                return null;
            }
            set
            {
                _resource = value;
                InternalInvalidate();
            }
        }

        [Category("Data")]
        [Description("The identifier of the resource to display in the control.")]
        [DefaultValue("")]
        public string ResourceID
        {
            // Reports the ID of a directly set resource instead of the stored text.
            get { return _resource != null ? _resource.ID : _resourceID; }
            set
            {
                _resourceID = value == null ? string.Empty : value;
                // Setting an ID drops a directly set resource, so the lookup by ID takes effect.
                _resource = null;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// The number of reservations of the resource under way at a time.
        /// </summary>
        internal int GetLoad(DateTime time)
        {
            int load = 0;
            IResource resource = Resource;
            if (resource == null || resource.Reservations == null)
                return 0;
            foreach (IReservation reservation in resource.Reservations)
            {
                IActivity activity = reservation.Activity;
                // An activity counts over [start, end): with activities from 8 to 10 and 10 to 12,
                // the load at 10 is 1.
                if (activity != null && activity.StartTime <= time && time < activity.EndTime)
                    load++;
            }
            return load;
        }

        // The times where the load changes, in order.
        private ArrayList GetLoadChanges()
        {
            ArrayList times = new ArrayList();
            IResource resource = Resource;
            if (resource != null && resource.Reservations != null)
            {
                foreach (IReservation reservation in resource.Reservations)
                {
                    if (reservation.Activity == null)
                        continue;
                    // Each time is kept once, so the list holds only the instants where the load
                    // can change.
                    if (!times.Contains(reservation.Activity.StartTime))
                        times.Add(reservation.Activity.StartTime);
                    if (!times.Contains(reservation.Activity.EndTime))
                        times.Add(reservation.Activity.EndTime);
                }
            }
            times.Sort();
            return times;
        }
        #endregion

        #region Appearance
        [Category("Colors")]
        [Description("The color of load chart bars.")]
        [DefaultValue(typeof(Color), "ActiveCaption")]
        public Color ChartColor
        {
            get { return _chartColor; }
            set
            {
                _chartColor = value;
                InternalInvalidate();
            }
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
            }
        }

        /// <summary>
        /// The style of the horizontal lines at each level of the scale.
        /// </summary>
        [Category("Appearance")]
        [Description("The style of horizontal grid lines.")]
        [DefaultValue(GridLineStyle.Hidden)]
        public GridLineStyle GridLineStyle
        {
            get { return _gridLineStyle; }
            set
            {
                _gridLineStyle = value;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// The color of the line at the capacity of a resource that is not a material: one
        /// reservation at a time.
        /// </summary>
        [Category("Colors")]
        [Description("The color of the maximum line.")]
        [DefaultValue(typeof(Color), "HotTrack")]
        public Color MaxLineColor
        {
            get { return _maxLineColor; }
            set
            {
                _maxLineColor = value;
                InternalInvalidate();
            }
        }

        [Category("Behavior")]
        [Description("Indicates whether the maximum value of the scale is calculated with the visible reservations.")]
        [DefaultValue(true)]
        public bool AutoScaleUpdate
        {
            get { return _autoScaleUpdate; }
            set
            {
                _autoScaleUpdate = value;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// A material resource has no capacity line.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates if the resource is a material.")]
        [DefaultValue(false)]
        public bool IsMaterialResource
        {
            get { return _materialResource; }
            set
            {
                _materialResource = value;
                InternalInvalidate();
            }
        }

        [Category("Behavior")]
        [Description("The maximum value for the scale when AutoScaleUpdate is false.")]
        [DefaultValue(1)]
        public int MaxScaleValue
        {
            get { return _maxScaleValue; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value", value, "The maximum of the scale must be positive.");
                _maxScaleValue = value;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// The distance between the left border and the time rectangle, where the scale is.
        /// </summary>
        [Category("Layout")]
        [Description("The horizontal position of the chart.")]
        public int ChartPosition
        {
            get { return TimeMargins.Left; }
            set { TimeMargins.Left = value; }
        }

        /// <summary>
        /// The rectangle of the scale, left of the time rectangle.
        /// </summary>
        [Browsable(false)]
        public Rectangle ScaleBBox
        {
            get { return new Rectangle(0, 0, TimeRectangle.Left, ClientSize.Height); }
        }
        #endregion

        #region Painting
        // The top of the scale: the visible peak with AutoScaleUpdate, else MaxScaleValue.
        private int GetScaleMax(ArrayList changes)
        {
            if (!_autoScaleUpdate)
                return _maxScaleValue;
            // Starts at 1 so the scale never divides by zero and the capacity line stays on the
            // scale.
            int max = 1;
            DateTime first = FirstVisibleTime, last = LastVisibleTime;
            foreach (DateTime time in changes)
            {
                // The load is constant between change times, so checking the visible ones plus the
                // load at the first visible time, which may carry over from earlier, finds the
                // visible peak.
                if (time >= first && time <= last)
                    max = Math.Max(max, GetLoad(time));
            }
            return Math.Max(max, GetLoad(first));
        }

        internal override void PaintContent(Graphics g, Rectangle clip)
        {
            using (Brush background = new SolidBrush(BackgroundColor))
                g.FillRectangle(background, ClientRectangle);
            Rectangle time = TimeRectangle;
            using (Brush back = new SolidBrush(BackColor))
                g.FillRectangle(back, time);
            ArrayList changes = GetLoadChanges();
            int max = GetScaleMax(changes);
            Rectangle chart = Rectangle.FromLTRB(time.Left, time.Top + Padding, time.Right, time.Bottom - Padding);
            // Grids, bars, lines and indicators are clipped to the time rectangle; the old clip is
            // restored before the labels are drawn in the margin.
            Region oldClip = g.Clip;
            g.IntersectClip(time);
            _grids.Paint(g, time);
            using (Brush brush = new SolidBrush(_chartColor))
            {
                // Each interval from one change time to the next has the load found at its start;
                // the last time has no following interval and draws nothing.
                for (int i = 0; i < changes.Count - 1; i++)
                {
                    int load = GetLoad((DateTime)changes[i]);
                    if (load == 0)
                        continue;
                    float x0 = (float)GetLocation((DateTime)changes[i]), x1 = (float)GetLocation((DateTime)changes[i + 1]);
                    // Loads above the scale are capped: load 3 with a maximum of 2 on a 100-pixel
                    // chart gives min(3,2)*100/2 = 100, the full height.
                    float height = Math.Min(load, max) * chart.Height / (float)max;
                    g.FillRectangle(brush, x0, chart.Bottom - height, x1 - x0, height);
                }
            }
            using (System.Drawing.Pen pen = TimeGrid.CreatePen(_gridLineColor, _gridLineStyle))
            {
                // Level lines are drawn from 0 to the maximum, except when the style is None.
                if (_gridLineStyle != GridLineStyle.None)
                    for (int level = 0; level <= max; level++)
                        g.DrawLine(pen, chart.Left, LevelY(chart, level, max), chart.Right, LevelY(chart, level, max));
            }
            // The capacity line at level 1 is left out for material resources.
            if (!_materialResource)
                using (System.Drawing.Pen pen = new System.Drawing.Pen(_maxLineColor))
                    g.DrawLine(pen, chart.Left, LevelY(chart, 1, max), chart.Right, LevelY(chart, 1, max));
            _indicators.Paint(g, time);
            g.Clip = oldClip;
            // The level numbers of the scale, at the right of the scale area.
            Rectangle scale = ScaleBBox;
            using (Brush text = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Far;
                format.LineAlignment = StringAlignment.Center;
                // The step gives each label at least a font height: maximum 10, font height 13 and
                // chart height 60 give ceil(130/60) = 3, so labels 0, 3, 6 and 9.
                int step = Math.Max(1, (int)Math.Ceiling(max * Font.Height / (float)Math.Max(1, chart.Height)));
                // Each label sits in a box two font heights tall, centred on its level and
                // right-aligned 2 pixels short of the time rectangle.
                for (int level = 0; level <= max; level += step)
                    g.DrawString(level.ToString(CultureInfo.CurrentCulture), Font, text,
                        new RectangleF(scale.Left, LevelY(chart, level, max) - Font.Height, Math.Max(0, scale.Width - 2), 2 * Font.Height), format);
            }
        }

        private static float LevelY(Rectangle chart, int level, int max)
        {
            // Level 0 is at the bottom and the maximum at the top: bottom 200, height 100, maximum
            // 4 and level 1 give 175.
            return chart.Bottom - level * chart.Height / (float)max;
        }
        #endregion
    }
}
