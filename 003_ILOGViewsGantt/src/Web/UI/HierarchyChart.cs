using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using ILOG.Views.Internal;
using ILOG.Views;
using ILOG.Views.Web.UI;
using ILOG.Views.Gantt.Data;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Gantt.Windows.Forms.Printing;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Windows;
using ILOG.Views.Gantt.Windows.Forms.Design;

namespace ILOG.Views.Gantt.Web.UI
{
    // $begin{xmldoc-documented-class-Ilog.Views.Gantt.Web.UI.HierarchyChart}
    /// <summary>
    /// Represents a Gantt chart control used to view and manipulate
    /// hierarchical data.
    /// </summary>
    [
    DesignerAttribute("ILOG.Views.Gantt.Web.UI.Design.HierarchyChartDesigner"),
    LicenseProvider(typeof(ILOGWinFormsLicenseProvider)),
    DefaultProperty("GanttModel"),
    ParseChildren(false),
    PersistChildren(false)
    ]
    public abstract class HierarchyChart : ILOG.Views.Web.UI.ImageControl,
        ITimeScrollable, ITimeLine,
        ILOG.Views.Gantt.Windows.Forms.IGanttRowController,
        ILOG.Views.Windows.Forms.IRowController
    {
        private ILOG.Views.Gantt.Windows.Forms.HierarchyChart _innerControl;
        private bool _enableColumnViewState = true;
        private bool _enableTimeScaleRowViewState = true;
        private bool _enableBarStyleViewState = true;
        private bool _enableTimeGridViewState = true;
        private bool _enableDateIndicatorViewState = true;
        private bool _showToolTips = true;

        /// <summary>
        /// Returns the identifier used to store the given row value in the view state.
        /// </summary>
        /// <param name="o">The row value.</param>
        /// <returns>The identifier, or null if the value cannot be identified.</returns>
        protected abstract string GetIDFromValue(object o);

        /// <summary>
        /// Returns the row value corresponding to an identifier stored in the view state.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>The row value, or null if none matches.</returns>
        protected abstract object GetValueFromID(string id);

        /// <summary>
        /// Gets the inner control.
        /// </summary>
        /// <exclude/>
        // $end{xmldoc-documented-class-Ilog.Views.Gantt.Web.UI.HierarchyChart}
        internal ILOG.Views.Gantt.Windows.Forms.HierarchyChart InnerControl
        {
            get
            {
                if (!_innerControl.IsHandleCreated)
                {
                    // force handle creation
                    _innerControl.CreateControl();
                }
                return _innerControl;
            }
        }

        internal HierarchyChart(ILOG.Views.Gantt.Windows.Forms.HierarchyChart chart)
        {
            chart.ValidateLicense(typeof(ILOG.Views.Gantt.Web.UI.HierarchyChart), this);
            _innerControl = chart;
            _innerControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _innerControl.GanttTable.ReadOnly = true;
            _innerControl.ShowTooltips = false;
            _innerControl.GanttSheet.ShowEditingToolTips = false;
            _innerControl.GanttModelChanging += new EventHandler(GanttModelIsChanging);
            _innerControl.GanttModelChanged += new EventHandler(GanttModelHasChanged);
            _innerControl.TimeLineChanging += new TimeLineChangeEventHandler(TimeLineIsChanging);
            _innerControl.TimeLineChanged += new TimeLineChangeEventHandler(TimeLineHasChanged);
            _innerControl.VisibleWidthChanged += new EventHandler(VisibleWidthHasChanged);
            _innerControl.VisibleDurationChanged += new EventHandler(VisibleDurationHasChanged);
            _innerControl.TimeScaleRowsChanged += new EventHandler(TimeScaleRowsHasChanged);
            _innerControl.AdjustTimeScaleRows += new EventHandler(TimeScaleRowsAdjusted);
            _innerControl.RowControllerChanged += new RowControllerChangeEventHandler(RowControllerHasChanged);
            _innerControl.SelectionChanged += new TableSelectionChangedEventHandler(SelectionHasChanged);
            _innerControl.NodeStateChanging += new NodeStateChangeEventHandler(NodeStateIsChanging);
            _innerControl.NodeStateChanged += new NodeStateChangeEventHandler(NodeStateHasChanged);
            _innerControl.GanttSheet.GridsChanged += new EventHandler(GridsHasChanged);
            _innerControl.TableColumns.CollectionChanged += new TableColumnsChangeEventHandler(Columns_CollectionChanged);
            _innerControl.BeginInit();
        }

        public override void Dispose()
        {
            _innerControl.GanttModelChanging -= new EventHandler(GanttModelIsChanging);
            _innerControl.GanttModelChanged -= new EventHandler(GanttModelHasChanged);
            _innerControl.TimeLineChanging -= new TimeLineChangeEventHandler(TimeLineIsChanging);
            _innerControl.TimeLineChanged -= new TimeLineChangeEventHandler(TimeLineHasChanged);
            _innerControl.VisibleWidthChanged -= new EventHandler(VisibleWidthHasChanged);
            _innerControl.VisibleDurationChanged -= new EventHandler(VisibleDurationHasChanged);
            _innerControl.TimeScaleRowsChanged -= new EventHandler(TimeScaleRowsHasChanged);
            _innerControl.AdjustTimeScaleRows -= new EventHandler(TimeScaleRowsAdjusted);
            _innerControl.RowControllerChanged -= new RowControllerChangeEventHandler(RowControllerHasChanged);
            _innerControl.SelectionChanged -= new TableSelectionChangedEventHandler(SelectionHasChanged);
            _innerControl.NodeStateChanging -= new NodeStateChangeEventHandler(NodeStateIsChanging);
            _innerControl.NodeStateChanged -= new NodeStateChangeEventHandler(NodeStateHasChanged);
            _innerControl.GanttSheet.GridsChanged -= new EventHandler(GridsHasChanged);
            _innerControl.TableColumns.CollectionChanged -= new TableColumnsChangeEventHandler(Columns_CollectionChanged);
            base.Dispose();
            ((IDisposable) this._innerControl).Dispose();
        }

        private void GridsHasChanged(object sender, EventArgs e)
        {
            if (Site != null &&  Site.DesignMode)
            {
                foreach (TimeGrid timeGrid in TimeGrids)
                {
                    if (timeGrid.Site != null)
                    {
                        timeGrid.Site.Container.Remove(timeGrid);
                    }
                }
            }
        }

        private void Columns_CollectionChanged(
            object sender,
            ILOG.Views.Windows.Forms.TableColumnsChangeEventArgs e)
        {
            if (Site != null && Site.DesignMode)
            {
                foreach (ILOG.Views.Windows.Forms.TableColumn tableColumn in TableColumns)
                {
                    if (tableColumn.Site != null)
                    {
                        tableColumn.Site.Container.Remove(tableColumn);
                    }
                }
            }
        }

        private void TimeLineIsChanging(object sender, TimeLineChangeEventArgs e)
        {
            if (!this.InnerControl.IsInitializing && this.TimeLineChanging != null)
                this.TimeLineChanging(this, e);

        }

        private void TimeLineHasChanged(object sender, TimeLineChangeEventArgs e)
        {
            if (!InnerControl.IsInitializing && (TimeLineChanged != null))
                this.TimeLineChanged(this, e);
        }

        private void VisibleDurationHasChanged(object sender, EventArgs e)
        {
            if (!this.InnerControl.IsInitializing && this.VisibleDurationChanged != null)
                this.VisibleDurationChanged(this, e);
        }

        private void VisibleWidthHasChanged(object sender, EventArgs e)
        {
            if (!this.InnerControl.IsInitializing && this.VisibleWidthChanged != null)
                this.VisibleWidthChanged(this, e);
        }

        private void TimeScaleRowsHasChanged(object sender, EventArgs e)
        {
            if (Site != null &&  Site.DesignMode)
            {
                foreach (TimeScaleRow timeScaleRow in TimeScaleRows)
                {
                    if (timeScaleRow.Site != null)
                    {
                        timeScaleRow.Site.Container.Remove(timeScaleRow);
                    }
                }
            }

            if (this.TimeScaleRowsChanged != null)
                this.TimeScaleRowsChanged(this, e);
        }

        private void TimeScaleRowsAdjusted(object sender, EventArgs e)
        {
            if (AdjustTimeScaleRows != null)
                this.AdjustTimeScaleRows(this, e);
        }

        private void RowControllerHasChanged(object sender,
            RowControllerChangeEventArgs e)
        {
            if (RowControllerChanged != null)
                this.RowControllerChanged(this, e);
        }

        private void SelectionHasChanged(object sender,
            TableSelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
                this.SelectionChanged(this, e);
        }

        private void GanttModelIsChanging(object sender, EventArgs e)
        {
            if (GanttModelChanging != null)
                this.GanttModelChanging(this, e);
        }

        private void GanttModelHasChanged(object sender, EventArgs e)
        {
            if (this.GanttModelChanged != null)
                this.GanttModelChanged(this, e);
        }

        private void NodeStateIsChanging(object sender,
            NodeStateChangeEventArgs e)
        {
            if (NodeStateChanging != null)
                this.NodeStateChanging(this, e);
        }

        private void NodeStateHasChanged(object sender,
            NodeStateChangeEventArgs e)
        {
            if (NodeStateChanged != null)
                this.NodeStateChanged(this, e);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Web.UI.PrintableImageControl.GetPrintDocument}
        /// <summary>
        /// Gets the <see cref="ILOG.Views.Gantt.Windows.Forms.Printing.GanttPrintDocument"/> associated to the 
        /// control.
        /// </summary>
        /// <returns>The <see cref="ILOG.Views.Gantt.Windows.Forms.Printing.GanttPrintDocument"/> for the control.</returns>
        /// <since>2.0</since>
        // $end{xmldoc-documented-method-Ilog.Views.Web.UI.PrintableImageControl.GetPrintDocument}
        public GanttPrintDocument GetPrintDocument()
        {
            return new GanttPrintDocument(InnerControl);
        }

        protected override void AddParsedSubObject(object obj)
        {
            if (obj is TimeGrid)
            {
                if (!ShouldSerializeTimeGrids())
                {
                    TimeGrids.Clear();
                }

                TimeGrids.Add(obj as TimeGrid);
            }
            else if (obj is DateIndicator)
            {
                DateIndicators.Add(obj as DateIndicator);
            }
            else if (obj is ActivityBarStyle)
            {
                if (!ShouldSerializeActivityBarStyles())
                {
                    ActivityBarStyles.Clear();
                }

                ActivityBarStyles.Add(obj as ActivityBarStyle);
            }
            else if (obj is TimeScaleRow)
            {
                TimeScaleRows.Add(obj as TimeScaleRow);
            }
            else if (obj is TableColumn)
            {
                if (!ShouldSerializeTableColumns())
                {
                    TableColumns.Clear();
                }

                TableColumns.Add(obj as TableColumn);
            }
            else
            {
                base.AddParsedSubObject(obj);
            }
        }
     
        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.AutoGrid}
        /// <summary>
        /// Gets or sets a Boolean value indicating whether the grid should be automatically adjusted with the time scale.
        /// </summary>
        /// <value>
        /// A Boolean value indicating whether grids must be automatically adjusted with the time scale.
        /// </value>
        /// <remarks>
        /// When *AutoGrid* is set to true, all grids of the chart, (*TimeGrid* and *RowGridLineColor*) are computed from the time scale. *TimeGrid* are superimposed on top of this auto grid. This is useful if you want to
        /// use nonregular grid (to check business hours for instance): then you can create custom *TimeGrid* instances that overlap the
        /// automatically computed grid.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.AutoGrid}
        [
        DescriptionAttribute("A Boolean value indicating whether the grid should be automatically adjusted with the time scale."),
        CategoryAttribute("Appearance"),
        DefaultValueAttribute(true),
        // $begin{xmldoc-documented-propertyattribute-Ilog.Views.Gantt.Web.UI.HierarchyChart.AutoGrid}
        ViewStateProperty
        // $end{xmldoc-documented-propertyattribute-Ilog.Views.Gantt.Web.UI.HierarchyChart.AutoGrid}
        ]
        public bool AutoGrid
        {
            get
            {
                return InnerControl.AutoGrid;
            }
            set
            {
                InnerControl.AutoGrid = value;
            }
        }

