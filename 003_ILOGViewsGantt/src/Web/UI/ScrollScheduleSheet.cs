/*
 * Wraps a Windows Forms scroll schedule sheet as a web control. It re-raises three layout events
 * of the inner control with this web control as sender. The constructor subscribes private relay
 * handlers to the inner control, the public events add and remove handlers on private delegate
 * fields, and Dispose detaches the relays before base disposal. Image-map rendering walks visible
 * rows, where each row is a resource that may hold several reservations. Every reservation gets
 * either one area per tooltip-enabled bar style or one area for its whole bar, clipped to the time
 * area.
 */
namespace ILOG.Views.Gantt.Web.UI
{
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Web.UI;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Internal;
    using ILOG.Views.Gantt.Windows.Forms;

    /// <summary>
    /// Provides a scrollable viewer for a schedule sheet.
    /// </summary>
    [ToolboxData("<{0}:ScrollScheduleSheet runat=server></{0}:ScrollScheduleSheet>")]
    [Designer("ILOG.Views.Gantt.Web.UI.Design.ScrollScheduleSheetDesigner")]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class ScrollScheduleSheet : ScrollGanttSheet
    {
        /// <summary>
        /// These delegates back the public events. Subscribers are kept here rather than on the
        /// inner control, so they are reached only through the relay handlers.
        /// </summary>
        RowLayoutStyleEventHandler rowLayoutStyle;
        QueryReservationZOrderEventHandler queryReservationZOrder;
        LayoutReservationsEventHandler layoutReservations;

        /// <summary>
        /// Constructs a new scroll schedule sheet with default properties.
        /// </summary>
        public ScrollScheduleSheet()
            : base(new Windows.Forms.ScrollScheduleSheet(false))
        {
            // The relays are attached once per instance and stay attached until Dispose. Public
            // subscribers added later are still reached, because the relays read the fields at
            // raise time.
            this.InnerControl.RowLayoutStyle += this.InnerControl_RowLayoutStyle;
            this.InnerControl.QueryReservationZOrder += this.InnerControl_QueryReservationZOrder;
            this.InnerControl.LayoutReservations += this.InnerControl_LayoutReservations;      
        }

        internal new Windows.Forms.ScrollScheduleSheet InnerControl
        {
            get
            {
                return (Windows.Forms.ScrollScheduleSheet)base.InnerControl;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:Dispose"]/*'/>
        public override void Dispose()
        {
            // Removes exactly the three relays added in the constructor, so the inner control
            // stops calling back into this object. This happens before the base disposes.
            this.InnerControl.RowLayoutStyle -= this.InnerControl_RowLayoutStyle;
            this.InnerControl.QueryReservationZOrder -= this.InnerControl_QueryReservationZOrder;
            this.InnerControl.LayoutReservations -= this.InnerControl_LayoutReservations;
            base.Dispose();
        }

        private void InnerControl_RowLayoutStyle(object sender, RowLayoutStyleEventArgs e)
        {
            // With no subscriber the inner event is dropped. Otherwise the same args object is
            // passed on, so anything a handler sets on it is visible to the inner control once the
            // call returns.
            if (this.rowLayoutStyle != null)
                this.rowLayoutStyle(this, e);
        }

        private void InnerControl_QueryReservationZOrder(object sender, QueryReservationZOrderEventArgs e)
        {
            // Same relay pattern: the sender becomes this web control and the args object is
            // passed through unchanged.
            if (this.queryReservationZOrder != null)
                this.queryReservationZOrder(this, e);
        }

        private void InnerControl_LayoutReservations(object sender, LayoutReservationsEventArgs args)
        {
           // Same relay pattern as the other two handlers.
           if (this.layoutReservations != null)
               this.layoutReservations(this, args);
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:ActivityLayoutStyle"]/*'/>
        [ViewStateProperty]
        [Category("Appearance")]
        [DefaultValue(ActivityLayoutStyle.Pretty)]
        [Description("The style of layout for activities in a schedule sheet row.")]
        public ActivityLayoutStyle ActivityLayoutStyle
        {
            get
            {
                // Forwarded to the inner control, which keeps the value.
                return this.InnerControl.ActivityLayoutStyle;
            }
            set
            {
                this.InnerControl.ActivityLayoutStyle = value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:RowLayoutStyle"]/*'/>
        [Category("Appearance")]
        [Description("Event fired to query the layout style that will "
                     + "be used to layout the reservation of a "
                     + "specified resource.")]
        public event RowLayoutStyleEventHandler RowLayoutStyle
        {
            add
            {
                // Unlike the activity sheet's events, this adds to the local delegate rather than
                // to the inner control.
                this.rowLayoutStyle += value;
            }
            remove
            {
                this.rowLayoutStyle -= value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:QueryReservationZOrder"]/*'/>
        [Description("Event fired to query the z-order of a reservation in a row.")]
        [Category("Appearance")]
        public event QueryReservationZOrderEventHandler QueryReservationZOrder
        {
            add
            {
                // Handlers receive this web control as sender through
                // InnerControl_QueryReservationZOrder.
                this.queryReservationZOrder += value;
            }
            remove
            {
                this.queryReservationZOrder -= value;
            }
        }


        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ActivityScheduleSheet:LayoutReservations"]/*'/>
        [Category("Appearance")]
        [Description("Event fired to layout reservations in a row.")]
        public event LayoutReservationsEventHandler LayoutReservations
        {
            add
            {
                // Handlers receive this web control as sender through
                // InnerControl_LayoutReservations.
                this.layoutReservations += value;
            }
            remove
            {
                this.layoutReservations -= value;
            }
        }


        // WebControl overrides

        protected override void RenderImageMapAreas(HtmlTextWriter writer)
        {
            var sheet = this.InnerControl.GanttSheet;

            int rowCount = sheet.RowCount;
            Rectangle timeBounds = sheet.TimeRectangle;
            string toolTip;

            // Walks rows from the first visible one. The break below ends the loop once a row
            // starts strictly below the time area.
            for (int row = sheet.FirstVisibleRow; row < rowCount; row++) {
                Rectangle bounds = sheet.GetRowBounds(row);

                if (bounds.Y > timeBounds.Bottom)
                    break;

                // Rows without a resource are skipped.
                IResource resource = sheet.GetResourceAt(row);

                if (resource != null) {
                    // Every reservation of the resource is considered. Ones outside the view are
                    // dropped later when their clipped area is empty.
                    foreach (IReservation reservation in resource.Reservations) {
                        IActivity activity = reservation.Activity;

                        if (this.EnableStyleToolTips) {
                            // A new Graphics is created for each reservation and released in the
                            // finally block, even if measuring a style throws.
                            Graphics graphics = this.InnerControl.CreateGraphics();
                            try {
                                ActivityBarStyleCollection barStyles
                                    = sheet.InternalGetActivityBarStyles(reservation);
                                // Reversing a copy leaves the sheet's collection in its stored
                                // order.
                                ArrayList styles
                                    = new ArrayList(barStyles); // make a copy to reverse order
                                styles.Reverse(); // symbols will take precedence over
                                // activity bars

                                foreach (ActivityBarStyle style in styles) {
                                    if (style.ShowToolTip) {
                                        // Each reservation passes its own bar's top as the origin,
                                        // not the row top. The int cast truncates, so 37.8 becomes
                                        // 37.
                                        RectangleF barBounds = sheet.GetActivityBarBounds(reservation);
                                        RectangleF rectangle = style.GetBarAndSymbolBounds(graphics,
                                                                                           reservation,
                                                                                           sheet,
                                                                                           (int)barBounds.Y);
                                        Rectangle intRect = Rectangle.Ceiling(rectangle);
                                        // An empty intersection means this style's drawing lies
                                        // outside the time area.
                                        intRect.Intersect(timeBounds);

                                        if (intRect.Width != 0 &&
                                            intRect.Height != 0) {
                                            toolTip
                                                = sheet.GetStyleToolTip(reservation, style);
                                            if (toolTip.Length != 0) {
                                                intRect.Y += sheet.Top;
                                                AddToolTipMapArea(writer, intRect, toolTip, null);
                                            }
                                        }
                                    }
                                }
                            } finally {
                                // Manual disposal here matches the using block in the reservation
                                // sheet.
                                if (graphics != null)
                                    graphics.Dispose();
                            }
                        } else {
                            // Fallback without style tooltips: one area for the bar, labelled with
                            // the activity's tooltip.
                            RectangleF rect = sheet.GetActivityBarBounds(reservation);
                            Rectangle iRect = Rectangle.Ceiling(rect);
                            iRect.Intersect(timeBounds);

                            if (iRect.Width != 0 && iRect.Height != 0) {
                                toolTip = sheet.GetActivityToolTip(activity);
                                if (toolTip.Length != 0) {
                                    iRect.Y += sheet.Top;
                                    AddToolTipMapArea(writer, iRect, toolTip, null);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
