using System;
using System.Collections;
using System.ComponentModel;

using ILOG.Views.Gantt.Data;
using ILOG.Views.Windows.Forms;

namespace ILOG.Views.Gantt.Windows.Forms {
    /// <summary>
    /// A chart showing the resources of a Gantt model in a table, each with its reservations,
    /// and the bars of their activities beside it.
    /// </summary>
    [
    ToolboxItem(typeof(WinToolboxItem)),
    LicenseProvider(typeof(ILOGWinFormsLicenseProvider))
    ]
    public class ReservationChart : HierarchyChart, IReservationRowController {

        /// <summary>
        /// Creates a chart; the license is checked.
        /// </summary>
        public ReservationChart() : this(true) {
        }

        internal ReservationChart(bool checkLicense) : base(checkLicense) {
        }

        protected override GanttTable CreateGanttTable() {
            return new GanttTable(false, true);
        }

        protected override ScrollGanttSheet CreateScrollGanttSheet() {
            return new ScrollReservationSheet(false);
        }

        public IReservation GetReservationAt(int rowIndex) {
            return GanttTable.GetReservationAt(rowIndex);
        }

        public IReservation GetCurrentReservation() {
            return GanttTable.GetCurrentReservation();
        }

        public IReservation[] GetSelectedReservations() {
            return GanttTable.GetSelectedReservations();
        }

        public int GetRowHeight(IReservation reservation) {
            return GanttTable.GetRowHeight((object)reservation);
        }

        public void SetRowHeight(IReservation reservation, int height) {
            GanttTable.SetRowHeight((object)reservation, height);
        }

        public void MoveReservationUp(IReservation reservation) {
            MoveReservation(reservation, -1);
        }

        public void MoveReservationDown(IReservation reservation) {
            MoveReservation(reservation, 1);
        }

        // Swaps a reservation with the previous (-1) or next (1) one of its resource.
        private void MoveReservation(IReservation reservation, int step) {
            IList list = reservation.Resource.Reservations;
            int index = list.IndexOf(reservation);
            if (index < 0 || index + step < 0 || index + step >= list.Count) {
                return;
            }
            list.RemoveAt(index);
            list.Insert(index + step, reservation);
            GanttTable.StructureChanged();
        }
    }
}
