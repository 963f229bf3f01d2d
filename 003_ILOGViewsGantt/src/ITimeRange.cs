using System;

namespace ILOG.Views.Gantt {

	public delegate void TimeRangeChangeEventHandler(object sender, TimeRangeChangeEventArgs e);

	/// <summary>
	/// The arguments of the TimeRangeChanging and TimeRangeChanged events.
	/// </summary>
	/// <remarks>
	/// A handler of TimeRangeChanging may set Cancel to keep the current range, or replace
	/// TimeInterval by the interval to use instead.
	/// </remarks>
	public class TimeRangeChangeEventArgs : EventArgs {
		private DateTimeInterval _interval;
		private bool _cancel;

		public TimeRangeChangeEventArgs(DateTimeInterval interval) {
			_interval = interval;
		}

		public DateTimeInterval TimeInterval {
			get { return _interval; }
			set { _interval = value; }
		}

		public bool Cancel {
			get { return _cancel; }
			set { _cancel = value; }
		}
	}

	/// <summary>
	/// A range of time, such as the scrolling bounds of a sheet.
	/// </summary>
	public interface ITimeRange {
		event TimeRangeChangeEventHandler TimeRangeChanging;

		event TimeRangeChangeEventHandler TimeRangeChanged;

		DateTimeInterval TimeInterval { get; set; }

		DateTime StartTime { get; set; }

		DateTime EndTime { get; set; }
	}
}
