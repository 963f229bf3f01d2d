using System;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using ILOG.Views.Web.UI;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Internal;

namespace ILOG.Views.Gantt.Web.UI
{
    /// <summary>
    /// An abstract class to display time-related data.
    /// </summary>
    /// <remarks>
    /// TimeControl is a derived class of <see cref="ILOGUserControl"/>,
    /// so you can also use any attribute affecting page layout. For instance,
    /// like any other control, this control features the <b>Top</b> and
    /// <b>Left</b> properties, making the absolute positioning of the
    /// TimeControl possible regardless of the browser's position.
    /// <p>
    /// TimeControl is an abstract class.
    /// It exposes methods and properties common to all time-related
    /// controls. Currently, four controls derive from this class:
    /// <see cref="HistogramControl"/>, <see cref="TimeScaleControl"/>,
    /// <see cref="Gantt"/> and
    /// <see cref="Timetable"/>.
    /// </p>
    /// <p>
    /// TimeControl cannot be added directly to the toolbox.
    /// </p>
    /// </remarks>
    /// <example>
    /// <para>The following example creates a TimeControl (using a TimeScaleControl)
    /// associated with a textbox and a button.
    /// </para>
    /// <para>The aim is to change the style of the TimeControl (using
    /// the FirstVisibleTime property and the VisibleDuration property)
    /// when the 'Change' button is clicked.
    /// </para>
    /// <code lang='CS'>
    /// void OnPageLoad(object sender, EventArgs e)
    /// {
    ///     Page.DataBind();
    /// }
    /// void OnButtonClick(object sender, EventArgs e)
    /// {
    ///     DateTime dateTime = Convert.ToDateTime(beginningOfTimeScale.Text);
    ///     timeScaleControl1.FirstVisibleTime = dateTime;
    ///     timeScaleControl1.VisibleDuration = new TimeSpan(3, 0, 0, 0);
    /// }
    /// </code>
    /// <code lang='VB'>
    /// Sub OnButtonClick(Byval sender As Object, Byval e As EventArgs)
    ///     Dim dateTime As DateTime = Convert.ToDateTime(beginningOfTimeScale.Text)
    ///     timeScaleControl1.FirstVisibleTime = dateTime
    ///     timeScaleControl1.VisibleDuration = New TimeSpan(3, 0, 0, 0)
    /// End Sub
    /// </code>
    /// </example>
    [ LicenseProvider(typeof(ILOGWinFormsLicenseProvider)) ]
    [ Designer("ILOG.Views.Gantt.Web.UI.Design.TimeControlDesigner") ]
    [ DefaultEvent("TimeLineChanged") ]
    [ DefaultProperty("TimeLine") ]
    [ ParseChildren(false), PersistChildren(false) ]
    public abstract class TimeControl : ImageControl, ITimeScrollable, ITimeLine
    {
        /// <summary>
        /// Constructs a TimeControl as a wrapper around
        /// another Windows TimeControl.
        /// </summary>
        /// <param name="timeControl">The Windows control to be wrapped</param>
        protected TimeControl(ILOG.Views.Gantt.Windows.Forms.TimeControl timeControl)
        {
            // Validates the license against the web wrapper type before the inner control is
            // stored, so a failed check leaves no half-built wrapper holding a Windows control.
            timeControl.ValidateLicense(typeof(TimeControl), this);
            this._innerControl = timeControl;
            // Turns off the Windows border so that the rendered image shows only the inner
            // content. The web border comes from BorderColor and the base control.
            this._innerControl.BorderStyle = System.Windows.Forms.BorderStyle.None;

            // Each inner event is re-raised by a private handler with this wrapper as the sender.
            // Page code therefore never sees the Windows control.
            this._innerControl.TimeLineChanging += new TimeLineChangeEventHandler(
                this.TimeLineIsChanging);
            this._innerControl.TimeLineChanged += new TimeLineChangeEventHandler(
                this.TimeLineHasChanged);
            this._innerControl.VisibleWidthChanged += new EventHandler(
                this.VisibleWidthHasChanged);
            this._innerControl.VisibleDurationChanged += new EventHandler(
                this.VisibleDurationHasChanged);
            this._innerControl.TimeRectangleChanged += new EventHandler(
                this.TimeRectangleHasChanged);
            // Puts the inner control into initialization mode for the rest of construction and for
            // property restoration. It must be balanced by exactly one EndInit, which comes from
            // OnInit on a first request or from LoadViewState on a postback. Until then, the
            // forwarding handlers suppress all events.
            this._innerControl.BeginInit();
        }

