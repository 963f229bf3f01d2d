namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;

    using ILOG.Views.Gantt;

    /// <summary>
    /// Gives the ticks of a time scale row: the times where its cells start.
    /// </summary>
    public interface ITimeSampler
    {
        /// <summary>
        /// The last tick at or before time.
        /// </summary>
        DateTime GetPreviousTime(DateTime time);

        /// <summary>
        /// The first tick after time.
        /// </summary>
        DateTime GetNextTime(DateTime time);
    }

    /// <summary>
    /// How the rows of a time scale are chosen.
    /// </summary>
    public enum TimeScaleRowPolicy
    {
        /// <summary>
        /// The rows are the ones set in the Rows collection.
        /// </summary>
        Manual,
        /// <summary>
        /// The time scale shows two rows, chosen from the zoom level: the finest unit whose
        /// labels fit, under the next coarser unit.
        /// </summary>
        TwoRows
    }

    /// <summary>
    /// A row of a time scale: cells of a number of time units, each labelled with its start
    /// time.
    /// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class TimeScaleRow : Component
    {
        private TimeUnit _unit = TimeUnit.Day;
        private int _unitCount = 1;
        private string _format;
        private TimeScale _owner;

        public TimeScaleRow()
        {
        }

        public TimeScaleRow(TimeUnit unit, int unitCount, string format)
        {
            _unit = unit;
            UnitCount = unitCount;
            _format = format;
        }

        /// <summary>
        /// The unit of the cells.
        /// </summary>
        [DefaultValue(TimeUnit.Day)]
        [Description("The time unit of the cells of the row.")]
        public TimeUnit Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                Changed();
            }
        }

        /// <summary>
        /// The number of units in a cell.
        /// </summary>
        [DefaultValue(1)]
        [Description("The number of time units in a cell of the row.")]
        public int UnitCount
        {
            get { return _unitCount; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value", value, "A cell holds at least one unit.");
                _unitCount = value;
                Changed();
            }
        }

        /// <summary>
        /// The date format of the labels; by default a format that suits the unit.
        /// </summary>
        [Description("The date format of the labels of the row.")]
        public string Format
        {
            get { return _format != null ? _format : DefaultFormat(_unit); }
            set
            {
                _format = value;
                Changed();
            }
        }

        private bool ShouldSerializeFormat()
        {
            return _format != null;
        }

        internal static string DefaultFormat(TimeUnit unit)
        {
            switch (unit)
            {
            case TimeUnit.Second:
                return GanttResourceManager.GetString(GanttResourceManager.HourMinuteSecondNotationFormat);
            case TimeUnit.Minute:
                return GanttResourceManager.GetString(GanttResourceManager.HourMinuteNotationFormat);
            case TimeUnit.Hour:
                return GanttResourceManager.GetString(GanttResourceManager.ShortHourNotationFormat);
            case TimeUnit.Day:
                return GanttResourceManager.GetString(GanttResourceManager.MediumDayMonthNotationFormat);
            case TimeUnit.Week:
                return GanttResourceManager.GetString(GanttResourceManager.ShortDayMonthNotationFormat);
            case TimeUnit.Month:
                return "MMM yyyy";
            default:
                return "yyyy";
            }
        }

        internal TimeScale Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        private void Changed()
        {
            if (_owner != null)
                _owner.OnRowsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The label of the cell that starts at time.
        /// </summary>
        internal string GetLabel(DateTime time)
        {
            return time.ToString(Format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns a sampler giving the ticks of this row.
        /// </summary>
        public ITimeSampler GetTimeSampler()
        {
            return new TimeUnitSampler(_unit, _unitCount);
        }

        internal bool SameCells(TimeScaleRow row)
        {
            return row._unit == _unit && row._unitCount == _unitCount && row.Format == Format;
        }
    }

    /// <summary>
    /// Ticks every count units: seconds, minutes and hours counted from midnight, days from
    /// DateTime.MinValue, weeks from the first day of the week of the current culture, months
    /// and years from year 1.
    /// </summary>
    internal class TimeUnitSampler : ITimeSampler
    {
        private TimeUnit _unit;
        private int _count;

        public TimeUnitSampler(TimeUnit unit, int count)
        {
            _unit = unit;
            _count = count;
        }

        public DateTime GetPreviousTime(DateTime time)
        {
            switch (_unit)
            {
            case TimeUnit.Second:
                return FloorInDay(time, TimeSpan.TicksPerSecond);
            case TimeUnit.Minute:
                return FloorInDay(time, TimeSpan.TicksPerMinute);
            case TimeUnit.Hour:
                return FloorInDay(time, TimeSpan.TicksPerHour);
            case TimeUnit.Day:
                return time.Date.AddDays(-((time.Ticks / TimeSpan.TicksPerDay) % _count));
            case TimeUnit.Week:
                int back = ((int)time.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
                DateTime week = time.Date.AddDays(-back);
                return week.AddDays(-7 * (((week.Ticks / TimeSpan.TicksPerDay) / 7) % _count));
            case TimeUnit.Month:
                int month = (time.Year - 1) * 12 + time.Month - 1;
                month -= month % _count;
                return new DateTime(month / 12 + 1, month % 12 + 1, 1);
            default:
                int year = time.Year - 1;
                return new DateTime(year - year % _count + 1, 1, 1);
            }
        }

        private DateTime FloorInDay(DateTime time, long unitTicks)
        {
            long step = unitTicks * _count;
            return time.Date.AddTicks(time.TimeOfDay.Ticks / step * step);
        }

        /// <exception cref="ArgumentOutOfRangeException">The tick is past
        /// DateTime.MaxValue.</exception>
        public DateTime GetNextTime(DateTime time)
        {
            DateTime tick = GetPreviousTime(time);
            switch (_unit)
            {
            case TimeUnit.Second:
                return Min(tick.AddSeconds(_count), tick.Date.AddDays(1));
            case TimeUnit.Minute:
                return Min(tick.AddMinutes(_count), tick.Date.AddDays(1));
            case TimeUnit.Hour:
                return Min(tick.AddHours(_count), tick.Date.AddDays(1));
            case TimeUnit.Day:
                return tick.AddDays(_count);
            case TimeUnit.Week:
                return tick.AddDays(7 * _count);
            case TimeUnit.Month:
                return tick.AddMonths(_count);
            default:
                return tick.AddYears(_count);
            }
        }

        // Ticks counted from midnight start again at the next midnight.
        private static DateTime Min(DateTime a, DateTime b)
        {
            return a < b ? a : b;
        }
    }

    /// <summary>
    /// The rows of a time scale, from the top one to the bottom one.
    /// </summary>
    public class TimeScaleRowCollection : CollectionBase
    {
        private TimeScale _owner;

        internal TimeScaleRowCollection(TimeScale owner)
        {
            _owner = owner;
        }

        public TimeScaleRow this[int index]
        {
            get { return (TimeScaleRow)List[index]; }
            set { List[index] = value; }
        }

        public int Add(TimeScaleRow row)
        {
            return List.Add(row);
        }

        protected override void OnValidate(object value)
        {
            if (!(value is TimeScaleRow))
                throw new ArgumentException("A time scale row is expected.", "value");
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((TimeScaleRow)value).Owner = _owner;
            _owner.OnRowsChanged(EventArgs.Empty);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((TimeScaleRow)value).Owner = null;
            _owner.OnRowsChanged(EventArgs.Empty);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((TimeScaleRow)oldValue).Owner = null;
            ((TimeScaleRow)newValue).Owner = _owner;
            _owner.OnRowsChanged(EventArgs.Empty);
        }

        protected override void OnClear()
        {
            foreach (TimeScaleRow row in InnerList)
                row.Owner = null;
        }

        protected override void OnClearComplete()
        {
            _owner.OnRowsChanged(EventArgs.Empty);
        }
    }

    /// <summary>
    /// Edits the rows of a time scale in the designer.
    /// </summary>
    internal class TimeScaleRowCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        public TimeScaleRowCollectionEditor(Type type) : base(type)
        {
        }
    }

    public delegate void DrawTimeScaleRowEventHandler(object sender, DrawTimeScaleRowEventArgs e);

    /// <summary>
    /// The arguments of the DrawRow event of a time scale in owner draw mode.
    /// </summary>
    public class DrawTimeScaleRowEventArgs : EventArgs
    {
        private Graphics _graphics;
        private Rectangle _bounds;
        private TimeScaleRow _row;
        private int _index;
        private bool _drawDefault;

        public DrawTimeScaleRowEventArgs(Graphics graphics, Rectangle bounds, TimeScaleRow row, int index)
        {
            _graphics = graphics;
            _bounds = bounds;
            _row = row;
            _index = index;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        public Rectangle Bounds
        {
            get { return _bounds; }
        }

        public TimeScaleRow Row
        {
            get { return _row; }
        }

        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// Set by a handler that wants the time scale to draw the row itself.
        /// </summary>
        public bool DrawDefault
        {
            get { return _drawDefault; }
            set { _drawDefault = value; }
        }
    }
}
