namespace ILOG.Views.Gantt.Web.UI {
    using System;
    using System.Drawing;
    using System.Web.UI;
    using System.Collections;
    using System.ComponentModel;
    using System.Web.UI.HtmlControls;

    using ILOG.Views.Internal;
    using ILOG.Views.Gantt.Windows.Forms;
    using ILOG.Views.Gantt.Data;

    /// <summary>
    /// A Web control that displays and edits reservations along
    /// a time scale.
    /// </summary>
    /// <design_time_html>
    /// <![CDATA[
    /// <asp:ReservationChart runat=server Width="450px" Height="90px"></asp:ReservationChart>
    /// ]]>
    /// </design_time_html>
    /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.ReservationChart"/>
    /// <seealso cref="HierarchyChart"/>
    [ToolboxData("<{0}:ReservationChart runat=server></{0}:ReservationChart>")]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class ReservationChart : HierarchyChart, IReservationRowController, IGanttRowController{
        /// <summary>
        /// Standard constructor.
        /// </summary>
        public ReservationChart() : base(new ILOG.Views.Gantt.Windows.Forms.ReservationChart(false)) {
        }                     

        /// <summary>
        /// This cast is valid because the constructor always passes a Windows Forms
        /// ReservationChart.
        /// </summary>
        internal new ILOG.Views.Gantt.Windows.Forms.ReservationChart InnerControl {
            get {
                return (ILOG.Views.Gantt.Windows.Forms.ReservationChart)base.InnerControl;
            }
        }
        
        /// <summary>
        /// Forwards GetReservationAt() to inner control.
        /// </summary>
        public IReservation GetReservationAt(int rowIndex) {
            return this.InnerControl.GetReservationAt(rowIndex);
        }

        /// <summary>
        /// Forwards GetSelectedReservations() to inner control.
        /// </summary>
        public IReservation[] GetSelectedReservations() {
            return this.InnerControl.GetSelectedReservations();
        }

        /// <summary>
        /// Forwards GetCurrentReservation() to inner control.
        /// </summary>
        public IReservation GetCurrentReservation() {
            return this.InnerControl.GetCurrentReservation();
        }

        /// <summary>
        /// Forwards GetRowHeight() to inner control.
        /// </summary>
        public int GetRowHeight(IReservation reservation) {
            return this.InnerControl.GetRowHeight(reservation);
        }

        /// <summary>
        /// Forwards SetRowHeight() to inner control.
        /// </summary>
        public void SetRowHeight(IReservation reservation, int height) {
            this.InnerControl.SetRowHeight(reservation, height);
        }

        /// <summary>
        /// Forwards IsExpanded() to inner control.
        /// </summary>
        public bool IsExpanded(IReservation reservation) {
            return this.InnerControl.GanttTable.IsRowExpanded(reservation);
        }

        /// <summary>
        /// Forwards Expand() to inner control.
        /// </summary>
        public void Expand(IReservation reservation) {
            this.InnerControl.GanttTable.ExpandRow(reservation);
        }

        /// <summary>
        /// Forwards Collapse() to inner control.
        /// </summary>
        public void Collapse(IReservation reservation) {
            this.InnerControl.GanttTable.CollapseRow(reservation);
        }

        /// <summary>
        /// Forwards IsRowVisible() to inner control.
        /// </summary>
        public bool IsRowVisible(IReservation reservation) {
            return this.InnerControl.GanttTable.IsRowVisible(reservation);
        }

        /// <summary>
        /// Forwards ExpandAll() to inner control.
        /// </summary>
        public void ExpandAll(IReservation reservation) {
            this.InnerControl.GanttTable.ExpandAll(reservation);
        }

        /// <summary>
        /// Forwards CollapseAll() to inner control.
        /// </summary>
        public void CollapseAll(IReservation reservation) {
            this.InnerControl.GanttTable.CollapseAll(reservation);
        }
        
        /// <summary>
        /// A reservation ID is the resource ID, this separator, then the activity ID. For example,
        /// resource "R1" and activity "A2" give "R1_&amp;_A2".
        /// </summary>
        private static readonly string ReservationSeparator = "_&_";

        /// <summary>
        /// Gets the ID of a reservation or of a group.
        /// </summary>
        /// <param name="o">The value from which to extract the ID.</param>
        /// <returns>The ID or null.</returns>
        protected override string GetIDFromValue(object o) {
            IReservation reservation = o as IReservation;
            if (reservation != null) {
                // Both Resource and Activity must be non-null here. The key joins the two IDs
                // because one activity can be reserved on several resources.
                return reservation.Resource.ID + ReservationSeparator + reservation.Activity.ID;
            } else {
                return PropertyDescriptorUtil.GetGroupID(o);
            }
        }        
 
		/// <summary>
		/// Finds the reservation or the group associated with the specified ID.
		/// </summary>
		/// <param name="id">The ID of the object to find.</param>
		/// <returns>The object found or null.</returns>
        protected override object GetValueFromID(string id) {
            if (this.GanttModel == null) {
                return null;
            }
            // The split happens at the first separator, so a resource ID that itself contains the
            // separator would divide at the wrong point. Everything after the first separator is
            // taken as the activity ID.
            int index = id.IndexOf(ReservationSeparator);
            if (index != -1) {
                string resourceID = id.Substring(0, index);
                string activityID = id.Substring(index + ReservationSeparator.Length);
                // Note the argument order: the activity ID comes first and the resource ID second,
                // the reverse of how the key is built.
                object o = this.GanttModel.FindReservation(activityID, resourceID);
                if (o != null) {
                    return o;
                }
            }
            // It could be a group
            return this.InnerControl.GanttTable.TreeModelView.FindGroup(id);
        }

        /// <summary>
        /// Writes the image map areas for the Gantt chart.
        /// </summary>
        /// <param name="writer">An HTML text writer.</param>
        protected override void RenderImageMapAreas(HtmlTextWriter writer) {
            base.RenderImageMapAreas(writer);

            int rowCount = this.RowCount;
            Rectangle rect = this.InnerControl.GanttSheet.TimeRectangle;
            for(int i = this.InnerControl.GanttSheet.FirstVisibleRow; i < rowCount; i++) {
                Rectangle bounds = this.InnerControl.GanttSheet.GetRowBounds(i);
                if (bounds.Y > rect.Bottom) {
                    break;
                }
                // Rows here are reservations, and the activity is kept for the whole-bar tooltip
                // further down.
                IReservation reservation = this.InnerControl.GanttSheet.GetReservationAt(i);
                if (reservation != null) {
                    IActivity activity = reservation.Activity;
                    if (this.EnableStyleToolTips) {
                        using(Graphics graph = this.InnerControl.CreateGraphics()) {
                            // Bar styles and bounds are resolved per reservation, so the same
                            // activity can get different areas on different resource rows.
                            ActivityBarStyleCollection styles = this.InnerControl.GanttSheet.InternalGetActivityBarStyles(reservation);
                            System.Collections.ArrayList list = new System.Collections.ArrayList(styles);
                            list.Reverse();
                            foreach (ActivityBarStyle style in list) {
                                if (style.ShowToolTip) {
                                    RectangleF s = style.GetBarAndSymbolBounds(graph, reservation, this.InnerControl.GanttSheet, bounds.Y);
                                    Rectangle r = Rectangle.Ceiling(s);
                                    r.Intersect(rect);
                                    if (r.Width != 0 && r.Height != 0) {
                                        string text = this.InnerControl.GanttSheet.GetStyleToolTip(reservation, style);
                                        if (text.Length != 0) {
                                            r.X += this.InnerControl.ScrollGanttSheet.Left;
                                            r.Y += this.InnerControl.GanttSheet.Top;
                                            this.AddToolTipMapArea(writer, r, text, null);
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        RectangleF bbox = this.InnerControl.GanttSheet.GetActivityBarBounds(reservation);
                        Rectangle r = Rectangle.Ceiling(bbox);
                        r.Intersect(rect);
                        if (r.Width != 0 && r.Height != 0) {
                            // In the whole-bar case the tooltip text comes from the activity, not
                            // the reservation, so every reservation of one activity shows the same
                            // text.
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
        /// Moves a reservation up.
        /// </summary>
        public void MoveReservationUp(IReservation reservation) {
            this.InnerControl.MoveReservationUp(reservation);
        }

        /// <summary>
        /// Moves a reservation down.
        /// </summary>
        public void MoveReservationDown(IReservation reservation) {
            this.InnerControl.MoveReservationDown(reservation);
        }
    }
}
