using System;
using System.Collections;

namespace ILOG.Views.Gantt.Data {

	/// <summary>
	/// Helpers over the Gantt model interfaces.
	/// </summary>
	public static class GanttModelUtil {
		/// <summary>
		/// The constraints from or to an activity whose order its activities do not keep.
		/// </summary>
		public static IConstraint[] GetViolatedConstraints(IActivity activity) {
			ArrayList violated = new ArrayList();
			AddViolated(activity.FromConstraints, violated);
			AddViolated(activity.ToConstraints, violated);
			return (IConstraint[])violated.ToArray(typeof(IConstraint));
		}

		private static void AddViolated(IList constraints, ArrayList violated) {
			if (constraints == null)
				return;
			foreach (IConstraint constraint in constraints) {
				if (IsViolated(constraint) && !violated.Contains(constraint))
					violated.Add(constraint);
			}
		}

		/// <summary>
		/// True when the ordered end of the second activity comes before the ordered end of the
		/// first.
		/// </summary>
		internal static bool IsViolated(IConstraint constraint) {
			IActivity from = constraint.FromActivity, to = constraint.ToActivity;
			if (from == null || to == null)
				return false;
			switch (constraint.Type) {
			case ConstraintType.StartToStart:
				return to.StartTime < from.StartTime;
			case ConstraintType.EndToEnd:
				return to.EndTime < from.EndTime;
			case ConstraintType.StartToEnd:
				return to.EndTime < from.StartTime;
			default:
				return to.StartTime < from.EndTime;
			}
		}
	}
}
