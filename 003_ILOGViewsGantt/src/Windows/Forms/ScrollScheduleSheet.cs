/*
 * Lays out the sheet rows of a schedule view, where each resource row holds the bars of all its
 * reservations. ScrollScheduleSheet builds a ScheduleSheet as its sheet and forwards its layout
 * style and three layout events to it. For each row, ScheduleSheet keeps the reservations that
 * have an activity, sorts them by start time and assigns lanes. It then lets LayoutReservations
 * handlers see the lanes, splits the row height among the lanes and asks QueryReservationZOrder
 * for each bar's order. The results come back as matching items and areas, with the bars in
 * z-order.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;

    using ILOG.Views.Gantt.Data;

    /// <summary>
    /// A scrollable sheet whose rows are resources, each showing the bars of all its
    /// reservations, in lanes when they overlap.
    /// </summary>
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class ScrollScheduleSheet : ScrollGanttSheet
    {
        public ScrollScheduleSheet() : this(true)
        {
        }

        internal ScrollScheduleSheet(bool checkLicense) : base(checkLicense)
        {
        }

        protected override GanttSheet CreateGanttSheet()
        {
            return new ScheduleSheet();
        }

        private ScheduleSheet ScheduleSheet
        {
            get { return (ScheduleSheet)GanttSheet; }
        }

        [Category("Appearance")]
        [DefaultValue(ActivityLayoutStyle.Pretty)]
        [Description("The style of layout for activities in a schedule sheet row.")]
        public ActivityLayoutStyle ActivityLayoutStyle
        {
            // The style is stored on the inner sheet, so reading it before the sheet exists is not
            // possible here.
            get { return ScheduleSheet.ActivityLayoutStyle; }
            set { ScheduleSheet.ActivityLayoutStyle = value; }
        }

        [Category("Appearance")]
        [Description("Event fired to query the layout style that will be used to layout the reservation of a specified resource.")]
        public event RowLayoutStyleEventHandler RowLayoutStyle
        {
            add { ScheduleSheet.RowLayoutStyle += value; }
            remove { ScheduleSheet.RowLayoutStyle -= value; }
        }

        [Category("Appearance")]
        [Description("Event fired to query the z-order of a reservation in a row.")]
        public event QueryReservationZOrderEventHandler QueryReservationZOrder
        {
            add { ScheduleSheet.QueryReservationZOrder += value; }
            remove { ScheduleSheet.QueryReservationZOrder -= value; }
        }

        [Category("Appearance")]
        [Description("Event fired to layout reservations in a row.")]
        public event LayoutReservationsEventHandler LayoutReservations
        {
            add { ScheduleSheet.LayoutReservations += value; }
            remove { ScheduleSheet.LayoutReservations -= value; }
        }
    }

    /// <summary>
    /// The sheet of a ScrollScheduleSheet: a row of a resource shows its reservations in
    /// lanes.
    /// </summary>
    internal class ScheduleSheet : GanttSheet
    {
        private ActivityLayoutStyle _layoutStyle = ActivityLayoutStyle.Pretty;

        public event RowLayoutStyleEventHandler RowLayoutStyle;

        public event QueryReservationZOrderEventHandler QueryReservationZOrder;

        public event LayoutReservationsEventHandler LayoutReservations;

        public ScheduleSheet() : base(false)
        {
        }

        public ActivityLayoutStyle ActivityLayoutStyle
        {
            get { return _layoutStyle; }
            set
            {
                _layoutStyle = value;
                InternalInvalidate();
            }
        }

        /// <summary>
        /// Lays the reservations of a resource row out in lanes: with the Pretty style each goes
        /// to the first lane free at its start; items are given in drawing (z) order.
        /// </summary>
        internal override void LayoutRow(int row, ArrayList items, ArrayList areas)
        {
            // A row with no resource, or a resource without a reservation list, gets the base
            // layout instead.
            IResource resource = GetResourceAt(row);
            if (resource == null || resource.Reservations == null)
            {
                base.LayoutRow(row, items, areas);
                return;
            }
            ArrayList reservations = new ArrayList();
            // Reservations without an activity are dropped here because StartComparer reads
            // Activity.StartTime and would fail on them.
            foreach (IReservation reservation in resource.Reservations)
                if (reservation.Activity != null)
                    reservations.Add(reservation);
            reservations.Sort(new StartComparer());
            int[] lanes = new int[reservations.Count];
            // The control-wide style is the default, and a RowLayoutStyle handler may choose
            // another style for this resource.
            RowLayoutStyleEventArgs style = new RowLayoutStyleEventArgs(resource, _layoutStyle);
            if (RowLayoutStyle != null)
                RowLayoutStyle(this, style);
            // For example, activities A 8–10, B 9–11 and C 10–12 give lanes 0, 1 and 0. B starts
            // before A's lane ends, but C starts exactly when lane 0 ends. A lane counts as free
            // once its last end is not after the start.
            if (style.LayoutStyle == ActivityLayoutStyle.Pretty)
            {
                ArrayList laneEnds = new ArrayList();
                for (int i = 0; i < lanes.Length; i++)
                {
                    IActivity activity = ((IReservation)reservations[i]).Activity;
                    int lane = 0;
                    while (lane < laneEnds.Count && (DateTime)laneEnds[lane] > activity.StartTime)
                        lane++;
                    if (lane == laneEnds.Count)
                        laneEnds.Add(activity.EndTime);
                    else
                        laneEnds[lane] = activity.EndTime;
                    lanes[i] = lane;
                }
            }
            // The LayoutReservations handlers receive the start-sorted reservations and the lanes
            // chosen so far. With a style other than Pretty, every lane is still 0 at this point.
            IReservation[] array = (IReservation[])reservations.ToArray(typeof(IReservation));
            if (LayoutReservations != null)
                LayoutReservations(this, new LayoutReservationsEventArgs(resource, array, lanes));
            // The lane count is read after the handlers have run and is at least 1, which keeps
            // the division below from dividing by zero.
            int laneCount = 1;
            foreach (int lane in lanes)
                laneCount = Math.Max(laneCount, lane + 1);
            Rectangle bounds = GetRowBounds(row);
            // Integer division leaves the remainder of the row unused. For example, a row 41
            // pixels high with 2 lanes gives lanes 20 pixels high, with one pixel left at the
            // bottom.
            int height = bounds.Height / laneCount;
            int[] orders = new int[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                QueryReservationZOrderEventArgs e = new QueryReservationZOrderEventArgs(array[i], i);
                if (QueryReservationZOrder != null)
                    QueryReservationZOrder(this, e);
                orders[i] = e.ZOrder;
            }
            int[] order = new int[array.Length];
            for (int i = 0; i < order.Length; i++)
                order[i] = i;
            // The indices are sorted by their z-order keys, with the keys taken from a copy.
            // Array.Sort is not stable, so bars with equal z-orders may come out in any order
            // among themselves.
            Array.Sort((int[])orders.Clone(), order);
            foreach (int i in order)
            {
                items.Add(array[i]);
                // Each bar spans the full row width and the height of its lane. Its position in
                // items is its drawing position.
                areas.Add(new Rectangle(bounds.X, bounds.Y + lanes[i] * height, bounds.Width, height));
            }
        }

        /// <summary>
        /// A reservation, or an activity, is shown in the row of its resource.
        /// </summary>
        internal override int GetRowOf(object item)
        {
            IReservation reservation = item as IReservation;
            if (reservation != null)
                return base.GetRowOf(reservation.Resource);
            IActivity activity = item as IActivity;
            // An activity goes to the row of the first of its reservations whose resource has a
            // row (index 0 or more). Otherwise it falls through to the base lookup.
            if (activity != null && activity.Reservations != null)
            {
                foreach (IReservation r in activity.Reservations)
                {
                    int row = base.GetRowOf(r.Resource);
                    if (row >= 0)
                        return row;
                }
            }
            return base.GetRowOf(item);
        }

        private class StartComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return ((IReservation)x).Activity.StartTime.CompareTo(((IReservation)y).Activity.StartTime);
            }
        }
    }
}