        /// <summary>
        /// Releases all unmanaged resources and performs other cleanup
        /// operations before garbage collection.
        /// </summary>
        public override void Dispose()
        {
            // Unhooks every handler added in the constructor before anything is disposed. This
            // stops late events from the inner control reaching a disposed wrapper. The delegates
            // must match the ones added, because removing a different method does nothing.
            this._innerControl.TimeLineChanging -=
            new TimeLineChangeEventHandler(this.TimeLineIsChanging);
            this._innerControl.TimeLineChanged -=
            new TimeLineChangeEventHandler(this.TimeLineHasChanged);
            this._innerControl.VisibleWidthChanged -=
            new EventHandler(this.VisibleWidthHasChanged);
            this._innerControl.VisibleDurationChanged -=
            new EventHandler(this.VisibleDurationHasChanged);
            this._innerControl.TimeRectangleChanged -=
            new EventHandler(this.TimeRectangleHasChanged);

            // The base is disposed before the inner control. The inner control is disposed last
            // because this wrapper owns it.
            base.Dispose();

            // The wrapper created the handlers and took ownership of the control in the
            // constructor, so it disposes the control here. Do not share one inner control between
            // two wrappers.
            this._innerControl.Dispose();
        }

        /// <summary>
        /// Every access goes through this property. It lazily creates the Windows handle, so
        /// layout, measurement and ToImage work even though the control is never shown on a form.
        /// </summary>
        internal ILOG.Views.Gantt.Windows.Forms.TimeControl InnerControl
        {
            get
            {
                // CreateControl runs only once. Later calls find IsHandleCreated true and return
                // the same instance.
                if (!this._innerControl.IsHandleCreated)
                    this._innerControl.CreateControl();

                return this._innerControl;
            }
        }

        /// <summary>
        /// Forwards only outside initialization. Changes caused by the constructor or by view state
        /// restoration never reach page handlers, only changes made after EndInit.
        /// </summary>
        private void TimeLineIsChanging(object sender, TimeLineChangeEventArgs e)
        {
            // The null check skips forwarding when no page code has subscribed.
            if (!this.InnerControl.IsInitializing &&
                this.TimeLineChanging != null)
                this.TimeLineChanging(this, e);
        }

        private void TimeLineHasChanged(object sender, TimeLineChangeEventArgs e)
        {
            if (!this.InnerControl.IsInitializing && this.TimeLineChanged != null)
                this.TimeLineChanged(this, e);
        }

        private void VisibleDurationHasChanged(object sender, EventArgs e)
        {
            if (!this.InnerControl.IsInitializing &&
                this.VisibleDurationChanged != null)
                this.VisibleDurationChanged(this, e);
        }

        private void VisibleWidthHasChanged(object sender, EventArgs e)
        {
            if (!this.InnerControl.IsInitializing &&
                this.VisibleWidthChanged != null)
                this.VisibleWidthChanged(this, e);
        }

        private void TimeRectangleHasChanged(object sender, EventArgs e)
        {
            if (!this.InnerControl.IsInitializing &&
                this.TimeRectangleChanged != null)
                this.TimeRectangleChanged(this, e);
        }

        /// <summary>
        /// Occurs when the time line is changing.
        /// </summary>
        [ Category("Time")]
        [ Description("Occurs when the time line is changing.") ]
        public event TimeLineChangeEventHandler TimeLineChanging;

        /// <summary>
        /// Occurs when the time line has changed.
        /// </summary>
        [ Category("Time")]
        [ Description("Occurs when the time line has changed.") ]
        public event TimeLineChangeEventHandler TimeLineChanged;

        /// <summary>
        /// Occurs when the visible width has changed.
        /// </summary>
        [ Category("Time")]
        [ Description("Occurs when the visible width has changed.") ]
        public event EventHandler VisibleWidthChanged;

