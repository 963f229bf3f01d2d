/*
 * Wraps a Windows Forms scroll reservation sheet as a web control and renders HTML image-map areas
 * for the reservation shown in each visible row. Rows are walked from the first visible one until
 * a row starts below the time area. With EnableStyleToolTips set, each bar style that shows
 * tooltips gets its own area, with a Graphics object created per reservation to measure bars and
 * symbols. Otherwise one area covers the whole activity bar and carries the activity's tooltip.
 * Areas are clipped to the time area and skipped when empty or when their tooltip is empty.
 */
namespace ILOG.Views.Gantt.Web.UI
{
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Web.UI;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Gantt.Windows.Forms;
    using ILOG.Views.Internal;
    using ILOG.Views.Web.UI;

    /// <summary>
    /// Provides a scrollable viewer for a reservation sheet.
    /// </summary>
    [ToolboxData("<{0}:ScrollReservationSheet runat=server></{0}:ScrollReservationSheet>")]
    [Designer("ILOG.Views.Gantt.Web.UI.Design.ScrollReservationSheetDesigner")]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class ScrollReservationSheet : ScrollGanttSheet
    {
        /// <summary>
        /// Constructs a new scroll reservation sheet with default properties.
        /// </summary>
        public ScrollReservationSheet()
            : base(new Windows.Forms.ScrollReservationSheet(false))
        {
        }

        /// <summary>
        /// The cast relies on the constructor having passed a Windows.Forms.ScrollReservationSheet
        /// to the base.
        /// </summary>
        internal new Windows.Forms.ScrollReservationSheet InnerControl
        {
            get
            {
                return (Windows.Forms.ScrollReservationSheet)base.InnerControl;
            }
        }


        // WebControl overrides

        protected override void RenderImageMapAreas(HtmlTextWriter writer)
        {
            var sheet = this.InnerControl.GanttSheet;

            int rowCount = sheet.RowCount;
            Rectangle timeBounds = sheet.TimeRectangle;
            string toolTip;

            for (int row = sheet.FirstVisibleRow; row < rowCount; row++) {
                Rectangle bounds = sheet.GetRowBounds(row);

                // The stop test is strict, so a row starting exactly at the time-area bottom is
                // still processed.
                if (bounds.Y > timeBounds.Bottom)
                    break;

                // Each row yields at most one reservation here. Rows without one are skipped.
                IReservation reservation = sheet.GetReservationAt(row);

                if (reservation != null) {
                    IActivity activity = reservation.Activity;

                    if (this.EnableStyleToolTips) {
                        // The using block disposes the Graphics after each reservation, including
                        // when a style throws.
                        using (Graphics graphics = this.InnerControl.CreateGraphics()) {
                            ActivityBarStyleCollection barStyles
                                = sheet.InternalGetActivityBarStyles(reservation);
                            // Reversing a copy leaves the sheet's own collection order untouched.
                            // Styles A, B, C are emitted as C, B, A.
                            ArrayList styles
                                = new ArrayList(barStyles); // make a copy to reverse order
                            styles.Reverse(); // symbols will take precedence over
                            // activity bars

                            foreach (ActivityBarStyle style in styles) {
                                if (style.ShowToolTip) {
                                    // The row's top is passed as the vertical origin for measuring
                                    // this style's bar and symbol.
                                    RectangleF rectangle = style.GetBarAndSymbolBounds(graphics,
                                                                                       reservation,
                                                                                       sheet,
                                                                                       bounds.Y);
                                    Rectangle intRect = Rectangle.Ceiling(rectangle);
                                    intRect.Intersect(timeBounds);

                                    if (intRect.Width != 0 &&
                                        intRect.Height != 0) {
                                        // The tooltip is fetched only once the clipped area is
                                        // known to be non-empty.
                                        toolTip
                                            = sheet.GetStyleToolTip(reservation, style);
                                        if (toolTip.Length != 0) {
                                            intRect.Y += sheet.Top;
                                            AddToolTipMapArea(writer, intRect, toolTip, null);
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        // The area is measured from the reservation, but its text comes from the
                        // reservation's activity.
                        RectangleF rect = sheet.GetActivityBarBounds(reservation);
                        Rectangle iRect = Rectangle.Ceiling(rect);
                        iRect.Intersect(timeBounds);

                        if (iRect.Width != 0 && iRect.Height != 0) {
                            toolTip = sheet.GetActivityToolTip(activity);
                            if (toolTip.Length != 0) {
                                // Only Y is shifted by sheet.Top, as in the style branch.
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
