namespace ILOG.Views.Gantt.Windows.Forms
{

    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System.ComponentModel;

    using ILOG.Views;
    using ILOG.Views.Gantt;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Windows.Forms;
    using ILOG.Views.Gantt.Windows.Forms.Design;

    /// <summary>
    /// A sheet that displays a time scale above a chart.
    /// </summary>
    [DefaultProperty("RowController")]
    [DefaultEvent("GanttSheetClick")]
    [Designer("ILOG.Views.Gantt.Windows.Forms.Design.ScrollGanttSheetDesigner")]
    [ToolboxItem(typeof(WinToolboxItem))]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public abstract class ScrollGanttSheet : Panel, ITimeScrollable, ITimeLine, ISupportInitialize
    {

        /// <summary>
        /// The Gantt sheet displayed inside this object.
        /// </summary>
        private GanttSheet _sheet;

        /// <summary>
        /// The time scale displayed inside this object.
        /// </summary>
        private TimeScale _timeScale;

        /// <summary>
        /// The time line shared by the time scale and the Gantt sheet.
        /// </summary>
        private ITimeLine _timeLine;

        /// <summary>
        /// Whether the time line was created by this control.
        /// </summary>
        private bool _defaultTimeLine;

        /// <summary>
        /// Called from the base constructor, so an override runs before the derived class's
        /// constructor body and cannot rely on fields that body assigns. The returned sheet becomes
        /// owned by this control and is disposed with it.
        /// </summary>
        protected abstract GanttSheet CreateGanttSheet();

        /// <summary>
        /// Constructor.  Creates a <see cref="ScrollGanttSheet"/>.
        /// </summary>
        protected ScrollGanttSheet():this(true)
        {
        }

        private bool _autoGrid = true;
        private bool _initializing = false;
        private TimeSpan _duration = TimeSpan.Zero;

        /// <summary>
        /// The flag decides whether the time scale and the sheet validate their licenses while they
        /// are built. The public constructor always passes true.
        /// </summary>
        internal ScrollGanttSheet(bool checkLicense):base()
        {

            // The panel does not paint its own surface. The visible content comes from the two
            // docked child controls.
            this.SetStyle(ControlStyles.UserPaint, false);

            // The time scale displayed above the sheet.
            _timeScale = new TimeScale(checkLicense);
            // Time scale must not display the border since the ScrollGanttSheet
            // manages the border of the panel.
            _timeScale.BorderStyle = BorderStyle.None;

            // These handlers re-raise the time scale's notifications with this control as the
            // sender, through the VisibleDurationChanged and VisibleWidthChanged events below.
            _timeScale.VisibleDurationChanged += new System.EventHandler(DurationHasChanged);
            _timeScale.VisibleWidthChanged += new System.EventHandler(VisibleWidthHasChanged);

            // When the scale rows change, the grids and the scroll increment are recomputed from
            // the new rows.
            _timeScale.RowsChanged += new EventHandler(TimeScaleRowsHasChanged);

            // Set-up the default colors for the Gantt sheet and time scale.
            // These can be subsequently reassigned by the user.
            _timeScale.BackColor = SystemColors.Control;
            _timeScale.ForeColor = SystemColors.ControlText;
            // These colours are only starting values. The public properties overwrite them
            // afterwards.
            _timeScale.BackgroundColor = SystemColors.Control;

            // Create the Gantt sheet that will be displayed in this object.
            _sheet = this.CreateGanttSheet();

            // Register this control as the design host of the sheet.
            _sheet.SetDesignHost(this);

            // The sheet is validated against the GanttSheet type rather than the derived type
            // returned by CreateGanttSheet.
            if (checkLicense)
                _sheet.ValidateLicense(typeof(GanttSheet), _sheet);

            // Sheet must not display the border since the ScrollGanttSheet
            // manages the border of the panel.
            _sheet.BorderStyle = BorderStyle.None;

            // The horizontal sheet scrolling is controled by the time axis.
            _sheet.HScrollBar = ScrollBarVisibility.None;

            // Observe changes in the sheet.
            _sheet.TimeRectangleChanged += new EventHandler(SheetHasChanged);

            // This object uses two controls for display: the time scale on top and
            // the Gantt sheet below.  They are managed using the Dock style
            // so that the Gantt sheet resizes automatically when the parent
            // object's size is changed.

            // Arrange the positions of the time scale and Gantt sheet.
            _timeScale.Dock = DockStyle.Top;
            // The sheet fills whatever height the docked time scale leaves free.
            _sheet.Dock = DockStyle.Fill;

            // The sheet is added before the time scale on purpose. Docking lays out the
            // later-added control first, so the Top scale claims its strip and the Fill sheet
            // takes the rest. If the two adds are swapped, the sheet covers the scale's area.
            SuspendLayout();
            Controls.Add(_sheet);
            Controls.Add(_timeScale);
            ResumeLayout();

            // Sets the default colors for this control.
            BackColor = SystemColors.Window;
            // These setters also forward to the sheet, so both children must already exist when
            // these lines run.
            ForeColor = SystemColors.WindowText;
            BackgroundColor = SystemColors.AppWorkspace;
            BorderStyle = BorderStyle.Fixed3D;

            // Assigning null installs a private LinearTimeLine, marks it as the default one, hooks
            // its events and gives the same instance to both children. It must come after the
            // scale and sheet are created.
            this.TimeLine = null;
        }

        /// <summary>
        /// Called by Dispose to clean up resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed objects are released here. Nothing is done on the finalizer path.
            if (disposing)
            {
                // dispose managed resources
                IComponent timeLine = _timeLine as IComponent;
                // The handlers are unhooked so a time line that lives longer than this control
                // stops calling back into it.
                if (timeLine != null)
                   timeLine.Disposed -= new EventHandler(this.DetachTimeLine);

                this._timeLine.TimeLineChanging -= new TimeLineChangeEventHandler(this.TimeLineIsChanging);
                this._timeLine.TimeLineChanged -= new TimeLineChangeEventHandler(this.TimeLineHasChanged);

                // After this, _timeLine is a fresh LinearTimeLine with no handlers attached. Later
                // reads of time members therefore do not reach the detached time line.
                // _defaultTimeLine is left as it was.
                this._timeLine = new LinearTimeLine();

                if (_sheet != null)
                    _sheet.Dispose();
                if (_timeScale != null)
                    _timeScale.Dispose();
            }

            // The base call runs last, after the children have been disposed.
            base.Dispose(disposing);
        }

        internal void SetDesignHost(Control host)
        {
            // Only the sheet receives the design host. The time scale does not.
            GanttSheet.SetDesignHost(host);
        }

        internal void ValidateLicense(Type type, object instance)
        {
            // Both children validate against the same type and instance.
            TimeScale.ValidateLicense(type, instance);
            GanttSheet.ValidateLicense(type, instance);
        }

        #region TimeBounds
        /// <summary>
        /// Gets or sets the scrolling time bounds of the Gantt sheet.
        /// </summary>
        [Description("The scrolling time bounds of the Gantt sheet.")]
        [Category("Data")]
        [RefreshProperties(RefreshProperties.All)]
        public ITimeRange TimeBounds
        {
            // The value is stored only on the sheet. This control keeps no copy.
            get
            {
                return GanttSheet.TimeBounds;
            }

            set
            {
                GanttSheet.TimeBounds = value;
            }
        }

        /// <summary>
        /// Called by the designer to test if the time bounds attribute needs
        /// to be serialized.  Returns false if the TimeBounds property takes
        /// its default value.  The default value of the TimeBounds property
        /// is the time interval of the activities of the Gantt model.
        /// </summary>
        private bool ShouldSerializeTimeBounds()
        {
            // The decision is delegated so the designer sees the same default as the sheet.
            return GanttSheet.ShouldSerializeTimeBounds();
        }

        /// <summary>
        /// Resets the TimeBounds property to its default value, which is the
        /// time interval of the activities of the Gantt model.
        /// </summary>
        private void ResetTimeBounds()
        {
            GanttSheet.ResetTimeBounds();
        }
        #endregion // TimeBounds

        #region TimeMargin
        /// <summary>
        /// Gets or sets the normal padding added at the right and left of the
        /// time sheet for time scrolling.
        /// </summary>
        [Description("The right and left margin for time scrolling.")]
        [Category("Behavior")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(TimeScrollBar.DefaultTimeMargin)]
        [Localizable(true)]
        public int TimeMargin
        {
            get
            {
                return GanttSheet.TimeMargin;
            }

            set
            {
                GanttSheet.TimeMargin = value;
            }
        }
        #endregion // TimeMargin

        #region ISupportInitialize
        /// <summary>
        /// The flag is raised before the children enter init. Work that checks _initializing is
        /// then deferred until EndInit.
        /// </summary>
        public void BeginInit()
        {
            _initializing = true;
            TimeScale.BeginInit();
            GanttSheet.BeginInit();
        }

