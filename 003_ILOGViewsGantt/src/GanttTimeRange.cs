using System;
using System.ComponentModel;

using ILOG.Views.Gantt.Data;

namespace ILOG.Views.Gantt {


	/// <summary>
	/// A TimeRange object that listens to an <see cref="IGanttModel"/> in order
	/// to fit the GanttModel's Bounds.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class is used by <see cref="GanttView"/> to ensure that a TimeRange
	/// object will fit the whole Gantt.
	/// </para>
	/// <para>
	/// Optionnaly, a client application may set the <see cref="TimeMargin"/> property
	/// to add a given margin to the underlying GanttModel's bounds.
	/// </para>
	/// </remarks>
	public abstract class GanttTimeRange : TimeRange {

		/// <summary>
		/// Constructs a GanttTimeRange object without a Gantt model.
		/// </summary>
		protected GanttTimeRange() : this(null) {
		}

		IGanttModel _model = null;
		bool _emptyInterval = true;
		DateTimeInterval _ganttBounds = DateTimeInterval.Empty;
		TimeSpan _margin = TimeSpan.Zero;

		/// <summary>
		/// Constructs a GanttTimeRange object that will fit the bounds of a
		/// given Gantt model.
		/// </summary>
		/// <param name="model">The model to listen to</param>
		protected GanttTimeRange(IGanttModel model) {
			// Collapses the range to zero length until model bounds are applied.
			EndTime = StartTime;
			GanttModel = model;
		}

		/// <summary>
		/// The underlying GanttModel object.
		/// </summary>
		[ Description( "The Gantt model to listen to." ),
		  DefaultValue( null ),
		  RefreshProperties(RefreshProperties.All) ]
		public IGanttModel GanttModel {
			get { return _model; }
			set 
			{
				if ( _model != value ) {
					OnGanttModelChanging();
					_model = value;
					OnGanttModelChanged();
				}
			}
		}

		/// <summary>
		/// Determines the start time of the time range.
		/// This property is hidden in this class.
		/// </summary>
		/// <seealso cref="TimeRange.StartTime"/>
		[RefreshProperties(RefreshProperties.All),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		 Browsable(false)]
		public new DateTime StartTime {
			get { return base.StartTime; }
			set { base.StartTime = value; }
		}

		/// <summary>
		/// Determines the end time of the time range.
		/// </summary>
		/// <seealso cref="StartTime"/>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.All)]
		public new DateTime EndTime {
			get { return base.EndTime; }
			set { base.EndTime = value; }
		}

		/// <summary>
		/// A margin to add to the underlying <see cref="GanttModel"/> bounds.
		/// </summary>
		[ DefaultValue(typeof(TimeSpan), "0"),
		  Description( "The margin that will be added to the bounds of the Gantt model." ),
		  Category( "Time" ) ]
		[RefreshProperties(RefreshProperties.All)]
		public TimeSpan TimeMargin 
		{
			get { return _margin; }
			set 
			{ 
				// A negative margin is ignored and the old one kept.
				if (value.Ticks >= 0)
				{
					_margin = value; 
					// Forces the bounds to be applied again with the new margin even though they
					// did not change.
					SetTimeInterval(_ganttBounds, true);
				}
			}
		}

		public DateTimeInterval RealBounds {
			get { return _ganttBounds; }
		}

		internal bool EmptyInterval { get { return _emptyInterval; } }
	
		internal void SetTimeInterval(DateTimeInterval interval, bool force) {
			if (_ganttBounds != interval || force) {
				_ganttBounds = interval;
				// Records whether the model bounds themselves are empty, before the margin is
				// added.
				_emptyInterval = ! (_ganttBounds.Duration > TimeSpan.Zero);
				try {
					// The margin is added on both sides; bounds of 10 days with a 1-day margin
					// give 12 days. If this fails, the bounds without margin are used.
					interval.SetInterval(interval.Start - _margin, 
						interval.Duration+_margin+_margin);
				}
				catch (Exception) {
				}
				finally {
					// A zero-length result collapses the range at its current start instead of
					// moving it.
					if (interval.Duration == TimeSpan.Zero)
						TimeInterval = 
							new DateTimeInterval(TimeInterval.Start, TimeInterval.Start);
					else
						TimeInterval = interval;
				}
			}
		}
	
		/// <summary>
		/// Called when the underlying <see cref="GanttModel"/> object has 
		/// changed.
		/// </summary>
		protected virtual void OnGanttModelChanged() {
		}

		/// <summary>
		/// Called before the underlying <see cref="GanttModel"/> object changes.
		/// </summary>		
		protected virtual void OnGanttModelChanging() {
		}
	}
}
