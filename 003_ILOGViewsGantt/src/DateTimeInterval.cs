using System;

namespace ILOG.Views.Gantt {

	/// <summary>
	/// An interval of time from a start to an end time, the end not before the start.
	/// </summary>
	[Serializable]
	public struct DateTimeInterval {
		private DateTime _start;
		private DateTime _end;

		/// <summary>
		/// The empty interval: both ends at DateTime.MinValue.
		/// </summary>
		public static readonly DateTimeInterval Empty = new DateTimeInterval();

		/// <summary>
		/// Constructs the interval from startTime to endTime.
		/// </summary>
		/// <exception cref="ArgumentException">endTime is before startTime.</exception>
		public DateTimeInterval(DateTime startTime, DateTime endTime) {
			if (endTime < startTime)
				throw new ArgumentException("The end of an interval cannot be before its start.", "endTime");
			_start = startTime;
			_end = endTime;
		}

		/// <summary>
		/// Constructs the interval of a duration from startTime.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">duration is negative or the end is
		/// past DateTime.MaxValue.</exception>
		public DateTimeInterval(DateTime startTime, TimeSpan duration) {
			_start = startTime;
			_end = EndOf(startTime, duration);
		}

		private static DateTime EndOf(DateTime start, TimeSpan duration) {
			if (duration < TimeSpan.Zero)
				throw new ArgumentOutOfRangeException("duration", duration, "The duration of an interval cannot be negative.");
			// DateTime.Add throws ArgumentOutOfRangeException past DateTime.MaxValue.
			return start.Add(duration);
		}

		public DateTime Start {
			get { return _start; }
		}

		public DateTime End {
			get { return _end; }
		}

		public TimeSpan Duration {
			get { return _end - _start; }
		}

		/// <summary>
		/// Sets the interval to a duration from start. The interval is unchanged when the
		/// arguments are refused.
		/// </summary>
		public void SetInterval(DateTime start, TimeSpan duration) {
			_end = EndOf(start, duration);
			_start = start;
		}

		/// <summary>
		/// True when the two intervals share some time (touching ends do not overlap).
		/// </summary>
		public bool Overlaps(DateTimeInterval interval) {
			return _start < interval._end && interval._start < _end;
		}

		public override bool Equals(object obj) {
			if (!(obj is DateTimeInterval))
				return false;
			DateTimeInterval other = (DateTimeInterval)obj;
			return _start == other._start && _end == other._end;
		}

		public override int GetHashCode() {
			return _start.GetHashCode() ^ (_end.GetHashCode() << 1);
		}

		public override string ToString() {
			return _start + " - " + _end;
		}

		public static bool operator ==(DateTimeInterval a, DateTimeInterval b) {
			return a._start == b._start && a._end == b._end;
		}

		public static bool operator !=(DateTimeInterval a, DateTimeInterval b) {
			return !(a == b);
		}
	}
}
