/*
 * Draws activities as configurable bars: each ActivityBarStyle picks activities with its filter,
 * turns two of their times into x positions through the sheet, and fills a bar between them inside
 * the item's bar area, with optional symbols at both ends. GetBarAndSymbolBounds and Paint share
 * GetBar and GetSymbol, so the reported bounds match what is drawn. Most property setters call
 * Changed, which notifies the owning collection and then its GanttSheet. That chain works only
 * when the style's Owner is set, and the collection sets it only when the collection itself was
 * built with a sheet.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using ILOG.Views.Gantt;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Gantt.Windows.Forms.Design;

    /// <summary>
    /// The activities a bar style is drawn for.
    /// </summary>
    public enum ActivityBarStyleFilter
    {
        /// <summary>
        /// Matches every activity, because Matches returns true in its default branch.
        /// </summary>
        AllActivities,
        /// <summary>Activities without children and with a duration.</summary>
        NormalActivities,
        /// <summary>Activities with children.</summary>
        SummaryActivities,
        /// <summary>Activities without children and without duration.</summary>
        Milestones
    }

    /// <summary>
    /// The part of the height of the bar area a style fills.
    /// </summary>
    public enum ActivityBarPosition
    {
        /// <summary>
        /// No bar is drawn or measured; only the symbols of the style count.
        /// </summary>
        None,
        /// <summary>
        /// GetBar leaves the bar at the full height of the bar area.
        /// </summary>
        Full,
        Top,
        Middle,
        Bottom
    }

    /// <summary>
    /// A symbol drawn at an end of a bar.
    /// </summary>
    public enum ActivityBarSymbol
    {
        /// <summary>
        /// PaintSymbol draws nothing for it, and GetBarAndSymbolBounds adds no symbol square.
        /// </summary>
        None,
        Diamond,
        Triangle,
        Circle,
        Square
    }

    /// <summary>
    /// A part of the drawing of activities: a bar between two times of the activity, with
    /// optional symbols at its ends, drawn for the activities that match its filter.
    /// </summary>
    /// <remarks>
    /// The times are named by <see cref="FromProperty"/> and <see cref="ToProperty"/>: a
    /// DateTime property of the activity, or "WorkComplete" for the time the done part of the
    /// activity reaches.
    /// </remarks>
    [TypeConverter(typeof(ActivityBarStyleConverter))]
    public class ActivityBarStyle
    {
        /// <summary>
        /// GetTime tests this name before any property lookup, so it gives the derived time even if
        /// the activity has a property of the same name.
        /// </summary>
        internal const string WorkComplete = "WorkComplete";

        private string _name = string.Empty;
        private ActivityBarStyleFilter _filter = ActivityBarStyleFilter.NormalActivities;
        /// <summary>
        /// These defaults must stay equal to the DefaultValue attributes below, or the designer
        /// will write out values that were never changed.
        /// </summary>
        private string _fromProperty = "StartTime";
        private string _toProperty = "EndTime";
        private Color _barColor = Color.SteelBlue;
        private ActivityBarPosition _barPosition = ActivityBarPosition.Full;
        /// <summary>
        /// Both symbol fields start as None, the zero value of the enum, which matches their
        /// DefaultValue.
        /// </summary>
        private ActivityBarSymbol _startSymbol;
        private ActivityBarSymbol _endSymbol;
        private Color _symbolColor = Color.Black;
        private bool _showToolTip = true;
        private string _toolTip;
        private Cursor _toPropertyCursor;
        /// <summary>
        /// Set by the collection only when that collection belongs to a sheet; while it is null,
        /// Changed does nothing.
        /// </summary>
        private ActivityBarStyleCollection _owner;

        public ActivityBarStyle()
        {
        }

        [DefaultValue("")]
        [Description("The name of the style.")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Null is stored as an empty string, so Name never returns null.
                _name = value == null ? string.Empty : value;
                Changed();
            }
        }

        [DefaultValue(ActivityBarStyleFilter.NormalActivities)]
        [Description("The activities the style is drawn for.")]
        public ActivityBarStyleFilter Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                Changed();
            }
        }

        [DefaultValue("StartTime")]
        [Description("The property of the activity giving the start of the bar.")]
        public string FromProperty
        {
            get { return _fromProperty; }
            set
            {
                // The name is not checked here; a name GetTime cannot resolve makes that end of
                // the bar fall back to StartTime.
                _fromProperty = value;
                Changed();
            }
        }

        [DefaultValue("EndTime")]
        [Description("The property of the activity giving the end of the bar.")]
        public string ToProperty
        {
            get { return _toProperty; }
            set
            {
                _toProperty = value;
                Changed();
            }
        }

        [DefaultValue(typeof(Color), "SteelBlue")]
        [Description("The color of the bar.")]
        public Color BarColor
        {
            get { return _barColor; }
            set
            {
                _barColor = value;
                Changed();
            }
        }

        [DefaultValue(ActivityBarPosition.Full)]
        [Description("The part of the bar area filled by the bar.")]
        public ActivityBarPosition BarPosition
        {
            get { return _barPosition; }
            set
            {
                _barPosition = value;
                Changed();
            }
        }

        [DefaultValue(ActivityBarSymbol.None)]
        [Description("The symbol drawn at the start of the bar.")]
        public ActivityBarSymbol StartSymbol
        {
            get { return _startSymbol; }
            set
            {
                _startSymbol = value;
                Changed();
            }
        }

        [DefaultValue(ActivityBarSymbol.None)]
        [Description("The symbol drawn at the end of the bar.")]
        public ActivityBarSymbol EndSymbol
        {
            get { return _endSymbol; }
            set
            {
                _endSymbol = value;
                Changed();
            }
        }

        [DefaultValue(typeof(Color), "Black")]
        [Description("The color of the symbols.")]
        public Color SymbolColor
        {
            get { return _symbolColor; }
            set
            {
                _symbolColor = value;
                Changed();
            }
        }

        [DefaultValue(true)]
        [Description("Indicates whether the style shows a tooltip.")]
        public bool ShowToolTip
        {
            get { return _showToolTip; }
            // Unlike the drawing properties, this setter and the two below call no Changed, so the
            // sheet is not told.
            set { _showToolTip = value; }
        }

        /// <summary>
        /// The format of the tooltip of the style; null uses the ActivityToolTip of the sheet.
        /// </summary>
        [DefaultValue(null)]
        [Description("The format of the tooltip of the style.")]
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// The cursor shown over the end of the bar.
        /// </summary>
        [DefaultValue(null)]
        [Description("The cursor shown when the mouse is over the end of the bar.")]
        public Cursor ToPropertyCursor
        {
            get { return _toPropertyCursor; }
            set { _toPropertyCursor = value; }
        }

        internal ActivityBarStyleCollection Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Forwards a change to the collection, which passes it on to its sheet.
        /// </summary>
        private void Changed()
        {
            if (_owner != null)
                _owner.OnChanged();
        }

        internal ActivityBarStyle Clone()
        {
            // MemberwiseClone copies every field, so the copy shares the same Cursor object as the
            // original.
            ActivityBarStyle style = (ActivityBarStyle)MemberwiseClone();
            // The copy starts detached, so its setters do not notify the original's collection
            // until a collection adopts it.
            style._owner = null;
            return style;
        }

        /// <summary>
        /// True when the style is drawn for the activity.
        /// </summary>
        internal bool Applies(IActivity activity)
        {
            return Matches(_filter, activity);
        }

        internal static bool Matches(ActivityBarStyleFilter filter, IActivity activity)
        {
            // An activity with a null child list counts as a leaf, just like one with an empty
            // list.
            bool summary = activity.ChildActivities != null && activity.ChildActivities.Count > 0;
            switch (filter)
            {
            case ActivityBarStyleFilter.NormalActivities:
                // For example, a leaf lasting 2 hours is a normal activity, while a leaf with zero
                // duration is a milestone. A negative duration also counts as normal.
                return !summary && activity.Duration != TimeSpan.Zero;
            case ActivityBarStyleFilter.SummaryActivities:
                return summary;
            case ActivityBarStyleFilter.Milestones:
                return !summary && activity.Duration == TimeSpan.Zero;
            default:
                return true;
            }
        }

        /// <summary>
        /// The time a property of the activity gives.
        /// </summary>
        internal static DateTime GetTime(IActivity activity, string property)
        {
            // The done fraction is clamped to 0..1. For example, start 08:00, duration 10 h and
            // WorkComplete 0.4 give 08:00 + 4 h = 12:00; a value of 1.5 gives the end time.
            if (property == WorkComplete)
                return activity.StartTime.AddTicks((long)(activity.Duration.Ticks * Math.Max(0, Math.Min(1, activity.WorkComplete))));
            // EndTime is read directly, without a descriptor lookup.
            if (property == "EndTime")
                return activity.EndTime;
            // A null name or an unknown property gives a null descriptor, which leads to the
            // StartTime fallback below.
            PropertyDescriptor descriptor = property == null ? null : TypeDescriptor.GetProperties(activity)[property];
            // Only a property typed exactly DateTime is used; any other type falls through to
            // StartTime.
            if (descriptor != null && descriptor.PropertyType == typeof(DateTime))
                return (DateTime)descriptor.GetValue(activity);
            return activity.StartTime;
        }

        internal static IActivity ActivityOf(object item)
        {
            // A reservation stands for its activity; an object that is neither a reservation nor
            // an activity gives null.
            IReservation reservation = item as IReservation;
            return reservation != null ? reservation.Activity : item as IActivity;
        }

        // The bar of the style inside the bar area of the item.
        private RectangleF GetBar(IActivity activity, GanttSheet sheet, RectangleF area)
        {
            float x0 = (float)sheet.GetLocation(GetTime(activity, _fromProperty));
            float x1 = (float)sheet.GetLocation(GetTime(activity, _toProperty));
            // Taking the min and max keeps the width non-negative when the "to" time lies before
            // the "from" time. For example, x0 = 120 and x1 = 80 give a bar from 80 to 120.
            RectangleF bar = RectangleF.FromLTRB(Math.Min(x0, x1), area.Top, Math.Max(x0, x1), area.Bottom);
            // For example, an area 18 high gives thirds of 6: Top covers Top..Top+6, Middle covers
            // Top+6..Top+12, and Bottom covers Top+12..Top+18.
            float third = area.Height / 3;
            // Full, and any value not listed, keep the whole height of the area.
            switch (_barPosition)
            {
            case ActivityBarPosition.Top:
                bar.Height = third;
                break;
            case ActivityBarPosition.Middle:
                bar.Y += third;
                bar.Height = third;
                break;
            case ActivityBarPosition.Bottom:
                bar.Y += 2 * third;
                bar.Height = third;
                break;
            }
            return bar;
        }

        // The square of a symbol centered on x, as high as the bar area.
        private static RectangleF GetSymbol(float x, RectangleF area)
        {
            // The square is as wide as the area is high and centred on x. For example, x = 100 and
            // height 12 give 94..106.
            return new RectangleF(x - area.Height / 2, area.Top, area.Height, area.Height);
        }

        /// <summary>
        /// The bounds of the bar and symbols the style draws for an item (an activity or a
        /// reservation), or an empty rectangle when it draws nothing for it; y is the top of
        /// the bar area when the sheet does not show the item.
        /// </summary>
        public RectangleF GetBarAndSymbolBounds(Graphics graphics, object item, GanttSheet sheet, int y)
        {
            // Items that are not an activity or a reservation, and activities the filter rejects,
            // give an empty rectangle.
            IActivity activity = ActivityOf(item);
            if (activity == null || !Applies(activity))
                return RectangleF.Empty;
            // When the sheet does not show the item, the area is rebuilt from the activity's start
            // and end at row top y, with the bar height of a default lane.
            RectangleF area = sheet.GetActivityBarBounds(item);
            if (area.IsEmpty)
                area = new RectangleF((float)sheet.GetLocation(activity.StartTime), y,
                    sheet.GetSizeOf(activity.StartTime, activity.EndTime), sheet.GetBarHeight(sheet.DefaultLaneHeight));
            // With no bar, the result starts empty, so only the symbol squares make up the bounds.
            RectangleF bounds = _barPosition == ActivityBarPosition.None ? RectangleF.Empty : GetBar(activity, sheet, area);
            if (_startSymbol != ActivityBarSymbol.None)
                bounds = Union(bounds, GetSymbol((float)sheet.GetLocation(GetTime(activity, _fromProperty)), area));
            if (_endSymbol != ActivityBarSymbol.None)
                bounds = Union(bounds, GetSymbol((float)sheet.GetLocation(GetTime(activity, _toProperty)), area));
            return bounds;
        }

        private static RectangleF Union(RectangleF a, RectangleF b)
        {
            // RectangleF.Union with an empty rectangle would stretch the result to the origin, so
            // an empty side is skipped here.
            return a.IsEmpty ? b : RectangleF.Union(a, b);
        }

        /// <summary>
        /// Draws the style for an item whose bar area is area.
        /// </summary>
        internal void Paint(Graphics g, IActivity activity, GanttSheet sheet, RectangleF area, int alpha)
        {
            // The bar's alpha is scaled by the alpha argument. For example, alpha 128 with an
            // opaque color gives 128, and with a color of alpha 100 it gives 128*100/255 = 50 in
            // integer arithmetic.
            if (_barPosition != ActivityBarPosition.None)
            {
                RectangleF bar = GetBar(activity, sheet, area);
                // The width is at least 1, so a bar whose two times fall at the same x still
                // shows.
                using (Brush brush = new SolidBrush(Color.FromArgb(alpha * _barColor.A / 255, _barColor)))
                    g.FillRectangle(brush, bar.X, bar.Y, Math.Max(1, bar.Width), bar.Height);
            }
            // Symbols are painted after the bar, so they lie on top of it. A None symbol passes
            // through PaintSymbol without drawing.
            using (Brush brush = new SolidBrush(Color.FromArgb(alpha * _symbolColor.A / 255, _symbolColor)))
            {
                PaintSymbol(g, brush, _startSymbol, GetSymbol((float)sheet.GetLocation(GetTime(activity, _fromProperty)), area));
                PaintSymbol(g, brush, _endSymbol, GetSymbol((float)sheet.GetLocation(GetTime(activity, _toProperty)), area));
            }
        }

        private static void PaintSymbol(Graphics g, Brush brush, ActivityBarSymbol symbol, RectangleF r)
        {
            // cx and cy are the centre of the symbol square; the polygons below are built around
            // them.
            float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            switch (symbol)
            {
            case ActivityBarSymbol.Diamond:
                // The diamond's corners are the midpoints of the square's four sides.
                g.FillPolygon(brush, new PointF[] { new PointF(cx, r.Top), new PointF(r.Right, cy),
                    new PointF(cx, r.Bottom), new PointF(r.Left, cy) });
                break;
            case ActivityBarSymbol.Triangle:
                // The triangle points down: its base is the top edge and its tip is at the bottom
                // centre.
                g.FillPolygon(brush, new PointF[] { new PointF(r.Left, r.Top), new PointF(r.Right, r.Top),
                    new PointF(cx, r.Bottom) });
                break;
            case ActivityBarSymbol.Circle:
                g.FillEllipse(brush, r);
                break;
            case ActivityBarSymbol.Square:
                g.FillRectangle(brush, r);
                break;
            }
        }
    }

    /// <summary>
    /// The bar styles of a Gantt sheet, drawn in order.
    /// </summary>
    [DesignerSerializer(typeof(ActivityBarStyleCollectionSerializer), typeof(CodeDomSerializer))]
    public class ActivityBarStyleCollection : CollectionBase
    {
        /// <summary>
        /// Stays null when the public constructor is used; then styles are never given an Owner and
        /// changes reach no sheet.
        /// </summary>
        private GanttSheet _owner;

        public ActivityBarStyleCollection()
        {
        }

        internal ActivityBarStyleCollection(GanttSheet owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The setter goes through List, so OnValidate and OnSetComplete run for the new style.
        /// </summary>
        public ActivityBarStyle this[int index]
        {
            get { return (ActivityBarStyle)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ActivityBarStyle style)
        {
            return List.Add(style);
        }

        /// <summary>
        /// Each style is added on its own, so OnChanged runs once per style; a null array throws
        /// when foreach starts.
        /// </summary>
        public void AddRange(ActivityBarStyle[] styles)
        {
            foreach (ActivityBarStyle style in styles)
                List.Add(style);
        }

        /// <summary>
        /// Replaces the styles by copies of the styles of another collection.
        /// </summary>
        public void Set(ActivityBarStyleCollection styles)
        {
            // The copies are made before Clear, so Set still works when passed this same
            // collection. Cloning also leaves the source styles attached to their own collection.
            ArrayList copies = new ArrayList();
            foreach (ActivityBarStyle style in styles)
                copies.Add(style.Clone());
            // Clear detaches the old styles and notifies once; each Add after it notifies again.
            Clear();
            foreach (ActivityBarStyle style in copies)
                List.Add(style);
        }

        internal void OnChanged()
        {
            if (_owner != null)
                _owner.OnActivityBarStylesChanged();
        }

        protected override void OnValidate(object value)
        {
            // CollectionBase calls this on insert, set and remove, so null or any other type is
            // rejected with an ArgumentException.
            if (!(value is ActivityBarStyle))
                throw new ArgumentException("An activity bar style is expected.", "value");
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // An Owner is given only when this collection has a sheet; removal and clearing set it
            // back to null either way.
            if (_owner != null)
                ((ActivityBarStyle)value).Owner = this;
            OnChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((ActivityBarStyle)value).Owner = null;
            OnChanged();
        }

        /// <summary>
        /// When a slot is replaced, the old style is detached before the new one is attached.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((ActivityBarStyle)oldValue).Owner = null;
            if (_owner != null)
                ((ActivityBarStyle)newValue).Owner = this;
            OnChanged();
        }

        /// <summary>
        /// Runs before the inner list is emptied, so the styles are still here to detach;
        /// OnClearComplete then notifies a single time.
        /// </summary>
        protected override void OnClear()
        {
            foreach (ActivityBarStyle style in InnerList)
                style.Owner = null;
        }

        protected override void OnClearComplete()
        {
            OnChanged();
        }
    }
}
