namespace ILOG.Views.Gantt.Web.UI {
    using ILOG.Views.Internal;
    using ILOG.Views.Gantt.Windows.Forms;
    using ILOG.Views.Gantt.Data;
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Collections;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// A Web control that displays and edits activities along a time scale.
    /// </summary>
    /// <design_time_html>
    /// <![CDATA[
    /// <asp:GanttChart runat=server Width="450px" Height="90px"></asp:GanttChart>
    /// ]]>
    /// </design_time_html>
    /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.GanttChart"/>
    /// <seealso cref="HierarchyChart"/>
    [ToolboxData("<{0}:GanttChart runat=server></{0}:GanttChart>")]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class GanttChart : HierarchyChart, IActivityRowController, IGanttRowController {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        public GanttChart() : base(new ILOG.Views.Gantt.Windows.Forms.GanttChart(false)) {
        }

        /// <summary>
        /// The base class stores the wrapped chart, and this cast is valid because the constructor
        /// always passes a Windows Forms GanttChart.
        /// </summary>
        internal new ILOG.Views.Gantt.Windows.Forms.GanttChart InnerControl {
            get {
                return (ILOG.Views.Gantt.Windows.Forms.GanttChart)base.InnerControl;
            }
        }

        /// <summary>
        /// Whether the constraints are drawn in owner draw mode.
        /// </summary>
        [ViewStateProperty]
        [Category("Behavior")]
        [Description("Indicates if the user will handle the painting of constraint links.")]
        [DefaultValue(false)]
        public bool ConstraintsOwnerDraw {
            // The value lives only on the wrapped chart. The ViewStateProperty attribute is what
            // carries it across round-trips, so this wrapper keeps no copy of its own.
            get {
                return(this.InnerControl.ConstraintsOwnerDraw);
            }
            set {
                this.InnerControl.ConstraintsOwnerDraw = value;
            }
        }

        /// <summary>
        /// A delegate to handle the constraint link draw events.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.DrawConstraintLinkEventHandler"/>
        [Category("Behavior")]
        [Description("Occurs when the activity sheet draws constraint links in owner draw mode.")]
        public event DrawConstraintLinkEventHandler DrawConstraintLink {
            // Handlers are attached straight to the wrapped chart, so they run during its painting
            // on the server, not in the browser.
            add {
                this.InnerControl.DrawConstraintLink += value;
            }
            remove {
                this.InnerControl.DrawConstraintLink -= value;
            }
        }
        
        /// <summary>
        /// A delegate to handle the constraint link hit testing events.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.HitTestConstraintLinkEventHandler"/>
        [Description("Occurs when the activity sheet does hit testing on constraint links in owner draw mode.")]
        [Category("Behavior")]
        public event HitTestConstraintLinkEventHandler HitTestConstraintLink {
            // As with DrawConstraintLink, the subscription lives on the wrapped chart, and
            // removing a handler must pass the same delegate that was added.
            add {
                this.InnerControl.HitTestConstraintLink += value;
            }
            remove {
                this.InnerControl.HitTestConstraintLink -= value;
            }
        }

        /// <summary>
        /// The draw mode of constraints.
        /// </summary>
        [Description("The style of constraint links between activities.")]
        [Category("Appearance")]
        [DefaultValue(ConstraintLinkStyle.Direct)]
        [ViewStateProperty]
        public ConstraintLinkStyle ConstraintLinkStyle {
            get {
                return(this.InnerControl.ConstraintLinkStyle);
            }
            set {
                this.InnerControl.ConstraintLinkStyle = value;
            }
        }
        
        /// <summary>
        /// The color of the constraints.
        /// </summary>
        [Category("Colors")]
        [Description("The color of constraint links.")]
        [AmbientValue(typeof(Color), "")]
        [ViewStateProperty]
        public Color ConstraintsColor {
            // No DefaultValue attribute is given here; serialization is decided by
            // ShouldSerializeConstraintsColor instead.
            get {
                return(this.InnerControl.ConstraintsColor);
            }
            set {
                this.InnerControl.ConstraintsColor = value;
            }
        }
        
        /// <summary>
        /// Designer serialization defers to the wrapped chart's own property descriptor, so this
        /// color is persisted exactly when the Windows Forms chart would persist it.
        /// </summary>
        private bool ShouldSerializeConstraintsColor() {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this.InnerControl)["ConstraintsColor"];
            return descriptor.ShouldSerializeValue(this.InnerControl);
        }