        internal bool IsInitializing
        {
            get
            {
                return this._initializing;
            }
        }

        /// <summary>
        /// The order matters here. The flag is cleared first because UpdateTimeScaleMargin and
        /// SyncGridWithTimeScale do nothing while it is set. The margin is fixed before the
        /// children leave init.
        /// </summary>
        public void EndInit()
        {
            _initializing = false;
            UpdateTimeScaleMargin();
            TimeScale.EndInit();
            GanttSheet.EndInit();
            // Grids are synchronized once here because row changes made during init were skipped.
            if (AutoGrid)
                SyncGridWithTimeScale();
            // The increment is also refreshed here, since OnTimeLineChanged skips it while
            // initializing.
            UpdateSmallScrollBarIncrement();

            // A duration stored during init is applied only once a handle exists. Without a handle
            // it stays pending until OnCreateControl. A zero or negative stored value is never
            // applied.
            if ((IsHandleCreated) && (_duration.Ticks > 0))
            {
                VisibleDuration = _duration;
                // The pending value is cleared so it is not applied a second time.
                _duration = TimeSpan.Zero;
            }
        }
        #endregion // ISupportInitialize


        #region Panel Appearence
        /// <summary>
        /// Gets or sets the border style for the control.
        /// </summary>
        [Description("Inidicates whether or not the panel should have a border.")]
        [Category("Appearance")]
        [DefaultValue(BorderStyle.Fixed3D)]
        public new BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }
        #endregion // Panel Appearance

        #region Control Appearance
        /// <summary>
        /// Gets or sets the background image for the control.
        /// </summary>
        [Description("The background image of the control.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        [Localizable(true)]
        public override Image BackgroundImage
        {
            get
            {
                // The image lives on the sheet, not on the panel.
                return GanttSheet.BackgroundImage;
            }
            set
            {
                GanttSheet.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the time sheet and time scale.  When this 
        /// control is created, the default value of the BackColor property is
        /// the SystemColors.Window value.
        /// </summary>
        [Description("The background color.")]
        [LocalizableAttribute(true)]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
        [Category("Colors")]
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            // The getter reads the sheet while the setter writes both the panel and the sheet. The
            // two therefore agree only through this setter.
            get
            {
                return GanttSheet.BackColor;
            }
            set
            {
                // The panel's colour is set as well, so any area the children do not cover matches
                // the sheet.
                base.BackColor = value;
                GanttSheet.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color in alternate rows.
        /// When this control is created, the default value of the 
        /// AlternatingBackColor property is the Color.Empty value.
        /// </summary>
        [Description("The alternating background color.")]
        [LocalizableAttribute(true)]
        [AmbientValue(typeof(System.Drawing.Color), "")]
        [Category("Colors")]
        public Color AlternatingBackColor
        {
            get
            {
                return GanttSheet.AlternatingBackColor;
            }
            set
            {
                GanttSheet.AlternatingBackColor = value;
            }
        }

        /// <summary>
        /// Occurs when the AlternatingBackColor property is changed on the control.
        /// </summary>
        [Description("Occurs when the AlternatingBackColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler AlternatingBackColorChanged
        {
            add
            {
                GanttSheet.AlternatingBackColorChanged += value;
            }
            remove
            {
                GanttSheet.AlternatingBackColorChanged -= value;
            }
        }

        /// <summary>
        /// This reads the sheet's own property descriptor so the serialization rule stays the same
        /// as the sheet's. It returns false when the sheet exposes no such property.
        /// </summary>
        internal bool ShouldSerializeAlternatingBackColor()
        {
            System.ComponentModel.PropertyDescriptorCollection properties =
            System.ComponentModel.TypeDescriptor.GetProperties(GanttSheet);
            System.ComponentModel.PropertyDescriptor descriptor =
            properties["AlternatingBackColor"];
            // Default values are Color.Empty
            if (descriptor == null)
                return false;
            // Color.Empty is the value that is not serialized.
            return descriptor.ShouldSerializeValue(GanttSheet);
        }

        /// <summary>
        /// Gets or sets the color of text used in the control and its sub-controls.
        /// When this control is created, the default value of the ForeColor 
        /// property is the SystemColors.WindowText value.
        /// </summary>
        [Description("The foreground color.")]
        [DefaultValue(typeof(Color), "WindowText")]
        [LocalizableAttribute(true)]
        [Category("Colors")]
        public override Color ForeColor
        {
            get
            {
                // Unlike BackColor, the getter reads the panel, so a value set directly on the
                // sheet is not reported here.
                return base.ForeColor;
            }
            set
            {
                // The value is set on both the panel and the sheet. The time scale keeps its own
                // TimeScaleForeColor.
                base.ForeColor = value;
                GanttSheet.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the non-drawing area below the rows.
        /// When this control is created, the default value of the 
        /// BackgroundColor property is the SystemColors.AppWorkspace value.
        /// </summary>
        [Category("Colors")]
        [Description("The color of the non-row area of the chart.")]
        [DefaultValue(typeof(Color), "AppWorkspace")]
        [Localizable(true)]
        public Color BackgroundColor
        {
            get
            {
                return GanttSheet.BackgroundColor;
            }
            set
            {
                GanttSheet.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Occurs when the BackgroundColor property is changed on the control.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the BackgroundColor property is changed on the control.")]
        public event EventHandler BackgroundColorChanged
        {
            add
            {
                GanttSheet.BackgroundColorChanged += value;
            }
            remove
            {
                GanttSheet.BackgroundColorChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the color of grid lines.  When this control 
        /// is created, the default value of the GridLineColor 
        /// property is the SystemColors.Control value.
        /// </summary>
        [Category("Colors")]
        [Description("The color of grid lines.")]
        [DefaultValue(typeof(Color), "Control")]
        [Localizable(true)]
        public Color GridLineColor
        {
            get
            {
                return GanttSheet.GridLineColor;
            }
            set
            {
                GanttSheet.GridLineColor = value;
            }
        }

        /// <summary>
        /// Occurs when the GridLineColor property is changed on the control.
        /// </summary>
        [Description("Occurs when the GridLineColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler GridLineColorChanged
        {
            add
            {
                GanttSheet.GridLineColorChanged += value;
            }
            remove
            {
                GanttSheet.GridLineColorChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the style of horizontal grid lines.
        /// </summary>
        [Description("The style of horizontal grid lines.")]
        [DefaultValue(GridLineStyle.ShortDash)]
        [Category("Appearance")]
        [Localizable(true)]
        public GridLineStyle GridLineStyle
        {
            get
            {
                return GanttSheet.GridLineStyle;
            }
            set
            {
                GanttSheet.GridLineStyle = value;
            }
        }

        /// <summary>
        /// Occurs when the GridLineStyle property is changed on the control.
        /// </summary>
        [Description("Occurs when the GridLineStyle property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler GridLineStyleChanged
        {
            add
            {
                GanttSheet.GridLineStyleChanged += value;
            }
            remove
            {
                GanttSheet.GridLineStyleChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the background color used to display the time scale.
        /// </summary>
        [Description("The background color of the time scale.")]
        [DefaultValue(typeof(Color), "Control")]
        [Localizable(true)]
        [Category("Colors")]
        public Color TimeScaleBackColor
        {
            get
            {
                return TimeScale.BackColor;
            }
            set
            {
                // This is independent of BackColor. The two must be set separately.
                TimeScale.BackColor = value;
            }
        }

        /// <summary>
        /// Occurs when the TimeScaleBackColor property is changed on the control.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the TimeScaleBackColor property is changed on the control.")]
        public event EventHandler TimeScaleBackColorChanged
        {
            add
            {
                TimeScale.BackColorChanged += value;
            }
            remove
            {
                TimeScale.BackColorChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color used to display the time scale.
        /// </summary>
        [Description("The foreground color of the time scale.")]
        [DefaultValue(typeof(Color), "ControlText")]
        [LocalizableAttribute(true)]
        [Category("Colors")]
        public Color TimeScaleForeColor
        {
            get
            {
                return TimeScale.ForeColor;
            }
            set
            {
                TimeScale.ForeColor = value;
            }
        }

        /// <summary>
        /// Occurs when the TimeScaleForeColor property is changed on the control.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the TimeScaleForeColor property is changed on the control.")]
        public event EventHandler TimeScaleColorChanged
        {
            add
            {
                TimeScale.ForeColorChanged += value;
            }
            remove
            {
                TimeScale.ForeColorChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the background color used to display a 
        /// selected row (in chart or in sheet).
        /// The Control.Focused property specifies if the Gantt sheet
        /// has the input focus.
        /// </summary>
        [Description("The background color of selected rows.")]
        [DefaultValue(typeof(Color), "Highlight")]
        [Category("Colors")]
        [LocalizableAttribute(true)]
        public Color SelectionBackColor
        {
            get
            {
                return GanttSheet.SelectionBackColor;
            }
            set
            {
                GanttSheet.SelectionBackColor = value;
            }
        }

        /// <summary>
        /// Occurs when the SelectionBackColor property is changed on the control.
        /// </summary>
        [Description("Occurs when the SelectionBackColor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler SelectionBackColorChanged
        {
            add
            {
                GanttSheet.SelectionBackColorChanged += value;
            }
            remove
            {
                GanttSheet.SelectionBackColorChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color used to display a 
        /// selected row (in chart or in sheet).
        /// The Control.Focused property specifies if the Gantt sheet
        /// has the input focus.
        /// </summary>
        [Description("The foreground color of selected rows.")]
        [DefaultValue(typeof(Color), "HighlightText")]
        [Category("Colors")]
        [LocalizableAttribute(true)]
        public Color SelectionForeColor
        {
            get
            {
                return GanttSheet.SelectionForeColor;
            }
            set
            {
                GanttSheet.SelectionForeColor = value;
            }
        }

        /// <summary>
        /// Occurs when the SelectionForeColor property is changed on the control.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the SelectionForeColor property is changed on the control.")]
        public event EventHandler SelectionForeColorChanged
        {
            add
            {
                GanttSheet.SelectionForeColorChanged += value;
            }
            remove
            {
                GanttSheet.SelectionForeColorChanged -= value;
            }
        }
        #endregion // Control Appearance

        #region Control Events
        /// <summary>
        /// Occurs when the Gantt sheet is clicked.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the Gantt sheet is clicked.")]
        public event EventHandler GanttSheetClick
        {
            add
            {
                GanttSheet.Click += value;
            }
            remove
            {
                GanttSheet.Click -= value;
            }
        }

        /// <summary>
        /// Occurs when the time scale is clicked.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the time scale is clicked.")]
        public event EventHandler TimeScaleClick
        {
            add
            {
                TimeScale.Click += value;
            }
            remove
            {
                TimeScale.Click -= value;
            }
        }

        /// <summary>
        /// Occurs when the Gantt sheet is double-clicked.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the Gantt sheet is double-clicked.")]
        public event EventHandler GanttSheetDoubleClick
        {
            add
            {
                GanttSheet.DoubleClick += value;
            }
            remove
            {
                GanttSheet.DoubleClick -= value;
            }
        }

        /// <summary>
        /// Occurs when the time scale is double-clicked.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the time scale is double-clicked.")]
        public event EventHandler TimeScaleDoubleClick
        {
            add
            {
                TimeScale.DoubleClick += value;
            }
            remove
            {
                TimeScale.DoubleClick -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the Gantt sheet and the mouse button is pressed.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer is over the Gantt sheet and the mouse button is pressed.")]
        public event MouseEventHandler GanttSheetMouseDown
        {
            add
            {
                GanttSheet.MouseDown += value;
            }
            remove
            {
                GanttSheet.MouseDown -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the time scale and the mouse button is pressed.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer is over the time scale and the mouse button is pressed.")]
        public event MouseEventHandler TimeScaleMouseDown
        {
            add
            {
                TimeScale.MouseDown += value;
            }
            remove
            {
                TimeScale.MouseDown -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer enters the Gantt sheet.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer enters the Gantt sheet.")]
        public event EventHandler GanttSheetMouseEnter
        {
            add
            {
                GanttSheet.MouseEnter += value;
            }
            remove
            {
                GanttSheet.MouseEnter -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer enters the time scale.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer enters the time scale.")]
        public event EventHandler TimeScaleMouseEnter
        {
            add
            {
                TimeScale.MouseEnter += value;
            }
            remove
            {
                TimeScale.MouseEnter -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer hovers over the Gantt sheet.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer hovers over the Gantt sheet.")]
        public event EventHandler GanttSheetMouseHover
        {
            add
            {
                GanttSheet.MouseHover += value;
            }
            remove
            {
                GanttSheet.MouseHover -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer hovers over the time scale.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer hovers over the time scale.")]
        public event EventHandler TimeScaleMouseHover
        {
            add
            {
                TimeScale.MouseHover += value;
            }
            remove
            {
                TimeScale.MouseHover -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves the Gantt sheet.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer leaves the Gantt sheet.")]
        public event EventHandler GanttSheetMouseLeave
        {
            add
            {
                GanttSheet.MouseLeave += value;
            }
            remove
            {
                GanttSheet.MouseLeave -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves the time scale.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer leaves the time scale.")]
        public event EventHandler TimeScaleMouseLeave
        {
            add
            {
                TimeScale.MouseLeave += value;
            }
            remove
            {
                TimeScale.MouseLeave -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over the Gantt sheet.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer is moved over the Gantt sheet.")]
        public event MouseEventHandler GanttSheetMouseMove
        {
            add
            {
                GanttSheet.MouseMove += value;
            }
            remove
            {
                GanttSheet.MouseMove -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over the time scale.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer is moved over the time scale.")]
        public event MouseEventHandler TimeScaleMouseMove
        {
            add
            {
                TimeScale.MouseMove += value;
            }
            remove
            {
                TimeScale.MouseMove -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the Gantt sheet and a mouse button is released.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer is over the Gantt sheet and a mouse button is released.")]
        public event MouseEventHandler GanttSheetMouseUp
        {
            add
            {
                GanttSheet.MouseUp += value;
            }
            remove
            {
                GanttSheet.MouseUp -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the time scale and a mouse button is released.
        /// </summary>
        [Category("Mouse")]
        [Description("Occurs when the mouse pointer is over the time scale and a mouse button is released.")]
        public event MouseEventHandler TimeScaleMouseUp
        {
            add
            {
                TimeScale.MouseUp += value;
            }
            remove
            {
                TimeScale.MouseUp -= value;
            }
        }
        #endregion // Control Events

        #region Gantt Sheet
        /// <summary>
        /// Gets the sheet used to display activities.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GanttSheet GanttSheet
        {
            get
            {
                // This is the instance created by CreateGanttSheet in the constructor. It is never
                // replaced.
                return this._sheet;
            }
        }

        /// <summary>
        /// Gets or sets whether an application handles the painting
        /// of the rows of the Gantt sheet.
        /// </summary>
        [Description("Indicates if the user will handle the painting of Gantt sheet rows.")]
        [DefaultValue(false)]
        [Localizable(true)]
        [Category("Behavior")]
        public bool GanttSheetOwnerDraw
        {
            get { return GanttSheet.OwnerDraw; }
            set { GanttSheet.OwnerDraw = value; }
        }

        /// <summary>
        /// Occurs when the GanttSheetOwnerDraw property is changed on the control.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the GanttSheetOwnerDraw property is changed on the control.")]
        public event EventHandler GanttSheetOwnerDrawChanged
        {
            add
            {
                GanttSheet.OwnerDrawChanged += value;
            }
            remove
            {
                GanttSheet.OwnerDrawChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the Gantt sheet paints rows in owner draw mode.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when the Gantt sheet draws rows in owner draw mode.")]
        public event DrawGanttSheetRowEventHandler DrawGanttSheetRow
        {
            add
            {
                GanttSheet.DrawRow += value;
            }
            remove
            {
                GanttSheet.DrawRow -= value;
            }
        }

        /// <summary>
        /// Gets or sets whether the user can select more than 
        /// one row item at a time.  The default value is true.
        /// </summary>
        [Description("Allows multiple rows to be selected.")]
        [DefaultValue(true)]
        [Localizable(true)]
        [Category("Behavior")]
        [Browsable(true)]
        public bool MultiSelect
        {
            get
            {
                return GanttSheet.MultiSelect;
            }

            set
            {
                GanttSheet.MultiSelect = value;
            }
        }

        /// <summary>
        /// Occurs when the MultiSelect property is changed on the control.
        /// </summary>
        [Description("Occurs when the MultiSelect property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler MultiSelectChanged
        {
            add
            {
                GanttSheet.MultiSelectChanged += value;
            }
            remove
            {
                GanttSheet.MultiSelectChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the height of activity bars in pixels.
        /// When a value equal to zero or less is used, the 
        /// height of activity bars is computed automatically 
        /// to a value that depends on the <see cref="TimeScale"/>.
        /// </summary>
        [Category("Layout")]
        [Description("The height of activity bars.")]
        [AmbientValue(-1)]
        public int ActivityBarHeight
        {
            // A value of zero or below means the height is computed automatically from the time
            // scale, as described above.
            get
            { 
                return GanttSheet.ActivityBarHeight;
            }
            set
            {
                GanttSheet.ActivityBarHeight = value;
            }
        }

        /// <summary>
        /// Called by the designer to test if the activity bar height
        /// attribute needs to be serialized.
        /// </summary>
        private bool ShouldSerializeActivityBarHeight()
        {
            return GanttSheet.ShouldSerializeActivityBarHeight();
        }

        /// <summary>
        /// Occurs when the ActivityBarHeight property is changed on the control.
        /// </summary>
        [Description("Occurs when the ActivityBarHeight property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler ActivityBarHeightChanged
        {
            add
            {
                GanttSheet.ActivityBarHeightChanged += value;
            }
            remove
            {
                GanttSheet.ActivityBarHeightChanged -= value;
            }
        }

        /// <summary>
        /// Gets the collection of styles used to draw activities.
        /// </summary>
        [Category("Appearance")]
        [Description("The collection of styles for activities.")]
        [MergableProperty(false)]
        [Editor("ILOG.Views.Gantt.Windows.Forms.Design.ActivityBarStyleCollectionEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ActivityBarStyleCollection ActivityBarStyles
        {
            get
            {
                return GanttSheet.ActivityBarStyles;
            }
        }

        /// <summary>
        /// Returns whether the activity bar styles need to be serialized.
        /// </summary>
        private bool ShouldSerializeActivityBarStyles()
        {
            return GanttSheet.ShouldSerializeActivityBarStyles();
        }

        /// <summary>
        /// Restores the default format of the activity bar styles.
        /// </summary>
        public void ResetActivityBarStyles()
        {
            // DesignMode is passed so the sheet can choose the default that fits the designer.
            GanttSheet.ResetActivityBarStyles(DesignMode);
        }

        /// <summary>
        /// Gets or sets the cursor displayed when the mouse is 
        /// hovering over an activity which can be moved.
        /// </summary>
        [Description("The cursor used to indicate that an activity can be moved in the Gantt sheet.")]
        [Category("Behavior")]
        [Browsable(true)]
        public Cursor MoveCursor
        {
            get
            {
                return GanttSheet.MoveCursor;
            }
            set
            {
                GanttSheet.MoveCursor = value;
            }
        }

        /// <summary>
        /// Called by the designer to determine whether to serialize the move
        /// cursor property.
        /// </summary>
        private bool ShouldSerializeMoveCursor()
        {
            return GanttSheet.ShouldSerializeMoveCursor();
        }

        /// <summary>
        /// Resets the move cursor to its default value.
        /// </summary>
        private void ResetMoveCursor()
        {
            GanttSheet.ResetMoveCursor();
        }

        /// <summary>
        /// Occurs when the MoveCursor property is changed on the control.
        /// </summary>
        [Description("Occurs when the MoveCursor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler MoveCursorChanged
        {
            add
            {
                GanttSheet.MoveCursorChanged += value;
            }
            remove
            {
                GanttSheet.MoveCursorChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the cursor displayed when the mouse is 
        /// dragging an activity.
        /// </summary>
        [Description("The cursor used to move an activity.")]
        [Category("Behavior")]
        [Browsable(true)]
        public Cursor MoveActivityCursor
        {
            get
            {
                return GanttSheet.MoveActivityCursor;
            }
            set
            {
                GanttSheet.MoveActivityCursor = value;
            }
        }

        /// <summary>
        /// Called by the designer to determine whether to serialize the move
        /// activity cursor property.
        /// </summary>
        private bool ShouldSerializeMoveActivityCursor()
        {
            return GanttSheet.ShouldSerializeMoveActivityCursor();
        }

        /// <summary>
        /// Resets the move activity cursor to its default value.
        /// </summary>
        private void ResetMoveActivityCursor()
        {
            GanttSheet.ResetMoveActivityCursor();
        }

        /// <summary>
        /// Occurs when the time interval of an activity is changed using the mouse pointer.
        /// </summary>
        [Description("Event fired before the time interval of an activity is changed using the mouse pointer.")]
        [Category("Behavior")]
        public event BeforeEditActivityEventHandler BeforeEditActivity
        {
            add
            {
                GanttSheet.BeforeEditActivity += value;
            }
            remove
            {
                GanttSheet.BeforeEditActivity -= value;
            }
        }

        /// <summary>
        /// Occurs when the time interval of an activity is changed using the mouse
        /// pointer to check if the activity can be edited.
        /// </summary>
        [Description("Event fired before the time interval of an activity is changed using the mouse pointer to check if the activity can be edited.")]
        [Category("Behavior")]
        public event QueryActivityEditableEventHandler QueryActivityEditable
        {
            add
            {
                GanttSheet.QueryActivityEditable += value;
            }
            remove
            {
                GanttSheet.QueryActivityEditable -= value;
            }
        }

        /// <summary>
        /// Gets or sets the cursor displayed when the mouse is 
        /// hovering over an activity which can be resized.
        /// </summary>
        [Description("The cursor used to resize an activity to the east.")]
        [Category("Behavior")]
        [Browsable(true)]
        public Cursor SizeEastCursor
        {
            get
            {
                return GanttSheet.SizeEastCursor;
            }
            set
            {
                GanttSheet.SizeEastCursor = value;
            }
        }

        /// <summary>
        /// Called by the designer to determine whether to serialize the width east
        /// cursor property.
        /// </summary>
        private bool ShouldSerializeSizeEastCursor()
        {
            return GanttSheet.ShouldSerializeSizeEastCursor();
        }

        /// <summary>
        /// Resets the width east cursor to its default value.
        /// </summary>
        private void ResetSizeEastCursor()
        {
            GanttSheet.ResetSizeEastCursor();
        }


        /// <summary>
        /// Occurs when the SizeEastCursor property is changed on the control.
        /// </summary>
        [Description("Occurs when the SizeEastCursor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler SizeEastCursorChanged
        {
            add
            {
                GanttSheet.SizeEastCursorChanged += value;
            }
            remove
            {
                GanttSheet.SizeEastCursorChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the cursor displayed when the mouse is 
        /// hovering over an activity which can be resized.
        /// </summary>
        [Description("The cursor used to resize an activity to the west.")]
        [Category("Behavior")]
        [Browsable(true)]
        public Cursor SizeWestCursor
        {
            get
            {
                return GanttSheet.SizeWestCursor;
            }
            set
            {
                GanttSheet.SizeWestCursor = value;
            }
        }

        /// <summary>
        /// Called by the designer to determine whether to serialize the width west
        /// cursor property.
        /// </summary>
        private bool ShouldSerializeSizeWestCursor()
        {
            return GanttSheet.ShouldSerializeSizeWestCursor();
        }

        /// <summary>
        /// Resets the width west cursor to its default value.
        /// </summary>
        private void ResetSizeWestCursor()
        {
            GanttSheet.ResetSizeWestCursor();
        }


        /// <summary>
        /// Occurs when the SizeWestCursor property is changed on the control.
        /// </summary>
        [Description("Occurs when the SizeWestCursor property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler SizeWestCursorChanged
        {
            add
            {
                GanttSheet.SizeWestCursorChanged += value;
            }
            remove
            {
                GanttSheet.SizeWestCursorChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets whether the vertical grid should be painted on the
        /// non-row area of the Gantt sheet.
        /// </summary>
        [Description("Indicates whether the vertical grid should be painted on the non-row area of the Gantt sheet.")]
        [DefaultValue(false)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool VerticalGridToBottom
        {
            get
            {
                return GanttSheet.VerticalGridToBottom;
            }

            set
            {
                GanttSheet.VerticalGridToBottom = value;
            }
        }

        /// <summary>
        /// Occurs when the VerticalGridToBottom property is changed on the control.
        /// </summary>
        [Description("Occurs when the VerticalGridToBottom property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler VerticalGridToBottomChanged
        {
            add
            {
                GanttSheet.VerticalGridToBottomChanged += value;
            }
            remove
            {
                GanttSheet.VerticalGridToBottomChanged -= value;
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="TimeGrid"/>s.
        /// A time grid defines the style of vertical grids on the chart.
        /// </summary>
        [Description("The collection of vertical grids of the Gantt sheet.")]
        [Category("Appearance")]
        [MergableProperty(false)]
        [Editor(typeof(TimeGridCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeGridCollection TimeGrids
        {
            get
            {
                return GanttSheet.TimeGrids;
            }
        }

        /// <summary>
        /// Returns whether the time grids need to be serialized.
        /// </summary>
        private bool ShouldSerializeTimeGrids()
        {
            return GanttSheet.ShouldSerializeTimeGrids();
        }

        /// <summary>
        /// Restores the default format of the time grids.
        /// </summary>
        private void ResetTimeGrids()
        {
            GanttSheet.ResetTimeGrids();
        }

        /// <summary>
        /// Gets or sets whether selected rows should be painted with the 
        /// <see cref='SelectionBackColor'/> and <see cref='SelectionForeColor'/>
        /// colors when the GanttSheet control is not focused.
        /// </summary>
        [Description("Indicates whether selected rows should be painted on the Gantt sheet.")]
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool ShowSelectedRowsOnGanttSheet
        {
            get
            {
                return GanttSheet.ShowSelectedRows;
            }
            set
            {
                GanttSheet.ShowSelectedRows = value;
            }
        }

        /// <summary>
        /// Occurs when the ShowSelectedRowsOnGanttSheet property is changed on the control.
        /// </summary>
        [Description("Occurs when the ShowSelectedRowsOnGanttSheet property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler ShowSelectedRowsOnGanttSheetChanged
        {
            add
            {
                GanttSheet.ShowSelectedRowsChanged += value;
            }
            remove
            {
                GanttSheet.ShowSelectedRowsChanged -= value;
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="DateIndicator"/>s
        /// to display on the time sheet.
        /// </summary>
        [Description("The collection of date indicators.")]
        [Category("Appearance")]
        [MergableProperty(false)]
        [Editor(typeof(DateIndicatorCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DateIndicatorCollection DateIndicators
        {
            get
            {
                return GanttSheet.DateIndicators;
            }
        }

        /// <summary>
        /// Returns whether the date indicator collection needs to be serialized.
        /// </summary>
        private bool ShouldSerializeDateIndicators()
        {
            return GanttSheet.ShouldSerializeDateIndicators();
        }

        /// <summary>
        /// Restores the default format of the logical date indicators.
        /// </summary>
        private void ResetDateIndicators()
        {
            GanttSheet.ResetDateIndicators();
        }

        /// <summary>
        /// Gets or sets whether tooltips should be displayed using
        /// activity bar styles.
        /// </summary>
        [Description("Indicates whether tooltips should be displayed using activity bar styles.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool EnableStyleToolTips
        {
            get { return GanttSheet.EnableStyleToolTips; }
            set { GanttSheet.EnableStyleToolTips = value; }
        }

        /// <summary>
        /// Occurs when the EnableStyleToolTips property is changed on the control.
        /// </summary>
        [Description("Occurs when the EnableStyleToolTips property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler EnableStyleToolTipsChanged
        {
            add
            {
                GanttSheet.EnableStyleToolTipsChanged += value;
            }
            remove
            {
                GanttSheet.EnableStyleToolTipsChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the format of the tooltip text displayed when the mouse pointer is over an activity.
        /// </summary>
        [Description("The format of tooltip for activities.")]
        [Category("Behavior")]
        public string ActivityToolTip
        {
            get
            {
                return GanttSheet.ActivityToolTip;
            }
            set
            {
                GanttSheet.ActivityToolTip = value;
            }
        }

        /// <summary>
        /// Called by the designer to determine whether to serialize the value
        /// of the ActivityToolTip property.
        /// </summary>
        private bool ShouldSerializeActivityToolTip()
        {
            return GanttSheet.ShouldSerializeActivityToolTip();
        }

        /// <summary>
        /// Restores the default value to be used for the ActivityToolTip property.
        /// </summary>
        private void ResetActivityToolTip()
        {
            GanttSheet.ResetActivityToolTip();
        }

        /// <summary>
        /// Occurs when the ActivityToolTip property is changed on the control.
        /// </summary>
        [Description("Occurs when the ActivityToolTip property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler ActivityToolTipChanged
        {
            add
            {
                GanttSheet.ActivityToolTipChanged += value;
            }
            remove
            {
                GanttSheet.ActivityToolTipChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets whether tooltips should be displayed when the mouse pointer
        /// is over an activity.
        /// </summary>
        [Description("Indicates whether tooltips should be displayed on activities.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool ShowTooltips
        {
            get { return GanttSheet.ShowTooltips; }
            set { GanttSheet.ShowTooltips = value; }
        }

        /// <summary>
        /// Occurs when the ShowTooltips property is changed on the control.
        /// </summary>
        [Description("Occurs when the ShowTooltips property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler ShowToolTipsChanged
        {
            add
            {
                GanttSheet.ShowToolTipsChanged += value;
            }
            remove
            {
                GanttSheet.ShowToolTipsChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets whether the user can modify the start time, end time
        /// or duration of the displayed activities
        /// with the mouse pointer.
        /// An activity cannot be modified if it was internally forbidden to
        /// modify it (through the <see cref='QueryActivityEditable'/> event).
        /// </summary>
        [Description("Indicates whether the user can modify the start time, end time or duration of the displayed activities with the mouse pointer.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool CanEditActivities
        {
            get { return this.GanttSheet.CanEditActivities; }
            set { this.GanttSheet.CanEditActivities = value; }
        }

        /// <summary>
        /// Occurs when the CanEditActivities property is changed on the control.
        /// </summary>
        [Description("Occurs when the CanEditActivities property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler CanEditActivitiesChanged
        {
            add
            {
                GanttSheet.CanEditActivitiesChanged += value;
            }
            remove
            {
                GanttSheet.CanEditActivitiesChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets if the modification of the time interval
        /// of an activity is instantaneous when the mouse drives it.
        /// If false, the activity is first represented by a semitransparent bar.
        /// Setting this property to false is a good way to edit most of the
        /// properties of an activity (title, color, etc.)
        /// since it does not require to redraw the whole Gantt sheet.
        /// </summary>
        [Description("Indicates whether the modification of the time interval of an activity with the mouse pointer is instantaneous.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool InstantEditing
        {
            get { return GanttSheet.InstantEditing; }
            set { GanttSheet.InstantEditing = value; }
        }

        /// <summary>
        /// Occurs when the InstantEditing property is changed on the control.
        /// </summary>
        [Description("Occurs when the InstantEditing property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler InstantEditingChanged
        {
            add
            {
                GanttSheet.InstantEditingChanged += value;
            }
            remove
            {
                GanttSheet.InstantEditingChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets the time unit used to snap date and
        /// time values.
        /// Such snapping take place when the user creates, drags or resizes activities
        /// directly in the Gantt sheet.
        /// </summary>
        [Description("The time unit used for snapping date and time values.")]
        [Category("Behavior")]
        [DefaultValue(TimeUnit.Hour)]
        public TimeUnit SnapUnit
        {
            get { return GanttSheet.SnapUnit; }
            set { GanttSheet.SnapUnit = value; }
        }

        /// <summary>
        /// Gets or sets whether to display a vertical scrollbar.
        /// </summary>
        [Description("The visibility of the vertical scrollbar.")]
        [DefaultValue(ScrollBarVisibility.All)]
        [Category("Layout")]
        [Browsable(true)]
        [Localizable(true)]
        public ScrollBarVisibility VScrollBar
        {
            get
            {
                return GanttSheet.VScrollBar;
            }
            set
            {
               // Only the vertical scrollbar of the sheet is meant to be user-controlled. The
               // constructor hides the sheet's horizontal bar because time scrolling is driven by
               // the time axis.
               GanttSheet.VScrollBar = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display a horizontal scrollbar.
        /// </summary>
        [Category("Layout")]
        [Description("The visibility of the horizontal scrollbar.")]
        [DefaultValue(ScrollBarVisibility.All)]
        [Localizable(true)]
        [Browsable(true)]
        public ScrollBarVisibility HScrollBar
        {
            get
            {
                return GanttSheet.HScrollBar;
            }

            set
            {
                // This writes the sheet's HScrollBar directly, overriding the None set in the
                // constructor.
                GanttSheet.HScrollBar = value;
            }
        }
        #endregion // Gantt Sheet

        #region Time Scale
        /// <summary>
        /// Gets the time scale used to display time.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeScale TimeScale
        {
            get { return _timeScale; }
        }

        /// <summary>
        /// Occurs when the rows of the <see cref="TimeScale"/>
        /// have changed.
        /// </summary>
        [Category("TimeScale")]
        [Description("Occurs when the rows of the time scale have changed.")]
        public event EventHandler TimeScaleRowsChanged
        {
            add
            {
                TimeScale.RowsChanged += value;
            }
            remove
            {
                TimeScale.RowsChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the rows of the <see cref="TimeScale"/>
        /// must be recomputed.
        /// This event can also be fired when the user resizes or
        /// pans the time scale.
        /// </summary>
        [Category("TimeScale")]
        [Description("Occurs when the rows of the time scale must be recomputed.")]
        public event EventHandler AdjustTimeScaleRows
        {
            add
            {
                TimeScale.AdjustRows += value;
            }
            remove
            {
                TimeScale.AdjustRows -= value;
            }
        }

        /// <summary>
        /// Gets or sets whether an application can respond to changes
        /// that paint the tops in a time scale.  When set to false,
        /// the TimeScale automatically paints itself to display the
        /// time tops.
        /// </summary>
        [Description("Indicates if the user will handle the painting of time scale rows.")]
        [DefaultValue(false)]
        [Localizable(true)]
        [Category("Behavior")]
        public bool TimeScaleOwnerDraw
        {
            get { return this.TimeScale.OwnerDraw; }
            set { this.TimeScale.OwnerDraw = value; }
        }

        /// <summary>
        /// Occurs when the time scale paints rows in owner draw mode.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when the time scale draws rows in owner draw mode.")]
        public event DrawTimeScaleRowEventHandler DrawTimeScaleRow
        {
            add
            {
                TimeScale.DrawRow += value;
            }
            remove
            {
                TimeScale.DrawRow -= value;
            }
        }

        /// <summary>
        /// Gets or sets the flat style appearance used to display the time scale.
        /// </summary>
        [Description("The drawing mode for the time scale.")]
        [DefaultValue(FlatStyle.Standard)]
        [Localizable(true)]
        [Category("Appearance")]
        public FlatStyle FlatStyle
        {
            get
            {
                return TimeScale.FlatStyle;
            }
            set
            {
                TimeScale.FlatStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of animation steps used when zooming.
        /// </summary>
        [Description("The number of animation steps when zooming.")]
        [DefaultValue(0)]
        [Category("Behavior")]
        [Browsable(true)]
        public int ZoomAnimationSteps
        {
            get
            {
                return TimeScale.ZoomAnimationSteps;
            }
            set
            {
                // The time scale and the sheet are given the same step count so their zoom
                // animations stay in step. The getter reads only the time scale.
                TimeScale.ZoomAnimationSteps = value;
                GanttSheet.ZoomAnimationSteps = value;
            }
        }

        /// <summary>
        /// Gets the collection of rows used to display the <see cref="TimeScale"/>.
        /// </summary>
        [Description("The collection of rows of the time scale.")]
        [Category("Appearance")]
        [ReadOnly(true)]
        [MergableProperty(false)]
        [Editor(typeof(TimeScaleRowCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeScaleRowCollection TimeScaleRows
        {
            get
            {
                // This is the live row collection of the time scale. Edits to it raise
                // RowsChanged, which resyncs the grids when AutoGrid is on.
                return this.TimeScale.Rows;
            }
        }

        /// <summary>
        /// Called by the designer to test if the time scale row 
        /// attribute needs to be serialized.
        /// </summary>
        private bool ShouldSerializeTimeScaleRows()
        {
            return this.TimeScale.ShouldSerializeRows();
        }

        /// <summary>
        /// Gets or sets the policy used to handle the time scale rows.
        /// </summary>
        [Description("The policy used to handle the time scale rows.")]
        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(TimeScaleRowPolicy.TwoRows)]
        public TimeScaleRowPolicy TimeScaleRowPolicy
        {
            get
            {
                return TimeScale.RowPolicy;
            }

            set
            {
                TimeScale.RowPolicy = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the user can change the <see cref="ITimeController.VisibleDuration"/>
        /// in the <see cref="TimeScale"/> with
        /// the mouse pointer.
        /// </summary>
        [Description("Indicates whether the user can modify the zoom level of the time scale with the mouse pointer.")]
        [DefaultValue(true)]
        [Localizable(true)]
        [Category("Behavior")]
        public bool CanZoomTimeScale
        {
            get
            {
                return TimeScale.CanZoom;
            }
            set
            {
                TimeScale.CanZoom = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the user can pan the
        /// <see cref="TimeScale"/> with the mouse device.
        /// </summary>
        [Description("Indicates whether the user can pan the time scale with the mouse pointer.")]
        [DefaultValue(true)]
        [Localizable(true)]
        [Category("Behavior")]
        public bool CanPanTimeScale
        {
            get
            {
                return TimeScale.CanPan;
            }
            set
            {
                TimeScale.CanPan = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the time scale is
        /// painting the ticks computed by the time scale rows.
        /// </summary>
        [Description("Indicates whether the separators of the time scale should be drawn.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Localizable(true)]
        public bool PaintTimeScaleTicks
        {
            get
            {
                return TimeScale.PaintTicks;
            }
            set
            {
                TimeScale.PaintTicks = value;
            }
        }
        #endregion // Time Scale

        #region Time Control
        /// <summary>
        /// Gets or sets the time controller for the chart.
        /// The default value is null in which case the control
        /// automatically creates and uses its own LinearTimeLine.
        /// </summary>
        [Description("The time controller for the chart.")]
        [Category("Data")]
        [RefreshProperties(RefreshProperties.All)]
        public ITimeLine TimeLine
        {
            get
            {
                return this._timeLine;
            }

            set
            {
                // The cycle check between time lines runs only in the designer.
                if (DesignMode)
                    TimeControl.CheckForTimeLineCycles(this, value);

                // The old time line is detached first so it no longer raises events into this
                // control or reassigns it when it is disposed.
                if (_timeLine is IComponent)
                    ((IComponent)_timeLine).Disposed -= new System.EventHandler(this.DetachTimeLine);
                if (_timeLine != null)
                {
                    this._timeLine.TimeLineChanging -= new TimeLineChangeEventHandler(this.TimeLineIsChanging);
                    this._timeLine.TimeLineChanged -= new TimeLineChangeEventHandler(this.TimeLineHasChanged);
                }

                // Null always means "use a private LinearTimeLine". _defaultTimeLine records this
                // so that only a user-supplied time line is serialized.
                if (value == null)
                {
                    value = new LinearTimeLine();
                    _defaultTimeLine = true;
                }
                else
                    _defaultTimeLine = false;

                this._timeLine = value;

                // If an external time line is disposed, DetachTimeLine falls back to a default
                // one.
                if (_timeLine is IComponent)
                    ((IComponent)_timeLine).Disposed += new System.EventHandler(this.DetachTimeLine);

                this._timeLine.TimeLineChanging += new TimeLineChangeEventHandler(this.TimeLineIsChanging);
                this._timeLine.TimeLineChanged += new TimeLineChangeEventHandler(this.TimeLineHasChanged);

                // Both children share one instance, which keeps the scale and the chart on the
                // same timeline.
                _timeScale.TimeLine = value;
                _sheet.TimeLine = value;

                // Listeners are notified with default arguments. The scroll increment is refreshed
                // only for ConversionChanged events.
                OnTimeLineChanged(new TimeLineChangeEventArgs());
            }
        }

        /// <summary>
        /// Called by the designer to test if the TimeLine property needs
        /// to be serialized.  Returns false if the TimeLine property takes
        /// its default value.
        /// </summary>
        private bool ShouldSerializeTimeLine()
        {
            // Only a time line supplied by the user is persisted. The private default is recreated
            // by the constructor.
            return (_defaultTimeLine == false);
        }

        /// <summary>
        /// Resets the TimeLine property to its default value.
        /// </summary>
        private void ResetTimeLine()
        {
            TimeLine = null;
        }

        /// <summary>
        /// Runs when an external time line is disposed. The control reverts to a fresh default time
        /// line instead of keeping a disposed one.
        /// </summary>
        private void DetachTimeLine(Object sender, EventArgs e)
        {
            TimeLine = null;
        }

        /// <summary>
        /// Gets the model associated with the row controller of the sheet.
        /// </summary>
        [Browsable(false)]
        public IGanttModel GanttModel
        {
            get
            {
                // Without a row controller there is no model, so null is returned.
                if (RowController == null)
                    return null;
                else
                    return RowController.GanttModel;
            }
        }

        /// <summary>
        /// Gets or sets the row controller.
        /// The row controller is the object that tells the sheet
        /// what to draw and what to display in tooltips and helps the
        /// sheet axis in positioning itself correctly against its data set.
        /// The class <see cref='DefaultGanttRowController'/> is typically
        /// used for that purpose.
        /// </summary>
        [Description("The row controller for the sheet.")]
        [Category("Data")]
        [DefaultValue(null)]
        public IGanttRowController RowController
        {
            get
            {
                return this._sheet.RowController;
            }
            set
            {
                this._sheet.RowController = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the grid should be automatically adjusted
        /// with the time scale.
        /// </summary>
        [Description("Indicates whether the grid should be automatically adjusted with the time scale.")]
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool AutoGrid
        {
            get { return this._autoGrid; }
            set
            {
                this._autoGrid = value;
                // Turning the option on resyncs immediately. Turning it off leaves the current
                // grids as they are.
                if (_autoGrid)
                    SyncGridWithTimeScale();
            }
        }

        /// <summary>
        /// Gets or sets the font of the text in the <see cref='Control' />.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Gets or sets the font for the time scale.
        /// </summary>
        [AmbientValue(null)]
        [Localizable(true)]
        [Category("Appearance")]
        [Description("The font used for the time scale.")]
        public Font TimeScaleFont
        {
            get
            {
                return this._timeScale.Font;
            }
            set
            {
                this._timeScale.Font = value;
            }
        }
        /// <summary>
        /// This mirrors the time scale's own rule, where a null font is the default. It returns
        /// false when no Font descriptor is found.
        /// </summary>
        private bool ShouldSerializeTimeScaleFont()
        {
            System.ComponentModel.PropertyDescriptorCollection properties =
            System.ComponentModel.TypeDescriptor.GetProperties(TimeScale);
            System.ComponentModel.PropertyDescriptor descriptor =
            properties["Font"];
            // Default value of font on TimeScale is null.
            if (descriptor == null)
                return false;
            return descriptor.ShouldSerializeValue(TimeScale);
        }

        /// <summary>
        /// Gets or sets whether the scrolling with the time scale is instantaneous
        /// or delayed until the user stops the interaction.
        /// </summary>
        [Description("Indicates whether the scrolling with the time scale is instantaneous or delayed until the user stops the interaction.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool InstantTimeScrolling
        {
            get { return this._timeScale.InstantTimeScrolling; }
            set
            {
                // The scale and the sheet get the same setting so both scroll in the same mode.
                // The getter reads only the scale.
                this._timeScale.InstantTimeScrolling = value;
                this._sheet.InstantTimeScrolling = value;
            }
        }
        #endregion // Time Control

        #region Protected Methods

        /// <summary>
        /// Synchronize the grids with the TimeScaleRows.
        /// </summary>
        private void TimeScaleRowsHasChanged(object sender, System.EventArgs e)
        {
            // Rows changing can change both the grid ticks and the width of the smallest tick.
            if (AutoGrid)
                SyncGridWithTimeScale();
            UpdateSmallScrollBarIncrement();
        }

        private void SyncGridWithTimeScale()
        {
            // Nothing is done during init or when the scale has no rows, so an empty row set never
            // wipes the grids.
            if ((!_initializing) && (_timeScale.Rows.Count > 0))
            {
                // The "modified" state is saved and restored around the sync. An automatic sync
                // then does not count as a user edit of the grids, which would otherwise affect
                // their serialization.
                bool modified = this.GanttSheet.IsGridsModified();
                _sheet.TimeGrids.Synchronize(_timeScale.Rows);
                if (!modified)
                    this.GanttSheet.ResetGridsModified();
            }
        }

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        /// <remarks>
        /// This is used by the parent control when setting the initial size of
        /// this control.
        /// </remarks>
        protected override System.Drawing.Size DefaultSize
        {
            // 260 by 200 pixels is the size given when the control is first dropped on a form.
            get { return new Size(260, 200); }
        }

        /// <summary>
        /// Sets the right time padding of the time scale.
        /// </summary>
        private void UpdateTimeScaleMargin()
        {
            // The gap between the sheet's time area and the control edge is copied to the scale,
            // so ticks line up with the chart. For example, a client right of 260 and a time
            // rectangle ending at 243 (a 17-pixel vertical scrollbar) give a margin of 17.
            int rightMargin;
            if ((int)this.RightToLeft == (int)System.Windows.Forms.RightToLeft.No)
            {
                rightMargin = ClientRectangle.Right - this._sheet.TimeRectangle.Right;
            }
            else
            {
                // In right-to-left layout the gap sits on the left. A time rectangle starting at
                // 17 with the client X at 0 gives 17.
                rightMargin = -ClientRectangle.X + this._sheet.TimeRectangle.X;
            }
            _timeScale.TimeMargins.Right = rightMargin;
        }

        // Gets the smallest increment of small time scale rows.
        private TimeSpan GetSmallScrollBarIncrement()
        {
            // The result is zero when the scale has no rows.
            TimeSpan span = TimeSpan.Zero;
            if (TimeScale.Rows.Count > 0)
            {
                // The last row is used as the finest one. Its tick length becomes the scroll step.
                TimeScaleRow lastRow = TimeScale.Rows[TimeScale.Rows.Count - 1];
                ITimeSampler sampler = lastRow.GetTimeSampler();
                // The length of one tick is measured around today's date. For an hour row this
                // gives t1 - t0 = 1 hour. Units of varying length, such as months, give the length
                // of the current one.
                System.DateTime t0 = sampler.GetPreviousTime(System.DateTime.Today);
                System.DateTime t1 = sampler.GetNextTime(t0);
                // The sampler is disposed here because it was obtained only for this measurement.
                if (sampler is IDisposable)
                    ((IDisposable)sampler).Dispose();
                span = t1 - t0;
            }
            return span;
        }

        private void UpdateSmallScrollBarIncrement()
        {
            // The tick duration is converted to pixels on the sheet's time line. For example, 1
            // hour at 30 pixels per hour gives 30. The cast truncates, so a step under one pixel
            // becomes 0.
            int changeValue = (int)_sheet.TimeLine.GetSizeOf(GetSmallScrollBarIncrement());
            // A zero result, from no rows or a tiny step, leaves the previous increment in place.
            if (changeValue > 0)
                _sheet.TimeScrollBar.SmallIncrement = changeValue;
        }

        private void SheetHasChanged(object sender, System.EventArgs e)
        {
            // Margin updates are skipped during init. EndInit performs one update at the end.
            if (!_initializing)
                UpdateTimeScaleMargin();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // This applies a duration that was stored before the handle existed. The _initializing
            // check leaves it for EndInit when init is still open.
            if ((!IsInitializing) && (_duration.Ticks > 0))
            {
                VisibleDuration = _duration;
                _duration = TimeSpan.Zero;
            }
        }
        #endregion // Protected Methods

        #region Internal Methods

        /// <summary>
        /// The children are created by the constructor, so the designer must not serialize them as
        /// separate controls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Control.ControlCollection Controls
        {
            get
            {
                return base.Controls;
            }
        }

        /// <summary>
        /// The point is in this control's coordinates. It is shifted into the child that contains
        /// it. The sheet is tested before the time scale.
        /// </summary>
        internal void OnImageClick(Point pt)
        {
            if (GanttSheet.Visible && GanttSheet.Bounds.Contains(pt))
            {
                pt.Offset(-GanttSheet.Left, -GanttSheet.Top);
                GanttSheet.OnImageClick(pt);
            }
            else if (TimeScale.Visible && TimeScale.Bounds.Contains(pt))
            {
                pt.Offset(-TimeScale.Left, -TimeScale.Top);
                TimeScale.OnImageClick(pt);
            }
        }
        #endregion // Internal Methods

        #region Public Methods

        /// <summary>
        /// Suspends updater until <see cref='EndUpdate'/> is called.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls must be paired with EndUpdate. Both children are suspended and resumed in the
            // same order.
            TimeScale.BeginUpdate();
            GanttSheet.BeginUpdate();
        }

        /// <summary>
        /// Resumes updates of the control.
        /// </summary>
        public void EndUpdate()
        {
            TimeScale.EndUpdate();
            GanttSheet.EndUpdate();
        }

        /// <summary>
        /// Creates an <see cref="Image"/> object from the internal double-buffer.
        /// The Image object is created using a pixel format of Format32bppArgb.
        /// </summary>
        public Image ToImage()
        {
            return ToImage(PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Creates an <see cref="Image"/> object from the internal double-buffer.
        /// </summary>
        /// <param name="format">The pixel format of the resulting image.</param>
        public Image ToImage(PixelFormat format)
        {
            // A handle is created first so the children have their real layout and buffers before
            // they are copied.
            if (!IsHandleCreated)
                CreateControl();

            // Null is returned for an empty client area, because a Bitmap cannot have a zero width
            // or height.
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
                return null;

            // Create the image to draw on with the right size and format.
            Bitmap image = new Bitmap(ClientSize.Width, ClientSize.Height, format);

            // Draw in a Graphics object from the image.
            Graphics imageGraphics = Graphics.FromImage(image);

            // Create the arguments that will be sent to the OnPaint method.
            using (PaintEventArgs imagePaintEventArgs =
                       new PaintEventArgs(imageGraphics, ClientRectangle))
            {
                // Set up the clipping region for the Graphics object.
                imageGraphics.Clip = new Region(imagePaintEventArgs.ClipRectangle);

                // Gets the content of the double-buffers used by the
                // Gantt sheet window.
                using (Image graphImage = this._sheet.ToImage(format))
                using (Image headerImage = (_timeScale.Visible ? _timeScale.ToImage(format) : null))
                {
                    // The header is drawn at the origin, matching the Top-docked scale. A hidden
                    // scale is left out.
                    if (headerImage != null)
                        imageGraphics.DrawImage(headerImage, 0, 0);
                    // The sheet image is placed at the sheet's top, directly under the scale. The
                    // caller owns the returned image.
                    if (graphImage != null)
                        imageGraphics.DrawImage(graphImage, 0, _sheet.Top);
                }
            }

            // Return image.
            return image;
        }
        #endregion // Public Methods

        #region ITimeLine implementation

        /// <summary>
        /// Occurs when the time line is changing, for example
        /// when the first visible time is changing or the sheet is zooming.
        /// </summary>
        [Description("Occurs when the time line is changing, " +
                     "for example when the first visible time is changing or the sheet is zooming.")]
        [Category("Time")]
        public event TimeLineChangeEventHandler TimeLineChanging;

        /// <summary>
        /// Occurs when the time line has changed, for example
        /// when the first visible time has changed or the sheet has zoomed.
        /// </summary>
        [Description("Occurs when the time line has changed, " +
                     "for example when the first visible time has changed or the sheet has zoomed.")]
        [Category("Time")]
        public event TimeLineChangeEventHandler TimeLineChanged;

        /// <summary>
        /// Occurs when the visible duration has changed.
        /// </summary>
        [Description("Occurs when the visible duration has changed.")]
        [Category("Time")]
        public event System.EventHandler VisibleDurationChanged;

        /// <summary>
        /// Occurs when the visible width has changed.
        /// </summary>
        [Description("Occurs when the visible width has changed.")]
        [Category("Time")]
        public event System.EventHandler VisibleWidthChanged;

        /// <summary>
        /// The explicit ITimeLine members forward to whichever time line is currently assigned, so
        /// replacing TimeLine redirects them as well.
        /// </summary>
        double ITimeLine.GetUnits(System.DateTime reference, System.DateTime time)
        {
            return _timeLine.GetUnits(reference, time);
        }
        System.DateTime ITimeLine.GetTime(System.DateTime reference, double units)
        {
            return _timeLine.GetTime(reference, units);
        }
        System.DateTime ITimeLine.GetNextTime(System.DateTime time)
        {
            return _timeLine.GetNextTime(time);
        }
        System.DateTime ITimeLine.GetPreviousTime(System.DateTime time)
        {
            return _timeLine.GetPreviousTime(time);
        }

        bool ITimeLine.IsLinear
        {
            get
            {
                return _timeLine.IsLinear;
            }
        }

        double ITimeLine.GetSizeOf(TimeSpan duration)
        {
            return _timeLine.GetSizeOf(duration);
        }

        void ITimeLine.SetTimeInterval(System.DateTime startTime, System.DateTime endTime, float width)
        {
            _timeLine.SetTimeInterval(startTime, endTime, width);
        }

        private void TimeLineIsChanging(object sender, TimeLineChangeEventArgs e)
        {
            // The event is re-raised with this control as the sender, not the time line.
            if (TimeLineChanging != null)
                TimeLineChanging(this, e);
        }

        private void OnTimeLineChanged(TimeLineChangeEventArgs e)
        {
            // During init the increment refresh is skipped. EndInit performs it once.
            if ((!IsInitializing) &&
                (e.EventType == TimeLineEventType.ConversionChanged))
                UpdateSmallScrollBarIncrement();

            if (TimeLineChanged != null)
                TimeLineChanged(this, e);
        }

        private void TimeLineHasChanged(object sender, TimeLineChangeEventArgs e)
        {
            OnTimeLineChanged(e);
        }

        private void DurationHasChanged(object sender, EventArgs e)
        {
            if (VisibleDurationChanged != null)
                VisibleDurationChanged(this, e);
        }

        private void VisibleWidthHasChanged(object sender, EventArgs e)
        {
            if (VisibleWidthChanged != null)
                VisibleWidthChanged(this, e);
        }
        #endregion // ITimeLine implementation

        #region Controller methods shared by the time line and the control

        /// <summary>
        /// Gets or sets the first visible time for the chart.
        /// This is an absolute value (a DateTime).
        /// </summary>
        [Description("The first visible time for the chart.")]
        [Category("Time")]
        [RefreshProperties(RefreshProperties.All)]
        [Localizable(true)]
        public DateTime FirstVisibleTime
        {
            get
            {
                return _timeLine.FirstVisibleTime;
            }
            set
            {
                _timeLine.FirstVisibleTime = value;
            }
        }

        /// <summary>
        /// The first visible time is persisted only with the default time line. A user-supplied
        /// time line is not described through this property.
        /// </summary>
        private bool ShouldSerializeFirstVisibleTime()
        {
            return _defaultTimeLine;
        }

        bool ITimeLine.Adjusting
        {
            get
            {
                return _timeLine.Adjusting;
            }
            set
            {
                _timeLine.Adjusting = value;
            }
        }

        /// <summary>
        /// Gets or sets the duration of the visible time interval.
        /// </summary>
        [Description("The visible duration for the time scale.")]
        [Category("Time")]
        [RefreshProperties(RefreshProperties.All)]
        [Localizable(true)]
        public TimeSpan VisibleDuration
        {
            get
            {
                // Before the handle exists or during init, the value comes from the pending
                // _duration, which is zero until it is set.
                if (!IsHandleCreated || IsInitializing)
                    return _duration;
                else
                    return _timeScale.VisibleDuration;
            }
            set
            {
                // A value that is zero or negative is accepted only during init, where it is
                // stored but never applied. Outside init it throws.
                if (value.Ticks > 0 || IsInitializing)
                {
                    if (!IsHandleCreated || IsInitializing)
                        _duration = value;
                    else
                        _timeScale.VisibleDuration = value;
                }
                else
                    throw new ArgumentOutOfRangeException("value", "Visible Duration must be positive");
            }
        }

        /// <summary>
        /// The rule matches FirstVisibleTime: the duration is persisted only with the default time
        /// line.
        /// </summary>
        private bool ShouldSerializeVisibleDuration()
        {
            return _defaultTimeLine;
        }

        /// <summary>
        /// Gets or sets the last visible time of the chart.
        /// This is an absolute value (a DateTime).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The last visible time of the chart.")]
        [Category("Time")]
        [RefreshProperties(RefreshProperties.All)]
        public DateTime LastVisibleTime
        {
            get
            {
                return _timeScale.LastVisibleTime;
            }
            set
            {
                _timeScale.LastVisibleTime = value;
            }
        }

        /// <summary>
        /// Gets the visible time interval for the chart.
        /// This property is redundant with FirstVisibleTime/LastVisibleTime
        /// and FirstVisibleTime/VisibleDuration pairs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTimeInterval VisibleTimeInterval
        {
            get
            {
                return _timeScale.VisibleTimeInterval;
            }
            set
            {
                _timeScale.VisibleTimeInterval = value;
            }
        }
        #endregion // Controller methods shared by the time line and the control

        #region ITimeScrollable implementation

        /// <summary>
        /// The visible width is the sheet's time area, which excludes the vertical scrollbar. It is
        /// not the control's full width.
        /// </summary>
        int ITimeScrollable.VisibleWidth
        {
            get
            {
                return GanttSheet.TimeRectangle.Width;
            }
        }
        #endregion // ITimeScrollable implementation

        #region Public methods

        /// <summary>
        /// Zooms in on the time scale.
        /// </summary>
        public void ZoomIn()
        {
            TimeScale.ZoomIn();
        }

        /// <summary>
        /// Zooms out on the time scale.
        /// </summary>
        public void ZoomOut()
        {
            TimeScale.ZoomOut();
        }

        /// <summary>
        /// Scrolls the time scale to the left.
        /// </summary>
        public void ScrollLeft()
        {
            try
            {
                // The step is one tick of the finest scale row. With no rows it is zero and
                // nothing moves.
                TimeSpan increment = GetSmallScrollBarIncrement();
                FirstVisibleTime -= increment;
            }
            catch (Exception)
            {
                // DateTime subtraction throws when the result would fall below MinValue. The view
                // is then clamped to the earliest time instead.
                FirstVisibleTime = System.DateTime.MinValue;
            }
        }

        /// <summary>
        /// Scrolls the time scale to the right.
        /// </summary>
        public void ScrollRight()
        {
            try
            {
                TimeSpan increment = GetSmallScrollBarIncrement();
                FirstVisibleTime += increment;
            }
            catch (Exception)
            {
                // On overflow, the view is clamped so that the visible interval ends exactly at
                // DateTime.MaxValue.
                FirstVisibleTime = System.DateTime.MaxValue - VisibleDuration;
            }
        }
        #endregion

        #region Methods from ganttSheet

        public void ZoomToFit(bool animate)
        {
            GanttSheet.ZoomToFit(animate);
        }

        public void EnsureRowVisible(int rowIndex)
        {
            GanttSheet.EnsureRowVisible(rowIndex);
        }
        #endregion  // Methods from ganttSheet
    }
}