        protected override string RenderImageMap(HtmlTextWriter writer)
        {
            if (ShowTooltips && RowCount != 0)
            {
                return base.RenderImageMap(writer);
            }
            return null;
        }

        protected override void RenderImageMapAreas(HtmlTextWriter writer)
        {
            Rectangle cellsRectangle = InnerControl.GanttTable.CellsRectangle;
            int firstColumnIndex = InnerControl.GanttTable.ColumnFromPoint(cellsRectangle.Left);
            int columnCount = InnerControl.GanttTable.Columns.Count;
            Rectangle bounds = InnerControl.GanttTable.Bounds;

            for (int i = firstColumnIndex; i < columnCount; ++i)
            {
                ILOG.Views.Windows.Forms.TableColumn column = TableColumns[i];
                if (InnerControl.GanttTable.GetColumnBounds(i).Left
                        > cellsRectangle.Right)
                {
                    break;
                }

                if (!column.ShowToolTip)
                {
                    continue;
                }

                for (int j = FirstVisibleRow; j < RowCount; ++j)
                {
                    if (InnerControl.GanttTable.GetRowPosition(j)
                            > cellsRectangle.Bottom)
                    {
                        break;
                    }
                    Rectangle[] toolTipAreas = column.GetToolTipAreas(j);
                    Rectangle cellBounds = InnerControl.GanttTable.GetCellBounds(j, i);
                    foreach (Rectangle toolTipArea in toolTipAreas)
                    {
                        Rectangle area = toolTipArea;
                        Point point = new Point(area.X + area.Width / 2, area.Y + area.Height / 2);
                        area.Offset(cellBounds.Location);
                        area.Intersect(cellsRectangle);
                        if (area.Width == 0 || area.Height == 0)
                        {
                            continue;
                        }
                        string toolTipValue = column.ShouldShowToolTip(j, point) ? column.GetToolTipValue(j, point) : null;
                        if (toolTipValue == null || toolTipValue.Length == 0)
                            continue;
                        area.Offset(bounds.Location);
                        AddToolTipMapArea(writer, area, toolTipValue, null);
                    }
                }
            }
            base.RenderImageMapAreas(writer);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableTableColumnViewState}
        /// <summary>
        /// Gets or sets whether the control automatically saves its table columns for use in round-trips.
        /// </summary>
        /// <value> A Boolean value indicating if the table columns is saved in an HTML field. The 
        /// default value is true.</value>
        /// <remarks>
        /// Set the value to false if the table columns is bound to data and need to be programmatically recreated on every page hit. 
        /// The time needed to save the columns is not significant (compare to number of columns multiplied by the length of 
        /// the column values) so you should keep its value to true unless you need to do so for some internal consideration.
        /// 
        /// If you set EnableTableColumnViewState to false, do not forget to retreive the corresponding data from the
        /// database.
        /// </remarks>
        [
        CategoryAttribute("Behavior"),
        DescriptionAttribute("Whether the control automatically saves its table columns for use in round-trips."),
        DefaultValueAttribute(true)
        ]
        public bool EnableTableColumnViewState
        // $end{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableTableColumnViewState}
        {
            set
            {
                _enableColumnViewState = value;
            }
            get
            {
                return _enableColumnViewState;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableTimeScaleRowViewState}
        /// <summary>
        /// Gets or sets whether the control automatically saves its time scale rows for use in round-trips.
        /// </summary>
        /// <value> A Boolean value indicating if the time scale row are saved in an HTML field. The 
        /// default value is true.</value>
        /// <remarks>
        /// Set the value to false if the time scale row is bound to data and need to be programmatically recreated on every page hit. 
        /// The time needed to save the columns is not significant (compare to number of time scale ticks multiplied by the length of 
        /// time scale value strings) so you should keep its value to true unless you need to do so for some internal consideration.
        /// 
        /// If you set EnableTimeScaleRowViewState to false, don't forget to retreive the corresponding data from the
        /// database.
        /// </remarks>
        [
        CategoryAttribute("Behavior"),
        DefaultValueAttribute(true),
        DescriptionAttribute("Whether the control automatically saves its time scale rows for use in round-trips.")
        ]
        public bool EnableTimeScaleRowViewState
        // $end{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableTimeScaleRowViewState}
        {
            set
            {
                _enableTimeScaleRowViewState = value;
            }
            get
            {
                return _enableTimeScaleRowViewState;
            }
        }
        // $begin{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableBarStyleViewState}
        /// <summary>
        /// Gets or sets whether the control automatically saves its bar styles for use in round-trips.
        /// </summary>
        /// <value> A Boolean value indicating if the bar styles are saved in an HTML field. The 
        /// default value is true.</value>
        /// <remarks>
        /// Set the value to false if the activity bar styles are bound to data and is computed programmatically. 
        /// The time needed to save the activity bar styles is not significant (compare to number of bar styles multiplied by the length of 
        /// bar style values strings) so you should keep its value to true unless you need to do so for some internal consideration.
        /// 
        /// If you set EnableBarStyleViewState to false, don't forget to retreive the corresponding data from the
        /// database, or recreate them programmatically.
        /// </remarks>
        [
        CategoryAttribute("Behavior"),
        DefaultValueAttribute(true),
        DescriptionAttribute("Whether the control automatically saves its bar styles for use in round-trips.")
        ]
        public bool EnableBarStyleViewState
        // $end{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableBarStyleViewState}
        {
            set
            {
                _enableBarStyleViewState = value;
            }
            get
            {
                return _enableBarStyleViewState;
            }
        }
        // $begin{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableTimeGridViewState}
        /// <summary>
        /// Gets or sets whether the control automatically saves its time grids for use in round-trips.
        /// </summary>
        /// <value> A Boolean value indicating if the time grids are saved in an HTML field. The 
        /// default value is true.</value>
        /// <remarks>
        /// Set the value to false if the time grid is bound to data and is computed programmatically. 
        /// The time needed to save the time grids is not significant (compare to number of time grids multiplied by the length of 
        /// time grids string representation) so you should keep its value to true unless you need to do so for some internal consideration.
        /// 
        /// If you set EnableTimeGridViewState to false, don't forget to retreive the corresponding data from the
        /// database, or recreate them programmatically.
        /// </remarks>
        [
        CategoryAttribute("Behavior"),
        DefaultValueAttribute(true),
        DescriptionAttribute("Whether the control automatically saves its time grids for use in round-trips.")
        ]
        public bool EnableTimeGridViewState
        // $end{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableTimeGridViewState}
        {
            set
            {
                _enableTimeGridViewState = value;
            }
            get
            {
                return _enableTimeGridViewState;
            }
        }
        // $begin{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableDateIndicatorsViewState}
        /// <summary>
        /// Gets or sets whether the control automatically saves its date indicators for use in round-trips.
        /// </summary>
        /// <value> A Boolean value indicating if the date indicators are saved in an HTML field. The 
        /// default value is true.</value>
        /// <remarks>
        /// Set the value to false if the date indicators are bound to data and is computed programmatically. 
        /// The time needed to save the date indicators is not significant (compare to number of date indicators multiplied by the length of 
        /// date indicators text) so you should keep its value to true unless you need to do so for some internal consideration.
        /// 
        /// If you set EnableDateIndicatorsViewState to false, don't forget to retreive the corresponding data from the
        /// database, or recreate them programmatically.
        /// </remarks>
        [
        CategoryAttribute("Behavior"),
        DefaultValueAttribute(true),
        DescriptionAttribute("Whether the control automatically saves its date indicators for use in round-trips.")
        ]
        public bool EnableDateIndicatorsViewState
        // $end{xmldoc-documented-property-Ilog.Views.Web.UI.HierarchyChart.EnableDateIndicatorsViewState}
        {
            set
            {
                _enableDateIndicatorViewState = value;
            }
            get
            {
                return _enableDateIndicatorViewState;
            }
        }
        [CategoryAttribute("Colors")]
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

        [ViewStateProperty]
        public override Unit Width
        {
            get
            {
                return Unit.Pixel(InnerControl.Width);
            }

            set
            {
                InnerControl.Width = (int) value.Value;
                base.Width = InnerControl.Width;
            }
        }

        [ViewStateProperty]
        public override Unit Height
        {
            get
            {
                return Unit.Pixel(InnerControl.Height);
            }
            set
            {
                InnerControl.Height = (int) value.Value;
                base.Height = InnerControl.Height;
            }
        }

        /// <summary>
        /// Gets or sets the font for the chart.
        /// </summary>
        /// <value>
        /// A Font representing the font for the chart.
        /// It can be null if the font is the same as the font of its parent.</value>
        /// <remarks>
        /// This font is used to draw all texts that appear in the control: date indicator strings, time scale strings and table cells. 
        /// Header strings use the font defined by the *HeaderFont* property.
        /// </remarks>
        [
        DescriptionAttribute("The font used to draw text."),
        CategoryAttribute("Appearance"),
        ViewStateProperty,
        AmbientValue(null)
        ]
        public Font TextFont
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

        private bool ShouldSerializeTextFont()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["Font"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        [
        BrowsableAttribute(false),
        // $begin{xmldoc-documented-propertyattribute-Ilog.Views.Web.UI.HierarchyChart.Font}
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        // $end{xmldoc-documented-propertyattribute-Ilog.Views.Web.UI.HierarchyChart.Font}
        ]
        public override FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.BackColor}
        /// <summary>
        /// Gets or sets the background color of the chart.
        /// </summary>
        /// <value>
        /// A Color representing the background color of the chart.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.BackColor}
        [
        DescriptionAttribute("The background color."),
        DefaultValueAttribute(typeof(Color), "Window"),
        CategoryAttribute("Colors"),
        RefreshPropertiesAttribute(RefreshProperties.Repaint),
        ViewStateProperty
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

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.AlternatingBackColor}
        /// <summary>
        /// Gets or sets the alternating background color of rows.
        /// </summary>
        /// <value>
        /// A Color representing the alternating background color of rows.
        /// </value>
        /// <remarks>
        /// This property specifies the background color for alternating rows in the chart.</remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.AlternatingBackColor}
        [
        DescriptionAttribute("The alternating background color."),
        AmbientValue(typeof(Color), ""),
        CategoryAttribute("Colors"),
        ViewStateProperty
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

        private bool ShouldSerializeAlternatingBackColor()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["AlternatingBackColor"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GroupBackColor}
        /// <summary>
        /// Gets or sets the background color of rows whose value is used to group activities.	
        /// </summary>
        /// <value>
        /// A Color representing the background color of rows whose value is used to group activities.
        /// </value>
        /// <remarks>
        /// This property specifies the background color of rows whose value is used to group activities.  It only affects the 
        /// drawing color when *GanttModel.GroupingRowName* is set.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GroupBackColor}
        [
        DescriptionAttribute("The background color for rows groups."),
        AmbientValue(typeof(Color), ""),
        CategoryAttribute("Colors"),
        ViewStateProperty
        ]
        public Color GroupBackColor
        {
            get
            {
                return InnerControl.GroupBackColor;
            }
            set
            {
                InnerControl.GroupBackColor = value;
            }
        }

        private bool ShouldSerializeGroupBackColor()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["GroupBackColor"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ForeColor}
        /// <summary>
        /// Gets or sets the foreground color of the chart.
        /// </summary>
        /// <value>
        /// A Color representing the foreground color of the chart.  The default
        /// it <see cref="System.Drawing.SystemColors.WindowText"/>.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ForeColor}
        [
        DescriptionAttribute("The foreground color."),
        DefaultValueAttribute(typeof(Color), "WindowText"),
        CategoryAttribute("Colors"),
        ViewStateProperty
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

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.BackgroundColor}
        /// <summary>
        /// Gets or sets the color of the nonrow area of the chart.
        /// </summary>
        /// <value>
        /// A Color representing the color of the nonrow area of the chart.
        /// </value>
        /// <remarks>
        /// The nonrow area is the area of the sheet beyond the end of the last visible row.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.BackgroundColor}
        [
        DescriptionAttribute("The color of the nonrow area of the chart."),
        CategoryAttribute("Colors"),
        DefaultValueAttribute(typeof(Color), "AppWorkspace"),
        ViewStateProperty
        ]
        public Color BackgroundColor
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

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GridLineColor}
        /// <summary>
        /// Gets or sets the color of grid lines.
        /// </summary>
        /// <value>
        /// A Color representing the color of grid lines.  The color is
        /// <see cref="System.Drawing.SystemColors.Control"/>.
        /// </value>
        /// <remarks>
        /// The color is used to draw cell lines and lines in the nonrow area.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GridLineColor}
        [
        DescriptionAttribute("The color of grid lines."),
        CategoryAttribute("Colors"),
        DefaultValueAttribute(typeof(Color), "Control"),
        ViewStateProperty
        ]
        public Color GridLineColor
        {
            get
            {
                return InnerControl.GridLineColor;
            }
            set
            {
                InnerControl.GridLineColor = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.HeaderBackColor}
        /// <summary>
        /// Gets or sets the background color of row headers, 
        /// column headers and time scale.
        /// </summary>
        /// <value>
        /// The background color of row headers, column headers and time scale.
        /// The default is <see cref="System.Drawing.SystemColors.Control"/>.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.HeaderBackColor}
        [
        DescriptionAttribute("The background color of row header, column headers and time scale."),
        CategoryAttribute("Colors"),
        DefaultValueAttribute(typeof(Color), "Control"),
        ViewStateProperty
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

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.HeaderForeColor}
        /// <summary>
        /// Gets or sets the foreground color of row headers, 
        /// column headers and time scale.
        /// </summary>
        /// <value>
        /// The foreground color of row headers, column headers and time scale.
        /// The default is <see cref="System.Drawing.SystemColors.ControlText"/>.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.HeaderForeColor}
        [
        DescriptionAttribute("The foreground color of row headers, column headers and time scale."),
        CategoryAttribute("Colors"),
        DefaultValueAttribute(typeof(Color), "ControlText"),
        ViewStateProperty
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

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.SelectionBackColor}
        /// <summary>
        /// Gets or sets the background color of selected rows.
        /// </summary>
        /// <value>
        /// The color of the background of selected rows.  The default is
        /// <see cref="System.Drawing.SystemColors.Highlight"/>.
        /// </value>
        /// <remarks>
        /// Only the background of cells in selected rows is colored with this color.
        /// The area of the gantt sheet is unaffected by this property.</remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.SelectionBackColor}
        [
        DescriptionAttribute("The background color of selected rows."),
        DefaultValueAttribute(typeof(Color), "Highlight"),
        CategoryAttribute("Colors"),
        ViewStateProperty
        ]
        public Color SelectionBackColor
        {
            get
            {
                return InnerControl.SelectionBackColor;
            }
            set
            {
                InnerControl.SelectionBackColor = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.SelectionForeColor}
        /// <summary>
        /// Gets or sets the foreground color of selected rows.
        /// </summary>
        /// <value>
        /// The foreground color of selected rows.  The default is
        /// <see cref="System.Drawing.SystemColors.HighlightText"/>.
        /// </value>
        /// <remarks>
        /// This color affects text in cells and the area of the gantt sheet.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.SelectionForeColor}
        [
        DescriptionAttribute("The foreground color of selected rows."),
        DefaultValueAttribute(typeof(Color), "HighlightText"),
        CategoryAttribute("Colors"),
        ViewStateProperty

        ]
        public Color SelectionForeColor
        {
            get
            {
                return InnerControl.SelectionForeColor;
            }
            set
            {
                InnerControl.SelectionForeColor = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GridLineStyle}
        /// <summary>
        /// Gets or sets the style of horizontal grid lines.
        /// </summary>
        /// <value>
        /// The style of horizontal grid lines.
        /// </value>
        /// <remarks>
        /// The style is used to draw horizontal lines in cells, and in 
        /// the nonrow area.  It does not apply to vertical grid lines.</remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GridLineStyle}
        [
        DescriptionAttribute("The style of horizontal grid lines."),
        CategoryAttribute("Appearance"),
        DefaultValueAttribute(GridLineStyle.LightDot),
        ViewStateProperty
        ]
        public GridLineStyle GridLineStyle
        {
            get
            {
                return InnerControl.GridLineStyle;
            }
            set
            {
                InnerControl.GridLineStyle = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.HeaderFont}
        /// <summary>
        /// Gets or sets the font used for headers.
        /// </summary>
        /// <value>
        /// A Font representing the font for the headers of the chart.
        /// It can be null if the font is the same as the font of its parent.</value>
        /// <remarks>
        /// This font is used in TimeScale rows and in column and row headers.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.HeaderFont}
        [
        DescriptionAttribute("The font used for headers."),
        CategoryAttribute("Appearance"),
        AmbientValue(null),
        ViewStateProperty
        ]
        public Font HeaderFont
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

        private bool ShouldSerializeHeaderFont()
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["HeaderFont"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.FlatStyle}
        /// <summary>
        /// Gets or sets the drawing mode for headers.
        /// </summary>
        /// <value>
        /// The drawing mode for headers.
        /// </value>
        /// <remarks>
        /// This property affects the row header, column headers and the
        /// time scale.</remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.FlatStyle}
        [
        DescriptionAttribute("The drawing mode for headers."),
        CategoryAttribute("Appearance"),
        DefaultValueAttribute(ILOG.Views.Web.UI.FlatStyle.Standard),
        ViewStateProperty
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

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.SplitterPosition}
        /// <summary>
        /// Gets or sets the position of the splitter.
        /// </summary>
        /// <value>
        /// The position of the splitter.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.SplitterPosition}
        [
        DescriptionAttribute("The position of the splitter."),
        CategoryAttribute("Layout"),
        ViewStateProperty
        ]
        public int SplitterPosition
        {
            get
            {
                return InnerControl.SplitterPosition;
            }
            set
            {
                InnerControl.SplitterPosition = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.SplitterWidth}
        /// <summary>
        /// Gets or sets the width of the splitter.
        /// </summary>
        /// <value>
        /// The width of the splitter.  The default value is 3 pixels.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.SplitterWidth}
        [
        DescriptionAttribute("The width of the splitter."),
        CategoryAttribute("Layout"),
        DefaultValueAttribute(3),
        ViewStateProperty
        ]
        public int SplitterWidth
        {
            get
            {
                return InnerControl.SplitterWidth;
            }
            set
            {
                InnerControl.SplitterWidth = value;
            }
        }

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.NodeStateChanging}
        /// <summary>
        /// Occurs when a node is being expanded or collapsed.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.NodeStateChanging}
        [
            Category("Behavior"),
            Description("Occurs when a node is being expanded or collapsed."),
        ]
        public event NodeStateChangeEventHandler NodeStateChanging;

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.NodeStateChanged}
        /// <summary>
        /// Event fired after a node has been expanded or collapsed.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.NodeStateChanged}
        [
            Category("Behavior"),
            Description("Event fired after a node has been expanded or collapsed.")
        ]
        public event NodeStateChangeEventHandler NodeStateChanged;

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttTableOwnerDraw}
        /// <summary>
        /// Indicates if the user will handle the painting of table cells.
        /// </summary>
        /// <value>
        /// A Boolean value indicating if the user will handle the painting of table cells.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttTableOwnerDraw}
        [
        DescriptionAttribute("Indicates if the user will handle the painting of table cells."),
        CategoryAttribute("Behavior"),
        DefaultValueAttribute(false),
        ViewStateProperty
        ]
        public bool GanttTableOwnerDraw
        {
            get
            {
                return InnerControl.GanttTableOwnerDraw;
            }
            set
            {
                InnerControl.GanttTableOwnerDraw = value;
            }
        }

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.DrawGanttTableCell}
        /// <summary>
        /// Occurs when the table draw cells in owner draw mode.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.DrawGanttTableCell}
        [
        DescriptionAttribute("Occurs when the table draw cells in owner draw mode."),
        CategoryAttribute("Behavior")
        ]
        public event DrawTableCellEventHandler DrawGanttTableCell
        {
            add
            {
                InnerControl.DrawGanttTableCell += value;
            }
            remove
            {
                InnerControl.DrawGanttTableCell -= value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TableHorizontalOffset}
        /// <summary>
        /// Gets or sets the value of the horizontal scrolling for the table.
        /// </summary>
        /// <value>
        /// The value of the horizontal scrolling for the table.
        /// </value>
        /// <remarks>
        /// The table draw the cells in a limited area that can be horizontally scrolled.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TableHorizontalOffset}
        [
        BrowsableAttribute(false),
        DefaultValue(0),
        ViewStateProperty
        ]
        public int TableHorizontalOffset
        {
            get
            {
                return InnerControl.GanttTable.HorizontalOffset;
            }
            set
            {
                InnerControl.GanttTable.HorizontalOffset = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TableColumns}
        /// <summary>
        /// Gets the collection of columns of the table.
        /// </summary>
        /// <value>
        /// The collection of columns of the table. By default, it contains no columns.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TableColumns}
		[
        DescriptionAttribute("The collection of columns of the table."),
        CategoryAttribute("Appearance"),
        EditorAttribute("ILOG.Views.Windows.Forms.Design.TableColumnCollectionEditor", typeof(UITypeEditor)),
        PersistenceMode(PersistenceMode.InnerProperty),
        MergableProperty(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ViewStateProperty(typeof(ILOG.Views.Internal.HtmlTextCollectionConverter), typeof(string))
        ]
        public ILOG.Views.Windows.Forms.TableColumnCollection TableColumns
        {
            get
            {
                return InnerControl.TableColumns;
            }
        }

        internal bool ShouldSerializeTableColumns()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["TableColumns"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        internal void ResetTableColumns()
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["TableColumns"];
            pd.ResetValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.PreferredRowHeight}
        /// <summary>
        /// Gets or sets the preferred height of rows.
        /// </summary>
        /// <value>
        /// The preferred height of rows.
        /// </value>
        /// <remarks>
        /// This properties determine the height of the row in which activity bars are painted. 
        /// In design mode, setting this property also sets the height of all rows.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.PreferredRowHeight}
        [
		CategoryAttribute("Layout"),
		DescriptionAttribute("The preferred height of rows."),
        BrowsableAttribute(true),
        AmbientValue(-1),
        ViewStateProperty
        ]
        public int PreferredRowHeight
        {
            get
            {
                return InnerControl.PreferredRowHeight;
            }
            set
            {
                InnerControl.PreferredRowHeight = value;
                if (Site != null &&  Site.DesignMode)
                {
                    SetRowHeights(PreferredRowHeight);
                }
            }
        }

        private bool ShouldSerializePreferredRowHeight()
        {
            PropertyDescriptorCollection props =
                TypeDescriptor.GetProperties(InnerControl);

            return props["PreferredRowHeight"].ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowHeaderWidth}
        /// <summary>
        /// Gets or sets the width of the row headers of the table.
        /// </summary>
        /// <value>
        /// The width of the row headers of the table.  The default is 35 pixels.
        /// </value>
        /// <remarks>
        /// Row headers are used to display row expansion indicators.</remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowHeaderWidth}
        [
        DescriptionAttribute("The width of the row headers of the table."),
        CategoryAttribute("Layout"),
        DefaultValueAttribute(35),
        ViewStateProperty
        ]
        public int RowHeaderWidth
        {
            get
            {
                return InnerControl.RowHeaderWidth;
            }
            set
            {
                InnerControl.RowHeaderWidth = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowHeadersVisible}
        /// <summary>
        /// Gets or sets the visibility of row headers.
        /// </summary>
        /// <value>
        /// A Boolean value indicating whether row headers are visible.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowHeadersVisible}
        [
        DescriptionAttribute("The visibility of row headers."),
        CategoryAttribute("Layout"),
        DefaultValueAttribute(true),
        ViewStateProperty
        ]
		public bool RowHeadersVisible
        {
            get
            {
                return InnerControl.RowHeadersVisible;
            }
            set
            {
                InnerControl.RowHeadersVisible = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowFilter}
        /// <summary>
        /// Gets or sets the filter string for the table.
        /// </summary>
        /// <value>
        /// A filter expression to show subsets of rows depending on their column values.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowFilter}
		[
        DescriptionAttribute("A filter expression to show subsets of rows depending on their column values."),
        CategoryAttribute("Data"),
        DefaultValue(""),
		ViewStateProperty
        ]
        public string RowFilter
        {
            get
            {
                return InnerControl.RowFilter;
            }
            set
            {
                InnerControl.RowFilter = value;
            }
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetRowFilter}
        /// <summary>
        /// Sets the filter for the rows.
        /// </summary>
        /// <param name="filter">The filter.  Set it to null to show all rows in the 
        /// original order.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetRowFilter}
        public void SetRowFilter(IRowFilter filter)
        {
            InnerControl.SetRowFilter(filter);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttTableNeedsMapping}
        /// <summary>
        /// Gets a Boolean value indicating if the view of the rows in the table 
        /// is computed.
        /// </summary>
        /// <value>
        /// True if the view of the rows in the table is computed.  Returns false if
        /// the view is the same as the original one in the model.
        /// </value>
        /// <remarks>
        /// The Gantt table manages a collection of rows to be displayed.  The collection
        /// can be either the rows of the Gantt model (no filter or sorter object is installed
        /// and the model is not tree shaped), an array computed by the table from the filter and sorter objects,
        /// or an object obtained by flattening a tree shaped model.  Note that the view does not influence on the 
        /// Gantt sheet.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttTableNeedsMapping}
        [
        BrowsableAttribute(false)
        ]
        public bool GanttTableNeedsMapping
        {
            get
            {
                return InnerControl.GanttTableNeedsMapping;
            }
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ResetGanttTableView}
        /// <summary>
        /// Sets the view of the table to be the same as the view of the model.
        /// </summary>
        /// <remarks>
        /// The Gantt table manages a collection of rows to be displayed.  The collection
        /// can be either the rows of the Gantt model (no filter or sorter object is installed
        /// and the model is not tree shaped), an array computed by the table from the filter and sorter objects,
        /// or an object obtained by flattening a tree shaped model.  Note that the view does not influence on the 
        /// Gantt sheet.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ResetGanttTableView}
        public void ResetGanttTableView()
        {
            InnerControl.ResetGanttTableView();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SortRows}
        /// <summary>
        /// Sorts the tree on a specified column.
        /// </summary>
        /// <param name="node">Only nodes below and equal to the specified 
        /// node are sorted.</param>
        /// <param name="mappingName">The name of the column to sort from.</param>
        /// <param name="ascending">The sorting order.</param>
        /// <param name="depth">Indicates how many subgenerations of this 
        /// node must be sorted.  If set to 0, only the direct children are sorted (for each node).</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SortRows}
        public void SortRows(object node, string mappingName,
            bool ascending, int depth)
        {
            InnerControl.SortRows(node, mappingName, ascending, depth);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SortRows}
        /// <summary>
        /// Sorts all rows in the table on a specified column,
        /// from the root node down to the last generation.
        /// </summary>
        /// <param name="mappingName">The name of the column to sort from.</param>
        /// <param name="ascending">The sorting order.</param>
        /// <remarks>
        /// Works like calling `SortRows(null, mappingName, ascending, -1)`.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SortRows}
        public void SortRows(string mappingName, bool ascending)
        {
            InnerControl.SortRows(null, mappingName, ascending, -1);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SortRows}
        /// <summary>
        /// Sorts the tree by applying an <see cref="IComparer"/>,
        /// but only until `depth` generations have been sorted.
        /// </summary>
        /// <param name="node">Only nodes below and equal to the specified 
        /// node are sorted.</param>
        /// <param name="comparer">The comparer to use.</param>
        /// <param name="depth">Indicates how many subgenerations of this 
        /// node must be sorted.  If set to 0, only the direct children are sorted (for each node).</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SortRows}
        public void SortRows(object node, IComparer comparer, int depth)
        {
            InnerControl.SortRows(node, comparer, depth);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SortRows}
        /// <summary>
        /// Sorts the Gantt table by applying an <see cref="IComparer"/>
        /// to the whole collection of rows,
        /// from the root node down to the last generation.
        /// </summary>
        /// <param name="comparer">The comparer to use.</param>
        /// <remarks>
        /// Works like calling `SortRows(null, comparer, -1)`.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SortRows}
        public void SortRows(IComparer comparer)
        {
            InnerControl.SortRows(null, comparer, -1);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetRowGroup}
        /// <summary>
        /// Defines the row headers that determine the grouping of activities.
        /// </summary>
        /// <param name="group">An <see cref="IRowGroup"/>, or `null` to clear row grouping.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetRowGroup}
        public void SetRowGroup(IRowGroup group)
        {
            InnerControl.SetRowGroup(group);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttSheetOwnerDraw}
        /// <summary>
        /// Indicates if the user will handle the painting of Gantt sheet rows.
        /// </summary>
        /// <value>
        /// A Boolean value indicating if the user will handle the painting of Gantt sheet rows.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttSheetOwnerDraw}
        [
        CategoryAttribute("Behavior"),
        DescriptionAttribute("Indicates if the user will handle the painting of Gantt sheet rows."),
		DefaultValueAttribute(false),
        ViewStateProperty
        ]
        public bool GanttSheetOwnerDraw
        {
            get
            {
                return InnerControl.GanttSheetOwnerDraw;
            }
            set
            {
                InnerControl.GanttSheetOwnerDraw = value;
            }
        }

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.DrawGanttSheetRow}
        /// <summary>
        /// Occurs when the Gantt sheet draws rows in owner draw mode.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.DrawGanttSheetRow}
        [
        CategoryAttribute("Behavior"),
        DescriptionAttribute("Occurs when the Gantt sheet draws rows in owner draw mode.")
        ]
        public event DrawGanttSheetRowEventHandler DrawGanttSheetRow
        {
            add
            {
                InnerControl.DrawGanttSheetRow += value;
            }
            remove
            {
                InnerControl.DrawGanttSheetRow -= value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ActivityBarStyles}
        /// <summary>
        /// Gets the collection of styles for activities.
        /// </summary>
        /// <value>
        /// The collection of styles for activities.
        /// </value>
        /// <remarks>
        /// A style determines the appearance of an activity bar (a background and a body color), as well as its behavior 
        /// (allow dragging, resizing).
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ActivityBarStyles}
		[
        CategoryAttribute("Appearance"),
        DescriptionAttribute("The collection of styles for activities."),
        EditorAttribute("ILOG.Views.Gantt.Windows.Forms.Design.ActivityBarStyleCollectionEditor", typeof(UITypeEditor)),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        MergableProperty(false),
        ViewStateProperty(typeof(ILOG.Views.Internal.HtmlTextCollectionConverter), typeof(string))
        ]
        public ActivityBarStyleCollection ActivityBarStyles
        {
            get
            {
                return InnerControl.ActivityBarStyles;
            }
        }

        internal bool ShouldSerializeActivityBarStyles()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["ActivityBarStyles"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ResetActivityBarStyles}
        /// <summary>
        /// Resets the collection of styles for activities, so that it contains 
        /// only the default activity bar styles. 
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ResetActivityBarStyles}
        public void ResetActivityBarStyles()
        {
            InnerControl.GanttSheet.ResetActivityBarStyles(Site != null &&  Site.DesignMode);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.VerticalGridToBottom}
        /// <summary>
        /// Indicates whether the vertical grid should be painted on nonrow area of the Gantt sheet.
        /// </summary>
        /// <value>
        /// A Boolean value indicating whether the vertical grid should be also painted on nonrow  
        /// area of the Gantt sheet.
        /// </value>
        /// <remarks>
        /// By default, the vertical grid is checked only on the row area of the Gantt sheet.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.VerticalGridToBottom}
        [
        BrowsableAttribute(true),
        DescriptionAttribute("Indicates whether the vertical grid should be painted on nonrow area of the Gantt sheet."),
        CategoryAttribute("Appearance"),
        DefaultValueAttribute(false),
        ViewStateProperty
        ]
        public bool VerticalGridToBottom
        {
            get
            {
                return InnerControl.VerticalGridToBottom;
            }
            set
            {
                InnerControl.VerticalGridToBottom = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ActivityBarHeight}
        /// <summary>
        /// Gets or sets the height of activity bars.
        /// </summary>
        /// <value>
        /// The height of activity bars.
        /// </value>
        /// <remarks>
        /// This property is independent from *PreferredRowHeight* so you can, for example, 
        /// set the height of activity bars to 10 and *PreferredRowHeight* to 30.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ActivityBarHeight}
        [
        CategoryAttribute("Layout"),
        DescriptionAttribute("The height of activity bars."),
        ViewStateProperty,
        AmbientValue(-1)
        ]
        public int ActivityBarHeight
        {
            get
            {
                return InnerControl.ActivityBarHeight;
            }
            set
            {
                InnerControl.ActivityBarHeight = value;
            }
        }

        private bool ShouldSerializeActivityBarHeight()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["ActivityBarHeight"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeGrids}
        /// <summary>
        /// Gets the collection of vertical grids of the Gantt sheet.
        /// </summary>
        /// <value>
        /// The collection of vertical grids of the Gantt sheet.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeGrids}
        [
        CategoryAttribute("Appearance"),
        DescriptionAttribute("The collection of vertical grids of the Gantt sheet."),
        EditorAttribute(typeof(ILOG.Views.Gantt.Windows.Forms.Design.TimeGridCollectionEditor), typeof(UITypeEditor)),
        PersistenceMode(PersistenceMode.InnerProperty),
        MergableProperty(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ViewStateProperty(typeof(ILOG.Views.Internal.HtmlTextCollectionConverter), typeof(string))
        ]
        public TimeGridCollection TimeGrids
        {
            get
            {
                return InnerControl.TimeGrids;
            }
        }

        internal bool ShouldSerializeTimeGrids()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["TimeGrids"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        internal void ResetTimeGrids()
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["TimeGrids"];
            pd.ResetValue(InnerControl);
        }

       
        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ShowSelectedRowsOnGanttSheet}
        /// <summary>
        ///Indicates whether selected rows should be painted on the Gantt sheet.
        /// </summary>
        /// <value>
        /// A Boolean value indicating whether selected rows should be painted on the Gantt sheet In this mode, the whole
        /// row is painted.
        /// By default, this property value is true.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ShowSelectedRowsOnGanttSheet}
        [
        CategoryAttribute("Appearance"),
        DescriptionAttribute("Indicates whether selected rows should be painted on the Gantt sheet."),
        DefaultValueAttribute(true),
        ViewStateProperty
        ]
        public bool ShowSelectedRowsOnGanttSheet
        {
            get
            {
                return InnerControl.ShowSelectedRowsOnGanttSheet;
            }
            set
            {
                InnerControl.ShowSelectedRowsOnGanttSheet = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.DateIndicators}
        /// <summary>
        /// Gets the collection of date indicators.
        /// </summary>
        /// <value>
        /// The collection of date indicators, the default is the empty collection.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.DateIndicators}
		[
        CategoryAttribute("Appearance"),
        DescriptionAttribute("The collection of date indicators."),
        EditorAttribute(typeof(ILOG.Views.Gantt.Windows.Forms.Design.DateIndicatorCollectionEditor), typeof(UITypeEditor)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		MergableProperty(false),
        ViewStateProperty(typeof(ILOG.Views.Internal.HtmlTextCollectionConverter), typeof(string))
        ]
        public DateIndicatorCollection DateIndicators
        {
            get
            {
                return InnerControl.DateIndicators;
            }
        }

        internal bool ShouldSerializeDateIndicators()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["DateIndicators"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        internal void ResetDateIndicators()
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(
                InnerControl)["DateIndicators"];
            pd.ResetValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.VScrollBar}
        /// <summary>
        /// Gets or sets the visibility of the vertical scrollbar.
        /// </summary>
        /// <value>
        /// The visibility of the vertical scrollbar.
        /// By default the value is <see cref="ILOG.Views.Windows.Forms.ScrollBarVisibility.Always"/>.
        /// </value>
        /// <remarks>
        /// This property lets the user choose whether the vertical scrollbar must be visible, visible only when needed, or hidden.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.VScrollBar}
        [
        DescriptionAttribute("The visibility of the vertical scrollbar."),
        CategoryAttribute("Layout"),
        BrowsableAttribute(true),
        DefaultValue(ScrollBarVisibility.Always),
        ViewStateProperty
        ]
        public ScrollBarVisibility VScrollBar
        {
            get
            {
                return InnerControl.VScrollBar;
            }
            set
            {
                InnerControl.VScrollBar = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeScaleOwnerDraw}
        /// <summary>
        /// Gets or sets whether time scale rows will be drawn in owner draw mode.
        /// </summary>
        /// <value> A Boolean value indicating if the user is responsible for drawing time scale rows.
        /// </value>
        /// <remarks>
        /// Time scale row drawing can be controlled by subscribing to the DrawTimeScaleRow event.</remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeScaleOwnerDraw}
        [
        DescriptionAttribute("Indicates if the user will handle the painting of time scale rows."),
        CategoryAttribute("Behavior"),
        DefaultValue(false),
        ViewStateProperty
        ]
        public bool TimeScaleOwnerDraw
        {
            get
            {
                return InnerControl.TimeScaleOwnerDraw;
            }
            set
            {
                InnerControl.TimeScaleOwnerDraw = value;
            }
        }

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.DrawTimeScaleRow}
        /// <summary>
        /// Occurs when the time scale draws rows in owner draw mode.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.DrawTimeScaleRow}
        [
        CategoryAttribute("Behavior"),
        DescriptionAttribute("Occurs when the time scale draws rows in owner draw mode.")
        ]
        public event DrawTimeScaleRowEventHandler DrawTimeScaleRow
        {
            add
            {
                InnerControl.DrawTimeScaleRow += value;
            }
            remove
            {
                InnerControl.DrawTimeScaleRow -= value;
            }
        }

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeScaleRowsChanged}
        /// <summary>
        /// Occurs when the rows of the time scale have changed.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeScaleRowsChanged}
		[
        CategoryAttribute("TimeScale"),
        DescriptionAttribute("Occurs when the rows of the time scale have changed.")
        ]
        public event EventHandler TimeScaleRowsChanged;

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.AdjustTimeScaleRows}
        /// <summary>
        /// Occurs when the rows of the time scale must be recomputed.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.AdjustTimeScaleRows}
        [
        CategoryAttribute("TimeScale"),
        DescriptionAttribute("Occurs when the rows of the time scale must be recomputed.")
        ]
        public event EventHandler AdjustTimeScaleRows;

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeScaleRows}
        /// <summary>
        /// Gets the collection of rows of the time scale.
        /// </summary>
        /// <value>
        /// The collection of rows of the time scale.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeScaleRows}
        [
        CategoryAttribute("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ReadOnly(true),
        DescriptionAttribute("The collection of rows of the time scale."),
        EditorAttribute(typeof(ILOG.Views.Gantt.Windows.Forms.TimeScaleRowCollectionEditor), typeof(UITypeEditor)),
        PersistenceMode(PersistenceMode.InnerProperty),
        MergableProperty(false)
        ]
        public TimeScaleRowCollection TimeScaleRows
        {
            get
            {
                return InnerControl.TimeScaleRows;
            }
        }

        internal bool ShouldSerializeTimeScaleRows()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["TimeScaleRows"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeScaleRowPolicy}
        /// <summary>
        /// Gets or sets the policy used to handle the time scale rows.
        /// </summary>
        /// <value>
        /// One of the TimeScaleRowPolicy values. The default is TwoRows.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeScaleRowPolicy}
        [
        CategoryAttribute("Appearance"),
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(TimeScaleRowPolicy.TwoRows),
        DescriptionAttribute("The policy used to handle the time scale rows."),
        ViewStateProperty
        ]
        public TimeScaleRowPolicy TimeScaleRowPolicy
        {
            get
            {
                return InnerControl.TimeScaleRowPolicy;
            }
            set
            {
                InnerControl.TimeScaleRowPolicy = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.PaintTimeScaleTicks}
        /// <summary>
        /// Gets or sets whether or not the separators of the time scale should be drawn.
        /// </summary>
        /// <value>
        /// True (default value) if the separators of the time scale rows should be drawn, false if not.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.PaintTimeScaleTicks}
        [
        DescriptionAttribute("Indicates whether or not the separators of the time scale should be drawn."),
        CategoryAttribute("Appearance"),
        DefaultValue(true),
        ViewStateProperty
        ]
        public bool PaintTimeScaleTicks 
        {
            get
            {
                return InnerControl.PaintTimeScaleTicks;
            }
            set
            {
                InnerControl.PaintTimeScaleTicks = value;
            }
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.IsRowExpanded}
        /// <summary>
        /// Gets a Boolean value indicating whether the row with the given index is expanded.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <returns>
        /// A Boolean value indicating whether the row with the given index is expanded.
        /// </returns>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.IsRowExpanded}
        public bool IsRowExpanded(int row)
        {
            return InnerControl.IsRowExpanded(row);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ExpandRow}
        /// <summary>
        /// Expands the row at the given index.
        /// </summary>
        /// <param name="row">The row index.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ExpandRow}
        public void ExpandRow(int row)
        {
             InnerControl.ExpandRow(row);
        }
        
        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.CollapseRow}
        /// <summary>
        /// Collapses the row at the given index.
        /// </summary>
        /// <param name="row">The row index.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.CollapseRow}
        public void CollapseRow(int row)
        {
             InnerControl.CollapseRow(row);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ExpandAll}
		/// <summary>
        /// Completely expands the row with the given index.
        /// </summary>
        /// <param name="row">The row index.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ExpandAll}
        public void ExpandAll(int row)
        {
             InnerControl.ExpandAll(row);
        }
        
        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.CollapseAll}
		/// <summary>
        /// Completely collapses the row with the given index.
        /// </summary>
        /// <param name="row">The row index.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.CollapseAll}
        public void CollapseAll(int row)
        {
             InnerControl.CollapseAll(row);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ExpandAll}
        /// <summary>
        /// Completely expands all rows.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ExpandAll}
        public void ExpandAll()
        {
             InnerControl.ExpandAll();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.CollapseAll}
        /// <summary>
        /// Completely collapses all rows.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.CollapseAll}
        public void CollapseAll()
        {
             InnerControl.CollapseAll();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ShowOutlineLevel}
        /// <summary>
        /// Displays the outline of the tree at a given level.
        /// </summary>
        /// <param name="level">The outline level to display.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ShowOutlineLevel}
        public void ShowOutlineLevel(int level)
        {
            InnerControl.ShowOutlineLevel(level);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeLine}
        /// <summary>
        /// Gets or sets the time controller for the chart.
        /// </summary>
        /// <value>
        /// The time controller.
        /// </value>
        /// <remarks>
        /// The time controller describes the correspondence between the time of the first 
        /// visible column in the chart and the position, in chart coordinates, of this column.
        /// This information is used to compute a correspondence between a position in the 
        /// chart and the column time.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeLine}
        [
        BindableAttribute(true),
        RefreshProperties(RefreshProperties.Repaint),
        AmbientValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        CategoryAttribute("Data"),
        DescriptionAttribute("The time controller for the chart.")
        ]
        public ITimeLine TimeLine
        {
            get
            {
                return InnerControl.TimeLine;
            }
            set
            {
                if (Site != null &&  Site.DesignMode)
                {
                    ILOG.Views.Gantt.Windows.Forms.TimeControl.CheckForTimeLineCycles(
                            this, value);
                }
                InnerControl.TimeLine = value;
            }
        }

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttModelChanging}
		/// <summary>
        /// Occurs when the `GanttModel` property is changing on the control.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttModelChanging}
        [
        CategoryAttribute("Property Changed"),
        DescriptionAttribute("Occurs when the GanttModel property is changing on the control.")
        ]
        public event EventHandler GanttModelChanging;

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttModelChanged}
		/// <summary>
        /// Occurs when the `GanttModel` property has changed on the control.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttModelChanged}
        [
        CategoryAttribute("Property Changed"),
        DescriptionAttribute("Occurs when the GanttModel property has changed on the control.")
        ]
        public event EventHandler GanttModelChanged;

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttModel}
        /// <summary>
        /// Gets or sets the Gantt data model for the chart.
        /// </summary>
        /// <value>
        /// The Gantt data model.
        /// </value>
        /// <remarks>
        /// In data bound mode, you must set this property to specify the data to be displayed.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.GanttModel}
        [
        BindableAttribute(true),
        CategoryAttribute("Data"),
        AmbientValue(null),
        DescriptionAttribute("The Gantt data model for the chart."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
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

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowControllerChanged}
        /// <summary>
        /// Occurs when the row controller changes.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowControllerChanged}
        [
        CategoryAttribute("Property Changed"),
        DescriptionAttribute("Occurs when the row controller changes.")
        ]
        public event RowControllerChangeEventHandler RowControllerChanged;

        bool IRowController.FirstVisibleRowAdjusting
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.FirstVisibleRow}
        /// <summary>
        /// Gets or sets the index of the first visible row.
        /// </summary>
        /// <value>
        /// The index of the first visible row.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.FirstVisibleRow}
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        BrowsableAttribute(false)
        ]
        public int FirstVisibleRow
        {
            get
            {
                return InnerControl.FirstVisibleRow;
            }
            set
            {
                InnerControl.FirstVisibleRow = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.CurrentRow}
        /// <summary>
        /// Gets or sets the row controller current row.
        /// </summary>
        /// <value>
        /// The row controller current row, or -1 if this
        /// row controller has no current row.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.CurrentRow}
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        BrowsableAttribute(false)
        ]
        public int CurrentRow
        {
            get
            {
                return InnerControl.CurrentRow;
            }
            set
            {
                InnerControl.CurrentRow = value;
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        BrowsableAttribute(false)
        ]
        bool IRowController.SelectionAdjusting
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.SelectionChanged}
        /// <summary>
        /// Occurs when the selection has changed on the control.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.SelectionChanged}
        [
        CategoryAttribute("Behavior"),
        DescriptionAttribute("Occurs when the selection has changed on the control.")
        ]
        public event TableSelectionChangedEventHandler SelectionChanged;

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GetSelection}
        /// <summary>
        /// Returns the current set of selected rows.
        /// </summary>
        /// <returns>
        /// An array containing the indices of all elements selected.
        /// </returns>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GetSelection}
        public int[] GetSelection()
        {
            return InnerControl.GetSelection();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetSelectionInterval}
        /// <summary>
        /// Selects a range between two rows.
        /// </summary>
        /// <param name="index0">First row.</param>
        /// <param name="index1">Last row.</param>
        /// <remarks>
        /// The two indices can be given in any order.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetSelectionInterval}
        public void SetSelectionInterval(
            int index0, int index1)
        {
            InnerControl.SetSelectionInterval(index0, index1);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.AddSelectionInterval}
        /// <summary>
        /// Adds a range between two rows to the selection.
        /// </summary>
        /// <param name="index0">First row.</param>
        /// <param name="index1">Last row.</param>
        /// <remarks>
        /// The two indices can be given in any order.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.AddSelectionInterval}
        public void AddSelectionInterval(int index0, int index1)
        {
            InnerControl.AddSelectionInterval(index0, index1);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.RemoveSelectionInterval}
        /// <summary>
        /// Removes a range between two rows from the selection.
        /// </summary>
        /// <param name="index0">First row.</param>
        /// <param name="index1">Last row.</param>
        /// <remarks>
        /// The two indices can be given in any order.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.RemoveSelectionInterval}
        public void RemoveSelectionInterval(int index0, int index1)
        {
            InnerControl.RemoveSelectionInterval(index0, index1);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetSelected}
        /// <summary>
        /// Selects or deselects the specified row.
        /// </summary>
        /// <param name="row">The row number.</param>
        /// <param name="value">Indicates whether the selection must be 
        /// added or removed.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetSelected}
        public void SetSelected(int row, bool value)
        {
            InnerControl.SetSelected(row, value);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.IsSelected}
        /// <summary>
        /// Returns whether the given row is selected or not.
        /// </summary>
        /// <param name="row">The row number.</param>
        /// <returns>Returns whether the given row is selected or not.</returns>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.IsSelected}
        public bool IsSelected(int row)
        {
            return InnerControl.IsSelected(row);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ClearSelection}
        /// <summary>
        /// Clears the selection.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ClearSelection}
        public void ClearSelection()
        {
            InnerControl.ClearSelection();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GetRowPosition}
        /// <summary>
        /// Gets the position (the y coordinate of the top of the row) of the 
        /// row in the table and Gantt sheet.
        /// </summary>
        /// <param name="row">The row to focus on.</param>
        /// <returns>The position of the row.</returns>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GetRowPosition}
        public int GetRowPosition(int row)
        {
            return InnerControl.GetRowPosition(row);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GetRowHeight}
        /// <summary>
        /// Gets the height of the given row.
        /// </summary>
        /// <param name="row">The row to focus on.</param>
        /// <returns>The height.</returns>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GetRowHeight}
        public int GetRowHeight(int row)
        {
            return InnerControl.GetRowHeight(row);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetRowHeight}
        /// <summary>
        /// Sets the height of the given row.
        /// </summary>
        /// <param name="row">The row to focus on.</param>
        /// <param name="height">The height of the row or -1 if
        /// the height must be computed.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetRowHeight}
        public void SetRowHeight(int row, int height)
        {
            InnerControl.SetRowHeight(row, height);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetRowHeights}
        /// <summary>
        /// Sets the height of all rows in the table and Gantt sheet.
        /// </summary>
        /// <param name="height">
        /// The height of the rows or -1 if the height must be computed.
        /// </param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.SetRowHeights}
        public void SetRowHeights(int height)
        {
            InnerControl.SetRowHeights(height);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowCount}
        /// <summary>
        /// Returns the number of rows in the chart.
        /// </summary>
        /// <value>
        /// A value indicating the number of rows in the chart.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.RowCount}
        [
        BrowsableAttribute(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int RowCount
        {
            get
            {
                return InnerControl.RowCount;
            }
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GetValueAt}
        /// <summary>
        /// Returns the model value at the given index.
        /// </summary>
        /// <param name="index">The row index.</param>
        /// <returns>The value at the index.</returns>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.GetValueAt}
        public object GetValueAt(int index)
        {
            return InnerControl.GetValueAt(index);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.IndexOfRow}
        /// <summary>
        /// Returns the index of `row`, in the table.
        /// </summary>
        /// <param name="row">The row to look for.</param>
        /// <returns>The row of the node, or -1.</returns>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.IndexOfRow}
        public int IndexOfRow(object row)
        {
            return InnerControl.IndexOfRow(row);
        }

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeLineChanged}
        /// <summary>
        /// Occurs when the time line has changed, for example when the first 
        /// visible time has changed or the sheet 
        /// has zoomed.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeLineChanged}
        [
        CategoryAttribute("Time"),
        DescriptionAttribute("Occurs when the time line has changed, for example "+
            "when the first visible time has changed "+
            "or the sheet has zoomed.")
        ]
        public event TimeLineChangeEventHandler TimeLineChanged;

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeLineChanging}
        /// <summary>
        /// Occurs when the time line is changing, for example when 
        /// the first visible time is changing
        /// or the sheet is zooming.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeLineChanging}
        [
        CategoryAttribute("Time"),
        DescriptionAttribute("Occurs when the time line is changing, for "+
            "example when the first visible time is changing "+
            "or the sheet is zooming.")
        ]
        public event TimeLineChangeEventHandler TimeLineChanging;

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.VisibleDurationChanged}
        /// <summary>
        /// Occurs when the visible time duration has changed.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.VisibleDurationChanged}
        [
        CategoryAttribute("Time"),
        DescriptionAttribute("Occurs when the visible time duration has changed.")
        ]
        public event EventHandler VisibleDurationChanged;

        // $begin{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.VisibleWidthChanged}
        /// <summary>
        /// Occurs when the visible width has changed.
        /// </summary>
        // $end{xmldoc-undocumented-event-Ilog.Views.Gantt.Web.UI.HierarchyChart.VisibleWidthChanged}
        [
        CategoryAttribute("Time"),
        DescriptionAttribute("Occurs when the visible width has changed.")
        ]
        public event EventHandler VisibleWidthChanged;

        double ITimeLine.GetUnits(DateTime reference, DateTime time)
        {
            return TimeLine.GetUnits(reference, time);
        }

        DateTime ITimeLine.GetTime(DateTime reference, double units)
        {
            return TimeLine.GetTime(reference, units);
        }

        DateTime ITimeLine.GetNextTime(DateTime time)
        {
            return TimeLine.GetNextTime(time);
        }

        DateTime ITimeLine.GetPreviousTime(DateTime time)
        {
            return TimeLine.GetPreviousTime(time);
        }

        bool ITimeLine.IsLinear
        {
            get
            {
                return TimeLine.IsLinear;
            }
        }

        double ITimeLine.GetSizeOf(TimeSpan duration)
        {
            return TimeLine.GetSizeOf(duration);
        }

        void ITimeLine.SetTimeInterval(DateTime startTime, DateTime endTime, float width)
        {
            TimeLine.SetTimeInterval(startTime, endTime, width);
        }

        bool ITimeLine.Adjusting
        {
            get
            {
                return TimeLine.Adjusting;
            }
            set
            {
                TimeLine.Adjusting = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.FirstVisibleTime}
        /// <summary>
        /// Gets or sets the first visible time for the chart.
        /// </summary>
        /// <value>
        /// The first visible time for the chart.
        /// </value>
        /// <remarks>
        /// This property indicates the first visible time on the time scale.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.FirstVisibleTime}
        [
        DescriptionAttribute("The first visible time for the chart."),
        CategoryAttribute("Time"),
        RefreshProperties(RefreshProperties.Repaint),
        ViewStateProperty
        ]
        public DateTime FirstVisibleTime
        {
            get
            {
                return InnerControl.FirstVisibleTime;
            }
            set
            {
                InnerControl.FirstVisibleTime = value;
            }
        }

        internal bool ShouldSerializeFirstVisibleTime()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["FirstVisibleTime"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.VisibleDuration}
        /// <summary>
        /// Gets or sets the visible duration of the chart.
        /// </summary>
        /// <value>
        /// A TimeSpan value indicating the visible duration of the timescale.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.VisibleDuration}
        [
        DescriptionAttribute("The visible duration of the chart."),
        CategoryAttribute("Time"),
        RefreshProperties(RefreshProperties.Repaint),
        ViewStateProperty
        ]
        public TimeSpan VisibleDuration
        {
            get
            {
                return InnerControl.VisibleDuration;
            }
            set
            {
                InnerControl.VisibleDuration = value;
            }
        }

        private bool ShouldSerializeVisibleDuration()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["VisibleDuration"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.LastVisibleTime}
        /// <summary>
        /// Gets or sets the last visible time of the chart.
        /// </summary>
        /// <value>
        /// The last visible time of the chart.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.LastVisibleTime}
        [
        DescriptionAttribute("The last visible time of the chart."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        CategoryAttribute("Time"),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public DateTime LastVisibleTime
        {
            get
            {
                return InnerControl.LastVisibleTime;
            }
            set
            {
                InnerControl.LastVisibleTime = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.VisibleTimeInterval}
        /// <summary>
        /// Gets or sets the visible time interval of the chart.
        /// </summary>
        /// <value>
        /// A DateTimeInterval value indicating the visible time interval of the timescale.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.VisibleTimeInterval}
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        BrowsableAttribute(false)
        ]
        public DateTimeInterval VisibleTimeInterval
        {
            get
            {
                return InnerControl.VisibleTimeInterval;
            }
            set
            {
                InnerControl.VisibleTimeInterval = value;
            }
        }

        int ITimeScrollable.VisibleWidth
        {
            get
            {
                return InnerControl.GanttSheet.TimeRectangle.Width;
            }
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.OnInit}
        /// <summary>
        /// Raises the Init event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        /// <remarks>This method calls the OnInit method of the base class.</remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.OnInit}
        protected override void OnInit(EventArgs e)
        {
            if (!EnableViewState || Page == null || !Page.IsPostBack)
            {
                InnerControl.EndInit();
            }
            base.OnInit(e);
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            if (InnerControl.IsInitializing)
            {
                InnerControl.EndInit();
            }
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.OnLoad}
        /// <summary>
        /// Raises the Load event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        /// <remarks>This method calls the OnLoad method of the base class.</remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.OnLoad}
        protected override void OnLoad(EventArgs e)
        {
            if (EnableViewState && Page != null && Page.IsPostBack)
            {
                LoadDataRelatedViewState();
                Object savedDuration = ViewState["VisibleDuration"];
                if (savedDuration != null)
                {
                    VisibleDuration = (TimeSpan) savedDuration;
                }
            }
            base.OnLoad(e);
        }

        protected override void GenerateImageURL()
        {
            Image = InnerControl.ToImage();
            base.GenerateImageURL();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ScrollUp}
        /// <summary>
        /// Scrolls up by one row in the chart.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ScrollUp}
        public void ScrollUp()
        {
            InnerControl.ScrollUp();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ScrollDown}
        /// <summary>
        /// Scrolls down by one row in the chart.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ScrollDown}
        public void ScrollDown()
        {
            InnerControl.ScrollDown();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.PageUp}
        /// <summary>
        /// Scrolls up by one page in the chart.
        /// </summary>
        /// <remarks>
        /// A page corresponds to the visible rows of the chart.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.PageUp}
        public void PageUp()
        {
            InnerControl.PageUp();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.PageDown}
        /// <summary>
        /// Scrolls down by one page in the chart.
        /// </summary>
        /// <remarks>
        /// A page corresponds to the visible rows of the chart.
        /// </remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.PageDown}
        public void PageDown()
        {
            InnerControl.PageDown();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.RemoveSelectedRows}
        /// <summary>
        /// Remove the selected rows.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.RemoveSelectedRows}
        public void RemoveSelectedRows()
        {
            InnerControl.RemoveSelectedRows();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ZoomIn}
        /// <summary>
        /// Zooms in on the first visible time by one time scale increment.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ZoomIn}
        public void ZoomIn()
        {
            InnerControl.ZoomIn();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ZoomOut}
        /// <summary>
        /// Zooms out on the first visible time by one time scale increment.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ZoomOut}
        public void ZoomOut()
        {
            InnerControl.ZoomOut();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ScrollLeft}
        /// <summary>
        /// Scrolls left by one screen unit.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ScrollLeft}
        public void ScrollLeft()
        {
            InnerControl.ScrollLeft();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ScrollRight}
        /// <summary>
        /// Scrolls right by one screen unit.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ScrollRight}
        public void ScrollRight()
        {
            InnerControl.ScrollRight();
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ZoomToFit}
        /// <summary>
        /// Zooms the time scale so all activities are visible.
        /// </summary>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.ZoomToFit}
        public void ZoomToFit()
        {
            InnerControl.ZoomToFit(false);
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.EnsureRowVisible}
        /// <summary>
        /// Scrolls the table and the Gantt sheet so that a row is visible.
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        // $end{xmldoc-documented-method-Ilog.Views.Gantt.Web.UI.HierarchyChart.EnsureRowVisible}
        public void EnsureRowVisible(int rowIndex)
        {
            InnerControl.EnsureRowVisible(rowIndex);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeMargin}
        /// <summary>
        /// Gets or sets the right and left margin for time scrolling.
        /// </summary>
        /// <value>
        /// The margin, in pixels, for time scrolling.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeMargin}
        [
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(TimeScrollBar.DefaultTimeMargin),
        DescriptionAttribute("The right and left margin for time scrolling."),
        CategoryAttribute("Behavior"),
        ViewStateProperty
        ]
        public int TimeMargin
        {
            get
            {
                return InnerControl.TimeMargin;
            }
            set
            {
                InnerControl.TimeMargin = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ShowTooltips}
        /// <summary>
        ///Indicates whether tooltips should be displayed on activities.
        /// </summary>
        /// <value>
        ///Indicates whether tooltips should be displayed on activities.
        /// The default value is true.
        /// </value>
        /// <remarks>
        ///When this property is `true`, the ImageMap of the chart handles tooltips.
        /// </remarks>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ShowTooltips}
        [
        DescriptionAttribute("Indicates whether tooltips should be displayed on activities."),
        ViewStateProperty,
        DefaultValue(true),
        CategoryAttribute("Behavior")
        ]
        public bool ShowTooltips
        {
            get
            {
                return _showToolTips;
            }
            set
            {
                _showToolTips = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.EnableStyleToolTips}
        /// <summary>
        ///Indicates whether tooltips should be displayed using activity bar styles.
        /// </summary>
        /// <value>
        ///Indicates whether tooltips should be displayed using activity bar styles.
        /// The default value is true.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.EnableStyleToolTips}
        [
        DescriptionAttribute("Indicates whether tooltips should be displayed using activity bar styles."),
        ViewStateProperty,
        DefaultValue(true),
        CategoryAttribute("Behavior")
        ]
        public bool EnableStyleToolTips
        {
            get
            {
                return InnerControl.EnableStyleToolTips ;
            }
            set
            {
                InnerControl.EnableStyleToolTips = value;
            }
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ActivityToolTip}
        /// <summary>
        /// Gets or sets the format of tooltip for activities.
        /// </summary>
        /// <value>
        /// The format of tooltip for activities.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.ActivityToolTip}
        [
        DescriptionAttribute("The format of tooltip for activities."),
        ViewStateProperty,
        CategoryAttribute("Behavior")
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

        private bool ShouldSerializeActivityToolTip()
        {
            PropertyDescriptor  pd = TypeDescriptor.GetProperties(InnerControl)["ActivityToolTip"];
            return pd.ShouldSerializeValue(InnerControl);
        }

        private void ResetActivityToolTip()
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["ActivityToolTip"];
            pd.ResetValue(InnerControl);
        }

        protected override bool IsInteractive
        {
            get
            {
                return Enabled;
            }
        }

        // $begin{xmldoc-documented-method-Ilog.Views.Web.UI.ImageControl.OnClick}
        /// <summary>
        /// Raises the Click event.
        /// </summary>
        /// <param name="e">An ImageClickEventArgs object that contains the event data.</param>
        /// <remarks>This method calls the OnClick method of the base class.</remarks>
        // $end{xmldoc-documented-method-Ilog.Views.Web.UI.ImageControl.OnClick}
        protected override  void OnClick(ImageClickEventArgs e)
        {
            InnerControl.OnImageClick(new Point(e.X, e.Y));
            base.OnClick(e);
        }

        // $begin{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeBounds}
        /// <summary>
        /// Gets or sets the time bounds for the chart.
        /// </summary>
        /// <value>
        /// The time bounds for the chart.
        /// </value>
        // $end{xmldoc-documented-property-Ilog.Views.Gantt.Web.UI.HierarchyChart.TimeBounds}
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        BrowsableAttribute(false)
        ]
        public ITimeRange TimeBounds
        {
            get
            {
                return InnerControl.TimeBounds;
            }
            set
            {
                InnerControl.TimeBounds = value;
            }
        }

        protected override void FilterViewStateProperties(IDictionary properties)
        {
            base.FilterViewStateProperties(properties);
            if (!EnableTableColumnViewState)
            {
                properties.Remove("TableColumns");
            }
            if (!EnableTimeScaleRowViewState)
            {
                properties.Remove("TimeScaleRows");
            }
            if (!EnableBarStyleViewState)
            {
                properties.Remove("ActivityBarStyles");
            }
            if (!EnableDateIndicatorsViewState)
            {
                properties.Remove("DateIndicators");
            }
            if (!EnableTimeGridViewState)
            {
                properties.Remove("TimeGrids");
            }
        }

        private void ComputeNodeInfos(object node, ArrayList collapsedNodes,
            ArrayList selectedNodes, Hashtable rowHeights)
        {
            ILOG.Views.Gantt.Windows.Forms.GanttTable table = InnerControl.GanttTable;
            if (node != null)
            {
                string id = GetIDFromValue(node);
                if (id == null)
                {
                    return;
                }
                if (!table.IsRowExpanded(node))
                {
                    collapsedNodes.Add(id);
                }
                int row = IndexOfRow(node);
                if (row != -1 && IsSelected(row))
                {
                    selectedNodes.Add(id);
                }
                int height = table.GetRowHeight(node);
                if (height != PreferredRowHeight)
                {
                    rowHeights[id] = height;
                }
            }

            int childCount = table.GetChildCount(node);
            for (int i = 0; i < childCount; ++i)
            {
                ComputeNodeInfos(table.GetChild(node, i), collapsedNodes, selectedNodes, rowHeights);
            }
        }

        internal void SaveDataRelatedViewState()
        {
            ArrayList collapsedNodes = new ArrayList();
            ArrayList selectedNodes = new ArrayList();
            Hashtable rowHeights = new Hashtable();
            ComputeNodeInfos(null, collapsedNodes, selectedNodes, rowHeights);

            if (collapsedNodes.Count != 0)
            {
                ViewState["CollapsedNodes"] = (string[]) collapsedNodes.ToArray(typeof(string));
            }
            else
            {
                ViewState.Remove("CollapsedNodes");
            }

            if (selectedNodes.Count != 0)
            {
                ViewState["SelectedNodes"] = (string[]) selectedNodes.ToArray(typeof(string));
            }
            else
            {
                ViewState.Remove("SelectedNodes");
            }

            if (rowHeights.Count != 0)
            {
                ViewState["RowHeights"] = rowHeights;
            }
            else
            {
                ViewState.Remove("RowHeights");
            }

            if (RowCount > 0)
            {
                if (CurrentRow >= 0)
                {
                    ViewState["CurrentRowID"] = GetIDFromValue(GetValueAt(CurrentRow));
                }
                else
                {
                    ViewState.Remove("CurrentRowID");
                }
                ViewState["FirstRowID"] = GetIDFromValue(GetValueAt(FirstVisibleRow));
            }
            else
            {
                ViewState.Remove("FirstRowID");
                ViewState.Remove("CurrentRowID");
            }
        }

        private int IndexOfRowID(string id)
        {
            if (id == null)
            {
                return -1;
            }
            object node = GetValueFromID(id);
            if (node == null)
            {
                return -1;
            }
            return IndexOfRow(node);
        }

        internal void LoadDataRelatedViewState()
        {
            ILOG.Views.Gantt.Windows.Forms.GanttTable table = InnerControl.GanttTable;
            ExpandAll();

            Hashtable rowHeights = ViewState["RowHeights"] as Hashtable;
            if (rowHeights != null)
            {
                foreach (DictionaryEntry entry in rowHeights)
                {
                    object node = GetValueFromID(entry.Key as string);
                    if (node != null)
                    {
                        table.SetRowHeight(node, (int) entry.Value);
                    }
                }
            }

            string[] collapsedNodes = (string[]) ViewState["CollapsedNodes"];
            if (collapsedNodes != null)
            {
                foreach (string id in collapsedNodes)
                {
                    object node = GetValueFromID(id);
                    if (node != null)
                    {
                        table.CollapseRow(node);
                    }
                }
            }

            int currentRow = IndexOfRowID(ViewState["CurrentRowID"] as string);
            if (currentRow != -1)
            {
                CurrentRow = currentRow;
            }

            int firstRow = IndexOfRowID(ViewState["FirstRowID"] as string);
            if (firstRow != -1)
            {
                FirstVisibleRow = firstRow;
            }

            string[] selectedNodes = (string[]) ViewState["SelectedNodes"];
            if (selectedNodes != null)
            {
                ClearSelection();
                foreach (string id in selectedNodes)
                {
                    int row = IndexOfRowID(id);
                    if (row != -1)
                    {
                        SetSelected(row, true);
                    }
                }
            }
        }

        protected override object SaveViewState()
        {
            SaveDataRelatedViewState();
            return base.SaveViewState();
        }
    }
}
