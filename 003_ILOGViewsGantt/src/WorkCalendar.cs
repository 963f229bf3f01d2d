using System;
using System.ComponentModel;

namespace ILOG.Views.Gantt {

	/// <summary>
	/// A calendar of working times: for each day of the week, the periods of the day that are
	/// worked.
	/// </summary>
	/// <remarks>
	/// The predefined <see cref="Standard"/> calendar works Monday to Friday from 8:00 to
	/// 12:00 and from 13:00 to 17:00. A working period ending at midnight continues with a
	/// period starting at midnight on the next day.
	/// </remarks>
	[ToolboxItem(false)]
	public class WorkCalendar : Component {
		private static readonly WorkCalendar _standard = new WorkCalendar("Standard", true);

		private string _name;
		private bool _predefined;
		// The working periods of each day, indexed by DayOfWeek, as sorted pairs of start and end
		// times of day.
		private TimeSpan[][] _days = new TimeSpan[7][];

		/// <summary>
		/// Occurs when the name or the working times of the calendar change.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Constructs a calendar with the working times of the standard calendar.
		/// </summary>
		public WorkCalendar(string name) : this(name, false) {
		}

		private WorkCalendar(string name, bool predefined) {
			_name = name;
			_predefined = predefined;
			TimeSpan[] day = { TimeSpan.FromHours(8), TimeSpan.FromHours(12),
							   TimeSpan.FromHours(13), TimeSpan.FromHours(17) };
			for (int i = 0; i < 7; i++)
				_days[i] = (i == (int)DayOfWeek.Saturday || i == (int)DayOfWeek.Sunday) ? new TimeSpan[0] : day;
		}

		/// <summary>
		/// The predefined standard calendar, shared by every user; it cannot be changed.
		/// </summary>
		public static WorkCalendar Standard {
			get { return _standard; }
		}

		[Browsable(false)]
		public bool IsPredefinedCalendar {
			get { return _predefined; }
		}

		[Category("Data"), Description("The name of the calendar.")]
		public string CalendarName {
			get { return _name; }
			set {
				CheckChangeable();
				if (_name != value) {
					_name = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets the working periods of a day of the week, as start and end times of day in
		/// increasing order (no argument: a day off).
		/// </summary>
		public void SetWorkingTimes(DayOfWeek day, params TimeSpan[] bounds) {
			CheckChangeable();
			if (bounds.Length % 2 != 0)
				throw new ArgumentException("The working times must be pairs of start and end times.", "bounds");
			for (int i = 0; i < bounds.Length; i++) {
				if (bounds[i] < TimeSpan.Zero || bounds[i] > TimeSpan.FromDays(1)
					|| (i > 0 && bounds[i] < bounds[i - 1]) || (i % 2 == 1 && bounds[i] == bounds[i - 1]))
					throw new ArgumentException("The working times must be increasing times of one day.", "bounds");
			}
			_days[(int)day] = (TimeSpan[])bounds.Clone();
			OnChanged(EventArgs.Empty);
		}

		private void CheckChangeable() {
			if (_predefined)
				throw new InvalidOperationException("A predefined calendar cannot be changed.");
		}

		protected virtual void OnChanged(EventArgs e) {
			if (Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// The first working time at or after time.
		/// </summary>
		/// <exception cref="InvalidOperationException">There is none.</exception>
		public DateTime NextWorkingTime(DateTime time) {
			DateTime result;
			if (!FindNextWorkingTime(time, out result))
				throw new InvalidOperationException("There is no working time after " + time + ".");
			return result;
		}

		public bool HasNextWorkingTime(DateTime time) {
			DateTime result;
			return FindNextWorkingTime(time, out result);
		}

		/// <summary>
		/// The first nonworking time at or after time: time itself when it is not worked, else
		/// the end of its working period.
		/// </summary>
		/// <exception cref="InvalidOperationException">There is none.</exception>
		public DateTime NextNonWorkingTime(DateTime time) {
			DateTime result;
			if (!FindNextNonWorkingTime(time, out result))
				throw new InvalidOperationException("There is no nonworking time after " + time + ".");
			return result;
		}

		public bool HasNextNonWorkingTime(DateTime time) {
			DateTime result;
			return FindNextNonWorkingTime(time, out result);
		}

		/// <summary>
		/// The start of the working period holding time or, when time is not worked, of the
		/// last working period before it.
		/// </summary>
		/// <exception cref="InvalidOperationException">There is none.</exception>
		public DateTime PreviousWorkingTime(DateTime time) {
			DateTime result;
			if (!FindPreviousWorkingTime(time, out result))
				throw new InvalidOperationException("There is no working time before " + time + ".");
			return result;
		}

		public bool HasPreviousWorkingTime(DateTime time) {
			DateTime result;
			return FindPreviousWorkingTime(time, out result);
		}

		// The working period of the day of time that holds time.
		private bool FindPeriod(DateTime time, out DateTime start, out DateTime end) {
			TimeSpan[] day = _days[(int)time.DayOfWeek];
			TimeSpan t = time.TimeOfDay;
			for (int i = 0; i < day.Length; i += 2) {
				if (day[i] <= t && t < day[i + 1]) {
					start = time.Date + day[i];
					end = time.Date + day[i + 1];
					return true;
				}
			}
			start = end = time;
			return false;
		}

		private bool FindNextWorkingTime(DateTime time, out DateTime result) {
			result = time;
			try {
				// A week and a day holds every day of the week once after the day of time.
				for (int k = 0; k <= 7; k++) {
					DateTime date = time.Date.AddDays(k);
					TimeSpan[] day = _days[(int)date.DayOfWeek];
					for (int i = 0; i < day.Length; i += 2) {
						if (date + day[i + 1] > time) {
							result = date + day[i] > time ? date + day[i] : time;
							return true;
						}
					}
				}
			}
			catch (ArgumentOutOfRangeException) {
			}
			return false;
		}

		private bool FindNextNonWorkingTime(DateTime time, out DateTime result) {
			result = time;
			DateTime start, end;
			try {
				// Each pass moves to the end of a working period; a week of them without a gap
				// means the calendar always works.
				for (int guard = 0; guard < 64; guard++) {
					if (!FindPeriod(result, out start, out end))
						return true;
					result = end;
				}
			}
			catch (ArgumentOutOfRangeException) {
			}
			return false;
		}

		private bool FindPreviousWorkingTime(DateTime time, out DateTime result) {
			result = time;
			DateTime start, end;
			try {
				for (int k = 0; k <= 7; k++) {
					DateTime date = time.Date.AddDays(-k);
					TimeSpan[] day = _days[(int)date.DayOfWeek];
					for (int i = day.Length - 2; i >= 0; i -= 2) {
						if (date + day[i] <= time) {
							result = date + day[i];
							// A period starting at midnight continues the one of the day before.
							for (int guard = 0; guard < 64 && FindPeriod(result.AddTicks(-1), out start, out end); guard++)
								result = start;
							return true;
						}
					}
				}
			}
			catch (ArgumentOutOfRangeException) {
			}
			return false;
		}
	}
}