        /// <summary>
        /// Forwards GetActivityAt() to inner control.
        /// </summary>
        public IActivity GetActivityAt(int rowIndex) {
            return this.InnerControl.GetActivityAt(rowIndex);
        }

        /// <summary>
        /// Forwards GetSelectedActivities() to inner control.
        /// </summary>
        public IActivity[] GetSelectedActivities() {
            return this.InnerControl.GetSelectedActivities();
        }

        /// <summary>
        /// Forwards GetCurrentActivity() to inner control.
        /// </summary>
        public IActivity GetCurrentActivity() {
            return this.InnerControl.GetCurrentActivity();
        }

        /// <summary>
        /// Forwards GetRowHeight() to inner control.
        /// </summary>
        public int GetRowHeight(IActivity activity) {
            return this.InnerControl.GetRowHeight(activity);
        }

        /// <summary>
        /// Forwards SetRowHeight() to inner control.
        /// </summary>
        public void SetRowHeight(IActivity activity, int height) {
            this.InnerControl.SetRowHeight(activity, height);
        }

        /// <summary>
        /// Forwards IsExpanded() to inner control.
        /// </summary>
        public bool IsExpanded(IActivity activity) {
            // Expansion state belongs to the table side of the wrapped chart, so the call goes
            // through GanttTable and not the chart itself.
            return this.InnerControl.GanttTable.IsRowExpanded(activity);
        }

        /// <summary>
        /// Forwards Expand() to inner control.
        /// </summary>
        public void Expand(IActivity activity) {
            this.InnerControl.GanttTable.ExpandRow(activity);
        }

        /// <summary>
        /// Forwards Collapse() to inner control.
        /// </summary>
        public void Collapse(IActivity activity) {
            this.InnerControl.GanttTable.CollapseRow(activity);
        }
		
        /// <summary>
        /// Forwards IsRowVisible() to inner control.
        /// </summary>
        public bool IsRowVisible(IActivity activity) {
			return this.InnerControl.IsRowVisible(activity);
        }

        /// <summary>
        /// Forwards ExpandAll() to inner control.
        /// </summary>
        public void ExpandAll(IActivity activity) {
            this.InnerControl.ExpandAll(activity);
        }

        /// <summary>
        /// Forwards CollapseAll() to inner control.
        /// </summary>
        public void CollapseAll(IActivity activity) {
            this.InnerControl.CollapseAll(activity);
        }

        /// <summary>
        /// Forwards NewActivity to inner control.
        /// </summary>
        public int NewActivity(string id, string name, DateTimeInterval interval) {
            // A null name becomes an empty string before forwarding, so the wrapped chart always
            // receives a non-null name; the id and interval pass through unchanged.
            if (name == null) {
                name = String.Empty;
            }
            return this.InnerControl.NewActivity(id, name, interval);
        }

		/// <summary>
		/// Gets the ID of an activity or of a group.
		/// </summary>
		/// <param name="o">The value from which to extract the ID.</param>
		/// <returns>The ID or null.</returns>
        protected override string GetIDFromValue(object o) {
            // An activity is keyed by its own ID; any other value is treated as a group row, and
            // this must stay the inverse of GetValueFromID.
            IActivity activity = o as IActivity;
            if (activity != null) {
                return activity.ID;
            } else {
                return PropertyDescriptorUtil.GetGroupID(o);
            }
        }
 
		/// <summary>
		/// Finds the activity or the group associated with the specified ID.
		/// </summary>
		/// <param name="id">The ID of the object to find.</param>
		/// <returns>The object found or null.</returns>
        protected override object GetValueFromID(string id) {
            // Without a model there is nothing to resolve, so every ID maps to null instead of
            // failing.
            if (this.GanttModel == null) {
                return null;
            }
            // Activities are tried first. Only when no activity has this ID is it looked up as a
            // group, so an activity wins if an activity and a group share an ID.
            object o = this.GanttModel.FindActivity(id);
            if (o != null) {
                return o;
            }
            // It could be a group
            return this.InnerControl.GanttTable.TreeModelView.FindGroup(id);
        }

