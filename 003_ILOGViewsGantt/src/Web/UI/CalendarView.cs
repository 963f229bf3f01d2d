using System;
using System.Collections;
using System.Windows.Forms;

using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Diagnostics.CodeAnalysis;

using ILOG.Views;
using ILOG.Views.Internal;
using ILOG.Views.Web.UI;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Gantt.Data;
using ILOG.Views.Gantt.Windows.Forms;

namespace ILOG.Views.Gantt.Web.UI
{
    [DefaultProperty("GanttModel")]
    [ToolboxData("<{0}:CalendarView runat=server></{0}:CalendarView>")]
    [Designer("ILOG.Views.Gantt.Web.UI.Design.CalendarViewDesigner")]
    [PersistChildren(false)]
    [ParseChildren(false)]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class CalendarView : ImageControl
    {
        private ILOG.Views.Gantt.Windows.Forms.CalendarView _innerControl;

        public CalendarView()
        {
            _innerControl = new ILOG.Views.Gantt.Windows.Forms.CalendarView(false, false);
            _innerControl.ValidateLicense(typeof(ILOG.Views.Gantt.Web.UI.CalendarView), this);

            // The calendar is shown as a static image, so the inner control draws no border and no
            // editing tooltips.
            _innerControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _innerControl.ShowEditingToolTips = false;
        }

        internal ILOG.Views.Gantt.Windows.Forms.CalendarView InnerControl
        {
            get
            {
                // Every property and method reaches the inner control through this getter, so the
                // first access of any kind creates its window handle. Later accesses reuse it.
                if (!_innerControl.IsHandleCreated)
                { 
                    _innerControl.CreateControl();
                }
                return _innerControl;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources referenced by the control.
        /// </summary>
        public override void Dispose()
        {
            // The inner control is owned by this control and disposed with it, after the base
            // disposal.
            base.Dispose();
            ((Component)_innerControl).Dispose();
        }

        #region Properties

        #region Behavior

        /// <summary>
        /// Gets or sets the format of tooltip for activities.
        /// </summary>
        [
        ViewStateProperty,
        Category("Behavior"),
        Description("The format of tooltip for activities.")
        ]
        public string ActivityToolTip
        {
            get
            {
                return InnerControl.ActivityToolTip;
            }
            set
            {
                InnerControl.ActivityToolTip = value;
            }
        }

        /// <summary>
        /// Indicates if the ActivityToolTip property must be serialized.
        /// This methods is used at design time by the NetDataBinder.
        /// </summary>
        /// <returns>true if ActivityToolTip must be serialized,
        /// false otherwise</returns>
        private bool ShouldSerializeActivityToolTip()
        {
            // Asks the inner control's own property descriptor, so design-time serialisation
            // follows the inner control's default rather than a separate one here.
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["ActivityToolTip"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Resets the ActivityToolTip property. This method is used at design time by
        /// the NetDataBinder.
        /// </summary>
        private void ResetActivityToolTip()
        {
            // Resets through the inner control's descriptor, restoring the inner control's default
            // value.
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["ActivityToolTip"];
            pd.ResetValue(InnerControl);
        }

        /// <summary>
        /// Indicates whether tooltips should be displayed on activities.
        /// </summary>
        [
        DefaultValue(true),
        ViewStateProperty,
        Category("Behavior"),
        Description("Indicates whether tooltips should be displayed on activities.")
        ]
        public bool ShowTooltips
        {
            get
            {
                return InnerControl.ShowTooltips;
            }
            set
            {
                InnerControl.ShowTooltips = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the control automatically save its bar styles for use in round-trips.
        /// </summary>
        [
        DefaultValue(true),
        Category("Behavior"),
        Description("Whether the control automatically saves its bar styles for use in round-trips.")
        ]
        public bool EnableBarStyleViewState
        {
            get
            {
                return _enableBarStyleViewState;
            }
            set
            {
                _enableBarStyleViewState = value;
            }
        }
        /// <summary>
        /// Bar styles are saved in view state unless this is turned off.
        /// </summary>
        private bool _enableBarStyleViewState = true;

        #endregion Behavior

        #region Appearance

        /// <summary>
        /// Gets or sets the width of the ImageControl
        /// </summary>
        /// <remarks>Browse the <see cref="System.Web.UI.WebControls.Unit"/> for more details 
        /// about possible values.</remarks>
        [ViewStateProperty()]
        public override Unit Width
        {
            get
            {
                // Always reports pixels, whatever unit was assigned.
                return Unit.Pixel(InnerControl.Width);
            }
            set
            {
                // Only the numeric part of the Unit is kept, truncated to int, and its unit type
                // is ignored. For example, 250.7px becomes 250, and 50% becomes a width of 50
                // pixels. The base width is then taken from the inner control, so both always
                // agree.
                InnerControl.Width = (int)value.Value;
                base.Width = InnerControl.Width;
            }
        }

        /// <summary>
        /// Gets or sets the height of the ImageControl
        /// </summary>
        /// <remarks>Browse the <see cref="System.Web.UI.WebControls.Unit"/> for more details 
        /// about possible values.</remarks>
        [ViewStateProperty()]
        public override Unit Height
        {
            get
            {
                return Unit.Pixel(InnerControl.Height);
            }
            set
            {
                // Same rule as Width: the value is truncated to an int pixel count, and the base
                // height mirrors the inner control.
                InnerControl.Height = (int)value.Value;
                base.Height = InnerControl.Height;
            }
        }

        [
        Category("Colors")
        ]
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
        [
        AmbientValue(null),
        ViewStateProperty,
        Category("Appearance"),
        Description("The font used to draw text.")
        ]
        public System.Drawing.Font TextFont
        {
            get
            {
                return InnerControl.Font;
            }
            set
            {
                InnerControl.Font = value;
            }
        }

        /// <summary>
        /// Serialises TextFont only when the inner control's Font differs from its default, as
        /// reported by the inner control's descriptor.
        /// </summary>
        private bool ShouldSerializeTextFont()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["Font"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Gets or sets the font of text displayed by the control, when attribute is inherited from the container control
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public override System.Web.UI.WebControls.FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }

        /// <summary>
        /// Gets or sets the background color of the table.
        /// </summary>
        [
        DefaultValue(typeof(Color), "Window"),
        ViewStateProperty,
        Category("Colors")
        ]
        public override Color BackColor
        {
            get
            {
                return InnerControl.BackColor;
            }
            set
            {
                InnerControl.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the table.
        /// </summary>
        [
        DefaultValue(typeof(Color), "WindowText"),
        ViewStateProperty,
        Category("Colors")
        ]
        public override Color ForeColor
        {
            get
            {
                return InnerControl.ForeColor;
            }
            set
            {
                InnerControl.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the non-row area of the calendar.
        /// (Area from the right and below the end of the rows).
        /// </summary>
        [
        DefaultValue(typeof(Color), "AppWorkspace"),
        ViewStateProperty,
        Category("Colors"),
        Description("The color of the non-row area of the calendar.")
        ]
        public virtual Color BackgroundColor
        {
            get
            {
                return InnerControl.BackgroundColor;
            }
            set
            {
                InnerControl.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the alternating background color.
        /// </summary>
        [
        ViewStateProperty,
        Category("Colors"),
        AmbientValue(typeof(Color), ""),
        Description("The alternating background color.")
        ]
        public Color AlternatingBackColor
        {
            get
            {
                return InnerControl.AlternatingBackColor;
            }
            set
            {
                InnerControl.AlternatingBackColor = value;
            }
        }

        /// <summary>
        /// Indicates if the AlternatingBackColor property must be serialized.
        /// This methods is used at design time by the NetDataBinder.
        /// </summary>
        /// <returns>true if AlternatingBackColor must be serialized,
        /// false otherwise</returns>
        private bool ShouldSerializeAlternatingBackColor()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["AlternatingBackColor"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Gets or sets the background color of Horizontal Cell Headers and Vertical Cell Headers. Same parameter than BackColor but inside the headers.
        /// </summary>
        [
        DefaultValue(typeof(Color), "Control"),
        ViewStateProperty,
        Category("Colors"),
        Description("The background color of column headers.")
        ]
        public Color HeaderBackColor
        {
            get
            {
                return InnerControl.HeaderBackColor;
            }
            set
            {
                InnerControl.HeaderBackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of row and column headers.
        /// </summary>
        [
        DefaultValue(typeof(Color), "ControlText"),
        ViewStateProperty,
        Category("Colors"),
        Description("The foreground color of row and column headers.")
        ]
        public Color HeaderForeColor
        {
            get
            {
                return InnerControl.HeaderForeColor;
            }
            set
            {
                InnerControl.HeaderForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of vertical grid lines.
        /// </summary>
        [
        DefaultValue(typeof(Color), "Control"),
        ViewStateProperty,
        Category("Colors"),
        Description("The color of grid lines.")
        ]
        public Color DayGridLineColor
        {
            get
            {
                return InnerControl.DayGridLineColor;
            }
            set
            {
                InnerControl.DayGridLineColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of horizontal grid lines.
        /// </summary>
        [
        DefaultValue(typeof(Color), "Control"),
        ViewStateProperty,
        Category("Colors"),
        Description("The color of grid lines.")
        ]
        public Color WeekGridLineColor
        {
            get
            {
                return InnerControl.WeekGridLineColor;
            }
            set
            {
                InnerControl.WeekGridLineColor = value;
            }
        }


        /// <summary>
        /// Gets the collection of styles.
        /// </summary>
        [
        ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string)),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        MergableProperty(false),
        Category("Appearance"),
        Description("The collection of styles for activities.")
        ]
        public CalendarViewBarStyleCollection BarStyles
        {
            get
            {
                return InnerControl.BarStyles;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to serialize the BarStyles.
        /// </summary>
        /// <returns><c>true</c> to serialize the BarStyles; otherwise, <c>false</c>.  </returns>
        internal bool ShouldSerializeBarStyles()
        {
            // BarStyles is serialised only when the inner collection differs from its default.
            // AddParsedSubObject relies on this to decide whether to clear the defaults.
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["BarStyles"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        internal void ResetBarStyles()
        {
            // Restores the inner control's default bar style collection.
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["BarStyles"];
            pd.ResetValue(InnerControl);
        }

        /// <summary>
        /// The format of the date in cell headers.
        /// </summary>
        [
        DefaultValue("%d"),
        ViewStateProperty,
        Category("Appearance"),
        Description("The format of date in cell headers.")
        ]
        public string CellHeaderDateFormat
        {
            get
            {
                return InnerControl.CellHeaderDateFormat;
            }
            set
            {
                InnerControl.CellHeaderDateFormat = value;
            }
        }

        /// <summary>
        /// The style of vertical grid lines.
        /// </summary>
        [
        DefaultValue(GridLineStyle.StippledLine),
        ViewStateProperty,
        Category("Appearance"),
        Description("The style of grid lines.")
        ]
        public GridLineStyle DayGridLineStyle
        {
            get
            {
                return InnerControl.DayGridLineStyle;
            }
            set
            {
                InnerControl.DayGridLineStyle = value;
            }
        }

        /// <summary>
        /// The style of horizontal grid lines.
        /// </summary>
        [
        DefaultValue(GridLineStyle.StippledLine),
        ViewStateProperty,
        Category("Appearance"),
        Description("The style of horizontal grid lines that separates two weeks.")
        ]
        public GridLineStyle WeekGridLineStyle
        {
            get
            {
                return InnerControl.WeekGridLineStyle;
            }
            set
            {
                InnerControl.WeekGridLineStyle = value;
            }
        }

        /// <summary>
        /// The font of Vertical Cell Headers.
        /// </summary>
        [
        AmbientValue(null),
        ViewStateProperty,
        Category("Appearance"),
        Description("The font used for column headers.")
        ]
        public System.Drawing.Font HeaderFont
        {
            get
            {
                return InnerControl.HeaderFont;
            }
            set
            {
                InnerControl.HeaderFont = value;
            }
        }

        /// <summary>
        /// Indicates if the HeaderFont property must be serialized.
        /// This methods is used at design time by the NetDataBinder.
        /// </summary>
        /// <returns>true if HeaderFont must be serialized, false otherwise</returns>
        private bool ShouldSerializeHeaderFont()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["HeaderFont"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Indicates the drawing mode for headers.
        /// </summary>
        [
        DefaultValue(ILOG.Views.Web.UI.FlatStyle.Flat),
        ViewStateProperty,
        Category("Appearance"),
        Description("The drawing mode for headers.")
        ]
        public ILOG.Views.Web.UI.FlatStyle FlatStyle
        {
            get
            {
                return (ILOG.Views.Web.UI.FlatStyle)InnerControl.FlatStyle;
            }
            set
            {
                InnerControl.FlatStyle = (System.Windows.Forms.FlatStyle)value;
            }
        }

        /// <summary>
        /// Gets or sets the back color of cell headers.
        /// </summary>
        [
        DefaultValue(typeof(Color), "Control"),
        ViewStateProperty,
        Category("Colors"),
        Description("The back color of cell headers.")
        ]
        public Color CellHeaderColor
        {
            get
            {
                return InnerControl.CellHeaderColor;
            }
            set
            {
                InnerControl.CellHeaderColor = value;
            }
        }

        #endregion Appearance

        #region Layout

        /// <summary>
        /// Gets or sets the horizontal offset of the control.
        /// </summary>
        [
        DefaultValue(0),
        ViewStateProperty,
        Browsable(false)
        ]
        public int HorizontalOffset
        {
            get
            {
                return InnerControl.HorizontalOffset;
            }
            set
            {
                InnerControl.HorizontalOffset = value;
            }
        }

        /// <summary>
        /// Tests whether the columns have to be resized to see all day in the calendar.
        /// </summary>
        [
        DefaultValue(false),
        ViewStateProperty,
        Category("Layout"),
        Description("Indicates if the column width is automatically adjusted so that all columns are visible.")
        ]
        public bool AutoFit
        {
            get
            {
                return InnerControl.AutoFit;
            }
            set
            {
                InnerControl.AutoFit = value;
            }
        }

        /// <summary>
        /// Gets or sets the Gantt data model that contains the data to display in the calendar.
        /// </summary>
        [
        Bindable(true),
        AmbientValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Category("Data"),
        Description("The Gantt data model that contains the data to display in the calendar.")
        ]
        public IGanttModel GanttModel
        {
            get
            {
                return InnerControl.GanttModel;
            }
            set
            {
                InnerControl.GanttModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the first visible date to locate current front line.
        /// </summary>
        [
        ViewStateProperty,
        Category("Appearance"),
        Description("The first visible date.")
        ]
        public DateTime FirstVisibleDate
        {
            get
            {
                return InnerControl.FirstVisibleDate;
            }
            set
            {
                InnerControl.FirstVisibleDate = value;
            }
        }

        /// <summary>
        /// Tests if the weekend must be compacted, so that Saturday and Sunday occupies one single column.
        /// </summary>
        [
        DefaultValue(false),
        ViewStateProperty,
        Category("Layout"),
        Description("Indicates whether the weekend is displayed in one single column.")
        ]
        public bool CompactWeekEnd
        {
            get
            {
                return InnerControl.CompactWeekEnd;
            }
            set
            {
                InnerControl.CompactWeekEnd = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the rows.
        /// </summary>
        [
        ViewStateProperty,
        Category("Layout"),
        Description("The height of the rows.")
        ]
        public int RowHeight
        {
            get
            {
                return InnerControl.RowHeight;
            }
            set
            {
                InnerControl.RowHeight = value;
            }
        }

        /// <summary>
        /// Resets the RowHeight property. This method is used at design time by
        /// the NetDataBinder.
        /// </summary>
        private void ResetRowHeight()
        {
            // RowHeight has no DefaultValue attribute here, so resetting and serialising it depend
            // entirely on the inner control's descriptor.
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["RowHeight"];
            pd.ResetValue(InnerControl);
        }

        /// <summary>
        /// Indicates if the RowHeight property must be serialized. This methods is
        /// used at design time by the NetDataBinder.
        /// </summary>
        /// <returns>true if RowHeight must be serialized,
        /// false otherwise</returns>
        private bool ShouldSerializeRowHeight()
        {
            PropertyDescriptor pd =
                TypeDescriptor.GetProperties(InnerControl)["RowHeight"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        /// <summary>
        /// Gets or sets the width of the columns.
        /// </summary>
        [
        DefaultValue(100),
        ViewStateProperty,
        Category("Layout"),
        Description("The width of columns.")
        ]
        public int ColumnWidth
        {
            get
            {
                return InnerControl.ColumnWidth;
            }
            set
            {
                InnerControl.ColumnWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets if the sort is done in ascending order or descending order.
        /// </summary>
        [
        DefaultValue(true),
        ViewStateProperty,
        Category("Appearance"),
        Description("Indicates whether the sorting of activities in a day is done in ascending or descending order.")
        ]
        public bool AscendingSort
        {
            get
            {
                return InnerControl.AscendingSort;
            }
            set
            {
                InnerControl.AscendingSort = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the property in an activity that is used to sort the activities.
        /// If not defined, the data model sort strategy is used.
        /// </summary>
        [
        DefaultValue(""),
        ViewStateProperty,
        Category("Appearance"),
        Description("The name of an activity property used to sort the activities displayed in a day.")
        ]
        public string SortBy
        {
            get
            {
                return InnerControl.SortBy;
            }
            set
            {
                InnerControl.SortBy = value;
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) 
        ]
        public IResource Resource
        {
            get
            {
                return InnerControl.Resource;
            }
            set
            {
                InnerControl.Resource = value;
            }
        }

        /// <summary>
        /// Tests if the layout of activities attempt to compact the activities
        /// so that more activities are visible.
        /// </summary>
        [
        DefaultValue(false),
        ViewStateProperty,
        Category("Appearance"),
        Description("Indicates if the layout of activities attempt to compact the activities so that more activities are visible.")
        ]
        public bool CompactLayout
        {
            get
            {
                return InnerControl.CompactLayout;
            }
            set
            {
                InnerControl.CompactLayout = value;
            }
        }

        #endregion Layout

        #endregion Properties


        #region Methods


        public ILOG.Views.Gantt.Windows.Forms.CalendarView.HitTestInfo HitTest(Point point)
        {
            // The point is in image pixel coordinates, the same space used by OnClick.
            return InnerControl.HitTest(point);
        }

        #endregion Methods

        #region Overrides

        protected override bool IsInteractive
        {
            // Clicks are handled only while the control is enabled.
            get { return Enabled; }
        }

        protected override void OnClick(ImageClickEventArgs e)
        {
            // Click coordinates are image pixels, so they are passed unchanged to the inner
            // control before the public Click event fires.
            InnerControl.OnImageClick(new Point(e.X, e.Y));
            base.OnClick(e); // fire the public Click event
        }

        protected override void OnInit(EventArgs e)
        {
            // Ends initialisation of the inner control right away only when no view state will be
            // restored: view state disabled, no page, or a first request. On a postback with view
            // state, LoadViewState ends it instead, after the saved properties are applied.
            if (!EnableViewState || Page == null || !Page.IsPostBack)
                InnerControl.EndInit();

            base.OnInit(e);
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            // Ends initialisation only if it is still pending, so EndInit runs once even though
            // OnInit may already have called it.
            if (InnerControl.IsInitializing())
                InnerControl.EndInit();
        }

        protected override void GenerateImageURL()
        {
            // The inner control is drawn into Image first, because the base class builds the URL
            // from that image.
            Image = InnerControl.ToImage();
            base.GenerateImageURL();
        }

        protected override string RenderImageMap(HtmlTextWriter writer)
        {
            // Emits an image map only when tooltips are enabled and a model is set. Otherwise no
            // map is written and null is returned.
            if (ShowTooltips && this.GanttModel != null)
            {
                return base.RenderImageMap(writer);
            }

            return null;
        }

        private class RenderImageMapAreasHandler
        {
            private CalendarView _control;
            private HtmlTextWriter _writer;
            private string _href;
            private Rectangle _drawingRect;

            public RenderImageMapAreasHandler(
                CalendarView control, HtmlTextWriter writer, string href)
            {
                _control = control;
                _writer = writer;
                _href = href;
                // Captured once per render, so every activity area is clipped against the same
                // cells rectangle.
                _drawingRect = _control.InnerControl.CellsRectangle;
            }

            public bool IterateActivity(
                ILOG.Views.Gantt.Windows.Forms.CalendarView.ActivityData ad, Rectangle cellRect,
                Rectangle activityRect, bool drawingStart, bool drawingEnd)
            {
                string toolTip = _control.InnerControl.GetActivityToolTip(ad.activity);
                // Activities with a null or empty tooltip get no map area at all.
                if (toolTip != null && toolTip.Length > 0)
                {
                    // Clips the area to the current cell and then to the cells rectangle. An
                    // activity spanning several cells gets one area per cell, and no area reaches
                    // into headers or neighbouring cells.
                    activityRect.Intersect(cellRect);
                    activityRect.Intersect(_drawingRect);
                    _control.AddToolTipMapArea(_writer, activityRect, toolTip, _href);
                }
                // Returns true for every activity, including those without a tooltip.
                return true;
            }
        }


        protected override void RenderImageMapAreas(System.Web.UI.HtmlTextWriter writer)
        {
            // Passes a null href, so the tooltip areas carry no link target from this control.
            RenderImageMapAreasHandler handler = new RenderImageMapAreasHandler(
                this, writer, null);

            InnerControl.IterateActivities(
                new ILOG.Views.Gantt.Windows.Forms.CalendarView.IterateActivityCallback(handler.IterateActivity));
        }

        protected override void FilterViewStateProperties(IDictionary properties)
        {
            base.FilterViewStateProperties(properties);

            // if bar style round-trip is disabled, remove it
            if (!EnableBarStyleViewState)
                properties.Remove("BarStyles");
        }

        #region Parsing support

        protected override void AddParsedSubObject(object obj)
        {
            if (obj is CalendarViewBarStyle)
            {
                #region Check the viewstate value
                // create a new bar style collection only if attribute does not exist in viewstate.
                if (!ShouldSerializeBarStyles())
                {
                    BarStyles.Clear();
                }
                #endregion
                BarStyles.Add(obj as CalendarViewBarStyle);
            }
            else
                base.AddParsedSubObject(obj);
        }

        #endregion

        #endregion Overrides

    }
}
