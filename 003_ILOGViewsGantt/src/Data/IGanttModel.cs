using System;
using System.Collections;

namespace ILOG.Views.Gantt.Data {

	/// <summary>
	/// The data of a Gantt chart: activities in a tree, resources, the reservations of
	/// resources by activities and the constraints between activities.
	/// </summary>
	/// <remarks>
	/// The application implements these interfaces over its own data. The charts change the
	/// model only through the lists these interfaces return (moving, adding and removing
	/// activities and reservations) and through <see cref="IActivity.TimeInterval"/>.
	/// </remarks>
	public interface IGanttModel {
		/// <summary>
		/// The top-level activities, in display order.
		/// </summary>
		IList Activities { get; }

		/// <summary>
		/// The resources, in display order.
		/// </summary>
		IList Resources { get; }

		/// <summary>
		/// The activity with an ID, or null.
		/// </summary>
		IActivity FindActivity(string id);

		/// <summary>
		/// The reservation of a resource by an activity, or null.
		/// </summary>
		IReservation FindReservation(string activityID, string resourceID);

		/// <summary>
		/// Creates an activity that is not yet in the model; the caller adds it to a list.
		/// </summary>
		IActivity CreateActivity(string id, string name, DateTimeInterval interval);
	}

	/// <summary>
	/// A task with a time interval; it may hold child activities.
	/// </summary>
	public interface IActivity {
		string ID { get; }

		string Name { get; }

		/// <summary>
		/// A note about the activity (may be null or empty).
		/// </summary>
		string Info { get; }

		DateTime StartTime { get; }

		DateTime EndTime { get; }

		TimeSpan Duration { get; }

		DateTimeInterval TimeInterval { get; set; }

		/// <summary>
		/// The part of the work done, from 0 to 1.
		/// </summary>
		double WorkComplete { get; }

		/// <summary>
		/// The parent activity, or null for a top-level activity.
		/// </summary>
		IActivity ParentActivity { get; set; }

		/// <summary>
		/// The child activities (IActivity), in display order.
		/// </summary>
		IList ChildActivities { get; }

		/// <summary>
		/// The reservations (IReservation) of resources by this activity.
		/// </summary>
		IList Reservations { get; }

		/// <summary>
		/// The constraints (IConstraint) whose FromActivity is this activity.
		/// </summary>
		IList FromConstraints { get; }

		/// <summary>
		/// The constraints (IConstraint) whose ToActivity is this activity.
		/// </summary>
		IList ToConstraints { get; }
	}

	/// <summary>
	/// A resource (a person, a machine...) reserved by activities.
	/// </summary>
	public interface IResource {
		string ID { get; }

		string Name { get; }

		/// <summary>
		/// A note about the resource (may be null or empty).
		/// </summary>
		string Info { get; }

		/// <summary>
		/// The reservations (IReservation) of this resource, in display order.
		/// </summary>
		IList Reservations { get; }
	}

	/// <summary>
	/// The use of a resource by an activity.
	/// </summary>
	public interface IReservation {
		IActivity Activity { get; }

		IResource Resource { get; }
	}

	/// <summary>
	/// Which ends of two activities a constraint orders.
	/// </summary>
	public enum ConstraintType {
		/// <summary>The second activity starts after the end of the first.</summary>
		EndToStart,
		/// <summary>The second activity starts after the start of the first.</summary>
		StartToStart,
		/// <summary>The second activity ends after the end of the first.</summary>
		EndToEnd,
		/// <summary>The second activity ends after the start of the first.</summary>
		StartToEnd
	}

	/// <summary>
	/// An order between two activities.
	/// </summary>
	public interface IConstraint {
		IActivity FromActivity { get; }

		IActivity ToActivity { get; }

		ConstraintType Type { get; }
	}
}
