using System;

namespace ILOG.Views.Gantt {

	/// <summary>
	/// A time line where every unit stands for the same duration.
	/// </summary>
	/// <remarks>
	/// This is the time line the time controls create when none is given. It starts at the
	/// current day and shows one day in 100 units.
	/// </remarks>
	public class LinearTimeLine : ITimeLine {
		private DateTime _firstVisibleTime;
		// The duration of one unit, in ticks.
		private double _ticksPerUnit;
		private bool _adjusting;

		public event TimeLineChangeEventHandler TimeLineChanging;

		public event TimeLineChangeEventHandler TimeLineChanged;

		public LinearTimeLine() {
			_firstVisibleTime = DateTime.Today;
			_ticksPerUnit = TimeSpan.TicksPerDay / 100.0;
		}

		protected virtual void OnTimeLineChanging(TimeLineChangeEventArgs e) {
			if (TimeLineChanging != null)
				TimeLineChanging(this, e);
		}

		protected virtual void OnTimeLineChanged(TimeLineChangeEventArgs e) {
			if (TimeLineChanged != null)
				TimeLineChanged(this, e);
		}

		public DateTime FirstVisibleTime {
			get { return _firstVisibleTime; }
			set {
				if (_firstVisibleTime == value)
					return;
				TimeLineChangeEventArgs e = new TimeLineChangeEventArgs(TimeLineEventType.FirstVisibleTimeChanged);
				OnTimeLineChanging(e);
				_firstVisibleTime = value;
				OnTimeLineChanged(e);
			}
		}

		/// <summary>
		/// When set back to false, TimeLineChanged is raised so that listeners which waited for
		/// the end of the adjustment update once.
		/// </summary>
		public bool Adjusting {
			get { return _adjusting; }
			set {
				if (_adjusting == value)
					return;
				_adjusting = value;
				if (!_adjusting)
					OnTimeLineChanged(new TimeLineChangeEventArgs());
			}
		}

		public bool IsLinear {
			get { return true; }
		}

		public double GetUnits(DateTime reference, DateTime time) {
			return (time.Ticks - reference.Ticks) / _ticksPerUnit;
		}

		/// <exception cref="ArgumentOutOfRangeException">The time is out of the DateTime
		/// range.</exception>
		public DateTime GetTime(DateTime reference, double units) {
			double ticks = Math.Round(units * _ticksPerUnit);
			if (ticks < -reference.Ticks || ticks > DateTime.MaxValue.Ticks - reference.Ticks)
				throw new ArgumentOutOfRangeException("units", units, "The time is out of the DateTime range.");
			return reference.AddTicks((long)ticks);
		}

		/// <summary>
		/// Every time is shown by a linear time line: returns time.
		/// </summary>
		public DateTime GetNextTime(DateTime time) {
			return time;
		}

		public DateTime GetPreviousTime(DateTime time) {
			return time;
		}

		public double GetSizeOf(TimeSpan duration) {
			return duration.Ticks / _ticksPerUnit;
		}

		/// <exception cref="ArgumentException">endTime is not after startTime or width is not
		/// positive.</exception>
		public void SetTimeInterval(DateTime startTime, DateTime endTime, float width) {
			if (endTime <= startTime)
				throw new ArgumentException("The end time must be after the start time.", "endTime");
			if (!(width > 0))
				throw new ArgumentException("The width must be positive.", "width");
			double ticksPerUnit = (endTime.Ticks - startTime.Ticks) / (double)width;
			if (startTime == _firstVisibleTime && ticksPerUnit == _ticksPerUnit)
				return;
			TimeLineChangeEventArgs e = new TimeLineChangeEventArgs(TimeLineEventType.ConversionChanged);
			OnTimeLineChanging(e);
			_firstVisibleTime = startTime;
			_ticksPerUnit = ticksPerUnit;
			OnTimeLineChanged(e);
		}
	}
}
