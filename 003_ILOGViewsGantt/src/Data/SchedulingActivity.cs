using System;
using System.Collections;
using System.Text;

namespace ILOG.Views.Gantt.Data {

	/// <summary>
	/// The date constraints a scheduled activity can have.
	/// </summary>
	public enum ActivityConstraintType {
		AsSoonAsPossible,
		AsLateAsPossible,
		MustStartOn,
		MustFinishOn,
		StartNoEarlierThan,
		StartNoLaterThan,
		FinishNoEarlierThan,
		FinishNoLaterThan,
		NotSet
	}

	/// <summary>
	/// An activity that is scheduled with a date constraint and, optionally, its own calendar.
	/// </summary>
	public abstract class SchedulingActivity : IActivity {
		public abstract string ID { get; }
		public abstract string Name { get; }
		public abstract string Info { get; }
		public abstract DateTime StartTime { get; }
		public abstract DateTime EndTime { get; }
		public abstract TimeSpan Duration { get; }
		public abstract DateTimeInterval TimeInterval { get; set; }
		public abstract double WorkComplete { get; }
		public abstract IActivity ParentActivity { get; set; }
		public abstract IList ChildActivities { get; }
		public abstract IList Reservations { get; }
		public abstract IList FromConstraints { get; }
		public abstract IList ToConstraints { get; }

		/// <summary>
		/// The date constraint of the activity.
		/// </summary>
		public abstract ActivityConstraintType Constraint { get; }

		/// <summary>
		/// The date of the constraint, for the constraints that have one.
		/// </summary>
		public abstract DateTime ConstraintDate { get; }

		/// <summary>
		/// The calendar of the activity, or null when it uses the calendar of its model.
		/// </summary>
		public abstract WorkCalendar Calendar { get; }

		/// <summary>
		/// The name of a constraint type as shown to the user: "MustStartOn" gives
		/// "Must Start On".
		/// </summary>
		public static string GetActivityConstraintTypeDisplayName(ActivityConstraintType type) {
			string name = type.ToString();
			StringBuilder text = new StringBuilder(name.Length + 4);
			for (int i = 0; i < name.Length; i++) {
				if (i > 0 && Char.IsUpper(name[i]))
					text.Append(' ');
				text.Append(name[i]);
			}
			return text.ToString();
		}
	}
}
