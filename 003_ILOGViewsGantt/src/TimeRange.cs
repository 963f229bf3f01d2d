using System;
using System.ComponentModel;

namespace ILOG.Views.Gantt {


	/// <summary>
	/// A class that creates a time range of a certain duration.
	/// </summary>
	/// <remarks>
	/// A TimeRange object is a speciality class for holding and manipulating a time range.
	/// It is not an object that can be rendered on a GanttSheet. It is storage for time
	/// information. A GanttView object is tied to a TimeRange object because the start and
	/// end time of a TimeRange determine the Start and End times of the dates in a GanttSheet.
	/// </remarks>
	public class TimeRange : ITimeRange {
		private DateTime _startTime, _endTime;
        /// <summary>
        /// Both defaults are taken once, when the class is first used, so later default ranges all
        /// share that moment and are one day long.
        /// </summary>
        internal static DateTime DefaultStartTime = DateTime.Now;
        internal static DateTime DefaultEndTime = DateTime.Now.AddDays(1);

        public event TimeRangeChangeEventHandler TimeRangeChanging;

        public event TimeRangeChangeEventHandler TimeRangeChanged;

        /// <summary>
        /// Constructs a time range between the default start and end times.
        /// </summary>
        public TimeRange()
            : this(DefaultStartTime, DefaultEndTime) {
        }

		/// <summary>
		/// Constructs a time range between two dates.
		/// </summary>
		/// <param name="startTime">the start time of the time range</param>
		/// <param name="endTime">the end time of the time range</param>
		public TimeRange(DateTime startTime, DateTime endTime): this(new DateTimeInterval(startTime, endTime)) {
		}

		/// <summary>
		/// Constructs a time range from a time interval.
		/// </summary>
		/// <param name="interval">the time interval</param>
		public TimeRange(DateTimeInterval interval) {	
            _startTime = interval.Start;
            _endTime = interval.End;
		}

		/// <summary>
		/// Raises the <see cref="TimeRangeChanging"/> event before changing the time range.
		/// </summary>
		/// <param name="e">un objet qui encapsule les informations relatives au changement</param>
		protected virtual void OnTimeRangeChanging(TimeRangeChangeEventArgs e) {
			if (TimeRangeChanging != null)
                TimeRangeChanging(this, e);
		}

		protected virtual void OnTimeRangeChanged(TimeRangeChangeEventArgs e) {
			if (TimeRangeChanged != null)
                TimeRangeChanged(this, e);
		}

        /// <summary>
        /// Give the TimeInterval of the TimeRange
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        public DateTimeInterval TimeInterval {
			get {
                return new DateTimeInterval(_startTime, _endTime);
			}
			set {
                DateTimeInterval valueInterval = value;
                if (_startTime == valueInterval.Start && _endTime == valueInterval.End)
					return;
				TimeRangeChangeEventArgs e = new TimeRangeChangeEventArgs(valueInterval);
				OnTimeRangeChanging(e);
				// Handlers of TimeRangeChanging may cancel or replace the interval; the stored
				// value and TimeRangeChanged follow the result, and nothing is raised if it equals
				// the current range.
				if (e.Cancel || (_startTime == e.TimeInterval.Start && _endTime == e.TimeInterval.End))
					return;
				_startTime = e.TimeInterval.Start;
				_endTime = e.TimeInterval.End;
				OnTimeRangeChanged(e);
			}
        }

		/// <summary>
		/// Determines the start time of the time range.
		/// </summary>
		[ Description( "The start time of the time range." ),
		  Category( "Time" ) ]
		[RefreshProperties(RefreshProperties.All)]
        public DateTime StartTime {
			get { return _startTime; }
			set {
                // StartTime and EndTime both go through TimeInterval so they raise the same
                // events.
                TimeInterval= new DateTimeInterval(value, EndTime);
			}
		}

		/// <summary>
		/// Determines the end time of the time range.
		/// </summary>
		[ Description( "The end time of the time range." ),
		  Category( "Time" ) ]
		[RefreshProperties(RefreshProperties.All)]
		public DateTime EndTime {
			get { return _endTime; }
			set {
                TimeInterval = new DateTimeInterval(StartTime, value);
			}
		}
	}
}