        /// <summary>
        /// Occurs when the visible time duration has changed.
        /// </summary>
        [ Category("Time")]
        [ Description("Occurs when the visible time duration has changed.") ]
        public event EventHandler VisibleDurationChanged;

        /// <summary>
        /// Occurs when the rectangle displaying time related information has changed.
        /// </summary>
        [ Category("Time")]
        [ Description("Occurs when the rectangle displaying time " +
                      "related information has changed.") ]
        public event EventHandler TimeRectangleChanged;

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        /// <defaultValue>100 for horizontal TimeControl and 22 for vertical TimeControl</defaultValue>
        [ ViewStateProperty]
        public override Unit Width
        {
            get
            {
                return Unit.Pixel(this.InnerControl.Width);
            }
            set
            {
                // value.Value is cast straight to int pixels, whatever the unit type, so 150.7px
                // becomes 150.
                this.InnerControl.Width = (int) value.Value;
                // The base width is taken back from the inner control, not from value. The two
                // therefore agree even when the inner control adjusts or clamps the size it was
                // given.
                base.Width = this.InnerControl.Width;
            }
        }

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        /// <defaultValue>22 for horizontal TimeControl and 100 for vertical TimeControl</defaultValue>
        [ ViewStateProperty ]
        public override Unit Height
        {
            get
            {
                return Unit.Pixel(this.InnerControl.Height);
            }
            set
            {
                // Same rule as Width: the value is truncated to int and the base height is copied
                // from the inner control's resulting height.
                this.InnerControl.Height = (int) value.Value;
                base.Height = this.InnerControl.Height;
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [ Category("Colors") ]
        public override Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the font used to draw text.
        /// </summary>
        [ AmbientValue(null) ]
        [ Category("Appearance") ]
        [ Description("The font used to draw text.") ]
        [ ViewStateProperty]
        public Font TextFont
        {
            // Text font lives on the inner control. The inherited web Font is hidden below, so
            // this is the only font the designer and view state see.
            get { return InnerControl.Font; }
            set { InnerControl.Font = value; }
        }
        
        /// <summary>
        /// Delegates to the inner control's own property descriptor. The designer persists TextFont
        /// only when the inner control reports a non-default font.
        /// </summary>
        private bool ShouldSerializeTextFont()
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(InnerControl)["Font"];
            return prop.ShouldSerializeValue(InnerControl);
        }
        
        /// <summary>
        /// Hidden from the property grid and from designer serialization, so that the web FontInfo
        /// does not compete with TextFont.
        /// </summary>
        [ Browsable(false) ]
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden) ]
        public override FontInfo Font
        {
            get { return base.Font; }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <defaultValue>Control</defaultValue>
        [ DefaultValue(typeof(Color), "Control") ]
        [ Category("Colors") ]
        [ ViewStateProperty ]
        public override Color BackColor
        {
            get { return InnerControl.BackColor; }
            set { InnerControl.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        /// <defaultValue>ControlText</defaultValue>
        [ DefaultValue(typeof(Color), "ControlText") ]
        [ Category("Colors") ]
        [ ViewStateProperty ]
        public override Color ForeColor
        {
            get { return InnerControl.ForeColor; }
            set { InnerControl.ForeColor = value; }
        }

        /// <summary>
        /// The color of the nontime rectangle area of the control.
        /// </summary>
        /// <defaultValue>Control</defaultValue>
        /// <remarks>
        /// The nontime rectangle area is outside the
        /// <see cref="TimeControl.TimeRectangle"/> of the control.
        /// </remarks>
        [ AmbientValue(typeof(Color), "") ]
        [ Category("Colors") ]
        [ Description(
          "The color of the nontime rectangle area of the control.") ]
        [ ViewStateProperty ]
        public virtual Color BackgroundColor
        {
            get { return InnerControl.BackgroundColor; }
            set { InnerControl.BackgroundColor = value; }
        }

        /// <summary>
        /// As with TextFont, default-ness is decided by the inner control's BackgroundColor
        /// descriptor.
        /// </summary>
        private bool ShouldSerializeBackgroundColor()
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(InnerControl)["BackgroundColor"];
            return prop.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Gets or sets a date used as a reference to compute date intervals.
        /// </summary>
        /// <defaultValue><code>new DateTime(DateTime.Today.Year, 1, 1)</code></defaultValue>
        [ Category("Time") ]
        [ Description("A date used as a reference to compute date intervals.") ]
        [ ViewStateProperty ]
        public DateTime ReferenceDate
        {
            get { return InnerControl.ReferenceDate; }
            set { InnerControl.ReferenceDate = value; }
        }

        /// <summary>
        /// Resets through the inner descriptor, so the default value is whatever the inner control
        /// defines, not a value held in this class.
        /// </summary>
        private void ResetReferenceDate()
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(InnerControl)["ReferenceDate"];
            prop.ResetValue(InnerControl);
        }

        private bool ShouldSerializeReferenceDate()
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(InnerControl)["ReferenceDate"];
            return prop.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Gets the margins of the time rectangle.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The margins let you easily position the control where you want
        /// inside its bounds.
        /// </para>
        /// </remarks>
        [ Category("Appearance") ]
        [ Description("The margins of the time rectangle.") ]
        [ TypeConverter(typeof(ILOG.Views.Gantt.Windows.Forms.TimeControl.MarginsConverter)) ]
        [ ViewStateProperty ]
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
        public ILOG.Views.Gantt.Windows.Forms.TimeControl.Margins TimeMargins
        {
            // Read-only: callers change the margins object in place. Content serialization makes
            // the designer write its members rather than replace it.
            get { return InnerControl.TimeMargins; }
        }

        /// <summary>
        /// Gets or sets the time controller for the control.
        /// </summary>
        /// <defaultValue>null</defaultValue>
        [ Bindable(true) ]
        [ RefreshProperties(RefreshProperties.All) ]
        [ AmbientValue(null) ]
        [ Category("Data") ]
        [ Description("The time controller for the control.") ]
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )  ]
        public ITimeLine TimeLine
        {
            get { return InnerControl.TimeLine; }
            set
            {
                // The cycle check runs only in design mode. At run time the timeline is assigned
                // without it.
                if ((Site != null) && Site.DesignMode)
                    ILOG.Views.Gantt.Windows.Forms.TimeControl.CheckForTimeLineCycles(this, value);
                // Assigning null is passed through unchanged. What the inner control does with it
                // is decided there.
                InnerControl.TimeLine = value;
            }
        }

