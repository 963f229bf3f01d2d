/*
 * Extends GanttSheet with constraint links between activity rows. Each property setter stores its
 * value, repaints when the look changes, and raises its own change event through the Events list,
 * keyed by a static object. GetLinkPoints turns a constraint into a polyline between the bars of
 * its two activities. Bounds, hit testing and painting all use it, so they agree on where a link
 * lies. Linking with the mouse is a small state machine: DragTo turns a bar drag into linking once
 * the pointer enters another row, PaintLinks draws the pending link as a dashed line, and
 * OnMouseUp ends it, raising BeforeCreateConstraint when the button is released over another
 * activity.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Text;
    using System.Windows.Forms;

    using ILOG.Views.Gantt;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Internal;
    using ILOG.Views.Windows.Forms;

    /// <summary>
    /// A Gantt sheet of activity rows that also draws the constraints between the activities
    /// as links, and lets the user link two activities with the mouse.
    /// </summary>
    /// <remarks>
    /// A constraint is made by dragging a bar into the row of another activity and releasing
    /// the button over its bar: <see cref="BeforeCreateConstraint"/> is raised, and its handler
    /// adds the constraint to the model.
    /// </remarks>
    [ToolboxItem(typeof(WinToolboxItem))]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class ActivitySheet : GanttSheet
    {
        /// <summary>
        /// Half the height and the length of an arrowhead; orthogonal links also leave and enter
        /// bars with a horizontal stub of twice this, 8 pixels.
        /// </summary>
        private const int ArrowSize = 4;

        /// <summary>
        /// Each key is a distinct object identity, so each change event has its own slot in Events.
        /// </summary>
        private static readonly object EventCanCreateConstraintChanged = new object();
        private static readonly object EventConstraintLinkStyleChanged = new object();
        private static readonly object EventConstraintToolTipChanged = new object();
        private static readonly object EventConstraintsColorChanged = new object();
        private static readonly object EventConstraintsOwnerDrawChanged = new object();
        private static readonly object EventCreateConstraintCursorChanged = new object();

        private bool _canCreateConstraint = true;
        private ConstraintLinkStyle _linkStyle = ConstraintLinkStyle.Direct;
        private string _constraintToolTip;
        /// <summary>
        /// Empty means PaintLinks uses ForeColor; it is also the ambient value declared on
        /// ConstraintsColor.
        /// </summary>
        private Color _constraintsColor = Color.Empty;
        private bool _constraintsOwnerDraw;
        private Cursor _createConstraintCursor;
        // Linking two activities with the mouse: the first one and the pointer.
        private IActivity _linkFrom;
        private Point _linkPoint;

        public ActivitySheet() : this(true)
        {
        }

        /// <summary>
        /// With checkLicense false, ValidateLicense is skipped; the public constructor always
        /// passes true.
        /// </summary>
        internal ActivitySheet(bool checkLicense) : base(false)
        {
            if (checkLicense)
                ValidateLicense(typeof(ActivitySheet), this);
        }

        /// <summary>
        /// Reads the delegate stored under key and calls it with empty arguments; when no handler
        /// is stored, nothing happens.
        /// </summary>
        private void Fire(object key)
        {
            EventHandler handler = (EventHandler)Events[key];
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #region Properties
        [Category("Behavior")]
        [Description("Indicates whether constraints can be created using the mouse.")]
        [DefaultValue(true)]
        public bool CanCreateConstraint
        {
            get { return _canCreateConstraint; }
            set
            {
                // The event fires even if the value did not change; no repaint is needed, because
                // this only affects dragging.
                _canCreateConstraint = value;
                Fire(EventCanCreateConstraintChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the CanCreateConstraint property is changed on the control.")]
        public event EventHandler CanCreateConstraintChanged
        {
            add { Events.AddHandler(EventCanCreateConstraintChanged, value); }
            remove { Events.RemoveHandler(EventCanCreateConstraintChanged, value); }
        }

        [Category("Appearance")]
        [Description("The style of constraint links between activities.")]
        [DefaultValue(ConstraintLinkStyle.Direct)]
        public ConstraintLinkStyle ConstraintLinkStyle
        {
            get { return _linkStyle; }
            set
            {
                _linkStyle = value;
                // The links are repainted with the new shape before listeners are told.
                InternalInvalidate();
                Fire(EventConstraintLinkStyleChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the ConstraintLinkStyle property is changed on the control.")]
        public event EventHandler ConstraintLinkStyleChanged
        {
            add { Events.AddHandler(EventConstraintLinkStyleChanged, value); }
            remove { Events.RemoveHandler(EventConstraintLinkStyleChanged, value); }
        }

        /// <summary>
        /// The format of the constraint tooltips: $from and $to stand for the names of the
        /// activities, $activity for the one under the pointer.
        /// </summary>
        [Category("Behavior")]
        [Description("The format of tooltip for constraints.")]
        public string ConstraintToolTip
        {
            // A stored null falls back to the resource format, so the getter never returns null
            // while a resource string exists.
            get { return _constraintToolTip != null ? _constraintToolTip : GanttResourceManager.GetString(GanttResourceManager.ConstraintToolTipFormat); }
            set
            {
                _constraintToolTip = value;
                Fire(EventConstraintToolTipChanged);
            }
        }

        /// <summary>
        /// This ShouldSerialize/Reset pair follows the naming pattern the designer looks for, so
        /// the resource default is not written out.
        /// </summary>
        internal bool ShouldSerializeConstraintToolTip()
        {
            return _constraintToolTip != null;
        }

        internal void ResetConstraintToolTip()
        {
            // Resetting goes through the setter, so ConstraintToolTipChanged still fires.
            ConstraintToolTip = null;
        }

        [Category("Property Changed")]
        [Description("Occurs when the ConstraintToolTip property is changed on the control.")]
        public event EventHandler ConstraintToolTipChanged
        {
            add { Events.AddHandler(EventConstraintToolTipChanged, value); }
            remove { Events.RemoveHandler(EventConstraintToolTipChanged, value); }
        }

        /// <summary>
        /// The color of the links; empty draws them in the ForeColor.
        /// </summary>
        [Category("Colors")]
        [Description("The color of constraint links.")]
        [AmbientValue(typeof(Color), "")]
        public Color ConstraintsColor
        {
            get { return _constraintsColor; }
            set
            {
                _constraintsColor = value;
                InternalInvalidate();
                Fire(EventConstraintsColorChanged);
            }
        }

        /// <summary>
        /// Only a color that was actually set is serialized; empty stays ambient.
        /// </summary>
        internal bool ShouldSerializeConstraintsColor()
        {
            return !_constraintsColor.IsEmpty;
        }

        [Category("Property Changed")]
        [Description("Occurs when the ConstraintsColor property is changed on the control.")]
        public event EventHandler ConstraintsColorChanged
        {
            add { Events.AddHandler(EventConstraintsColorChanged, value); }
            remove { Events.RemoveHandler(EventConstraintsColorChanged, value); }
        }

        [Category("Behavior")]
        [Description("Indicates if the user will handle the painting of constraint links.")]
        [DefaultValue(false)]
        public bool ConstraintsOwnerDraw
        {
            get { return _constraintsOwnerDraw; }
            set
            {
                _constraintsOwnerDraw = value;
                InternalInvalidate();
                Fire(EventConstraintsOwnerDrawChanged);
            }
        }

        [Category("Property Changed")]
        [Description("Occurs when the ConstraintsOwnerDraw property is changed on the control.")]
        public event EventHandler ConstraintsOwnerDrawChanged
        {
            add { Events.AddHandler(EventConstraintsOwnerDrawChanged, value); }
            remove { Events.RemoveHandler(EventConstraintsOwnerDrawChanged, value); }
        }

        [Category("Appearance")]
        [Description("The Cursor used when creating a constraint.")]
        public Cursor CreateConstraintCursor
        {
            // Cursors.Cross is used while nothing has been set.
            get { return _createConstraintCursor != null ? _createConstraintCursor : Cursors.Cross; }
            set
            {
                _createConstraintCursor = value;
                Fire(EventCreateConstraintCursorChanged);
            }
        }

        internal bool ShouldSerializeCreateConstraintCursor()
        {
            return _createConstraintCursor != null;
        }

        internal void ResetCreateConstraintCursor()
        {
            CreateConstraintCursor = null;
        }

        [Category("Property Changed")]
        [Description("Occurs when the CreateConstraintCursor property is changed on the control.")]
        public event EventHandler CreateConstraintCursorChanged
        {
            add { Events.AddHandler(EventCreateConstraintCursorChanged, value); }
            remove { Events.RemoveHandler(EventCreateConstraintCursorChanged, value); }
        }

        /// <summary>
        /// The sheet does not add the constraint itself; a handler of this event has to add it to
        /// the model.
        /// </summary>
        [Category("Behavior")]
        [Description("Event fired before a constraint is created using the mouse.")]
        public event BeforeCreateConstraintEventHandler BeforeCreateConstraint;

        [Category("Behavior")]
        [Description("Occurs when the activity sheet draws constraint links in owner draw mode.")]
        public event DrawConstraintLinkEventHandler DrawConstraintLink;

        [Category("Behavior")]
        [Description("Occurs when the activity sheet does hit testing on constraint links in owner draw mode.")]
        public event HitTestConstraintLinkEventHandler HitTestConstraintLink;

        protected virtual void OnBeforeCreateConstraint(BeforeCreateConstraintEventArgs e)
        {
            if (BeforeCreateConstraint != null)
                BeforeCreateConstraint(this, e);
        }

        protected virtual void OnDrawConstraintLink(DrawConstraintLinkEventArgs e)
        {
            if (DrawConstraintLink != null)
                DrawConstraintLink(this, e);
        }

        protected virtual void OnHitTestConstraintLink(HitTestConstraintLinkEventArgs e)
        {
            if (HitTestConstraintLink != null)
                HitTestConstraintLink(this, e);
        }
        #endregion

        #region Geometry
        /// <summary>
        /// The row of an activity, or -1.
        /// </summary>
        public int GetRowIndex(IActivity activity)
        {
            // GetRowOf returns -1 for an activity with no row.
            return GetRowOf(activity);
        }

        /// <summary>
        /// The bounds of everything the styles draw for an activity.
        /// </summary>
        public RectangleF GetActivityBounds(IActivity activity)
        {
            // An activity that is not shown returns the empty rectangle at once.
            RectangleF bounds = GetActivityBarBounds(activity);
            if (bounds.IsEmpty)
                return bounds;
            foreach (ActivityBarStyle style in InternalGetActivityBarStyles(activity))
            {
                // Symbols can reach half the bar-area height past the bar ends, so the union can
                // be wider than the bar itself.
                RectangleF r = style.GetBarAndSymbolBounds(null, activity, this, 0);
                if (!r.IsEmpty)
                    bounds = RectangleF.Union(bounds, r);
            }
            return bounds;
        }

        /// <summary>
        /// The bounds of the link of a constraint, or an empty rectangle when one of its
        /// activities is not shown.
        /// </summary>
        public RectangleF GetConstraintBounds(IConstraint constraint)
        {
            PointF[] points = GetLinkPoints(constraint);
            if (points == null)
                return RectangleF.Empty;
            // The extremes start from the first point; a link always has at least two points.
            float left = points[0].X, top = points[0].Y, right = left, bottom = top;
            foreach (PointF p in points)
            {
                left = Math.Min(left, p.X);
                top = Math.Min(top, p.Y);
                right = Math.Max(right, p.X);
                bottom = Math.Max(bottom, p.Y);
            }
            RectangleF bounds = RectangleF.FromLTRB(left, top, right, bottom);
            // The arrowhead reaches ArrowSize above and below the end point, so the box grows by
            // that much on every side.
            bounds.Inflate(ArrowSize, ArrowSize);
            return bounds;
        }

        /// <summary>
        /// The points of the link of a constraint: from the ordered end of its first activity
        /// to the ordered end of the second; null when one is not shown.
        /// </summary>
        internal PointF[] GetLinkPoints(IConstraint constraint)
        {
            // A constraint with a missing activity has no link.
            if (constraint.FromActivity == null || constraint.ToActivity == null)
                return null;
            RectangleF from = GetActivityBarBounds(constraint.FromActivity);
            RectangleF to = GetActivityBarBounds(constraint.ToActivity);
            if (from.IsEmpty || to.IsEmpty)
                return null;
            // fromEnd is true for EndToStart and EndToEnd; toStart is true for EndToStart and
            // StartToStart. So StartToEnd runs from the left edge of the first bar to the right
            // edge of the second.
            bool fromEnd = constraint.Type == ConstraintType.EndToStart || constraint.Type == ConstraintType.EndToEnd;
            bool toStart = constraint.Type == ConstraintType.EndToStart || constraint.Type == ConstraintType.StartToStart;
            // Both ends sit at the vertical middle of their bars.
            PointF p0 = new PointF(fromEnd ? from.Right : from.Left, from.Y + from.Height / 2);
            PointF p1 = new PointF(toStart ? to.Left : to.Right, to.Y + to.Height / 2);
            if (_linkStyle == ConstraintLinkStyle.Direct)
                return new PointF[] { p0, p1 };
            // Out of the first bar, down or up to the row of the second, into it.
            float out0 = p0.X + (fromEnd ? 2 : -2) * ArrowSize;
            float in1 = p1.X + (toStart ? -2 : 2) * ArrowSize;
            float middle = p0.Y + (p1.Y - p0.Y) / 2;
            return new PointF[] { p0, new PointF(out0, p0.Y), new PointF(out0, middle),
                new PointF(in1, middle), new PointF(in1, p1.Y), p1 };
        }

        // The constraints of the activities in view, each once.
        private ArrayList GetVisibleConstraints()
        {
            ArrayList constraints = new ArrayList();
            Rectangle time = TimeRectangle;
            // The loop starts at the first visible row, clamped to 0, and stops at the first row
            // whose top is at or below the bottom of the time area.
            for (int row = Math.Max(0, FirstVisibleRow); row < RowCount; row++)
            {
                if (GetRowPosition(row) >= time.Bottom)
                    break;
                IActivity activity = GetActivityAt(row);
                // Rows without an activity add nothing.
                if (activity == null)
                    continue;
                // Both lists are read, so a link to an activity outside the view is found from its
                // visible end. Contains keeps each constraint only once, at a linear cost per
                // check.
                foreach (IList list in new IList[] { activity.FromConstraints, activity.ToConstraints })
                {
                    if (list == null)
                        continue;
                    foreach (IConstraint constraint in list)
                        if (!constraints.Contains(constraint))
                            constraints.Add(constraint);
                }
            }
            return constraints;
        }

        internal override bool HitTestConstraint(Point pt, ref HitTestInfo info)
        {
            IConstraint hit = null;
            // In owner-draw mode the handler decides the hit; a null Constraint in the arguments
            // means no hit.
            if (_constraintsOwnerDraw)
            {
                HitTestConstraintLinkEventArgs e = new HitTestConstraintLinkEventArgs(pt);
                OnHitTestConstraintLink(e);
                hit = e.Constraint;
            }
            else
            {
                foreach (IConstraint constraint in GetVisibleConstraints())
                {
                    PointF[] points = GetLinkPoints(constraint);
                    for (int i = 0; points != null && i < points.Length - 1; i++)
                    {
                        // A link is hit when the point lies within 2 pixels of any of its
                        // segments; the first such constraint wins.
                        if (Distance(pt, points[i], points[i + 1]) <= 2)
                        {
                            hit = constraint;
                            break;
                        }
                    }
                    if (hit != null)
                        break;
                }
            }
            if (hit == null)
                return false;
            // The row recorded is the row under the pointer, which need not belong to either
            // activity of the constraint.
            info.type = HitTestType.Constraint;
            info.constraint = hit;
            info.row = RowFromPosition(pt.Y);
            return true;
        }

        // The distance from a point to a segment.
        private static double Distance(Point p, PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            // t is where the point projects onto the segment, clamped to its ends; a zero-length
            // segment measures to a. For example, a = (0,0), b = (10,0) and p = (15,3) give t =
            // 1.5, clamped to 1, and a distance of sqrt(25 + 9) ≈ 5.83.
            double t = dx == 0 && dy == 0 ? 0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / (dx * dx + dy * dy);
            t = Math.Max(0, Math.Min(1, t));
            double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }
        #endregion

        #region Painting and tooltips
        internal override void PaintLinks(Graphics g)
        {
            // The same color goes to owner-draw handlers, so they can match the default look.
            Color color = _constraintsColor.IsEmpty ? ForeColor : _constraintsColor;
            foreach (IConstraint constraint in GetVisibleConstraints())
            {
                PointF[] points = GetLinkPoints(constraint);
                if (points == null)
                    continue;
                // Owner draw receives the computed points and replaces all default drawing of the
                // link, arrow included.
                if (_constraintsOwnerDraw)
                {
                    OnDrawConstraintLink(new DrawConstraintLinkEventArgs(g, constraint, points, color));
                    continue;
                }
                using (Pen pen = new Pen(color))
                using (Brush brush = new SolidBrush(color))
                {
                    g.DrawLines(pen, points);
                    PointF end = points[points.Length - 1], before = points[points.Length - 2];
                    // The arrowhead points along the x direction of the last segment. For example,
                    // an orthogonal EndToStart link ends by moving right from in1 = p1.X - 8, so
                    // its arrow points right into the start of the second bar.
                    float dir = end.X >= before.X ? 1 : -1;
                    g.FillPolygon(brush, new PointF[] { end, new PointF(end.X - dir * ArrowSize, end.Y - ArrowSize),
                        new PointF(end.X - dir * ArrowSize, end.Y + ArrowSize) });
                }
            }
            // The pending link is drawn dashed from the right end of the source bar to the
            // pointer, whatever type the new constraint will get.
            if (_linkFrom != null)
            {
                RectangleF from = GetActivityBarBounds(_linkFrom);
                using (Pen pen = new Pen(color))
                {
                    pen.DashStyle = DashStyle.Dash;
                    g.DrawLine(pen, from.Right, from.Y + from.Height / 2, _linkPoint.X, _linkPoint.Y);
                }
            }
        }

        internal override string GetToolTipAt(Point pt)
        {
            HitTestInfo hit = HitTest(pt);
            if (hit.Type != HitTestType.Constraint)
                return base.GetToolTipAt(pt);
            IActivity activity = GetActivityAt(hit.Row);
            // The three placeholders are replaced with activity names in the order written.
            StringBuilder text = new StringBuilder(ConstraintToolTip);
            text.Replace("$from", hit.Constraint.FromActivity.Name).Replace("$to", hit.Constraint.ToActivity.Name);
            // When no activity is in the row under the pointer, $activity becomes empty.
            text.Replace("$activity", activity == null ? string.Empty : activity.Name);
            return text.ToString();
        }
        #endregion

        #region Linking with the mouse
        internal override void DragTo(Point pt)
        {
            // A link starts only during a bar drag, when creating constraints is allowed, once the
            // pointer reaches a valid row other than the dragged one. The activity CancelDrag
            // returns becomes the source, and the ordinary drag ends.
            if (_linkFrom == null && _canCreateConstraint && IsDragging)
            {
                int row = RowFromPosition(pt.Y);
                if (row >= 0 && row != DraggedRow)
                    _linkFrom = CancelDrag();
            }
            // While no link is in progress, the normal drag handling of the base class runs.
            if (_linkFrom == null)
            {
                base.DragTo(pt);
                return;
            }
            // The pointer is stored for PaintLinks, and the invalidate below redraws the dashed
            // line there.
            _linkPoint = pt;
            Cursor = CreateConstraintCursor;
            InternalInvalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_linkFrom != null)
            {
                // The link state is cleared before the event is raised, so the dashed line is gone
                // on the next paint whatever the handler does.
                IActivity from = _linkFrom;
                _linkFrom = null;
                IActivity to = HitTest(new Point(e.X, e.Y)).Activity;
                // Releasing over nothing or over the source activity creates nothing; a link made
                // with the mouse is always EndToStart.
                if (to != null && to != from)
                    OnBeforeCreateConstraint(new BeforeCreateConstraintEventArgs(from, to, ConstraintType.EndToStart));
            }
            // The base class always handles the release, whether or not a link was in progress.
            base.OnMouseUp(e);
        }
        #endregion
    }
}
