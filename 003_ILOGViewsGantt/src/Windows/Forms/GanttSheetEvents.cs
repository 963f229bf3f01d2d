namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    using ILOG.Views.Gantt;
    using ILOG.Views.Gantt.Data;

    /// <summary>
    /// How constraint links are drawn between activity bars.
    /// </summary>
    public enum ConstraintLinkStyle
    {
        /// <summary>
        /// A straight line from the end of the first bar to the start of the second.
        /// </summary>
        Direct,
        /// <summary>
        /// Horizontal and vertical segments going around the bars.
        /// </summary>
        Orthogonal
    }

    /// <summary>
    /// How the reservations of a resource row are laid out.
    /// </summary>
    public enum ActivityLayoutStyle
    {
        /// <summary>
        /// Overlapping reservations are stacked in lanes.
        /// </summary>
        Pretty,
        /// <summary>
        /// All the reservations share one lane and may overlap.
        /// </summary>
        Overlapped
    }

    public delegate void BeforeEditActivityEventHandler(object sender, BeforeEditActivityEventArgs e);

    /// <summary>
    /// Raised before the time interval of an activity is changed with the mouse; a handler may
    /// cancel the change or replace the new interval.
    /// </summary>
    public class BeforeEditActivityEventArgs : CancelEventArgs
    {
        private IActivity _activity;
        private DateTimeInterval _interval;

        public BeforeEditActivityEventArgs(IActivity activity, DateTimeInterval interval)
        {
            _activity = activity;
            _interval = interval;
        }

        public IActivity Activity
        {
            get { return _activity; }
        }

        public DateTimeInterval TimeInterval
        {
            get { return _interval; }
            set { _interval = value; }
        }
    }

    public delegate void QueryActivityEditableEventHandler(object sender, QueryActivityEditableEventArgs e);

    /// <summary>
    /// Raised to ask whether an activity may be changed with the mouse.
    /// </summary>
    public class QueryActivityEditableEventArgs : EventArgs
    {
        private IActivity _activity;
        private bool _editable = true;

        public QueryActivityEditableEventArgs(IActivity activity)
        {
            _activity = activity;
        }

        public IActivity Activity
        {
            get { return _activity; }
        }

        public bool Editable
        {
            get { return _editable; }
            set { _editable = value; }
        }
    }

    public delegate void DrawGanttSheetRowEventHandler(object sender, DrawGanttSheetRowEventArgs e);

    /// <summary>
    /// Raised for each row of a Gantt sheet in owner draw mode.
    /// </summary>
    public class DrawGanttSheetRowEventArgs : EventArgs
    {
        private Graphics _graphics;
        private Rectangle _bounds;
        private int _row;
        private object _value;
        private bool _selected;
        private bool _drawDefault;

        public DrawGanttSheetRowEventArgs(Graphics graphics, Rectangle bounds, int row, object value, bool selected)
        {
            _graphics = graphics;
            _bounds = bounds;
            _row = row;
            _value = value;
            _selected = selected;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        public Rectangle Bounds
        {
            get { return _bounds; }
        }

        public int Row
        {
            get { return _row; }
        }

        /// <summary>
        /// The object of the row: an activity, a resource or a reservation.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }

        public bool Selected
        {
            get { return _selected; }
        }

        /// <summary>
        /// Set by a handler that wants the sheet to draw the row itself.
        /// </summary>
        public bool DrawDefault
        {
            get { return _drawDefault; }
            set { _drawDefault = value; }
        }
    }

    public delegate void BeforeCreateConstraintEventHandler(object sender, BeforeCreateConstraintEventArgs e);

    /// <summary>
    /// Raised when the user links two activities with the mouse. The sheet does not change the
    /// model: a handler adds the constraint, or cancels.
    /// </summary>
    public class BeforeCreateConstraintEventArgs : CancelEventArgs
    {
        private IActivity _from;
        private IActivity _to;
        private ConstraintType _type;

        public BeforeCreateConstraintEventArgs(IActivity from, IActivity to, ConstraintType type)
        {
            _from = from;
            _to = to;
            _type = type;
        }

        public IActivity FromActivity
        {
            get { return _from; }
        }

        public IActivity ToActivity
        {
            get { return _to; }
        }

        public ConstraintType Type
        {
            get { return _type; }
        }
    }

    public delegate void DrawConstraintLinkEventHandler(object sender, DrawConstraintLinkEventArgs e);

    /// <summary>
    /// Raised for each constraint link while ConstraintsOwnerDraw is set.
    /// </summary>
    public class DrawConstraintLinkEventArgs : EventArgs
    {
        private Graphics _graphics;
        private IConstraint _constraint;
        private PointF[] _points;
        private Color _color;

        public DrawConstraintLinkEventArgs(Graphics graphics, IConstraint constraint, PointF[] points, Color color)
        {
            _graphics = graphics;
            _constraint = constraint;
            _points = points;
            _color = color;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        public IConstraint Constraint
        {
            get { return _constraint; }
        }

        /// <summary>
        /// The points the default drawing would join, from the first activity to the second.
        /// </summary>
        public PointF[] Points
        {
            get { return _points; }
        }

        public Color Color
        {
            get { return _color; }
        }
    }

    public delegate void HitTestConstraintLinkEventHandler(object sender, HitTestConstraintLinkEventArgs e);

    /// <summary>
    /// Raised while ConstraintsOwnerDraw is set to find the constraint link at a point; a
    /// handler sets Constraint to the link it drew there.
    /// </summary>
    public class HitTestConstraintLinkEventArgs : EventArgs
    {
        private Point _location;
        private IConstraint _constraint;

        public HitTestConstraintLinkEventArgs(Point location)
        {
            _location = location;
        }

        public Point Location
        {
            get { return _location; }
        }

        public IConstraint Constraint
        {
            get { return _constraint; }
            set { _constraint = value; }
        }
    }

    public delegate void QueryReservationZOrderEventHandler(object sender, QueryReservationZOrderEventArgs e);

    /// <summary>
    /// Raised to ask the drawing order of a reservation in its row: higher orders are drawn
    /// later, over the others.
    /// </summary>
    public class QueryReservationZOrderEventArgs : EventArgs
    {
        private IReservation _reservation;
        private int _zOrder;

        public QueryReservationZOrderEventArgs(IReservation reservation, int zOrder)
        {
            _reservation = reservation;
            _zOrder = zOrder;
        }

        public IReservation Reservation
        {
            get { return _reservation; }
        }

        public int ZOrder
        {
            get { return _zOrder; }
            set { _zOrder = value; }
        }
    }

    public delegate void LayoutReservationsEventHandler(object sender, LayoutReservationsEventArgs e);

    /// <summary>
    /// Raised after the reservations of a resource row are given their lanes; a handler may
    /// change the lanes.
    /// </summary>
    public class LayoutReservationsEventArgs : EventArgs
    {
        private IResource _resource;
        private IReservation[] _reservations;
        private int[] _lanes;

        public LayoutReservationsEventArgs(IResource resource, IReservation[] reservations, int[] lanes)
        {
            _resource = resource;
            _reservations = reservations;
            _lanes = lanes;
        }

        public IResource Resource
        {
            get { return _resource; }
        }

        public IReservation[] Reservations
        {
            get { return _reservations; }
        }

        /// <summary>
        /// The lane of each reservation, from 0 at the top.
        /// </summary>
        public int[] Lanes
        {
            get { return _lanes; }
        }
    }

    public delegate void RowLayoutStyleEventHandler(object sender, RowLayoutStyleEventArgs e);

    /// <summary>
    /// Raised to ask the layout style of the reservations of one resource row.
    /// </summary>
    public class RowLayoutStyleEventArgs : EventArgs
    {
        private IResource _resource;
        private ActivityLayoutStyle _style;

        public RowLayoutStyleEventArgs(IResource resource, ActivityLayoutStyle style)
        {
            _resource = resource;
            _style = style;
        }

        public IResource Resource
        {
            get { return _resource; }
        }

        public ActivityLayoutStyle LayoutStyle
        {
            get { return _style; }
            set { _style = value; }
        }
    }
}