        /// <summary>
        /// Gets the rectangle displaying information related to time.
        /// </summary>
        /// <remarks>
        /// <para>
        /// For example, in a <see cref="HistogramControl"/>, this is where
        /// the histogram is displayed. In a Gantt or a Timetable, this is
        /// where the timetable is drawn. This rectangle also includes the
        /// the row heading of the Gantt or the Timetable.
        /// </para>
        /// </remarks>
        [ Browsable(false) ]
        public virtual Rectangle TimeRectangle
        {
            get { return InnerControl.TimeRectangle; }
        }

        /// <summary>
        /// Gets or sets the time interval from <see cref="TimeControl.FirstVisibleTime"/>.
        /// to <see cref="TimeControl.FirstVisibleTime"/> + <see cref="TimeControl.VisibleDuration"/>.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property represents a really convenient shortcut so your code
        /// doesn't have get Visible times for this time control.
        /// </para>
        /// </remarks>
        [ Browsable(false) ]
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public DateTimeInterval VisibleTimeInterval
        {
            get { return InnerControl.VisibleTimeInterval; }
            set { InnerControl.VisibleTimeInterval = value; }
        }

        /// <summary>
        /// Gets or sets the last visible time for the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A heuristic algorithm will try to compute the best tick.
        /// The factors intervening in the solution found are :
        /// </para>
        /// <para>
        /// <list type="bullet">
        /// <item>
        /// the new last visible time
        /// </item>
        /// <item>
        /// the width of the control
        /// </item>
        /// <item>
        /// the minimum distance on screen between two ticks (see
        /// <see cref="LabelStyle.MinimumTickWidth"/>).
        /// </item>
        /// </list>
        /// </para>
        /// </remarks>
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        [ Category("Time") ]
        [ RefreshProperties(RefreshProperties.All) ]
        [ Description("The last visible time for the control.") ]
        public System.DateTime LastVisibleTime
        {
            get { return InnerControl.LastVisibleTime; }
            set { InnerControl.LastVisibleTime = value; }
        }

