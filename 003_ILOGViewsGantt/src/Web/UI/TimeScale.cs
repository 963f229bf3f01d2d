/*
 * Wraps a Windows Forms time scale as a web control. Most properties forward to the inner control,
 * and its RowsChanged and AdjustRows events are re-raised with this control as sender. When the
 * rows change while the control is sited in design mode, rows that carry a site are removed from
 * their design container before subscribers are told. Rows are persisted by the designer only
 * under the Manual row policy, can be excluded from view state through EnableRowViewState, and can
 * be filled from parsed TimeScaleRow child objects. Clicks on the rendered image are passed to the
 * inner control as points.
 */
namespace ILOG.Views.Gantt.Web.UI
{
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using ILOG.Views.Gantt.Windows.Forms;
    using ILOG.Views.Internal;
    using ILOG.Views.Web.UI;
    
    /// <summary>
    /// Provides a time scale that can be embedded within a Gantt chart.
    /// </summary>
    [ToolboxData("<{0}:TimeScale runat=server></{0}:TimeScale>")]
    [DefaultProperty("RowPolicy")]
    [Designer("ILOG.Views.Gantt.Web.UI.Design.TimeScaleDesigner")]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class TimeScale : TimeControl
    {
        /// <summary>
        /// These delegates back the public RowsChanged and AdjustRows events and are raised only
        /// through the relay handlers below.
        /// </summary>
        System.EventHandler rowsChanged;
        System.EventHandler adjustRows;

        /// <summary>
        /// This is the only setting kept on the web control itself. Its initial true matches
        /// DefaultValue(true).
        /// </summary>
        bool _enableTimeScaleRowViewState = true;

        /// <summary>
        /// Constructs a new time scale with default properties.
        /// </summary>
        public TimeScale()
            : base(new Windows.Forms.TimeScale(false))
        {
            // The relays are attached once per instance and detached in Dispose.
            this.InnerControl.RowsChanged += this.RowsHasChanged;
            this.InnerControl.AdjustRows += this.RowsAdjusted;
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:Dispose"]/*'/>
        public override void Dispose()
        {
            // The relays are removed before the base disposes, so the inner control stops calling
            // back into this object.
            this.InnerControl.RowsChanged -= this.RowsHasChanged;
            this.InnerControl.AdjustRows -= this.RowsAdjusted;
            base.Dispose();
        }

        internal new Windows.Forms.TimeScale InnerControl
        {
            get
            {
                return (Windows.Forms.TimeScale)base.InnerControl;
            }
        }

        private void RowsHasChanged(object sender, System.EventArgs e)
        {
            // Only applies when this control is sited in design mode. At run time the relay goes
            // straight to subscribers.
            if (this.Site != null && this.Site.DesignMode) {
                // We must remove the rows from the design container.
                foreach (TimeScaleRow row in this.Rows) {
                    if (row.Site != null)
                        row.Site.Container.Remove(row);
                }
            }
            // The sender is replaced by this web control, and the args are passed unchanged.
            if (this.rowsChanged != null)
                this.rowsChanged(this, e);
        }

        private void RowsAdjusted(object sender, System.EventArgs e)
        {
            // Same relay pattern as RowsHasChanged, without any design-mode work.
            if (this.adjustRows != null)
                this.adjustRows(this, e);
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:RowsChanged"]/*'/>
        [Category("Property Changed")]
        [Description("Occurs when the rows of the time scale have changed.")]
        public event System.EventHandler RowsChanged
        {
            add
            {
                this.rowsChanged += value;
            }
            remove
            {
                this.rowsChanged -= value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:AdjustRows"]/*'/>
        [Category("Behavior")]
        [Description("Occurs when the rows of the time scale must be recomputed.")]
        public event System.EventHandler AdjustRows
        {
            add
            {
                this.adjustRows += value;
            }
            remove
            {
                this.adjustRows -= value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:EnableRowViewState"]/*'/>
        [Category("Behavior")]
        [Description("Whether the control automatically saves its rows " +
                     "for use in round-trips.")]
        [DefaultValue(true)]
        public bool EnableRowViewState
        {
            get 
            {
                // Read by FilterViewStateProperties to decide whether Rows is saved.
                return this._enableTimeScaleRowViewState;
            }
            set
            {
                this._enableTimeScaleRowViewState = value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:AutoSize"]/*'/>
        [ViewStateProperty]
        [Category("Behavior")]
        [Description("Indicates whether the control automatically adjusts its height to the font height.")]
        [DefaultValue(true)]
        public bool AutoSize
        {
            get
            {
                return this.InnerControl.AutoSize;
            }
            set
            {
                this.InnerControl.AutoSize = value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:FlatStyle"]/*'/>
        [ViewStateProperty]
        [Category("Appearance")]
        [Description("The drawing mode for separators.")]
        [DefaultValue(FlatStyle.Flat)]
        public FlatStyle FlatStyle
        {
            get
            {
                // Converts by underlying numeric value, so it depends on the two FlatStyle enums
                // giving equal values to matching members.
                return (FlatStyle)this.InnerControl.FlatStyle;
            }
            set
            {
                this.InnerControl.FlatStyle = (System.Windows.Forms.FlatStyle)value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:PaintTicks"]/*'/>
        [ViewStateProperty]
        [Category("Appearance")]
        [Description("Indicates whether the separators should be drawn.")]
        [DefaultValue(true)]
        public bool PaintTicks
        {
            get
            {
                return this.InnerControl.PaintTicks;
            }
            set
            {
                this.InnerControl.PaintTicks = value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:TickColor"]/*'/>
        [ViewStateProperty]        
        [Category("Colors")]
        [Description("The color of the ticks.")]
        [AmbientValue(typeof(Color), "")]
        public Color TickColor
        {
            get
            {
                return this.InnerControl.TickColor;
            }
            set
            {
                this.InnerControl.TickColor = value;
            }
        }

        /// <summary>
        /// Same pattern as the activity sheet's colour: TickColor is persisted exactly when the
        /// inner control's descriptor says so.
        /// </summary>
        private bool ShouldSerializeTickColor()
        {
            PropertyDescriptor p = TypeDescriptor.GetProperties(this.InnerControl)["TickColor"];

            return p.ShouldSerializeValue(this.InnerControl);
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:RowPolicy"]/*'/>
        [ViewStateProperty]
        [Category("Appearance")]
        [Description("The policy used to handle the time scale rows.")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [DefaultValue(TimeScaleRowPolicy.TwoRows)]
        public TimeScaleRowPolicy RowPolicy
        {
            get
            {
                return this.InnerControl.RowPolicy;
            }
            set
            {
                // RefreshProperties.All makes the designer re-read every property after a change,
                // which matters because Rows serialization depends on this policy.
                this.InnerControl.RowPolicy = value;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="TimeScale:Rows"]/*'/>
        [ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string))]
        [Category("Appearance")]
        [Description("The collection of rows of the time scale.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor(typeof(TimeScaleRowCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [MergableProperty(false)]
        [ReadOnly(true)]
        public TimeScaleRowCollection Rows
        {
            get
            {
                // The collection belongs to the inner control and cannot be replaced, only edited.
                return this.InnerControl.Rows;
            }
        }

        /// <summary>
        /// Returns true only for TimeScaleRowPolicy.Manual. Under any other policy the Rows content
        /// is not written by the designer.
        /// </summary>
        internal bool ShouldSerializeRows()
        {
            return (this.RowPolicy == TimeScaleRowPolicy.Manual);
        }


        // Control overrides

        protected override void FilterViewStateProperties(IDictionary properties)
        {
            // Base filtering runs first. The Rows entry is then removed, if present, so disabling
            // EnableRowViewState drops only the rows.
            base.FilterViewStateProperties(properties);

            if (!this.EnableRowViewState)
                properties.Remove("Rows");
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="GanttChart:AddParsedSubObject(System.Object)"]/*'/>
        protected override void AddParsedSubObject(object obj)
        {
            // Rows declared in markup go into the inner control's collection. Every other child
            // goes to the base.
            if (obj is TimeScaleRow) {
                this.Rows.Add(obj as TimeScaleRow);
            } else {
                base.AddParsedSubObject(obj);
            }
        }

        // View overrides

        protected override bool IsInteractive
        {
            get
            {
                // The scale counts as interactive only while enabled.
                return this.Enabled;
            }
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="ChartView:OnClick(System.Web.UI.ImageClickEventArgs)"]/*'/>
        protected override void OnClick(ImageClickEventArgs e)
        {
            // The inner control handles the click point before the base raises its own click
            // handling.
            this.InnerControl.OnImageClick(new Point(e.X, e.Y));
            base.OnClick(e);
        }
    }
}
