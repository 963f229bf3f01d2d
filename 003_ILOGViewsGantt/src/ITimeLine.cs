using System;

namespace ILOG.Views.Gantt {

	/// <summary>
	/// What changed in a time line.
	/// </summary>
	public enum TimeLineEventType {
		/// <summary>
		/// The whole time line may have changed, for example because it was replaced.
		/// </summary>
		Reset,
		/// <summary>
		/// The first visible time has moved; the conversion is unchanged.
		/// </summary>
		FirstVisibleTimeChanged,
		/// <summary>
		/// The conversion between times and units has changed (zoom).
		/// </summary>
		ConversionChanged
	}

	/// <summary>
	/// The units of time used to sample and snap times.
	/// </summary>
	public enum TimeUnit {
		Second,
		Minute,
		Hour,
		Day,
		Week,
		Month,
		Year
	}

	public delegate void TimeLineChangeEventHandler(object sender, TimeLineChangeEventArgs e);

	/// <summary>
	/// The arguments of the TimeLineChanging and TimeLineChanged events.
	/// </summary>
	public class TimeLineChangeEventArgs : EventArgs {
		private TimeLineEventType _type;

		public TimeLineChangeEventArgs() : this(TimeLineEventType.Reset) {
		}

		public TimeLineChangeEventArgs(TimeLineEventType type) {
			_type = type;
		}

		public TimeLineEventType EventType {
			get { return _type; }
		}
	}

	/// <summary>
	/// Converts times to units (pixels) and back, from a first visible time.
	/// </summary>
	/// <remarks>
	/// A time line is shared by the controls that must show the same times at the same
	/// horizontal positions: a time scale and the sheet under it.
	/// </remarks>
	public interface ITimeLine {
		event TimeLineChangeEventHandler TimeLineChanging;

		event TimeLineChangeEventHandler TimeLineChanged;

		/// <summary>
		/// The time shown at unit 0.
		/// </summary>
		DateTime FirstVisibleTime { get; set; }

		/// <summary>
		/// True while a series of changes is in progress (dragging, animation); listeners may
		/// defer costly work until it is set back to false.
		/// </summary>
		bool Adjusting { get; set; }

		/// <summary>
		/// True when equal durations always have equal sizes.
		/// </summary>
		bool IsLinear { get; }

		/// <summary>
		/// The number of units between reference and time (negative when time is before it).
		/// </summary>
		double GetUnits(DateTime reference, DateTime time);

		/// <summary>
		/// The time that lies units after reference.
		/// </summary>
		DateTime GetTime(DateTime reference, double units);

		/// <summary>
		/// The first time shown by the time line at or after time.
		/// </summary>
		DateTime GetNextTime(DateTime time);

		/// <summary>
		/// The last time shown by the time line at or before time.
		/// </summary>
		DateTime GetPreviousTime(DateTime time);

		/// <summary>
		/// The size in units of a duration.
		/// </summary>
		double GetSizeOf(TimeSpan duration);

		/// <summary>
		/// Shows the interval from startTime to endTime over width units.
		/// </summary>
		void SetTimeInterval(DateTime startTime, DateTime endTime, float width);
	}

	/// <summary>
	/// A time line shown over a visible width, which a time scroll bar can scroll.
	/// </summary>
	public interface ITimeScrollable : ITimeLine {
		event EventHandler VisibleWidthChanged;

		/// <summary>
		/// The width in units of the visible time area.
		/// </summary>
		int VisibleWidth { get; }
	}
}