        /// <summary>
        /// Zooms into the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The positions of the ends of the control are left unchanged.
        /// </para>
        /// </remarks>
        public void ZoomIn()
        {
            InnerControl.ZoomIn();
        }

        /// <summary>
        /// Zooms out of the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The positions of the ends of the control are left unchanged.
        /// </para>
        /// </remarks>
        public void ZoomOut()
        {
            InnerControl.ZoomOut();
        }

        /// <summary>
        /// Scrolls left in the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The interval of time between
        /// <see cref="TimeControl.FirstVisibleTime"/> and
        /// <see cref="TimeControl.VisibleDuration"/> inside
        /// <see cref="TimeControl.TimeRectangle"/>
        /// is kept constant while scrolling.
        /// </para>
        /// </remarks>
        public void ScrollLeft()
        {
            InnerControl.ScrollLeft();
        }

        /// <summary>
        /// Scrolls right in the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The interval of time between
        /// <see cref="TimeControl.FirstVisibleTime"/> and
        /// <see cref="TimeControl.VisibleDuration"/> inside
        /// <see cref="TimeControl.TimeRectangle"/>
        /// is kept constant while scrolling.
        /// </para>
        /// </remarks>
        public void ScrollRight()
        {
            InnerControl.ScrollRight();
        }

        /// <summary>
        /// Scrolls the control so that time is visible.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If <i>time</i> is after the timetable, the last visible time is
        /// set to <i>time</i>.
        /// </para>
        /// <para>
        /// If <i>time</i> is before the timetable, the first visible time is
        /// set to <i>time</i>.
        /// </para>
        /// <para>
        /// If <i>time</i> is already visible, nothing is done.
        /// </para>
        /// </remarks>
        public void EnsureVisible(System.DateTime time)
        {
            InnerControl.EnsureVisible(time);
        }

        /// <summary>
        /// Sets the start and the end times of the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// <i>startTime</i> must be &lt; <i>endTime</i>.
        /// </para>
        /// <para>
        /// The control as two main parameters to take into account.
        /// Its width, and the minimum distance on screen
        /// between two ticks.
        /// (see <see cref="LabelStyle.MinimumTickWidth"/>)
        /// </para>
        /// <para>
        /// A heuristic algorithm will try to compute the best tick.
        /// the factors intervening in the solution found are:
        /// </para>
        /// <para>
        /// <list type="bullet">
        /// <item>
        /// new <i>startTime</i>
        /// </item>
        /// <item>
        /// new <i>endTime</i>
        /// </item>
        /// <item>
        /// the width of the control
        /// </item>
        /// <item>
        /// the minimum distance on screen between two ticks (see
        /// <see cref="LabelStyle.MinimumTickWidth"/>).
        /// </item>
        /// </list>
        /// </para>
        /// </remarks>
        public void SetTimeInterval(System.DateTime startTime, System.DateTime endTime)
        {
            InnerControl.SetTimeInterval(startTime, endTime);
        }

        /// <summary>
        /// Computes the date corresponding to a location
        /// using the geometry of the control.
        /// </summary>
        /// <param name="x">The location on screen</param>
        /// <returns>the date associated with <i>x</i></returns>
        /// <remarks>
        /// <para>
        /// This relation is bijective.
        /// </para>
        /// </remarks>
        public System.DateTime GetTime(int x)
        {
            return InnerControl.GetTime(x);
        }

        /// <summary>
        /// Computes the location corresponding to a date
        /// using the geometry of the control.
        /// </summary>
        /// <param name="time">A point in time</param>
        /// <returns>The location corresponding to time</returns>
        /// <remarks>
        /// <para>
        /// This relation is bijective.
        /// </para>
        /// </remarks>
        public double GetLocation(System.DateTime time)
        {
            return InnerControl.GetLocation(time);
        }

        /// <summary>
        /// Computes the size use by an interval of time in the control.
        /// The size is computed by projecting the dates of the interval
        /// to the timetable.
        /// </summary>
        /// <param name="startTime">The start date of the interval</param>
        /// <param name="endTime">The end date of the interval</param>
        /// <returns>The size used by the interval</returns>
        public float GetSizeOf(System.DateTime startTime, System.DateTime endTime)
        {
            return InnerControl.GetSizeOf(startTime, endTime);
        }


