/*
 * Wraps a Windows Forms scroll activity sheet, created with a false argument, as a web control,
 * and forwards the constraint-link properties and events straight to that inner control. The base
 * ScrollGanttSheet holds the inner control, and InnerControl casts it back to its concrete type.
 * When image-map areas are rendered, the code walks the rows from the first visible one and stops
 * once a row starts below the time area. For each activity that overlaps the visible time interval
 * and has a non-empty tooltip, it writes one map area covering the activity's bar, clipped to the
 * time area.
 */
namespace ILOG.Views.Gantt.Web.UI
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Web.UI;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Gantt.Windows.Forms;
    using ILOG.Views.Internal;
    using ILOG.Views.Web.UI;

    /// <summary>
    /// Provides a scrollable viewer for an activity sheet.
    /// </summary>
    [ToolboxData("<{0}:ScrollActivitySheet runat=server></{0}:ScrollActivitySheet>")]
    [Designer("ILOG.Views.Gantt.Web.UI.Design.ScrollActivitySheetDesigner")]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class ScrollActivitySheet : ScrollGanttSheet
    {
        /// <summary>
        /// Constructs a new scroll activity sheet with default properties.
        /// </summary>
        public ScrollActivitySheet()
            : base(new Windows.Forms.ScrollActivitySheet(false))
        {
        }

        /// <summary>
        /// Narrows the base InnerControl to the activity-sheet type. The cast relies on the
        /// constructor having passed a Windows.Forms.ScrollActivitySheet to the base.
        /// </summary>
        internal new Windows.Forms.ScrollActivitySheet InnerControl
        {
            get
            {
                return (Windows.Forms.ScrollActivitySheet)base.InnerControl;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:ConstraintsOwnerDraw"]/*'/>
        [ViewStateProperty]
        [Category("Behavior")]
        [Description("Indicates if the user will handle the painting of constraint links.")]
        [DefaultValue(false)]
        public bool ConstraintsOwnerDraw
        {
            get
            {
                // Nothing is stored on the web control, so the inner control's value is the only
                // copy of this setting.
                return this.InnerControl.ConstraintsOwnerDraw;
            }
            set
            {
                this.InnerControl.ConstraintsOwnerDraw = value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:DrawConstraintLink"]/*'/>
        [Category("Behavior")]
        [Description("Occurs when the activity sheet draws constraint links in owner draw mode.")]
        public event DrawConstraintLinkEventHandler DrawConstraintLink 
        {
            add
            {
                // Handlers are attached directly to the inner control, so the sender they receive
                // is whatever the inner control passes, not this web control.
                this.InnerControl.DrawConstraintLink += value;
            }
            remove
            {
                this.InnerControl.DrawConstraintLink -= value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:HitTestConstraintLink"]/*'/>
        [Category("Behavior")]
        [Description("Occurs when the activity sheet does hit testing "
                     + "on constraint links in owner draw mode.")]
        public event HitTestConstraintLinkEventHandler HitTestConstraintLink
        {
            add
            {
                // Same pass-through as DrawConstraintLink: subscribing here subscribes on the
                // inner control.
                this.InnerControl.HitTestConstraintLink += value;
            }
            remove
            {
                this.InnerControl.HitTestConstraintLink -= value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:ConstraintLinkStyle"]/*'/>
        [ViewStateProperty]
        [Category("Appearance")]
        [DefaultValue(Windows.Forms.ConstraintLinkStyle.Direct)]
        [Description("The style of constraint links between activities.")]
        public ConstraintLinkStyle ConstraintLinkStyle
        {
            get 
            {
                return this.InnerControl.ConstraintLinkStyle;
            }
            set
            {
                this.InnerControl.ConstraintLinkStyle = value;
            }
        }


        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:ConstraintsColor"]/*'/>
        [ViewStateProperty]        
        [Category("Colors")]
        [Description("The color of constraint links.")]
        [AmbientValue(typeof(Color), "")]
        public Color ConstraintsColor 
        {
            get
            {
                return this.InnerControl.ConstraintsColor;
            }
            set
            {
                this.InnerControl.ConstraintsColor = value;
            }
        }

        /// <summary>
        /// Lets the designer persist ConstraintsColor exactly when the inner control's own
        /// descriptor says its value should be persisted. The property has no DefaultValue to
        /// compare against.
        /// </summary>
        private bool ShouldSerializeConstraintsColor()
        {
            // The indexer returns null when no property has this name, so this relies on the inner
            // control exposing ConstraintsColor.
            PropertyDescriptor p = TypeDescriptor.GetProperties(this.InnerControl)["ConstraintsColor"];

            return p.ShouldSerializeValue(this.InnerControl);
        }


        // WebControl overrides

        protected override void RenderImageMapAreas(HtmlTextWriter writer)
        {
            // Row and bar bounds come from this inner sheet. Each area is shifted down by
            // sheet.Top before it is written.
            var sheet = this.InnerControl.GanttSheet;

            int rowCount = sheet.RowCount;
            RectangleF rect;
            Rectangle iRect;
            string tip;
            // The time rectangle serves both as the stop condition for the row loop and as the
            // clip for every bar.
            Rectangle bounds = sheet.TimeRectangle;

            // Rows scrolled above the view are skipped by starting at FirstVisibleRow. Rows below
            // the view are cut off by the break.
            for (int row = sheet.FirstVisibleRow; row < rowCount; row++) {
                Rectangle rowBounds = sheet.GetRowBounds(row);

                // The comparison is strict. With a time-area bottom of 200, a row at Y 200 is
                // still processed and a row at Y 210 ends the loop.
                if (rowBounds.Y > bounds.Bottom)
                    break;

                // Rows with no activity return null and produce no area.
                IActivity activity = sheet.GetActivityAt(row);

                if (activity != null) {
                    // Activities entirely outside the visible time interval are skipped before any
                    // bounds are computed.
                    if (activity.TimeInterval.Overlaps(this.VisibleTimeInterval)) {
                        tip = sheet.GetActivityToolTip(activity);
                        // An empty tooltip means there is nothing to show, so no area is written.
                        if (tip.Length != 0) {
                            rect = sheet.GetActivityBarBounds(activity);
                            // Each float field is rounded up: X 10.2, Width 5.3 gives X 11, Width
                            // 6.
                            iRect = Rectangle.Ceiling(rect);
                            // If the bar lies outside the time area, Intersect leaves an empty
                            // rectangle, which the next test rejects.
                            iRect.Intersect(bounds);
                            
                            if (iRect.Width != 0 && iRect.Height != 0) {
                                // Only Y is offset. X is left as the sheet reports it.
                                iRect.Y += sheet.Top;
                                AddToolTipMapArea(writer, iRect, tip, null);
                            }
                        }
                    }
                }
            }
        }
    }
}
