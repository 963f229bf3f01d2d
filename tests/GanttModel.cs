/*
 * Provides an in-memory IGanttModel for the tests, built from ArrayList collections that hold the
 * activity tree, the resources and the links. Add creates each activity through CreateActivity and
 * puts it either in the top-level list or in its parent's children. Resource and Constraint create
 * GLink objects and register each one on both sides, so links can be followed from either end.
 * FindActivity searches the tree depth first, and Small builds the fixed scenario the other test
 * classes start from.
 */
using System;
using System.Collections;
using ILOG.Views.Gantt;
using ILOG.Views.Gantt.Data;

namespace Tests
{
	// A small Gantt model for the tests: activities in a tree, resources, reservations and
	// constraints kept in plain lists.
	public class GActivity : IActivity
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public string Info { get; set; }
		public DateTimeInterval TimeInterval { get; set; }
		/// <summary>
		/// Start, end and duration are all derived from TimeInterval, so replacing the interval
		/// moves all three.
		/// </summary>
		public DateTime StartTime { get { return TimeInterval.Start; } }
		public DateTime EndTime { get { return TimeInterval.End; } }
		public TimeSpan Duration { get { return TimeInterval.Duration; } }
		public double WorkComplete { get; set; }
		public IActivity ParentActivity { get; set; }
		public IList ChildActivities { get; } = new ArrayList();
		public IList Reservations { get; } = new ArrayList();
		public IList FromConstraints { get; } = new ArrayList();
		public IList ToConstraints { get; } = new ArrayList();
		/// <summary>
		/// The row listings in the tests read this name.
		/// </summary>
		public override string ToString() { return Name; }
	}

	public class GResource : IResource
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public string Info { get; set; }
		public IList Reservations { get; } = new ArrayList();
		public override string ToString() { return Name; }
	}

	/// <summary>
	/// One class serves as both reservation and constraint: a reservation sets Activity and
	/// Resource, a constraint sets FromActivity, ToActivity and Type, and the other members stay
	/// null.
	/// </summary>
	public class GLink : IReservation, IConstraint
	{
		public IActivity Activity { get; set; }
		public IResource Resource { get; set; }
		public IActivity FromActivity { get; set; }
		public IActivity ToActivity { get; set; }
		public ConstraintType Type { get; set; }
		/// <summary>
		/// Prints as resource/activity, for example r1/a.
		/// </summary>
		public override string ToString() { return Resource + "/" + Activity; }
	}

	public class GModel : IGanttModel
	{
		public static readonly DateTime Day = new DateTime(2024, 3, 4);	// a Monday
		public IList Activities { get; } = new ArrayList();
		public IList Resources { get; } = new ArrayList();

		/// <summary>
		/// startHour and hours are offsets from Day, so Add(p, "a", 8, 4) gives 8h to 12h.
		/// </summary>
		public GActivity Add(GActivity parent, string name, int startHour, int hours)
		{
			var a = (GActivity)CreateActivity(name, name, new DateTimeInterval(Day.AddHours(startHour), TimeSpan.FromHours(hours)));
			a.ParentActivity = parent;
			(parent == null ? Activities : parent.ChildActivities).Add(a);
			return a;
		}

		public GResource Resource(string name, params GActivity[] activities)
		{
			var r = new GResource { ID = name, Name = name };
			Resources.Add(r);
			foreach (GActivity a in activities)
			{
				var link = new GLink { Activity = a, Resource = r };
				r.Reservations.Add(link);
				a.Reservations.Add(link);
			}
			return r;
		}

		public GLink Constraint(GActivity from, GActivity to, ConstraintType type)
		{
			var c = new GLink { FromActivity = from, ToActivity = to, Type = type };
			from.FromConstraints.Add(c);
			to.ToConstraints.Add(c);
			return c;
		}

		public IActivity CreateActivity(string id, string name, DateTimeInterval interval)
		{
			return new GActivity { ID = id, Name = name, TimeInterval = interval };
		}

		public IActivity FindActivity(string id) { return Find(Activities, id); }

		static IActivity Find(IList list, string id)
		{
			foreach (IActivity a in list)
			{
				// Preorder search: each node is checked before its children, so the first match in
				// list order wins, and null comes back when no activity has the ID.
				IActivity found = a.ID == id ? a : Find(a.ChildActivities, id);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Scans every reservation of every resource; the resource ID is tested inside the inner
		/// loop, and null is returned when no pair matches.
		/// </summary>
		public IReservation FindReservation(string activityID, string resourceID)
		{
			foreach (IResource r in Resources)
				foreach (IReservation link in r.Reservations)
					if (r.ID == resourceID && link.Activity.ID == activityID) return link;
			return null;
		}

		//  p(8h,+10h) > a(8h,+4h), b(13h,+4h);  c(9h,+8h);  a -> b end to start
		public static GModel Small()
		{
			var m = new GModel();
			GActivity p = m.Add(null, "p", 8, 10), a = m.Add(p, "a", 8, 4), b = m.Add(p, "b", 13, 4);
			m.Add(null, "c", 9, 8);
			// The model's only constraint: a must end before b starts, which holds with a ending
			// at 12h and b starting at 13h.
			m.Constraint(a, b, ConstraintType.EndToStart);
			m.Resource("r1", a, b);
			// r2 is created with no reservations.
			m.Resource("r2");
			return m;
		}
	}
}