        /// <summary>
        /// Computes the size use by an interval of time in the control.
        /// The size is computed by projecting the dates of the interval
        /// to the timetable.
        /// </summary>
        /// <param name="interval">The Interval of time</param>
        /// <returns>The size used by the interval of time</returns>
        public float GetSizeOf(DateTimeInterval interval)
        {
            return InnerControl.GetSizeOf(interval);
        }

        /// <summary>
        /// Gets the bounding box of an interval of time.
        /// </summary>
        /// <param name="interval">An interval of time</param>
        /// <returns>The rectangle surrounding an interval</returns>
        public RectangleF GetIntervalBounds(DateTimeInterval interval)
        {
            return InnerControl.GetIntervalBounds(interval);
        }

        /// <summary>
        /// Gets the bounding box of an interval of time.
        /// </summary>
        /// <param name="startTime">The start date of the interval</param>
        /// <param name="endTime">The end date of the interval</param>
        /// <returns>The rectangle surrounding the interval</returns>
        public System.Drawing.RectangleF GetIntervalBounds(System.DateTime startTime, System.DateTime endTime)
        {
            return InnerControl.GetIntervalBounds(startTime, endTime);
        }


        /// <summary>
        /// Gets or sets the first visible time of the control.
        /// </summary>
        /// <defaultValue><code>new DateTime(DateTime.Today.Year, 1, 1)</code></defaultValue>
        [ Category("Time") ]
        [ Description("The first visible time of the control.") ]
        [ ViewStateProperty ]
        public virtual System.DateTime FirstVisibleTime
        {
            get { return InnerControl.FirstVisibleTime; }
            set { InnerControl.FirstVisibleTime = value; }
        }

