using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ILOG.Views.Gantt.Windows.Forms
{
	/// <summary>
	/// A time grid that can display non-working time intervals.
	/// </summary>
	/// <remarks>
	/// This time grid component paints non-working times using a background
	/// color and a foreground color. The non-working intervals are computed
	/// from a <see cref="WorkCalendar"/> object.
	/// <para>
	/// When more than one non-working time interval is side by side, they
	/// can be painted as one large interval for visibility reasons. The
	/// minimum width of a non-working interval is given by the
	/// <see cref="MinStripSize" /> property.
	/// </para>
	/// </remarks>
	public class WorkingTimesGrid : TimeGrid
	{

		/// <summary>
		/// This default is compared by ShouldSerializeForeColor, and Paint uses that result to pick
		/// full opacity or alpha 100.
		/// </summary>
		private static readonly Color DefaultNonWorkingTimeForeColor
			= SystemColors.ControlDark;
		private static readonly Color DefaultNonWorkingTimeBackColor
			= Color.Transparent;
		

		private WorkCalendar			_calendar;
		private Color					_foreColor = DefaultNonWorkingTimeForeColor;
		private Color					_backColor = DefaultNonWorkingTimeBackColor;
		private HatchStyle				_hatchStyle = HatchStyle.Percent25;
		private bool					_useHatch = false;
		private int						_minSize = 20;

		/// <summary>
		/// Creates an instance of the WorkingTimesGrid.
		/// </summary>
		public WorkingTimesGrid()
		{
			// Goes through the Calendar setter so the grid is notified, and predefined calendars
			// are never subscribed to.
			Calendar = WorkCalendar.Standard;
		}

		/// <summary>
		/// Constructs a new object
		/// </summary>
		/// <param name="calendar">
		/// The calendar that will be used by the grid.
		/// </param>
		public WorkingTimesGrid(WorkCalendar calendar) {
			Calendar = calendar;
		}

		/// <summary>
		/// The minimum size of non-working times strips.
		/// </summary>
		/// <remarks>
		/// When <c>MinStripSize > 0</c>, non-working intervals are merged for
		/// visual purpose. For instance, Saturday and Sunday working times can
		/// be merged into a weekend non-working time instead of drawing alternate
		/// white and non-working backgrounds. The application should choose a
		/// good value for <c>MinStripSize</c> depending on the smallest
		/// non-working interval that may be of interest for the user.
		/// </remarks>
		[ Description( "The minimum size of non-working time strips." ),
		  Localizable( true ),
		  Category( "Appearance" ),
		  DefaultValue( 20 ) ]
		public int MinStripSize {
			get { return _minSize; }
			set
			{
				// Zero or negative is rejected because PaintNonWorkingTimeIntervals divides by the
				// pixel width of a day using MinStripSize minus one.
				if( value < 1 )
				{
					throw new ArgumentOutOfRangeException( "value", value,
						"MinStripSize must be greater than 0." );
				}
				// Each appearance setter raises TimeGridChanged only on a real change, so repeated
				// assignment never triggers a repaint.
				if ( _minSize != value ) 
				{
					_minSize = value;
					OnTimeGridChanged(EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// The hatch style for non-working time intervals.
		/// </summary>
		[ Description( "The hatch style for the nonworking time areas." ),
		  Localizable( true ),
		  Category( "Appearance" ),
		  DefaultValue( HatchStyle.Percent25 ) ]
		public HatchStyle HatchStyle 
		{
			get { return _hatchStyle; }
			set
			{
				if (value != _hatchStyle) 
				{
					_hatchStyle = value;
					OnTimeGridChanged(EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// A property to indicate whether to paint non-working time intervals
		/// using a hatch brush to make them prominent.
		/// </summary>
		[ Description( "Indicates whether to paint nonworking time area using a hatch brush." ),
		  Localizable( true ),
		  Category( "Appearance" ),
		  DefaultValue( false ) ]
		public bool UseHatch {
			get { return _useHatch; }
			set
			{
				if (_useHatch != value) 
				{
					_useHatch = value;
					OnTimeGridChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The foreground color used to paint non-working times.
		/// </summary>
		[ Description( "The foreground color of nonworking time areas." ),
		  Localizable( true ),
		  Category( "Appearance" ) ]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if( _foreColor != value )
				{
					_foreColor = value;
					OnTimeGridChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Designer hook found by name: the color is serialized only when it differs from the
		/// default.
		/// </summary>
		private bool ShouldSerializeForeColor()
		{
			return ForeColor != DefaultNonWorkingTimeForeColor;
		}

		private void ResetForeColor()
		{
			ForeColor = DefaultNonWorkingTimeForeColor;
		}

		/// <summary>
		/// The background color used to paint non-working times.
		/// </summary>
		[ Description( "The background color of nonworking time areas." ),
		  Localizable( true ),
		  Category( "Appearance" ) ]
		public Color BackColor {
			get { return _backColor; }
			set
			{
				if (_backColor != value)
				{
					_backColor = value;
					OnTimeGridChanged(EventArgs.Empty);
				}
			}
		}

		private bool ShouldSerializeBackColor()
		{
			return BackColor != DefaultNonWorkingTimeBackColor;
		}

		private void ResetBackColor()
		{
			BackColor = DefaultNonWorkingTimeBackColor;
		}

		/// <summary>
		/// A working calendar.
		/// </summary>
		/// <remarks>
		/// The non-working periods to paint depend on the <c>Calendar</c>
		/// setting. The <c>Calendar</c> object may or may not be the same
		/// object as the one used by the Gantt view.
		/// </remarks>
		[ TypeConverter("ILOG.Views.Gantt.Windows.Forms.Design.CalendarReferenceConverter"),
		  Description( "The calendar object that defines working times."),
		  Category( "Data" ) ]
		public WorkCalendar Calendar 
		{
			get { return _calendar; }
			set
			{
				// Handlers are detached from the old calendar before the new one is stored, so a
				// replaced calendar never keeps the grid alive or repaints it.
				if (_calendar != value) 
				{
					// Predefined calendars are skipped on both detach and attach, so they never
					// hold a reference to this grid.
					if (_calendar != null && ! _calendar.IsPredefinedCalendar)
					{
						_calendar.Changed -= new EventHandler(CalendarChanged);
						_calendar.Disposed -= new EventHandler(OnWorkCalendarDisposed);
					}
					_calendar = value;
					if (value != null && !value.IsPredefinedCalendar)
					{
						value.Changed += new EventHandler(CalendarChanged);
						value.Disposed += new EventHandler(OnWorkCalendarDisposed);
					}
					OnTimeGridChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Compared by reference, so an equal but distinct calendar is still serialized.
		/// </summary>
		private bool ShouldSerializeCalendar()
		{
			return ! ReferenceEquals(Calendar, WorkCalendar.Standard);
		}

		private void ResetCalendar()
		{
			Calendar = WorkCalendar.Standard;
		}

		// Called when the underlying calendar is disposed
		private void OnWorkCalendarDisposed(object sender, EventArgs e)
		{
			// Clearing through the setter detaches the handlers; Paint then draws nothing while
			// Calendar is null.
			Calendar = null;
		}

		/// <summary>
		/// Called by the time control to display the given time range.
		/// </summary>
		protected internal override void Paint(Graphics g, RectangleF rect) 
		{
			if (Calendar == null)
				return;

			// A custom fore color is drawn opaque; the default one gets alpha 100 so the chart
			// shows through.
			Color color = (ShouldSerializeForeColor() ? _foreColor : Color.FromArgb(100, _foreColor));
			Brush brush = (! _useHatch) ? (Brush)new SolidBrush(color)
				: (Brush)new HatchBrush(_hatchStyle, _foreColor, _backColor);

			Point prevOrg = g.RenderingOrigin;
			if (brush is HatchBrush)
			{
				// Aligns the hatch pattern, which repeats every 8 pixels, to the reference date
				// and the vertical scroll, so it stays fixed to the content while scrolling
				// instead of to the screen.
				int x = (int)(Math.Floor(TimeControl.GetLocation(TimeControl.ReferenceDate)) % 8);
				int y = -TimeControl.VerticalOffset % 8;
				g.RenderingOrigin = new Point(x, y);
			}

			try 
			{
				// Brush and rendering origin are restored in the finally block even if painting
				// throws.
				PaintNonWorkingTimeIntervals(g, brush, rect);
			}
			catch (InvalidOperationException)
			{
			}
			finally
			{
				brush.Dispose();
				g.RenderingOrigin = prevOrg;
			}
		}

		private void PaintNonWorkingTimeIntervals(Graphics g, 
												  Brush brush,
												  RectangleF rect)
		{
			// minSize is the minimum size in pixels of a strip
			double minSize = _minSize;
			// Estimate the smallest interval that will be higher than minSize
			double d = ((ITimeLine)TimeControl).GetSizeOf(TimeSpan.FromDays(1));
			// Number of days whose width just reaches MinStripSize; at 10 pixels per day and
			// MinStripSize 20, days is 1.9.
			double days = (minSize - 1) / d;
			double d2 = ((ITimeLine)TimeControl).GetSizeOf(TimeSpan.FromDays(days));
		
			try
			{
				DateTime firstTimeToDisplay;
				try 
				{
					// Starting from the previous working time catches a non-working block that
					// began before the visible area.
					if (Calendar.HasPreviousWorkingTime(TimeControl.FirstVisibleTime))
						firstTimeToDisplay = Calendar.PreviousWorkingTime(TimeControl.FirstVisibleTime);
					else
						firstTimeToDisplay = TimeControl.FirstVisibleTime;
				}
				catch (Exception) 
				{
					// If the calendar cannot answer, the scan starts from the earliest date so a
					// leading non-working block is still reached.
					firstTimeToDisplay = DateTime.MinValue; // Force to be preceded by a non-working bloc
				}

				DateTime lastTimeToDisplay;
				try 
				{
					lastTimeToDisplay = 
						Calendar.HasNextWorkingTime(TimeControl.LastVisibleTime)
						? Calendar.NextWorkingTime(TimeControl.LastVisibleTime)
						: TimeControl.LastVisibleTime;
				}
				catch (Exception) 
				{
					lastTimeToDisplay = DateTime.MaxValue; // Force to be followed by a non-working bloc
				}

				if (!Calendar.HasNextNonWorkingTime(firstTimeToDisplay))
					// No more non-working block
					return;

				DateTime t = Calendar.NextNonWorkingTime(firstTimeToDisplay);
				// Each pass paints one non-working block, clipped to lastTimeToDisplay, then moves
				// to the next one.
				while (t < lastTimeToDisplay)
				{
					DateTime end;
					if (! Calendar.HasNextWorkingTime(t))
						end = lastTimeToDisplay;
					else
						end = Calendar.NextWorkingTime(t); // end of non working block

					if (end > lastTimeToDisplay)
						end = lastTimeToDisplay;
					
					DateTimeInterval nonWorkingInterval = new DateTimeInterval(t, end);

					double nonWorkingSize 
						= ((ITimeLine)TimeControl).GetSizeOf(nonWorkingInterval.Duration);

					// Blocks narrower than MinStripSize are not drawn; with the jump below, short
					// working gaps are passed over and neighbouring blocks are seen as one strip.
					if (nonWorkingSize >= minSize)
					{
						RectangleF bounds = TimeControl.GetIntervalBounds(nonWorkingInterval);
						bounds.Y = rect.Y;
						bounds.Height = rect.Height;
						if (bounds.Width >= 1 && g.IsVisible(bounds))
						{
							PaintNonWorkingTime(g, brush, nonWorkingInterval, bounds);
						}
					}

					// When a day is narrower than a strip, the scan skips ahead by days so working
					// periods too narrow to show are not painted as gaps.
					if ((days >= 1) && (d2 < minSize))
					{
						// We can jump several days
						end = Calendar.PreviousWorkingTime(end.AddDays(days));
						// end is the start of a working day
					}
					if (! Calendar.HasNextNonWorkingTime(end))
						return;
					t = Calendar.NextNonWorkingTime(end);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Called when painting a non-working time interval.
		/// </summary>
		protected virtual void PaintNonWorkingTime(Graphics	g,
												   Brush	brush,
												   DateTimeInterval interval,
												   RectangleF rect)
		{
			g.FillRectangle(brush, rect);
		}

		private void CalendarChanged(object sender, EventArgs e)
		{
			OnTimeGridChanged(EventArgs.Empty);
		}

	}

 	/// <summary>
 	/// Steps the time control from its current window to a new one, one redraw per step, blocking
 	/// the calling thread.
 	/// </summary>
 	class ZoomAnimator {
		

		private TimeControl _timeControl;
		private int _interval;

		public ZoomAnimator(TimeControl tc) {
			_timeControl = tc;
			Interval = 50;
		}
		
		public int Interval {
			get {
				return _interval;
			}
			set {
				_interval = value;
			}
		}
		
		public void SetTimeInterval(DateTime startTime, DateTime endTime) {
			// With zero animation steps the new window is applied at once.
			if (_timeControl.ZoomAnimationSteps == 0) {
				_timeControl.SetTimeInterval(startTime, endTime);
				return;
			}
			bool oldAdjusting = _timeControl.TimeLine.Adjusting;
			// Adjusting is set for the whole animation and restored afterwards, so intermediate
			// windows are marked as part of one change.
			_timeControl.TimeLine.Adjusting = true;
			foreach (DateTimeInterval interval in CreateIntervalList(_timeControl.FirstVisibleTime,
				_timeControl.VisibleDuration, startTime, 
				endTime.Subtract(startTime))) {
				int initialTickCount = System.Environment.TickCount;
				_timeControl.SetTimeInterval(interval.Start, interval.End);
				_timeControl.Update();
				// Sleeps only what is left of Interval milliseconds, so slow redraws are not
				// delayed further.
				int remainingTime = Interval - (System.Environment.TickCount - initialTickCount);
				if (remainingTime > 0)
					System.Threading.Thread.Sleep(remainingTime);
			}
			_timeControl.TimeLine.Adjusting = oldAdjusting;
		}

		ICollection CreateIntervalList(DateTime oldTime, TimeSpan oldDuration, DateTime newTime, TimeSpan newDuration) {
			ArrayList res = new ArrayList();

			long start = oldTime.Ticks;
			long duration = oldDuration.Ticks;
			DateTimeInterval newInterval= new DateTimeInterval(newTime, newDuration);
			long deltaStart = newInterval.Start.Ticks - start;
			long deltaDuration = newInterval.Duration.Ticks - duration;
			// No change gives an empty list, so nothing is redrawn.
			if (deltaStart == 0 && deltaDuration == 0)
				return res;
			int steps = _timeControl.ZoomAnimationSteps+1;
			float percentage = 0.01f;
			// A step is counted per 1% of the old duration moved, capped at ZoomAnimationSteps +
			// 1; moving 3% of the window yields 3 steps.
			int stepsStart = Math.Min(steps, (int)(Math.Abs(deltaStart) / (duration*percentage)));
			int stepsDuration = Math.Min(steps, (int)(Math.Abs(deltaDuration) / (duration*percentage)));
			// At least one step, so the division below never divides by zero.
			steps = Math.Max(1, Math.Max(stepsStart, stepsDuration));
			long deltaStartByStep = deltaStart/steps;
			long deltaDurationByStep = deltaDuration/steps;
			for (int i=1; i<steps; i++) {
				start = start+deltaStartByStep;
				duration = duration+deltaDurationByStep;
				res.Add(new DateTimeInterval(new DateTime(start), new TimeSpan(duration)));
			}
			// The exact target is added last so integer rounding in the per-step deltas never
			// leaves the window off target.
			res.Add(newInterval);
			return res;
		}
	}
}