        /// <summary>
        /// Writes the image map areas for the Gantt chart.
        /// </summary>
        /// <param name="writer">An HTML text writer.</param>
        protected override void RenderImageMapAreas(HtmlTextWriter writer) {
            // The base areas are written first, and the bar areas are added after them in the same
            // map.
            base.RenderImageMapAreas(writer);

            int rowCount = this.RowCount;
            Rectangle rect = this.InnerControl.GanttSheet.TimeRectangle;
            // Rows are scanned from the first visible one. The loop stops at the first row whose
            // top lies below the time area, so rows scrolled out of view produce no areas.
            for (int i = this.InnerControl.GanttSheet.FirstVisibleRow; i < rowCount; i++) {
                Rectangle bounds = this.InnerControl.GanttSheet.GetRowBounds(i);
                if (bounds.Y > rect.Bottom) {
                    break;
                }
                IActivity activity = this.InnerControl.GanttSheet.GetActivityAt(i);
                if (activity != null) {
                    // With style tooltips on, each bar style gets its own area. Otherwise there is
                    // one area for the whole bar, using the activity tooltip.
                    if (this.EnableStyleToolTips) {
                        // The graphics object is needed to measure bar and symbol bounds, and it
                        // is released after each activity's styles are measured.
                        using (Graphics graph = this.InnerControl.CreateGraphics()) {
                            ActivityBarStyleCollection styles = this.InnerControl.GanttSheet.InternalGetActivityBarStyles(activity);
                            ArrayList list = new ArrayList(styles);
                            // The styles are reversed so that, when areas overlap, the last-drawn
                            // style's area is written first; in an image map the first matching
                            // area is the one that reacts.
                            list.Reverse();
                            foreach (ActivityBarStyle style in list) {
                                if (style.ShowToolTip) {
                                    RectangleF s = style.GetBarAndSymbolBounds(graph, activity, this.InnerControl.GanttSheet, bounds.Y);
                                    // Bounds are rounded outward to whole pixels and clipped to
                                    // the time area. A bar that lies entirely outside it ends up
                                    // with zero width or height and is skipped.
                                    Rectangle r = Rectangle.Ceiling(s);
                                    r.Intersect(rect);
                                    if (r.Width != 0 && r.Height != 0) {
                                        string text = this.InnerControl.GanttSheet.GetStyleToolTip(activity, style);
                                        // An empty tooltip produces no area at all.
                                        if (text.Length != 0) {
                                            // Sheet coordinates are shifted into control
                                            // coordinates. The X offset comes from the scrolling
                                            // sheet and the Y offset from the sheet itself; for
                                            // example, a bar at (10, 5) in a sheet placed at left
                                            // 200 and top 30 maps to (210, 35).
                                            r.X += this.InnerControl.ScrollGanttSheet.Left;
                                            r.Y += this.InnerControl.GanttSheet.Top;
                                            this.AddToolTipMapArea(writer, r, text, null);
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        // Here one area covers the whole activity bar, clipped and offset the same
                        // way as the per-style areas.
                        RectangleF bbox = this.InnerControl.GanttSheet.GetActivityBarBounds(activity);
                        Rectangle r = Rectangle.Ceiling(bbox);
                        r.Intersect(rect);
                        if (r.Width != 0 && r.Height != 0) {
                            string text = this.InnerControl.GanttSheet.GetActivityToolTip(activity);
                            if (text.Length != 0) {
                                r.X += this.InnerControl.ScrollGanttSheet.Left;
                                r.Y += this.InnerControl.GanttSheet.Top;
                                this.AddToolTipMapArea(writer, r, text, null);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Indents one activity.
        /// </summary>
        public void IndentActivity(IActivity activity) {
            this.InnerControl.IndentActivity(activity);
        }

        /// <summary>
        /// Outdents one activity.
        /// </summary>
        public void OutdentActivity(IActivity activity) {
            this.InnerControl.OutdentActivity(activity);
        }

        /// <summary>
        /// Moves one activity up.
        /// </summary>
        public void MoveActivityUp(IActivity activity) {
            this.InnerControl.MoveActivityUp(activity);
        }

        /// <summary>
        /// Moves one activity down.
        /// </summary>
        public void MoveActivityDown(IActivity activity) {
            this.InnerControl.MoveActivityDown(activity);
        }

    }
}