        /// <summary>
        /// Internal rather than private, unlike the other ShouldSerialize helpers, so other code in
        /// this assembly can ask whether FirstVisibleTime differs from its default.
        /// </summary>
        internal bool ShouldSerializeFirstVisibleTime()
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(InnerControl)["FirstVisibleTime"];
            return prop.ShouldSerializeValue(InnerControl);
        }


        /// <summary>
        /// Calculates the number of hours in a TimeSpan using the same
        /// algorithm used by the control. This compensates for imprecisions
        /// introduced by the use of floating point types.
        /// </summary>
        /// <remarks>
        /// This method calculates the difference between <i>startTime</i> and
        /// <i>endTime</i> in increments of 100 ms using only integers. This
        /// makes it possible to compute the exact amount of hours in the interval
        /// while avoiding problems relative to rounding errors.
        /// </remarks>
        /// <param name="startTime">Beginning of the time interval</param>
        /// <param name="endTime">End of the time interval</param>
        /// <returns>The number of hours in the interval</returns>
        public double GetUnits(DateTime startTime, DateTime endTime)
        {
            return InnerControl.GetUnits(startTime, endTime);
        }

        /// <summary>
        /// Converts a duration to a DateTime
        /// </summary>
        /// <remarks>
        /// This method uses code identical to the one in
        /// <see cref="TimeControl.GetUnits(DateTime, DateTime)"/>,
        /// meaning that it has the same limitations.
        /// </remarks>
        /// <param name="reference">The point in time when the span begins</param>
        /// <param name="units">
        /// The amount of time units to be added to the reference date
        /// </param>
        /// <returns>The end date of the duration</returns>
        public DateTime GetTime(System.DateTime reference, double units)
        {
            return InnerControl.GetTime(reference, units);
        }

        /// <summary>
        /// Sets the start and end times of the control.
        /// </summary>
        /// <param name="startTime">The new visible start time</param>
        /// <param name="endTime">The new visible end time</param>
        /// <param name="width">The new width</param>
        /// <remarks>
        /// <para>
        /// <i>startTime</i> must be &lt;= <i>endTime</i>.
        /// </para>
        /// <para>
        /// A heuristic algorithm will try to compute the best tick.
        /// The factors intervening in the solution found are :
        /// </para>
        /// <para>
        /// <list type="bullet">
        /// <item>
        /// new <i>startTime</i>.
        /// </item>
        /// <item>
        /// new <i>endTime</i>.
        /// </item>
        /// <item>
        /// the width of the control.
        /// </item>
        /// <item>
        /// the minimum distance on screen between two ticks (see
        /// <see cref="LabelStyle.MinimumTickWidth"/>).
        /// </item>
        /// </list>
        /// </para>
        /// </remarks>
        public void SetTimeInterval(
            System.DateTime startTime, System.DateTime endTime, float width)
        {
            InnerControl.SetTimeInterval(startTime, endTime, width);
        }

        //
        // ITimeLine interface
        //
        bool ITimeLine.Adjusting
        {
            // Explicit interface members delegate to the inner control. A TimeControl used as an
            // ITimeLine therefore behaves exactly like its Windows counterpart, including when it
            // serves as another control's TimeLine.
            get { return ((ITimeLine)InnerControl).Adjusting; }
            set { ((ITimeLine)InnerControl).Adjusting = value; }
        }

        bool ITimeLine.IsLinear
        {
            get { return ((ITimeLine)InnerControl).IsLinear; }
        }

        double ITimeLine.GetSizeOf(System.TimeSpan duration)
        {
            return ((ITimeLine)InnerControl).GetSizeOf(duration);
        }

        System.DateTime ITimeLine.GetNextTime(System.DateTime time)
        {
            return ((ITimeLine)InnerControl).GetNextTime(time);
        }

        System.DateTime ITimeLine.GetPreviousTime(System.DateTime time)
        {
            return ((ITimeLine)InnerControl).GetPreviousTime(time);
        }

        /// <summary>
        /// Gets or sets the visible duration of the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A heuristic algorithm will try to compute the best tick.
        /// The factors intervening in the solution found are :
        /// </para>
        /// <para>
        /// <list type="bullet">
        /// <item>
        /// the new <i>duration</i>
        /// </item>
        /// <item>
        /// the width of the control
        /// </item>
        /// <item>
        /// the minimum distance on screen between two ticks (see
        /// <see cref="LabelStyle.MinimumTickWidth"/>).
        /// </item>
        /// </list>
        /// </para>
        /// </remarks>
        [ Category("Time") ]
        [ Description("The visible duration of the control.") ]
        [ ViewStateProperty ]
        public System.TimeSpan VisibleDuration
        {
            get { return InnerControl.VisibleDuration; }
            set { InnerControl.VisibleDuration = value; }
        }

        private bool ShouldSerializeVisibleDuration()
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(InnerControl)["VisibleDuration"];
            return prop.ShouldSerializeValue(InnerControl);
        }
        //
        // ITimeScrollable interface
        //
        int ITimeScrollable.VisibleWidth
        {
            get { return ((ITimeScrollable)InnerControl).VisibleWidth; }
        }

        protected override void OnInit(EventArgs e)
        {
            // Ends initialization here unless view state will be loaded: view state is off, there
            // is no page, or this is a first request. On a postback with view state, LoadViewState
            // ends it instead, after the saved properties have been applied.
            if (!this.EnableViewState || this.Page == null || !this.Page.IsPostBack)
            {
                InnerControl.EndInit();
            }
            // EndInit runs before base.OnInit, so the base init sees a fully initialized inner
            // control.
            base.OnInit(e);
        }

        protected override void LoadViewState(Object savedState)
        {
            // Saved properties are applied first while the inner control is still initializing, so
            // restoring them raises no page events.
            base.LoadViewState(savedState);

            // The guard keeps EndInit from running twice if OnInit has already ended
            // initialization.
            if (InnerControl.IsInitializing)
            {
                InnerControl.EndInit();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Re-applies the saved duration after every other property has been restored and
            // initialization has ended. The restored duration is therefore the last value set,
            // whatever the earlier restored properties left.
            if (this.EnableViewState)
            {
                Object state = ViewState["VisibleDuration"];
                // A null entry means no duration was saved, so the current duration is kept.
                if (state != null)
                    VisibleDuration = (TimeSpan)state;
            }

            base.OnLoad(e);
        }

        protected override void GenerateImageURL()
        {
            // The image must be rendered from the inner control before the base builds the URL,
            // because the base publishes whatever Image holds. Every property change made up to
            // this point appears in the picture.
            Image = InnerControl.ToImage();
            base.GenerateImageURL();
        }

        private ILOG.Views.Gantt.Windows.Forms.TimeControl _innerControl ;
    }
}
