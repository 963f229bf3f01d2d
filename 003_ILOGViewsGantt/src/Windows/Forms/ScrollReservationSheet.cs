namespace ILOG.Views.Gantt.Windows.Forms
{
    using System.ComponentModel;

    /// <summary>
    /// A scrollable sheet whose rows are reservations under their resources: each reservation
    /// row shows the bar of its activity.
    /// </summary>
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class ScrollReservationSheet : ScrollGanttSheet
    {
        public ScrollReservationSheet() : this(true)
        {
        }

        internal ScrollReservationSheet(bool checkLicense) : base(checkLicense)
        {
        }

        protected override GanttSheet CreateGanttSheet()
        {
            return new GanttSheet(false);
        }
    }
}
