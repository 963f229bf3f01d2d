/*
 * Keeps the vertical grids and date marker lines that a time control draws over its time area. A
 * TimeGrid holds a unit, a unit count, a color and a line style. Each change raises
 * TimeGridChanged and then calls OnGridsChanged on the time control the grid is attached to.
 * TimeGridCollection attaches grids to its owner when they are inserted and detaches them when
 * they leave. Its Synchronize method rebuilds the row-based grids at the front of the list, and
 * Paint walks the list in order. DateIndicator and DateIndicatorCollection follow the same attach
 * and detach pattern for single-date lines, and DateConverter lets the designer write a Date as
 * constructor code.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using ILOG.Views.Gantt;
    using ILOG.Views.Windows.Forms;

    /// <summary>
    /// A vertical grid drawn over the time of a time control: a line at each tick of a time
    /// unit.
    /// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class TimeGrid : Component
    {
        private TimeUnit _unit = TimeUnit.Day;
        private int _unitCount = 1;
        private Color _color = SystemColors.ControlDark;
        private GridLineStyle _lineStyle = GridLineStyle.Solid;
        /// <summary>
        /// Null while the grid belongs to no collection; in that state Paint draws nothing and
        /// OnTimeGridChanged has no control to notify.
        /// </summary>
        private TimeControl _timeControl;
        // Set on the grids that TimeGridCollection.Synchronize makes from time scale rows.
        private bool _synchronized;

        /// <summary>
        /// Occurs when a property that changes the drawing of the grid changes.
        /// </summary>
        public event EventHandler TimeGridChanged;

        public TimeGrid()
        {
        }

        /// <summary>
        /// The unit is stored directly, but the count goes through the UnitCount setter, so a count
        /// below 1 throws here too. The event the setter raises reaches nobody yet, because no
        /// handler or time control can exist at construction.
        /// </summary>
        public TimeGrid(TimeUnit unit, int unitCount)
        {
            _unit = unit;
            UnitCount = unitCount;
        }

        /// <summary>
        /// The time control the grid is drawn on, set when the grid is added to its grids.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeControl TimeControl
        {
            get { return _timeControl; }
        }

        /// <summary>
        /// Set by TimeGridCollection when the grid enters or leaves it; it raises no change event
        /// by itself.
        /// </summary>
        internal void SetTimeControl(TimeControl control)
        {
            _timeControl = control;
        }

        /// <summary>
        /// Synchronize removes every grid with this flag before rebuilding, so grids added through
        /// Add keep it false and survive each rebuild.
        /// </summary>
        internal bool Synchronized
        {
            get { return _synchronized; }
            set { _synchronized = value; }
        }

        [DefaultValue(TimeUnit.Day)]
        [Description("The time unit between two lines of the grid.")]
        public TimeUnit Unit
        {
            get { return _unit; }
            set
            {
                // Each setter compares first, so assigning the current value raises no event and
                // causes no repaint.
                if (_unit != value)
                {
                    _unit = value;
                    OnTimeGridChanged(EventArgs.Empty);
                }
            }
        }

        [DefaultValue(1)]
        [Description("The number of time units between two lines of the grid.")]
        public int UnitCount
        {
            get { return _unitCount; }
            set
            {
                // The range check runs before the comparison, so 0 or a negative count throws even
                // when it would not change anything.
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value", value, "A grid step holds at least one unit.");
                if (_unitCount != value)
                {
                    _unitCount = value;
                    OnTimeGridChanged(EventArgs.Empty);
                }
            }
        }

        [Description("The color of the lines of the grid.")]
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnTimeGridChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Color has no DefaultValue attribute because SystemColors.ControlDark is not a constant;
        /// by the ShouldSerialize naming convention the designer calls this to decide whether to
        /// write Color.
        /// </summary>
        private bool ShouldSerializeColor()
        {
            return _color != SystemColors.ControlDark;
        }

        [DefaultValue(GridLineStyle.Solid)]
        [Description("The style of the lines of the grid.")]
        public GridLineStyle LineStyle
        {
            get { return _lineStyle; }
            set
            {
                if (_lineStyle != value)
                {
                    _lineStyle = value;
                    OnTimeGridChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raises TimeGridChanged and repaints the time control.
        /// </summary>
        protected virtual void OnTimeGridChanged(EventArgs e)
        {
            // Handlers run first, then the owning control is told, so a handler sees the new value
            // before the control reacts.
            if (TimeGridChanged != null)
                TimeGridChanged(this, e);
            if (_timeControl != null)
                _timeControl.OnGridsChanged(e);
        }

        /// <summary>
        /// Draws the grid in rect, a part of the time rectangle of the time control.
        /// </summary>
        protected internal virtual void Paint(Graphics g, RectangleF rect)
        {
            // A None style means no lines at all; without a time control there is no way to turn a
            // time into an x position.
            if (_timeControl == null || _lineStyle == GridLineStyle.None)
                return;
            // The sampler is rebuilt on each paint from the current unit and count, so property
            // changes show on the next paint without any cached state.
            ITimeSampler sampler = new TimeUnitSampler(_unit, _unitCount);
            DateTime last = _timeControl.LastVisibleTime;
            using (Pen pen = CreatePen(_color, _lineStyle))
            {
                try
                {
                    // The walk starts from the sampler's previous time of FirstVisibleTime and
                    // steps with GetNextTime until it passes LastVisibleTime. The rect only
                    // filters which lines are drawn; it does not limit the walk.
                    for (DateTime t = sampler.GetPreviousTime(_timeControl.FirstVisibleTime); t <= last; t = sampler.GetNextTime(t))
                    {
                        float x = (float)_timeControl.GetLocation(t);
                        // The left edge is inclusive and the right edge exclusive, so when two
                        // adjacent rects are painted separately, a line exactly on their shared
                        // edge is drawn only once.
                        if (x >= rect.Left && x < rect.Right)
                            g.DrawLine(pen, x, rect.Top, x, rect.Bottom);
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // The next line is past DateTime.MaxValue.
                }
            }
        }

        /// <summary>
        /// A pen drawing lines of a grid line style.
        /// </summary>
        internal static Pen CreatePen(Color color, GridLineStyle style)
        {
            // Solid, and any style not listed, keeps the pen's default solid dash. The caller owns
            // the pen and must dispose it, as Paint does with using.
            Pen pen = new Pen(color);
            switch (style)
            {
            case GridLineStyle.Dash: pen.DashStyle = DashStyle.Dash; break;
            case GridLineStyle.Dot: pen.DashStyle = DashStyle.Dot; break;
            case GridLineStyle.DashDot: pen.DashStyle = DashStyle.DashDot; break;
            case GridLineStyle.DashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
            }
            return pen;
        }
    }

    /// <summary>
    /// The vertical grids of a time control, drawn in order.
    /// </summary>
    public class TimeGridCollection : CollectionBase
    {
        /// <summary>
        /// The time control each inserted grid is attached to; it is notified through
        /// OnGridsChanged after every change to the list.
        /// </summary>
        private TimeControl _owner;

        internal TimeGridCollection(TimeControl owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Both accessors go through List rather than InnerList, so OnValidate and OnSetComplete
        /// run on assignment.
        /// </summary>
        public TimeGrid this[int index]
        {
            get { return (TimeGrid)List[index]; }
            set { List[index] = value; }
        }

        public int Add(TimeGrid grid)
        {
            return List.Add(grid);
        }

        /// <summary>
        /// Replaces the grids made from time scale rows by one grid per row of rows; the
        /// other grids stay, drawn after them.
        /// </summary>
        public void Synchronize(TimeScaleRowCollection rows)
        {
            // Walking backwards keeps RemoveAt from shifting grids that have not been visited yet.
            // InnerList bypasses the CollectionBase hooks, so each grid is detached by hand and no
            // per-grid notification is sent.
            for (int i = InnerList.Count - 1; i >= 0; i--)
            {
                if (((TimeGrid)InnerList[i]).Synchronized)
                {
                    ((TimeGrid)InnerList[i]).SetTimeControl(null);
                    InnerList.RemoveAt(i);
                }
            }
            // Grid i is inserted at index i, so the row grids come first in row order and the
            // manual grids are painted over them. For example, rows Month and Day plus a manual
            // grid M give [Month dark, Day light, M].
            for (int i = 0; i < rows.Count; i++)
            {
                TimeGrid grid = new TimeGrid(rows[i].Unit, rows[i].UnitCount);
                // The finest row gives light lines, the coarser ones darker lines.
                grid.Color = i == rows.Count - 1 ? SystemColors.ControlLight : SystemColors.ControlDark;
                // Color is set before the grid is attached, so that change notifies no control;
                // the single OnGridsChanged below covers the whole rebuild.
                grid.Synchronized = true;
                grid.SetTimeControl(_owner);
                // InnerList.Insert skips OnValidate and OnInsertComplete, hence the manual
                // SetTimeControl above.
                InnerList.Insert(i, grid);
            }
            // Sent once per call, even when rows is empty and the call only removed grids.
            _owner.OnGridsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Draws the grids in rect.
        /// </summary>
        internal void Paint(Graphics g, RectangleF rect)
        {
            // Grids are painted in list order, so a later grid's lines cover an earlier one's
            // where they meet.
            foreach (TimeGrid grid in InnerList)
                grid.Paint(g, rect);
        }

        protected override void OnValidate(object value)
        {
            // A null value is also rejected, since null is not a TimeGrid.
            if (!(value is TimeGrid))
                throw new ArgumentException("A time grid is expected.", "value");
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((TimeGrid)value).SetTimeControl(_owner);
            _owner.OnGridsChanged(EventArgs.Empty);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((TimeGrid)value).SetTimeControl(null);
            _owner.OnGridsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The old grid is detached before the new one is attached, so storing the same grid at its
        /// own index leaves it attached.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((TimeGrid)oldValue).SetTimeControl(null);
            ((TimeGrid)newValue).SetTimeControl(_owner);
            _owner.OnGridsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// OnClear runs while the grids are still in the list, which is the only point where they
        /// can be detached; OnClearComplete then sends a single notification.
        /// </summary>
        protected override void OnClear()
        {
            foreach (TimeGrid grid in InnerList)
                grid.SetTimeControl(null);
        }

        protected override void OnClearComplete()
        {
            _owner.OnGridsChanged(EventArgs.Empty);
        }
    }

    /// <summary>
    /// A vertical line marking a date on a time control.
    /// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class DateIndicator : Component
    {
        /// <summary>
        /// Taken when the indicator is constructed, not when it is painted.
        /// </summary>
        private DateTime _date = DateTime.Today;
        private Color _color = Color.Red;
        private int _width = 1;
        private TimeControl _timeControl;

        public DateIndicator()
        {
        }

        public DateIndicator(DateTime date)
        {
            _date = date;
        }

        [Description("The date marked by the line.")]
        [TypeConverter(typeof(DateConverter))]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                // Unlike TimeGrid, there is no equality check, so every assignment repaints the
                // control.
                _date = value;
                Changed();
            }
        }

        [Description("The color of the line.")]
        [DefaultValue(typeof(Color), "Red")]
        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                Changed();
            }
        }

        [Description("The width of the line in pixels.")]
        [DefaultValue(1)]
        public int Width
        {
            get { return _width; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value", value, "The width must be positive.");
                _width = value;
                Changed();
            }
        }

        internal void SetTimeControl(TimeControl control)
        {
            _timeControl = control;
        }

        /// <summary>
        /// Repaints the owner directly rather than raising an event; a detached indicator changes
        /// silently.
        /// </summary>
        private void Changed()
        {
            if (_timeControl != null)
                _timeControl.InternalInvalidate();
        }

        /// <summary>
        /// Draws the line in rect when the date lies in it.
        /// </summary>
        internal void Paint(Graphics g, RectangleF rect)
        {
            if (_timeControl == null)
                return;
            float x = (float)_timeControl.GetLocation(_date);
            // The margin of one line width keeps a line whose centre lies just outside rect,
            // because its width can still reach into rect.
            if (x < rect.Left - _width || x > rect.Right + _width)
                return;
            using (Pen pen = new Pen(_color, _width))
                g.DrawLine(pen, x, rect.Top, x, rect.Bottom);
        }
    }

    /// <summary>
    /// Also describes a date as code (a DateTime made from its ticks), which the page parser
    /// asks of the Date of a date indicator written in markup.
    /// </summary>
    internal class DateConverter : DateTimeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Adding InstanceDescriptor to the base converter's targets is what lets code
            // serialization ask this converter for constructor code.
            return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            // The DateTime(long) constructor with Ticks rebuilds the exact instant, with no text
            // parsing. Every other target type is handled by DateTimeConverter.
            if (destinationType == typeof(InstanceDescriptor) && value is DateTime)
                return new InstanceDescriptor(typeof(DateTime).GetConstructor(new Type[] { typeof(long) }),
                    new object[] { ((DateTime)value).Ticks });
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// The date indicators of a time control.
    /// </summary>
    public class DateIndicatorCollection : CollectionBase
    {
        /// <summary>
        /// The time control that inserted indicators are attached to and that
        /// OnDateIndicatorsChanged is called on.
        /// </summary>
        private TimeControl _owner;

        internal DateIndicatorCollection(TimeControl owner)
        {
            _owner = owner;
        }

        public DateIndicator this[int index]
        {
            // Goes through List so that OnValidate and OnSetComplete run, as in
            // TimeGridCollection.
            get { return (DateIndicator)List[index]; }
            set { List[index] = value; }
        }

        public int Add(DateIndicator indicator)
        {
            return List.Add(indicator);
        }

        internal void Paint(Graphics g, RectangleF rect)
        {
            foreach (DateIndicator indicator in InnerList)
                indicator.Paint(g, rect);
        }

        protected override void OnValidate(object value)
        {
            if (!(value is DateIndicator))
                throw new ArgumentException("A date indicator is expected.", "value");
        }

        /// <summary>
        /// Insert, remove, set and clear follow the same attach-then-notify pattern as
        /// TimeGridCollection, but they notify with OnDateIndicatorsChanged.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ((DateIndicator)value).SetTimeControl(_owner);
            _owner.OnDateIndicatorsChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((DateIndicator)value).SetTimeControl(null);
            _owner.OnDateIndicatorsChanged();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((DateIndicator)oldValue).SetTimeControl(null);
            ((DateIndicator)newValue).SetTimeControl(_owner);
            _owner.OnDateIndicatorsChanged();
        }

        /// <summary>
        /// Detaches the indicators before CollectionBase empties the list; OnClearComplete notifies
        /// once afterwards.
        /// </summary>
        protected override void OnClear()
        {
            foreach (DateIndicator indicator in InnerList)
                indicator.SetTimeControl(null);
        }

        protected override void OnClearComplete()
        {
            _owner.OnDateIndicatorsChanged();
        }
    }
}
