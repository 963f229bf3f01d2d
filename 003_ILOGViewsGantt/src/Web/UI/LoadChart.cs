namespace ILOG.Views.Gantt.Web.UI {
    using ILOG.Views.Internal;
    using ILOG.Views.Gantt.Windows.Forms;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Web.UI;
    using System.ComponentModel;

    /// <summary>
    /// A Web control that displays load chart along a time scale.
    /// </summary>
    /// <design_time_html>
    /// <![CDATA[
    /// <asp:LoadChart runat=server Width="450px" Height="90px"></asp:LoadChart>
    /// ]]>
    /// </design_time_html>
    /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.LoadChart"/>
    [Designer("ILOG.Views.Gantt.Web.UI.Design.LoadChartDesigner")]
    [ToolboxData("<{0}:LoadChart runat=server></{0}:LoadChart>")]
    [DefaultProperty("GanttModel")]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class LoadChart : TimeControl {
        /// <summary>
        /// Both flags default to true, so time grids and date indicators go into view state unless
        /// a page turns them off.
        /// </summary>
        private bool _enableTimeGridViewState = true;
        private bool _enableDateIndicatorViewState = true;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public LoadChart() : base(new ILOG.Views.Gantt.Windows.Forms.LoadChart(false)) {
            // This is unsubscribed in Dispose with an equal delegate, so the wrapped chart does
            // not keep this control alive.
            this.InnerControl.GridsChanged += new EventHandler(GridsHasChanged);
        }

        internal new ILOG.Views.Gantt.Windows.Forms.LoadChart InnerControl {
            get {
                return (ILOG.Views.Gantt.Windows.Forms.LoadChart)base.InnerControl;
            }
        }

        /// <summary>
        /// Releases resources used by the load chart.
        /// </summary>
        public override void Dispose() {
            // Delegates built from the same method and target compare equal, so this removes the
            // handler added in the constructor.
            this.InnerControl.GridsChanged -= new EventHandler(GridsHasChanged);
            base.Dispose();
        }

        private void GridsHasChanged(object sender, EventArgs e) {
            // This only runs on a design surface. When the grids change, each grid is removed from
            // its designer container, so recreated grids are not left registered under stale
            // sites.
            if (Site != null && Site.DesignMode) {
                // Remove all sites in case elements are recreated.
                foreach (TimeGrid grid in TimeGrids) {
                    if (grid.Site != null) {
                        grid.Site.Container.Remove(grid);
                    }
                }
            }
        }

        #region Gantt specific properties

        /// <summary>
        /// The draw style of the grid lines. The "raised" style 
        /// is used if the load chart is sliding along with the
        /// time axis; otherwise, the "hidden" style is used for
        /// better performance.
        /// </summary>
        /// <seealso cref="ILOG.Views.Windows.Forms.GridLineStyle"/>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.GanttSheet.GridLines"/>
        [ViewStateProperty]
        [Description("The style of horizontal grid lines.")]
        [Category("Appearance")]
        [DefaultValue(ILOG.Views.Windows.Forms.GridLineStyle.Hidden)]
        public ILOG.Views.Windows.Forms.GridLineStyle GridLineStyle {
            get {
                return this.InnerControl.GridLineStyle;
            }
            set {
                this.InnerControl.GridLineStyle = value;
            }
        }

        /// <summary>
        /// The color used to draw the level numbers on the scale.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.ScaleStyle.ForeColor"/>
        [Description("The color of the scale labels.")]
        [Category("Colors")]
        [ViewStateProperty]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "WindowText")]
        public override Color ForeColor {
            get {
                return this.InnerControl.ForeColor;
            }
            set {
                this.InnerControl.ForeColor = value;
            }
        }

        /// <summary>
        /// The background color of the chart.
        /// It is also the back color of the control.
        /// </summary>
        /// <seealso cref="ILOG.Views.Windows.Forms.ControlSheet.BackColor"/>
        [ViewStateProperty]
        [Category("Colors")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(typeof(Color), "Window")]
        [Description("The background color of the chart.")]
        public override Color BackColor {
            get {
                return this.InnerControl.BackColor;
            }
            set {
                this.InnerControl.BackColor = value;
            }
        }

        /// <summary>
        /// The color of the outside portion of the control.
        /// </summary>
        /// <seealso cref="ILOG.Views.Windows.Forms.ControlSheet.BackgroundColor"/>
        [ViewStateProperty]
        [AmbientValue(typeof(Color), "")]
        [Description("The color of the nonchart area of the control.")]
        [Category("Colors")]
        public Color BackgroundColor {
            get {
                return this.InnerControl.BackgroundColor;
            }
            set {
                this.InnerControl.BackgroundColor = value;
            }
        }
        
        /// <summary>
        /// Whether to serialize is decided entirely by the wrapped chart, because the AmbientValue
        /// attribute leaves no fixed default here.
        /// </summary>
        private bool ShouldSerializeBackgroundColor() {
            return this.InnerControl.ShouldSerializeBackgroundColor();
        }

        /// <summary>
        /// The draw color of load charts.
        /// </summary>
        [DefaultValue(typeof(Color), "ActiveCaption")]
        [Description("The color of load chart bars.")]
        [Category("Colors")]
        [ViewStateProperty]
        public Color ChartColor {
            get {
                return this.InnerControl.ChartColor;
            }
            set {
                this.InnerControl.ChartColor = value;
            }
        }

        /// <summary>
        /// The draw color of the grid.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.ScaleStyle.GridLineColor"/>
        [Category("Colors")]
        [DefaultValue(typeof(Color), "Control")]
        [Description("The color of grid lines.")]
        [ViewStateProperty]
        public Color GridLineColor {
            get {
                return this.InnerControl.GridLineColor;
            }
            set {
                this.InnerControl.GridLineColor = value;
            }
        }

        /// <summary>
        /// The maximum line color.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.LoadChart.MaxLineColor"/>
        [ViewStateProperty]
        [DefaultValue(typeof(Color), "HotTrack")]
        [Category("Colors")]
        [Description("The color of the maximum line.")]
        public Color MaxLineColor {
            get {
                return this.InnerControl.MaxLineColor;
            }
            set {
                this.InnerControl.MaxLineColor = value;
            }
        }
        #endregion

        #region Data Binding

        /// <summary>
        /// Whether the control automatically saves its time grids for use
        /// in post backs. Set this property to false only if you are saving
        /// the time grids yourself in Session state and restoring them
        /// during the Page_Load method.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Whether the control automatically saves its time grids for use in round-trips.")]
        public bool EnableTimeGridViewState {
            get {
                // This is read only by FilterViewStateProperties, and it affects only saving to
                // view state, not the grids themselves.
                return _enableTimeGridViewState;
            }
            set {
                _enableTimeGridViewState = value;
            }
        }
        
        /// <summary>
        /// Whether the control automatically saves its date indicators for use
        /// in post backs. Set this property to false only if you are saving
        /// the date indicators yourself in Session state and restoring them
        /// during the Page_Load method.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Whether the control automatically saves its date indicators for use in round-trips.")]
        public bool EnableDateIndicatorsViewState {
            // Like the time-grid flag, this controls only whether the date indicators are written
            // to view state.
            get {
                return _enableDateIndicatorViewState;
            }
            set {
                _enableDateIndicatorViewState = value;
            }
        }

        /// <summary>
        /// The Gantt model that contains the data to display in the chart.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Data.IGanttModel"/>
        /// <seealso cref="ILOG.Views.Windows.Forms.ItemSheet.Model"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("Data")]
        [Bindable(true)]
        [AmbientValue(null)]
        [Description("The Gantt data model that contains the data to display in the chart.")]
        public ILOG.Views.Gantt.Data.IGanttModel GanttModel {
            // The model is not kept in view state because the property is designer-hidden and has
            // no ViewStateProperty, so it must be assigned again on each request.
            get {
                return this.InnerControl.GanttModel;
            }
            set {
                this.InnerControl.GanttModel = value;
            }
        }

        /// <summary>
        /// The ID of the resource to display in the control.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Data.IResource"/>
        [Description("The identifier of the resource to display in the control."), Category("Data")]
        [DefaultValue("")]
        [ViewStateProperty]
        public string ResourceID {
            get {
                return this.InnerControl.ResourceID;
            }
            set {
                this.InnerControl.ResourceID = value;
            }
        }

        /// <summary>
        /// The resource associated with the control.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Data.IResource"/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILOG.Views.Gantt.Data.IResource Resource {
            get {
                return this.InnerControl.Resource;
            }
            set {
                this.InnerControl.Resource = value;
            }
        }

        /// <summary>
        /// The bounding rectangle of the scale.
        /// </summary>
        [Browsable(false)]
        public Rectangle ScaleBBox {
            get {
                return this.InnerControl.ScaleBBox;
            }
        }

        /// <summary>
        /// The horizontal distance between the left border of the
        /// load chart and the left time boundary.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.LoadChart.ChartPosition"/>
        [Category("Layout")]
        [RefreshProperties(RefreshProperties.All)]
        [ViewStateProperty]
        [Description("The horizontal position of the chart.")]
        public int ChartPosition {
            get {
                return this.InnerControl.ChartPosition;
            }
            set {
                this.InnerControl.ChartPosition = value;
            }
        }

        /// <summary>
        /// Whether the maximum value of the scale is calculated
        /// with the visible reservations or not.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.LoadChart.AutoScaleUpdate"/>
        [DefaultValue(true)]
        [ViewStateProperty]
        [Description("Indicates whether the maximum value of the scale is calculated with the visible reservations.")]
        [Category("Appearance")]
        public bool AutoScaleUpdate {
            get {
                return this.InnerControl.AutoScaleUpdate;
            }
            set {
                this.InnerControl.AutoScaleUpdate = value;
            }
        }

        /// <summary>
        /// Whether the resource displayed in the load chart is a material.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.LoadChart.IsMaterialResource"/>
        [Category("Appearance")]
        [DefaultValue(false)]
        [ViewStateProperty]
        [Description("Indicates if the resource is a material.")]
        public bool IsMaterialResource {
            get {
                return this.InnerControl.IsMaterialResource;
            }
            set {
                this.InnerControl.IsMaterialResource = value;
            }
        }

        /// <summary>
        /// The maximum value to display in the load chart when not using
        /// AutoScaleUpdate.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.LoadChart.MaxScaleValue"/>
        [DefaultValue(1)]
        [ViewStateProperty]
        [Description("The maximum value for the scale when AutoScaleUpdate is false.")]
        [Category("Appearance")]
        public int MaxScaleValue {
            get {
                return this.InnerControl.MaxScaleValue;
            }
            set {
                this.InnerControl.MaxScaleValue = value;
            }
        }

        /// <summary>
        /// The vertical grids.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.LoadChart.TimeGrids"/>
        /// <seealso cref="TimeControl.TimeGrids"/>
        [Category("Appearance")]
        [Editor(typeof(ILOG.Views.Gantt.Windows.Forms.Design.TimeGridCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The collection of vertical grids.")]
        [ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [MergableProperty(false)]
        public new TimeGridCollection TimeGrids {
            // Grids are persisted as inner tags in markup and through HtmlTextCollectionConverter
            // in view state. The collection is the wrapped chart's own instance, so changes to it
            // apply directly.
            get {
                return this.InnerControl.TimeGrids;
            }
        }

        /// <summary>
        /// Designer serialization follows the wrapped chart's property descriptor. This same test
        /// also decides whether the first parsed grid replaces the defaults.
        /// </summary>
        internal new bool ShouldSerializeTimeGrids() {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this.InnerControl)["TimeGrids"];
            return descriptor.ShouldSerializeValue(this.InnerControl);
        }

        internal new void ResetTimeGrids() {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this.InnerControl)["TimeGrids"];
            descriptor.ResetValue(this.InnerControl);
        }

        /// <summary>
        /// The date indicators collection.
        /// </summary>
        /// <seealso cref="ILOG.Views.Gantt.Windows.Forms.LoadChart.DateIndicators"/>
        [Category("Appearance")]
        [Editor(typeof(ILOG.Views.Gantt.Windows.Forms.Design.DateIndicatorCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        [Description("The collection of date indicators.")]
        [ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public new DateIndicatorCollection DateIndicators {
            get {
                return this.InnerControl.DateIndicators;
            }
        }

        internal new bool ShouldSerializeDateIndicators() {
            // Unlike the time grids, date indicators are written only when at least one exists,
            // because an empty collection is the default.
            return this.DateIndicators.Count != 0;
        }

        internal new void ResetDateIndicators() {
            this.DateIndicators.Clear();
        }
        #endregion

        #region ViewState and Parsing

        /// <summary>
        /// Filters view state properties.
        /// </summary>
        protected override void FilterViewStateProperties(IDictionary properties) {
            // Base filtering runs first. Entries are then dropped so that a page saving grids or
            // indicators itself does not restore them twice.
            base.FilterViewStateProperties(properties);

            if (!EnableDateIndicatorsViewState) {
                properties.Remove("DateIndicators");
            }
            if (!EnableTimeGridViewState) {
                properties.Remove("TimeGrids");
            }
        }

        /// <summary>
        /// Adds a child tag to the control.
        /// </summary>
        protected override void AddParsedSubObject(object obj) {
            if (obj is TimeGrid) {
                // While the collection still holds its default content, the first parsed grid tag
                // clears it, so markup grids replace the defaults instead of adding to them. Later
                // tags find the collection modified and are simply appended.
                if (!this.ShouldSerializeTimeGrids()) {
                    this.TimeGrids.Clear();
                }
                this.TimeGrids.Add(obj as TimeGrid);
            } else if (obj is DateIndicator) {
                // Date indicators have no default content, so parsed tags are always appended.
                this.DateIndicators.Add(obj as DateIndicator);
            } else {
                base.AddParsedSubObject(obj);
            }
        }
        #endregion
    }
}
