namespace ILOG.Views.Gantt.Windows.Forms
{
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Windows.Forms;

    /// <summary>
    /// A row controller whose rows are objects of a Gantt model.
    /// </summary>
    public interface IGanttRowController : IRowController
    {
        IGanttModel GanttModel { get; }
    }

    /// <summary>
    /// A row controller whose rows are activities.
    /// </summary>
    public interface IActivityRowController : IGanttRowController
    {
        /// <summary>
        /// The activity of a row, or null.
        /// </summary>
        IActivity GetActivityAt(int rowIndex);

        IActivity GetCurrentActivity();

        IActivity[] GetSelectedActivities();
    }

    /// <summary>
    /// A row controller whose rows are reservations, under their resources.
    /// </summary>
    public interface IReservationRowController : IGanttRowController
    {
        /// <summary>
        /// The reservation of a row, or null.
        /// </summary>
        IReservation GetReservationAt(int rowIndex);

        IReservation GetCurrentReservation();

        IReservation[] GetSelectedReservations();
    }
}
