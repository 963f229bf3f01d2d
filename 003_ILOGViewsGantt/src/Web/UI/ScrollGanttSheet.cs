using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Forms;

using ILOG.Views;
using ILOG.Views.Web.UI;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Internal;
using ILOG.Views.Gantt.Windows.Forms;

namespace ILOG.Views.Gantt.Web.UI {
	#region ScrollGanttSheet
	/// <exclude/>
	[Designer("ILOG.Views.Gantt.Web.UI.Design.ScrollGanttSheetDesigner")]
	[DefaultPropertyAttribute("RowController")]
	[LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
	[ParseChildren(false), PersistChildren(false)]
	public abstract class ScrollGanttSheet : ImageControl, ITimeScrollable, ITimeLine {
		ILOG.Views.Gantt.Windows.Forms.ScrollGanttSheet _innerControl;
		
		/// <summary>
		/// The inner control is put into initialization mode here and left there until OnInit or
		/// LoadViewState calls EndInit. Values set before then, whether parsed from markup or
		/// restored from view state, are applied as one batch.
		/// </summary>
		internal ScrollGanttSheet(ILOG.Views.Gantt.Windows.Forms.ScrollGanttSheet sheet) {
			sheet.ValidateLicense(typeof(ScrollGanttSheet), this);
			_innerControl = sheet;
			// Desktop tooltips and the border are turned off because the chart is sent to the
			// browser as a static image. Tooltips are produced instead through the HTML image map
			// in RenderImageMap.
			_innerControl.ShowTooltips = false;
			_innerControl.GanttSheet.ShowEditingToolTips = false;
			_innerControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// The inner control's events are relayed so that page code sees this wrapper as the
			// sender. Dispose detaches the same handlers.
			_innerControl.TimeLineChanging += new ILOG.Views.Gantt.TimeLineChangeEventHandler(TimeLineIsChanging);
			_innerControl.TimeLineChanged += new ILOG.Views.Gantt.TimeLineChangeEventHandler(TimeLineHasChanged);
			_innerControl.VisibleWidthChanged += new EventHandler(VisibleWidthHasChanged);
            _innerControl.VisibleDurationChanged +=new EventHandler(VisibleDurationHasChanged);
            _innerControl.TimeScaleRowsChanged += new EventHandler(TimeScaleRowsHasChanged);
            _innerControl.AdjustTimeScaleRows +=new EventHandler(TimeScaleRowsAdjusted);
            _innerControl.GanttSheet.GridsChanged += new EventHandler(GridsHasChanged);
			// This must come after the handlers are attached. While IsInitializing is true, the
			// relay methods hold back the time line, width and duration events.
			_innerControl.BeginInit();
		}

		/// <exclude/>
		internal ILOG.Views.Gantt.Windows.Forms.ScrollGanttSheet InnerControl {
			// Every member goes through this accessor, so the inner control's handle exists before
			// any property read or write. Some of the inner control's work depends on that handle.
			get { 
				if (!_innerControl.IsHandleCreated) _innerControl.CreateControl();
				return _innerControl;
			}
		}
		
		/// <exclude/>
		public override void Dispose() {
            _innerControl.TimeLineChanging -= new ILOG.Views.Gantt.TimeLineChangeEventHandler(TimeLineIsChanging);
            _innerControl.TimeLineChanged -= new ILOG.Views.Gantt.TimeLineChangeEventHandler(TimeLineHasChanged);
            _innerControl.VisibleWidthChanged -= new EventHandler(VisibleWidthHasChanged);
            _innerControl.VisibleDurationChanged -= new EventHandler(VisibleDurationHasChanged);
            _innerControl.TimeScaleRowsChanged -= new EventHandler(TimeScaleRowsHasChanged);
            _innerControl.AdjustTimeScaleRows -= new EventHandler(TimeScaleRowsAdjusted);
            _innerControl.GanttSheet.GridsChanged -= new EventHandler(GridsHasChanged);
			base.Dispose();
			// The inner control is disposed last because base.Dispose may still go through
			// InnerControl, which would create the handle again.
			_innerControl.Dispose();
		}

        /// <summary>
        /// In design mode, each time grid that has been given a designer site is removed from the
        /// site's container. The grids are still persisted as content of the TimeGrids collection,
        /// not as separate components.
        /// </summary>
        private void GridsHasChanged(object sender, EventArgs e) {
            if (Site != null && Site.DesignMode)  {
                foreach(ILOG.Views.Gantt.Windows.Forms.TimeGrid timeGrid in TimeGrids) {
                    if (timeGrid.Site != null) {
                        timeGrid.Site.Container.Remove(timeGrid);
                    }
                }
            }
        }

        /// <summary>
        /// The time line, width and duration relays stay silent while the inner control is
        /// initializing. A page therefore sees no events for values that are being set up or
        /// restored before EndInit.
        /// </summary>
        private void TimeLineIsChanging(object sender, TimeLineChangeEventArgs e) {
            if (!InnerControl.IsInitializing && TimeLineChanging!=null) {
                TimeLineChanging(this, e);
            }
        }

        private void TimeLineHasChanged(object sender, TimeLineChangeEventArgs e) {
            if (!InnerControl.IsInitializing && TimeLineChanged != null) {
                TimeLineChanged(this, e);
            }
        }

        private void VisibleDurationHasChanged(object sender, EventArgs e) {
            if (!InnerControl.IsInitializing && VisibleDurationChanged != null) {
                VisibleDurationChanged(this, e);
            }
        }

        private void VisibleWidthHasChanged(object sender, EventArgs e) {
            if (!InnerControl.IsInitializing && VisibleWidthChanged != null) {
                VisibleWidthChanged(this, e);
            }
        }

        /// <summary>
        /// Unlike the time line relays, this one and the adjust relay fire even during
        /// initialization. The design-time cleanup follows the same rule as GridsHasChanged.
        /// </summary>
        private void TimeScaleRowsHasChanged(object sender, EventArgs e) {
            if (Site != null && Site.DesignMode) {
                foreach(ILOG.Views.Gantt.Windows.Forms.TimeScaleRow tsr in TimeScaleRows) {
                    if (tsr.Site != null) {
                        tsr.Site.Container.Remove(tsr);
                    }
                }
            }
            if (TimeScaleRowsChanged != null) {
                TimeScaleRowsChanged(this, e);
            }
        }

        private void TimeScaleRowsAdjusted(object sender, EventArgs e) {
            if (AdjustTimeScaleRows != null) {
                AdjustTimeScaleRows(this, e);
            }
        }
        #region Events


        /// <summary>
        /// Occurs when the visible time duration has changed.
        /// </summary>
        [Category("Time"), Description("Occurs when the visible time duration has changed.")]
        public event EventHandler VisibleDurationChanged;

		/// <summary>
		/// Occurs when the time line is changing.
		/// </summary>
		[Category("Time"), Description("Occurs when the time line is changing.")]
		public event TimeLineChangeEventHandler TimeLineChanging;

		/// <summary>
		/// Occurs when the time line has changed.
		/// </summary>
		[Category("Time"), Description("Occurs when the time line has changed.")]
		public event TimeLineChangeEventHandler TimeLineChanged;

        /// <summary>
        /// Occurs when the visible width has changed.
        /// </summary>
        [Category("Time"), Description("Occurs when the visible width has changed.")]
        public event EventHandler VisibleWidthChanged;

        /// <summary>
        /// Occurs when the rows of the time scale have changed.
        /// </summary>
        [Category("TimeScale"), Description("Occurs when the rows of the time scale have changed.")]
        public event EventHandler TimeScaleRowsChanged;

        /// <summary>
        /// Occurs when the rows of the time scale must be recomputed.
        /// </summary>
        [Category("TimeScale"), Description("Occurs when the rows of the time scale must be recomputed.")]
        public event EventHandler AdjustTimeScaleRows;
        #endregion

        /// <summary>
		/// Enable storing of TimeScaleRows in ViewState. 
		/// </summary>
		[DefaultValue(true), Category("Behavior")]
		[Description("Whether the control automatically saves its time scale rows for use in round-trips.")]
		public bool EnableTimeScaleRowViewState {
			get { return _enableTimeScaleRowViewState;}
			set { _enableTimeScaleRowViewState = value;}
		}
        /// <summary>
        /// The four flags below are plain fields, not view state properties, so they must be set in
        /// markup or code on every request. FilterViewStateProperties reads them to decide which
        /// collections are saved.
        /// </summary>
        bool _enableTimeScaleRowViewState = true;

		/// <summary>
		/// Enable storing of BarStyles in ViewState. 
		/// </summary>
		[DefaultValue(true), Category("Behavior")]
		[Description("Whether the control automatically saves its bar styles for use in round-trips.")]
		public bool EnableBarStyleViewState {
			get { return _enableBarStyleViewState;}
			set { _enableBarStyleViewState = value;}
		}
        bool _enableBarStyleViewState = true;

		/// <summary>
		/// Enable storing of TimeGrids in ViewState. 
		/// </summary>
		[DefaultValue(true), Category("Behavior")]		
		[Description("Whether the control automatically saves its time grids for use in round-trips.")]
		public bool EnableTimeGridViewState {
			get { return _enableTimeGridViewState;}
			set { _enableTimeGridViewState = value;}
		}
        bool _enableTimeGridViewState = true;

		/// <summary>
		/// Enable storing of DateIndicators in ViewState. 
		/// </summary>
		[DefaultValue(true), Category("Behavior")]
		[Description("Whether the control automatically saves its date indicators for use in round-trips.")]
		public bool EnableDateIndicatorsViewState {
			get { return _enableDateIndicatorViewState;}
			set { _enableDateIndicatorViewState = value;}
		}
        bool _enableDateIndicatorViewState = true;

        /// <summary>
        /// Get or set the color of the border.
        /// </summary>
        [Category("Colors")]
        public override Color BorderColor {
            get { return base.BorderColor; }
            set { base.BorderColor = value; }
        }

		/// <exclude />
		[ViewStateProperty]
		public override Unit Width {
			set {
				InnerControl.Width = (int)value.Value;
				base.Width = Unit.Pixel(InnerControl.Width);
			}
			get { return Unit.Pixel(InnerControl.Width);}
		}

		/// <exclude />
		[ViewStateProperty]
		public override Unit Height {
			set {
				InnerControl.Height = (int)value.Value;
				base.Height = Unit.Pixel(InnerControl.Height);
			}
			get { return Unit.Pixel(InnerControl.Height);}
		}

		/// <summary>
		/// Get or set the font used to draw data 
		/// </summary>
		[ViewStateProperty]
		[AmbientValue(null)]
		[Category("Appearance")]
		[Description("The font used to draw text.")]
		public Font TextFont {
			get { return InnerControl.Font;}
			set { InnerControl.Font = value;}
		}			

		/// <summary>
		/// Like the other ShouldSerialize and Reset helpers in this file, this defers to the inner
		/// control's own property descriptor. Designer persistence then matches the inner control's
		/// defaults rather than defaults repeated here.
		/// </summary>
		private bool ShouldSerializeTextFont() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["Font"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}

		/// <exclude />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override FontInfo Font {
			get { return base.Font; }
		}
	
		/// <summary>
		/// Get or set the time controller that the chart uses to determine the visible time interval. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), AmbientValue(null)]
		[Category("Data")]
		[Description("The time controller for the chart.")]
		[Bindable(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ITimeLine TimeLine {
			get { return InnerControl.TimeLine;}
			// Cycle checking runs only in the designer. At run time, a time line chain that loops
			// back to this control is passed through to the inner control unchecked.
			set {
				if (Site != null && Site.DesignMode) {
					ILOG.Views.Gantt.Windows.Forms.TimeControl.CheckForTimeLineCycles(this, value);
				}
				InnerControl.TimeLine = value;
			}			
		}

		/// <summary>
		/// Get or set the duration of the visible interval in the control.
		/// </summary>
		/// <seealso cref="TimeLine"/>		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public DateTimeInterval VisibleTimeInterval {
			set { InnerControl.VisibleTimeInterval = value;}
			get { return InnerControl.VisibleTimeInterval;}
		}

		/// <summary>
		/// The last visible time for the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Category("Time")]
		[Description("The last visible time for the control.")]
		[RefreshProperties(RefreshProperties.All)]
		public DateTime LastVisibleTime {
			get { return InnerControl.LastVisibleTime;}			
			set { InnerControl.LastVisibleTime = value;}			
		}	

		/// <summary>
		/// The gantt model of the sheet.
		/// </summary>		
		[Browsable(false)]
		public ILOG.Views.Gantt.Data.IGanttModel GanttModel {
			get { return InnerControl.GanttModel;}			
		}	
	
		/// <summary>
		/// Get or set the row controller for the sheet.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), AmbientValue(null)]			
		[Category("Data")]
		[Description("The row controller for the sheet.")]
		[Bindable(true)]
		public IGanttRowController RowController {
			get { return InnerControl.RowController;}
			set { InnerControl.RowController = value;}			
		}

		/// <summary>
		/// Indicates whether the grid should be automatically adjusted with the time scale.
		/// </summary>
		[DefaultValue(true), Category("Appearance")]
		[Description("Indicates whether the grid should be automatically adjusted with the time scale.")]
		[ViewStateProperty]
		public bool AutoGrid {
			get { return InnerControl.AutoGrid;} 
			set { InnerControl.AutoGrid = value;}			
		}

		/// <summary>
		/// Get or set the font used to draw text in the time scale.
		/// </summary>
		[ViewStateProperty]
		[AmbientValue(null)]
		[Category("Appearance")]
		[Description("The font used for the time scale.")]
		public Font TimeScaleFont {
			get { return InnerControl.TimeScaleFont;}
			set { InnerControl.TimeScaleFont = value;}
		}

		private bool ShouldSerializeTimeScaleFont() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["TimeScaleFont"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}

		/// <summary>
		/// Get or set the background color to use.
		/// </summary>
		[DefaultValue(typeof(Color), "Window")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The background color.")]
		[Category("Colors"), ViewStateProperty]
		public override Color BackColor {
			get { return InnerControl.BackColor;}
			set { InnerControl.BackColor = value;}			
		}		

		/// <summary>
		/// The alternating background color to use
		/// </summary>
		[Category("Colors"), AmbientValue(typeof(Color),"")]
		[Description("The alternating background color.")]
		[ViewStateProperty]
		public System.Drawing.Color AlternatingBackColor {
					set{InnerControl.AlternatingBackColor = value;}
					get{return InnerControl.AlternatingBackColor;}
		}

		private bool ShouldSerializeAlternatingBackColor() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["AlternatingBackColor"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}

		/// <summary>
		/// Gets or sets the foreground color to use.
		/// </summary>
		[Description("The foreground color.")]
		[Category("Colors")]
		[DefaultValue(typeof(Color), "WindowText")]
		[ViewStateProperty]
		public override Color ForeColor {
			get { return InnerControl.ForeColor;}
			set { InnerControl.ForeColor = value;}			
		}

		/// <summary>
		/// Gets or sets the background color of the non rows area of the chart.
		/// </summary>
		[Category("Colors")]
		[DefaultValue(typeof(Color), "AppWorkspace")]
		[ViewStateProperty]
		[Description("The color of the non-row area of the chart.")]
		public Color BackgroundColor {
			set { InnerControl.BackgroundColor = value;}		
			get { return InnerControl.BackgroundColor;}	
		}


	    /// <summary>
	    /// Gets and sets the color of grid lines.
	    /// </summary>
		[DefaultValue(typeof(Color), "Control")]
		[ViewStateProperty]
		[Category("Colors")]
		[Description("The color of grid lines.")]
		public System.Drawing.Color GridLineColor {
			set{InnerControl.GridLineColor = value;}			
			get{return InnerControl.GridLineColor;}
		}

		/// <summary>
		/// Indicates the style to use for drawing horizontal grid lines.
		/// </summary>
		/// <seealso cref="ILOG.Views.Windows.Forms.GridLineStyle"/> 
		[DefaultValue(GridLineStyle.DotLine)]
		[Category("Appearance"), ViewStateProperty]
		[Description("The style of horizontal grid lines.")]
		public GridLineStyle GridLineStyle {
			get { return InnerControl.GridLineStyle;}	
			set { InnerControl.GridLineStyle = value;}		
		}
		
		/// <summary>
		/// Get or set the background color of the time scale.
		/// </summary>
		[DefaultValue(typeof(Color), "Control")]
		[ViewStateProperty]
		[Category("Colors")]
		[Description("The background color of the time scale.")]
		public System.Drawing.Color TimeScaleBackColor 	{
						set{InnerControl.TimeScaleBackColor= value;}					
			get{return InnerControl.TimeScaleBackColor;}
		}

		/// <summary>
		/// Gets or sets the foreground color of the time scale.
		/// </summary>		
		[Description("The foreground color of the time scale.")]
		[Category("Colors")]
		[DefaultValue(typeof(Color), "ControlText")]
		[ViewStateProperty]
		public Color TimeScaleForeColor {
			get { return InnerControl.TimeScaleForeColor;}		
			set { InnerControl.TimeScaleForeColor = value;}
		}

		/// <summary>
		/// Gets or sets the background color of the selected rows.
		/// </summary>
		[ViewStateProperty]		
		[Category("Colors")]
		[Description("The background color of selected rows.")]
		[DefaultValue(typeof(Color), "Highlight")]
		public Color SelectionBackColor {
			get { return InnerControl.SelectionBackColor;}
			set { InnerControl.SelectionBackColor = value;}			
		}


		/// <summary>
		/// Gets or sets the foreground color of the selected rows.
		/// </summary>
		[ViewStateProperty]
		[Category("Colors"), Description("The foreground color of selected rows.")]
		[DefaultValue(typeof(Color), "HighlightText")]
		public Color SelectionForeColor {
			set {InnerControl.SelectionForeColor = value; }
			get { return InnerControl.SelectionForeColor;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user will handle the painting of rows on the gantt sheet.
		/// </summary>
		/// <remarks>When this property is <see langword="true"/>, the <see cref="ScrollGanttSheet"/>
		/// control is set to owner-draw mode. This means that, while the control is responsible
		/// for erasing the display area and conveying visual cues, you are responsible for painting
		/// the rows on the gantt sheet. To determine where to draw the rows, you must handle the
		/// <see cref="DrawGanttSheetRow"/> event, which provides the location, dimensions and
		/// index of the row to display.</remarks>
		[Description("Indicates if the user will handle the painting of gantt sheet rows.")]
		[Category("Behavior"), DefaultValue(false)]
		[ViewStateProperty]
		public bool GanttSheetOwnerDraw {
			get { return InnerControl.GanttSheetOwnerDraw;}
			set { InnerControl.GanttSheetOwnerDraw = value;}
		}

		/// <summary>
		/// Occurs when <see cref="ScrollGanttSheet"/> draws rows in owner-draw mode.
		/// </summary>
		[Category("Behavior")]
		[Description("Occurs when the gantt sheet draws rows in owner draw mode.")]
		public event ILOG.Views.Gantt.Windows.Forms.DrawGanttSheetRowEventHandler
			DrawGanttSheetRow {
			add { InnerControl.DrawGanttSheetRow += value;}
			remove { InnerControl.DrawGanttSheetRow -= value;}			
		}

		/// <summary>
		/// Get or set the visibility of the vertical scrollbar 
		/// </summary>
		[Category("Layout")]
		[Browsable(true)]
		[ViewStateProperty]
		[DefaultValue(ScrollBarVisibility.Auto)]
		[Description("The visibility of the vertical scrollbar.")]
		public ScrollBarVisibility VScrollBar {
			get { return InnerControl.VScrollBar;}
			set {
				InnerControl.VScrollBar= value;
			}			
		}
		
		/// <summary>
		/// Get or set the visibility of the horizontal scrollbar 
		/// </summary>
		[ViewStateProperty]
		[Category("Layout"), Browsable(true)]
		[DefaultValue(ScrollBarVisibility.Auto)]
		[Description("The visibility of the horizontal scrollbar.")]
		public ScrollBarVisibility HScrollBar {
			get { return InnerControl.HScrollBar;}			
			set {
				InnerControl.HScrollBar= value;
			}
		}

		/// <summary>
		/// Gets the collection of styles for activity bar in the gantt sheet.
		/// </summary>
		/// <seealso cref="ActivityBarStyle"/>
		[Category("Appearance")]
		[Description("The collection of styles for activities.")]
		[Editor("ILOG.Views.Gantt.Windows.Forms.Design.ActivityBarStyleCollectionEditor",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false), PersistenceMode(PersistenceMode.InnerProperty)]
		public ActivityBarStyleCollection ActivityBarStyles {
			get { return InnerControl.ActivityBarStyles;}			
		}

		/// <summary>
		/// This also tells AddParsedSubObject whether the styles still hold their defaults. If they
		/// do, the first parsed style clears them.
		/// </summary>
		internal bool ShouldSerializeActivityBarStyles() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["ActivityBarStyles"];		    
			return descriptor.ShouldSerializeValue(InnerControl);     
		}

		/// <summary>
		/// Restore to default the list of activity styles set on the control.
		/// </summary>
		/// <seealso cref="ActivityBarStyles"/>
		/// <seealso cref="ActivityBarStyle"/>
		public void ResetActivityBarStyles() {
			// The flag tells the inner sheet whether the reset happens at design time.
			InnerControl.GanttSheet.ResetActivityBarStyles(Site != null && Site.DesignMode);
		}

		/// <summary>
		/// Get or set whether the vertical grid should be painted on the non-row area of the gantt sheet.
		/// </summary>		
		[DefaultValue(false), Browsable(true)]
		[Category("Appearance")]
		[Description("Indicates whether the vertical grid should be painted on the non-row area of the Gantt sheet.")]
		[ViewStateProperty]
		public bool VerticalGridToBottom {
			set { InnerControl.VerticalGridToBottom = value;}			
			get { return InnerControl.VerticalGridToBottom;}
		}

		/// <summary>
	    /// Determines the height of the activity bars.
	    /// </summary>
		[AmbientValue(-1)]
		[Category("Layout")]
		[Description("The height of activity bars.")]
		[ViewStateProperty]
		public int ActivityBarHeight {
			set { InnerControl.ActivityBarHeight = value;}			
			get { return InnerControl.ActivityBarHeight;}		
		}

		private bool ShouldSerializeActivityBarHeight() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["ActivityBarHeight"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}


		/// <summary>
	    ///  Gets or sets a value indicating whether selected rows should be painted on gantt sheet.
	    /// </summary>
        /// <remarks>The <see cref="SelectionBackColor"/> property indicates the background color
        /// of selected rows.</remarks>
		[DefaultValue(true)]
		[Category("Appearance")]
		[Description("Indicates whether selected rows should be painted on the Gantt sheet.")]
		[ViewStateProperty]
		public bool ShowSelectedRowsOnGanttSheet {
			set{ InnerControl.ShowSelectedRowsOnGanttSheet = value;}			
			get{ return InnerControl.ShowSelectedRowsOnGanttSheet;}
		}

		/// <summary>
		/// Gets the collection of vertical grids for the gantt sheet.
		/// </summary>	
		[ViewStateProperty(typeof(ILOG.Views.Internal.HtmlTextCollectionConverter), 
			typeof(System.String))]
		[Category("Appearance")]
		[Description("The collection of vertical grids of the Gantt sheet.")]
		[Editor(typeof(ILOG.Views.Gantt.Windows.Forms.Design.TimeGridCollectionEditor),
			typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false), PersistenceMode(PersistenceMode.InnerProperty)]
			public TimeGridCollection TimeGrids {
			get{ return InnerControl.TimeGrids;}			
		}	

		internal bool ShouldSerializeTimeGrids() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["TimeGrids"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}		
		
		internal void ResetTimeGrids() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["TimeGrids"];
			descriptor.ResetValue(InnerControl);
		}

		/// <summary>
		/// Gets the collection of <see cref="DateIndicator"/> for the Gantt sheet.
		/// </summary>
		/// <seealso cref="DateIndicator"/>
		[ViewStateProperty(typeof(ILOG.Views.Internal.HtmlTextCollectionConverter), typeof(System.String)), 
		 Category("Appearance")]
		[Description("The collection of date indicators.")]
		[Editor(typeof(ILOG.Views.Gantt.Windows.Forms.Design.DateIndicatorCollectionEditor),
			typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false), PersistenceMode(PersistenceMode.InnerProperty)]
		public DateIndicatorCollection DateIndicators {
			get{ return InnerControl.DateIndicators;}			
		}
	
		internal bool ShouldSerializeDateIndicators() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["DateIndicators"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}
				
		internal void ResetDateIndicators() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["DateIndicators"];
			descriptor.ResetValue(InnerControl);
		}

		/// <summary>
		/// Indicates if the user will handle the painting of time scales
		/// </summary>
		[Category("Behavior"), DefaultValue(false)]
		[Description("Indicates if the user will handle the painting of time scale rows.")]
		[ViewStateProperty]
		public bool TimeScaleOwnerDraw {
			get { return InnerControl.TimeScaleOwnerDraw;}
			set {
				InnerControl.TimeScaleOwnerDraw = value; 
			}
		}

		/// <summary>
		/// Occurs when <see cref="ScrollGanttSheet"/> draws time scale rows in owner-draw mode.
		/// </summary>
		[Category("Behavior")]
		[Description("Occurs when the time scale draws rows in owner draw mode.")]
		public event ILOG.Views.Gantt.Windows.Forms.DrawTimeScaleRowEventHandler
			DrawTimeScaleRow {
			add { InnerControl.DrawTimeScaleRow += value;}
			remove { InnerControl.DrawTimeScaleRow -= value;}
		}

		/// <summary>
		/// Get or set the drawing appearance of the time scale.
		/// </summary>
		[Category("Appearance")]
		[Description("The drawing mode for the time scale.")]
		[DefaultValue(ILOG.Views.Web.UI.FlatStyle.Popup)]
		[Localizable(true)]
		[ViewStateProperty]
		public ILOG.Views.Web.UI.FlatStyle FlatStyle {
			set { InnerControl.FlatStyle = (System.Windows.Forms.FlatStyle)value;}
			get { return (ILOG.Views.Web.UI.FlatStyle)InnerControl.FlatStyle;}
		}

		/// <summary>
		/// Gets the collection of rows of the time scale.
		/// </summary>		
		[ViewStateProperty(typeof(ILOG.Views.Internal.HtmlTextCollectionConverter), typeof(System.String)), 
		Category("Appearance"), ReadOnly(true)]
		[Description("The collection of rows of the time scale.")]
		[Editor(typeof(ILOG.Views.Gantt.Windows.Forms.TimeScaleRowCollectionEditor),
			typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false), PersistenceMode(PersistenceMode.InnerProperty)]
		public TimeScaleRowCollection TimeScaleRows {
			get { return InnerControl.TimeScaleRows;}
		}

		
		private bool ShouldSerializeTimeScaleRows() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["TimeScaleRows"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}
		
		/// <summary>
		/// Gets or sets a value specifying the policy to used to handle time scale rows.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(TimeScaleRowPolicy.TwoRows), RefreshProperties(RefreshProperties.All)]
		[Description("The policy used to handle the time scale rows.")]
		[ViewStateProperty]
		public TimeScaleRowPolicy TimeScaleRowPolicy {
			get {  return InnerControl.TimeScaleRowPolicy;}
			set { InnerControl.TimeScaleRowPolicy = value;}						
		}

		/// <summary>
		/// Indicates whether the separators of the time scale should be drawn.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates whether the separators of the time scale should be drawn.")]
		[DefaultValue(true), Localizable(true)]
		[ViewStateProperty]
		public bool PaintTimeScaleTicks {
			set { InnerControl.PaintTimeScaleTicks = value;}
			get { return InnerControl.PaintTimeScaleTicks;}
			}
		
		/// <summary>
		/// Gets or sets the first visible time of the control.
		/// </summary>
		/// <seealso cref="TimeLine"/>
		[Category("Time")]
		[Description("The first visible time of the control.")]
		[ViewStateProperty]
		public virtual DateTime FirstVisibleTime {
			// FirstVisibleTime and VisibleDuration are both saved in view state, and their restore
			// order matters. See OnLoad.
			get { return InnerControl.FirstVisibleTime;}
			set { InnerControl.FirstVisibleTime = value;}			
		}

		internal bool ShouldSerializeFirstVisibleTime() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["FirstVisibleTime"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}

		/// <summary>
		/// Returns the number of units corresponding to an interval of time.
		/// </summary>
		public double GetUnits(DateTime startTime, DateTime endTime) {
			return ((ITimeLine)InnerControl).GetUnits(startTime,endTime);
		}

		/// <summary>
		/// Returns the time corresponding to a number of units from a given time.
		/// </summary>
		/// <seealso cref="ILOG.Views.Gantt.ITimeLine.GetTime"/>
		public DateTime GetTime(DateTime reference, double units) {
			return ((ITimeLine)InnerControl).GetTime(reference,units);			
		}

		/// <summary>
		/// Sets the visible time interval for this controller, as a starting
		/// time, an ending time, and a width in pixels.
		/// </summary>
		public void SetTimeInterval(DateTime startTime, DateTime endTime, float width) {
			((ITimeLine)InnerControl).SetTimeInterval(startTime,endTime,width);			
		}

		bool ITimeLine.Adjusting {
			get { return ((ITimeLine)InnerControl).Adjusting;}
			set { ((ITimeLine)InnerControl).Adjusting = value;}
		}

		bool ITimeLine.IsLinear {
			get { return ((ITimeLine)InnerControl).IsLinear;}
		}

		double ITimeLine.GetSizeOf(TimeSpan duration) {
			return ((ITimeLine)InnerControl).GetSizeOf(duration);
		}

		DateTime ITimeLine.GetNextTime(DateTime time) {
			return ((ITimeLine)InnerControl).GetNextTime(time);
		}

		DateTime ITimeLine.GetPreviousTime(DateTime time) {
			return ((ITimeLine)InnerControl).GetPreviousTime(time);
		}
		
		/// <summary>
		/// Get or set the visible duration.
		/// </summary>
		/// <seealso cref="TimeLine"/>
		[ViewStateProperty]
		[Category("Time")]
		[Description("The visible duration of the control.")]		
		public TimeSpan VisibleDuration {
			get { return InnerControl.VisibleDuration;}
			set {
				InnerControl.VisibleDuration = value;
			}
		}
		
		private bool ShouldSerializeVisibleDuration() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["VisibleDuration"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}
		int ITimeScrollable.VisibleWidth {
			get { return ((ITimeScrollable)InnerControl).VisibleWidth;}
		}

		/// <exclude/>
		protected override void OnInit(EventArgs e) {
			// On a first request, or when view state is disabled, no LoadViewState will follow, so
			// initialization ends here. On a postback with view state, EndInit is deferred until
			// the saved values have been loaded.
			if (!EnableViewState || Page == null || !Page.IsPostBack)
				InnerControl.EndInit();
			base.OnInit(e);			
		}
	
		
		/// <exclude/>	
		protected override void LoadViewState(Object savedState) {
			// This pairs with OnInit. If no view state was saved, this method may not run, and the
			// inner control stays initializing until OnLoad ends it.
			base.LoadViewState(savedState);	
			if (InnerControl.IsInitializing)
				InnerControl.EndInit();
		}
		
		/// <exclude/>
		protected override void OnLoad(EventArgs e){
			if (InnerControl.IsInitializing)
				InnerControl.EndInit();
			if (EnableViewState) {
				// VisibleDuration is applied a second time after the restore. Other restored
				// values, such as FirstVisibleTime or the time scale settings, may have changed
				// the duration, and the saved value should win.
				object o = ViewState["VisibleDuration"];
				if (o != null) {
					VisibleDuration = (System.TimeSpan)o;
				}
			}									
			base.OnLoad(e);
		}
				
		/// <exclude/>
		protected override void GenerateImageURL() {
			// The image is rendered from the inner control on each request, so every property
			// change made before rendering shows up in the output.
			Image = InnerControl.ToImage(); 
			base.GenerateImageURL();
		}

		/// <summary>
		/// Zooms in on the current chart display and redraws the display.
		/// </summary>
		/// <seealso cref="ILOG.Views.Gantt.Windows.Forms.ScrollGanttSheet.ZoomIn"/>
		public void ZoomIn() {
			InnerControl.ZoomIn();
		}

		/// <summary>
		/// Zooms out on the current chart display and redraws the display.
		/// </summary>
		/// <seealso cref="ILOG.Views.Gantt.Windows.Forms.ScrollGanttSheet.ZoomOut"/>
		public void ZoomOut() {
			InnerControl.ZoomOut();
		}
		
		/// <summary>
		/// Scrolls toward earlier times on the sheet.
		/// </summary>
		/// <seealso cref="ILOG.Views.Gantt.Windows.Forms.ScrollGanttSheet.ScrollLeft"/>
		public void ScrollLeft() {
			InnerControl.ScrollLeft();
		}	

		/// <summary>
		/// Scrolls toward later times on the sheet.
		/// </summary>
		/// <seealso cref="ILOG.Views.Gantt.Windows.Forms.ScrollGanttSheet.ScrollRight"/>
		public void ScrollRight() {
			InnerControl.ScrollRight();
		}

        /// <summary>
        /// Zooms to fit all the activities in the sheet.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.ScrollGanttSheet.ZoomToFit"/>
        public void ZoomToFit() {
            // Passing false is the inner control's argument to ZoomToFit.
            InnerControl.ZoomToFit(false);
        }

		/// <summary>
		/// Ensures that the row at the specified index is at least partially visible.
		/// </summary>
		public void EnsureRowVisible(int rowIndex) {
			InnerControl.EnsureRowVisible(rowIndex);
		}

		/// <summary>
		/// Indicates whether tooltips should be displayed on activities.
		/// </summary>
		/// <remarks>
		/// If this property is true, tooltips are enabled on activities,
		/// then the <see cref="EnableStyleToolTips"/> and <see cref="ActivityToolTip"/>
		/// properties specify more detail about the tooltips to display.
		/// </remarks>
		[DefaultValue(true), Category("Behavior")]
		[Description("Indicates whether tooltips should be displayed on activities.")]
		[ViewStateProperty]
		public bool ShowTooltips {
			// This is stored only on the wrapper. The inner control's ShowTooltips stays false
			// from the constructor, and this flag only governs the HTML image map.
			set { _showToolTips = value; }
			get { return _showToolTips;	}
		}
        bool _showToolTips = true;

		/// <summary>
		/// Indicates whether tooltips are displayed using activity bar styles.
		/// </summary>
		[DefaultValue(true), Category("Behavior")]
		[Description("Indicates whether tooltips should be displayed using activity bar styles.")]
		[ViewStateProperty]
		public bool EnableStyleToolTips {
			set { InnerControl.EnableStyleToolTips = value;}
			get { return InnerControl.EnableStyleToolTips;}
		}

		/// <summary>
		/// Indicates the format of the tooltips displayed for the activities. 
		/// This format produces a tooltip string from the activities.
		/// </summary>
		[Category("Behavior"), Description("The format of tooltip for activities.")]
		[ViewStateProperty]
		public string ActivityToolTip {
			set { InnerControl.ActivityToolTip = value;}
			get { return InnerControl.ActivityToolTip;}
		}
		private bool ShouldSerializeActivityToolTip() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["ActivityToolTip"];
			return descriptor.ShouldSerializeValue(InnerControl);
		}

		private void ResetActivityToolTip() {
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(InnerControl)["ActivityToolTip"];
			descriptor.ResetValue(InnerControl);
		}

		/// <exclude/>
		protected override bool IsInteractive {
			// Clicks are handled only while the control is enabled.
			get { return Enabled;}
		}

		/// <exclude/>		
		protected override void OnClick(ImageClickEventArgs e) {
			// Clicking on the image is forwarded as a point in the inner control's pixel
			// coordinates, before the base Click event is raised to page code.
			InnerControl.OnImageClick(new Point(e.X,e.Y));
			base.OnClick(e);					
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITimeRange TimeBounds {
			get { return InnerControl.TimeBounds;}
			set { InnerControl.TimeBounds = value;}
		}

		/// <summary>
		/// Gets or sets the size, in pixels, for the right and left margins for padding
		/// when <see cref="ScrollGanttSheet"/> automatically scrolls.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(TimeScrollBar.DefaultTimeMargin)]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The right and left margin for time scrolling.")]
		[ViewStateProperty]
        public int TimeMargin {
            get { return InnerControl.TimeMargin; }
            set { InnerControl.TimeMargin = value; }
        }

		/// <exclude />
		protected override string RenderImageMap(HtmlTextWriter writer) {
			// No image map is written when tooltips are off or when there are no rows. Returning
			// null means only the plain image is rendered.
			if (!ShowTooltips || RowController == null || RowController.RowCount == 0)
				return null;
			return base.RenderImageMap(writer);
		}

		/// <summary>
		/// Removes from the view state properties the collections whose storing
		/// in view state is disabled.
		/// </summary>
		/// <param name="properties">The view state properties used by the control.</param>
		protected override void FilterViewStateProperties(IDictionary properties){
			// Each disabled collection is dropped after the base has built the property list.
			// Those collections then revert to their markup or default state on the next postback.
			base.FilterViewStateProperties(properties);
			if (!EnableTimeScaleRowViewState)
				properties.Remove("TimeScaleRows");
			if (!EnableBarStyleViewState)
				properties.Remove("ActivityBarStyles");
			if (!EnableDateIndicatorsViewState)
				properties.Remove("DateIndicators");
			if (!EnableTimeGridViewState)
				properties.Remove("TimeGrids");
		}
		/// <exclude />
		protected override void AddParsedSubObject(Object obj){
			if (obj is ILOG.Views.Gantt.Windows.Forms.TimeGrid) {
				// The first parsed grid replaces the default grids rather than adding to them.
				// Once the collection differs from its default, ShouldSerializeTimeGrids returns
				// true, so later grids are appended. Bar styles follow the same rule.
				if (!ShouldSerializeTimeGrids()){
					TimeGrids.Clear();
				}
				TimeGrids.Add(obj as ILOG.Views.Gantt.Windows.Forms.TimeGrid);
                return;
			} 
			if (obj is ILOG.Views.Gantt.Windows.Forms.DateIndicator){
				// Date indicators and time scale rows are appended without clearing, so any
				// default entries stay in front of the parsed ones.
				DateIndicators.Add(obj as ILOG.Views.Gantt.Windows.Forms.DateIndicator);
				return;
			} 
			if (obj is ILOG.Views.Gantt.Windows.Forms.ActivityBarStyle){
				if (!ShouldSerializeActivityBarStyles()) {
					ActivityBarStyles.Clear();
				}
				ActivityBarStyles.Add(obj as ILOG.Views.Gantt.Windows.Forms.ActivityBarStyle);
				return;
			} 
			if (obj is ILOG.Views.Gantt.Windows.Forms.TimeScaleRow) {
				TimeScaleRows.Add(obj as ILOG.Views.Gantt.Windows.Forms.TimeScaleRow);
				return;
			}
			// Any other child object is passed to the base control's parsing.
			base.AddParsedSubObject(obj);
		}
	}
	#endregion
}
