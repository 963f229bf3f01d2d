using System.Diagnostics;
using System.ComponentModel;
using System;
using System.Drawing;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using ILOG.Views;
using ILOG.Views.Internal;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Gantt.Data;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Gantt.Windows.Forms.Design;

namespace ILOG.Views.Gantt.Web.UI {

  /// <summary>
  /// GanttSheet allows you to visualize a list of rows.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The GanttSheet is a common base class for <see cref="ActivitySheet"/>
  /// and <see cref="ILOG.Views.Gantt.Web.UI.ResourceSheet"/>.
  /// </para>
  /// <para>
  /// The GanttSheet tracks vertical scrolling by displaying a <see
  /// cref="VScrollBar"/> (the horizontal scroll is fixed and cannot be modified).
  /// By default this scrollbar will appear, when vertical scrolling is
  /// necessary. When there is often enough space, the scroll bar remains
  /// invisible as it is not required to scroll.
  /// </para>
  /// </remarks>
  ///
  [
  DefaultProperty("RowController"),
  LicenseProvider(typeof(ILOGWinFormsLicenseProvider)),
  Designer("ILOG.Views.Gantt.Web.UI.Design.GanttSheetDesigner")
  ]
  public abstract class GanttSheet : TimeControl {
    /// <summary>
    /// These flags are read only by FilterViewStateProperties; setting one to false keeps that
    /// collection out of view state, so on postback it is rebuilt from markup rather than restored.
    /// </summary>
    bool _enableBarStyleViewState = true;
    bool _enableTimeGridViewState = true;
    bool _enableDateIndicatorViewState = true;
    /// <summary>
    /// Kept here rather than on the inner control, which always has its own tooltips off; this flag
    /// only decides whether an image map is rendered at all.
    /// </summary>
    bool _showToolTips = true;

    /// <summary>
    /// The inner Windows Forms sheet does the drawing and holds all state; this web control
    /// forwards nearly every member to it.
    /// </summary>
    internal GanttSheet(ILOG.Views.Gantt.Windows.Forms.GanttSheet sheet)
      : base(sheet) {
      // Tooltips in the page come from image map areas, so the inner control's own tooltip display
      // is switched off for both editing and hover.
      InnerControl.ShowEditingToolTips = false;
      InnerControl.ShowTooltips = false;
      // Unsubscribed in Dispose; the handler is a delegate to this instance, so leaving it
      // attached would keep this control reachable from the inner sheet.
      InnerControl.GridsChanged += new EventHandler(GridsHasChanged);
    }

    /// <summary>
    /// Hides the base property with a typed view of the same object, so each caller skips the cast.
    /// </summary>
    internal ILOG.Views.Gantt.Windows.Forms.GanttSheet InnerControl {
      get {
        return (ILOG.Views.Gantt.Windows.Forms.GanttSheet)base.InnerControl;
      }
    }

    /// <summary>
    /// Releases resources used by this <see cref="GanttSheet"/>.
    /// </summary>
    public override void Dispose() {
      // A new delegate over the same instance method compares equal to the one added in the
      // constructor, so this removes it.
      InnerControl.GridsChanged -= new EventHandler(GridsHasChanged);
      base.Dispose();
    }

    /// <summary>
    /// At design time, time grids that carry a site are taken out of the designer container
    /// whenever the grids change, so they are not kept there as separate components; outside design
    /// mode nothing happens.
    /// </summary>
    void GridsHasChanged(object sender, EventArgs e) {
      if (Site != null && Site.DesignMode) {
        foreach (ILOG.Views.Gantt.Windows.Forms.TimeGrid grid in TimeGrids) {
          // Grids without a site were never added to a container and are skipped.
          if (grid.Site != null)
            grid.Site.Container.Remove(grid);
        }
      }
    }

    #region Properties and events copied from ILOG.Views.Gantt.Windows.Forms.GanttSheet

    /// <summary>
    /// Indicates if the user will handle the painting of gantt sheet rows.
    /// </summary>
    [
    ViewStateProperty,
    DefaultValue(false),
    Category("Behavior"),
    Description("Indicates if the user will handle the painting of gantt sheet rows."),
    ]
    public bool OwnerDraw {
      get {
        return InnerControl.OwnerDraw;
      }
      set {
        InnerControl.OwnerDraw = value;
      }
    }

    /// <summary>
    /// Occurs when the gantt sheet draws rows in owner draw mode.
    /// </summary>
    [
    Category("Behavior"),
    Description("Occurs when the gantt sheet draws rows in owner draw mode.")
    ]
    public event DrawGanttSheetRowEventHandler DrawRow {
      add {
        InnerControl.DrawRow += value;
      }
      remove {
        InnerControl.DrawRow -= value;
      }
    }

    /// <summary>
    /// Whether the control automatically saves its bar styles for use in round-trips.
    /// </summary>
    [
    Category("Behavior"),
    DefaultValue(true),
    Description("Whether the control automatically saves its bar styles for use in round-trips.")
    ]
    public bool EnableBarStyleViewState {
      get {
        return _enableBarStyleViewState;
      }
      set {
        _enableBarStyleViewState = value;
      }
    }

    /// <summary>
    /// Whether the control automatically saves its time grids for use in round-trips.
    /// </summary>
    [
    Category("Behavior"),
    DefaultValue(true),
    Description("Whether the control automatically saves its time grids for use in round-trips.")
    ]
    public bool EnableTimeGridViewState {
      get {
        return _enableTimeGridViewState;
      }
      set {
        _enableTimeGridViewState = value;
      }
    }

    /// <summary>
    /// Whether the control automatically saves its date indicators for use in round-trips.
    /// </summary>
    [
    Category("Behavior"),
    DefaultValue(true),
    Description("Whether the control automatically saves its date indicators for use in round-trips.")
    ]
    public bool EnableDateIndicatorsViewState {
      get {
        return _enableDateIndicatorViewState;
      }
      set {
        _enableDateIndicatorViewState = value;
      }
    }

    /// <summary>
    /// Indicates whether the vertical grid should be painted on the nonrow area of the sheet.
    /// </summary>
    [
    ViewStateProperty,
    DefaultValue(false),
    Category("Appearance"),
    Browsable(true),
    Description("Indicates whether the vertical grid should be painted on the nonrow area of the sheet.")]
    public bool VerticalGridToBottom {
      get {
        return InnerControl.VerticalGridToBottom;
      }
      set {
        InnerControl.VerticalGridToBottom = value;
      }
    }

    /// <summary>
    /// The height of activity bars.
    /// </summary>
    /// <value>
    /// The height in pixels of activity bars.
    /// The special value -1 corresponds to automatic height determination.
    /// </value>
    [
    ViewStateProperty,
    AmbientValue(-1),
    Category("Layout"),
    Description("The height of activity bars.")]
    public int ActivityBarHeight {
      get {
        return InnerControl.ActivityBarHeight;
      }
      set {
        InnerControl.ActivityBarHeight = value;
      }
    }

    /// <summary>
    /// The designer asks for the inner control's own answer, so "-1 means automatic" is judged by
    /// the inner property rather than by a fixed default here.
    /// </summary>
    bool ShouldSerializeActivityBarHeight() {
      PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["ActivityBarHeight"];
      return pd.ShouldSerializeValue(InnerControl);
    }

    /// <summary>
    /// Indicates whether selected rows should be painted.
    /// </summary>
    [
    ViewStateProperty,
    DefaultValue(true),
    Category("Appearance"),
    Description("Indicates whether selected rows should be painted.")]
    public bool ShowSelectedRows {
      get {
        return InnerControl.ShowSelectedRows;
      }
      set {
        InnerControl.ShowSelectedRows = value;
      }
    }

    /// <summary>
    /// The style of horizontal grid lines.
    /// </summary>
    [
    ViewStateProperty,
    DefaultValue(GridLineStyle.Cross),
    Category("Appearance"),
    Description("The style of horizontal grid lines.")]
    public GridLineStyle GridLineStyle {
      get {
        return InnerControl.GridLineStyle;
      }
      set {
        InnerControl.GridLineStyle = value;
      }
    }

    /// <summary>
    /// The row controller.
    /// </summary>
    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Bindable(true),
    Category("Data"),
    AmbientValue((string)null),
    Description("The row controller.")
    ]
    public IGanttRowController RowController {
      get {
        return InnerControl.RowController;
      }
      set {
        InnerControl.RowController = value;
      }
    }

    /// <summary>
    /// The underlying gantt model.
    /// </summary>
    [
    Browsable(false)
    ]
    public IGanttModel GanttModel {
      get {
        return InnerControl.GanttModel;
      }
    }

    /// <summary>
    /// The number of rows in the gantt sheet.
    /// </summary>
    [
    Browsable(false)
    ]
    public int RowCount {
      get {
        return InnerControl.RowCount;
      }
    }

    /// <summary>
    /// Returns the height of the row at a given index.
    /// </summary>
    /// <param name="rowIndex">The row index.</param>
    /// <returns>The height of the specified row.</returns>
    /// <seealso cref="RowCount"/>
    /// <seealso cref="SetRowHeight"/>
    /// <seealso cref="GetRowPosition"/>
    /// <seealso cref="RowFromPosition"/>
    /// <seealso cref="GetRowBounds"/>
    public int GetRowHeight(int rowIndex) {
      return InnerControl.GetRowHeight(rowIndex);
    }

    /// <summary>
    /// Sets the height of the row at a given index.
    /// </summary>
    /// <param name="rowIndex">The row index.</param>
    /// <param name="newHeight">The new height in pixels for this row.</param>
    /// <seealso cref="RowCount"/>
    /// <seealso cref="GetRowHeight"/>
    /// <seealso cref="GetRowPosition"/>
    /// <seealso cref="RowFromPosition"/>
    /// <seealso cref="GetRowBounds"/>
    public void SetRowHeight(int rowIndex, int newHeight) {
      InnerControl.SetRowHeight(rowIndex, newHeight);
    }

    /// <summary>
    /// Returns the index of the row at a given position.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Once you know the row index, you can use <see cref="GetRowPosition"/>
    /// to compute the coordinates of the row in the gantt sheet.
    /// </para>
    /// </remarks>
    /// <param name="position">A position measured from the top of the gantt sheet.</param>
    /// <returns>The row index. -1 if <c>position</c> is after the end of the last row.</returns>
    /// <seealso cref="RowCount"/>
    /// <seealso cref="GetRowHeight"/>
    /// <seealso cref="GetRowPosition"/>
    /// <seealso cref="SetRowHeight"/>
    /// <seealso cref="GetRowBounds"/>
    public int RowFromPosition(int position) {
      return InnerControl.RowFromPosition(position);
    }

    /// <summary>
    /// Returns the vertical position of the row at a given index.
    /// </summary>
    /// <param name="rowIndex">The row index.</param>
    /// <returns>The vertical position of the row.</returns>
    /// <seealso cref="RowCount"/>
    /// <seealso cref="GetRowHeight"/>
    /// <seealso cref="SetRowHeight"/>
    /// <seealso cref="RowFromPosition"/>
    /// <seealso cref="GetRowBounds"/>
    public int GetRowPosition(int rowIndex) {
      return InnerControl.GetRowPosition(rowIndex);
    }

    /// <summary>
    /// Returns the bounding rectangle of the row at a given index.
    /// </summary>
    /// <param name="rowIndex">The row index.</param>
    /// <returns>The rectangle in which the row is displayed.</returns>
    /// <seealso cref="RowCount"/>
    /// <seealso cref="GetRowHeight"/>
    /// <seealso cref="GetRowPosition"/>
    /// <seealso cref="SetRowHeight"/>
    /// <seealso cref="RowFromPosition"/>
    public Rectangle GetRowBounds(int rowIndex) {
      return InnerControl.GetRowBounds(rowIndex);
    }

    /// <summary>
    /// The collection of styles for activities.
    /// </summary>
    [
    ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string)),
    Category("Appearance"),
    Description("The collection of styles for activities."),
    Editor("ILOG.Views.Gantt.Windows.Forms.Design.ActivityBarStyleCollectionEditor", typeof(System.Drawing.Design.UITypeEditor)),
    PersistenceMode(PersistenceMode.InnerProperty),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
    MergableProperty(false),
    ]
    public ActivityBarStyleCollection ActivityBarStyles {
      get {
        return InnerControl.ActivityBarStyles;
      }
    }

    /// <summary>
    /// Also used by AddParsedSubObject: false means the collection still holds its defaults.
    /// </summary>
    internal bool ShouldSerializeActivityBarStyles() {
      PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["ActivityBarStyles"];
      return pd.ShouldSerializeValue(InnerControl);
    }

    /// <summary>
    /// Resets this GanttSheet's ActivityBarStyles.
    /// </summary>
    public void ResetActivityBarStyles() {
      // The design-mode flag goes through so the inner control can reset with the designer taken
      // into account.
      InnerControl.ResetActivityBarStyles((Site != null) && Site.DesignMode);
    }

    /// <summary>
    /// The collection of date indicators.
    /// </summary>
    [
    ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string)),
    Category("Appearance"),
    Description("The collection of date indicators."),
    Editor(typeof(DateIndicatorCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
    PersistenceMode(PersistenceMode.InnerProperty),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
    MergableProperty(false),
    ]
    public DateIndicatorCollection DateIndicators {
      get {
        return InnerControl.DateIndicators;
      }
    }

    /// <summary>
    /// Date indicators have no non-empty default, so any entry counts as a change worth persisting.
    /// </summary>
    internal bool ShouldSerializeDateIndicators() {
      return DateIndicators.Count != 0;
    }

    internal void ResetDateIndicators() {
      DateIndicators.Clear();
    }

    /// <summary>
    /// The collection of vertical grids.
    /// </summary>
    /// <remarks>
    /// <para>
    /// When vertical grids are displayed they can affect painting of constraints.
    /// </para>
    /// </remarks>
    [
    ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string)),
    Category("Appearance"),
    Description("The collection of vertical grids."),
    Editor(typeof(TimeGridCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
    PersistenceMode(PersistenceMode.InnerProperty),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
    MergableProperty(false),
    ]
    public TimeGridCollection TimeGrids {
      get {
        return InnerControl.TimeGrids;
      }
    }

    /// <summary>
    /// Also used by AddParsedSubObject: false means the grids are still the defaults.
    /// </summary>
    internal bool ShouldSerializeTimeGrids() {
      PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["TimeGrids"];
      return pd.ShouldSerializeValue(InnerControl);
    }

    internal void ResetTimeGrids() {
      PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["TimeGrids"];
      pd.ResetValue(InnerControl);
    }

    /// <summary>
    /// The background color.
    /// </summary>
    [
    ViewStateProperty,
    Category("Colors"),
    DefaultValue(typeof(Color), "Window"),
    RefreshProperties(RefreshProperties.All),
    Description("The background color.")
    ]
    public override Color BackColor {
      get {
        return InnerControl.BackColor;
      }
      set {
        InnerControl.BackColor = value;
      }
    }

    /// <summary>
    /// The color of the nonrow area of the sheet.
    /// </summary>
    [
    ViewStateProperty,
    Category("Colors"),
    DefaultValue(typeof(Color), "AppWorkspace"),
    Description("The color of the nonrow area of the sheet.")
    ]
    public override Color BackgroundColor {
      get {
        return InnerControl.BackgroundColor;
      }
      set {
        InnerControl.BackgroundColor = value;
      }
    }

    /// <summary>
    /// The foreground color.
    /// </summary>
    [
    ViewStateProperty,
    Category("Colors"),
    DefaultValue(typeof(Color), "WindowText"),
    Description("The foreground color.")
    ]
    public override Color ForeColor {
      get {
        return InnerControl.ForeColor;
      }
      set {
        InnerControl.ForeColor = value;
      }
    }

    /// <summary>
    /// The color of grid lines.
    /// </summary>
    [
    ViewStateProperty,
    Category("Colors"),
    DefaultValue(typeof(Color), "Control"),
    Description("The color of grid lines.")
    ]
    public Color GridLineColor {
      get {
        return InnerControl.GridLineColor;
      }
      set {
        InnerControl.GridLineColor = value;
      }
    }

    /// <summary>
    /// The alternating background color.
    /// </summary>
    [
    ViewStateProperty,
    Category("Colors"),
    AmbientValue(typeof(Color), ""),
    Description("The alternating background color.")
    ]
    public Color AlternatingBackColor {
      get {
        return InnerControl.AlternatingBackColor;
      }
      set {
        InnerControl.AlternatingBackColor = value;
      }
    }

    bool ShouldSerializeAlternatingBackColor() {
      PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["AlternatingBackColor"];
      return pd.ShouldSerializeValue(InnerControl);
    }

    /// <summary>
    /// The background color of selected rows.
    /// </summary>
    [
    ViewStateProperty,
    Category("Colors"),
    DefaultValue(typeof(Color), "Highlight"),
    Description("The background color of selected rows.")
    ]
    public Color SelectionBackColor {
      get {
        return InnerControl.SelectionBackColor;
      }
      set {
        InnerControl.SelectionBackColor = value;
      }
    }

    /// <summary>
    /// The foreground color of selected rows.
    /// </summary>
    [
    ViewStateProperty,
    Category("Colors"),
    DefaultValue(typeof(Color), "HighlightText"),
    Description("The foreground color of selected rows.")
    ]
    public Color SelectionForeColor {
      get {
        return InnerControl.SelectionForeColor;
      }
      set {
        InnerControl.SelectionForeColor = value;
      }
    }

    /// <overload>
    /// ZoomToFit()
    /// </overload>
    /// <summary>
    /// Updates the <c>TimeScale.Start</c> and <c>TimeScale.End</c> properties of the internal <see cref="TimeScale"/>
    /// to fit the time bounds of this GanttSheet.
    /// </summary>
    public void ZoomToFit() {
      // The false argument is passed through as is; this wrapper offers no way to choose the other
      // mode.
      InnerControl.ZoomToFit(false);
    }

    // This is added for round-tripping purposes.
    /// <summary>
    /// The visibility of the vertical scrollbar.
    /// </summary>
    [
    ViewStateProperty,
    DefaultValue(ScrollBarVisibility.Auto),
    Category("Layout"),
    Description("The visibility of the vertical scrollbar.")
    ]
    public ScrollBarVisibility VScrollBar {
      get {
        return InnerControl.VScrollBar;
      }
      set {
        InnerControl.VScrollBar = value;
      }
    }

    /// <summary>
    /// The visibility of the horizontal scrollbar.
    /// </summary>
    [
    ViewStateProperty,
    DefaultValue(ScrollBarVisibility.Auto),
    Category("Layout"),
    Description("The visibility of the horizontal scrollbar.")
    ]
    public ScrollBarVisibility HScrollBar {
      get {
        return InnerControl.HScrollBar;
      }
      set {
        InnerControl.HScrollBar = value;
      }
    }

    /// <summary>
    /// The first row visible in the gantt sheet.
    /// </summary>
    [
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    ]
    public int FirstVisibleRow {
      get {
        return InnerControl.FirstVisibleRow;
      }
      set {
        InnerControl.FirstVisibleRow = value;
      }
    }

    /// <summary>
    /// Ensures that a row is visible.
    /// </summary>
    /// <param name="rowIndex">The row index.</param>
    /// <seealso cref="RowCount"/>
    /// <seealso cref="GetRowHeight"/>
    /// <seealso cref="GetRowPosition"/>
    /// <seealso cref="RowFromPosition"/>
    public void EnsureRowVisible(int rowIndex) {
      InnerControl.EnsureRowVisible(rowIndex);
    }

    /// <summary>
    /// Indicates whether tooltips should be displayed on activities.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This property is a legacy property. You should use the <see
    /// cref="EnableStyleToolTips"/> and <see cref="ActivityToolTip"/>
    /// properties instead.
    /// </para>
    /// <para>
    /// When this is set to true, activities will have tooltips in the form:
    /// Activity name: Activity start date - Activity end date.
    /// The start and end dates use the format selected by the <see
    /// cref="ILOG.Views.Windows.Forms.ICalendar.DateTimeFormat"/>.
    /// </para>
    /// </remarks>
    [
    ViewStateProperty,
    Category("Behavior"),
    DefaultValue(true),
    Description("Indicates whether tooltips should be displayed on activities.")
    ]
    public bool ShowTooltips {
      // Only this control reads the flag, in RenderImageMap; the inner control's ShowTooltips
      // stays false.
      get {
        return _showToolTips;
      }
      set {
        _showToolTips = value;
      }
    }

    /// <summary>
    /// Indicates whether tooltips should be displayed using activity bar styles.
    /// </summary>
    /// <remarks>
    /// <para>
    /// See <see cref="ActivityBarStyle.ShowToolTip"/> for details.
    /// This property does not have any effect when the <see
    /// cref="ActivityBarStyle"/> of the displayed activity has its
    /// <see cref="ActivityBarStyle.ShowToolTip"/> property set to false.
    /// </para>
    /// </remarks>
    [
    ViewStateProperty,
    Category("Behavior"),
    DefaultValue(true),
    Description("Indicates whether tooltips should be displayed using activity bar styles.")
    ]
    public bool EnableStyleToolTips {
      get {
        return InnerControl.EnableStyleToolTips;
      }
      set {
        InnerControl.EnableStyleToolTips = value;
      }
    }

    /// <summary>
    /// The format of tooltip for activities.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The format for activity tooltips, {0} is replaced by the
    /// activity name, {1} by start date and {2} by end date.
    /// </para>
    /// </remarks>
    [
    ViewStateProperty,
    Category("Behavior"),
    Description("The format of tooltip for activities."),
    ]
    public string ActivityToolTip {
      get {
        return InnerControl.ActivityToolTip;
      }
      set {
        InnerControl.ActivityToolTip = value;
      }
    }

    /// <summary>
    /// The designer calls ShouldSerialize and Reset pairs by reflection, so these private methods
    /// are used even though nothing here calls them.
    /// </summary>
    bool ShouldSerializeActivityToolTip() {
      PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["ActivityToolTip"];
      return pd.ShouldSerializeValue(InnerControl);
    }

    void ResetActivityToolTip() {
      PropertyDescriptor pd = TypeDescriptor.GetProperties(InnerControl)["ActivityToolTip"];
      pd.ResetValue(InnerControl);
    }

    /// <summary>
    /// Computes information about item located at the given coordinates.
    /// </summary>
    /// <param name="point">The point to hit test.</param>
    /// <returns>The item information.</returns>
    public ILOG.Views.Gantt.Windows.Forms.GanttSheet.HitTestInfo HitTest(Point point) {
      return InnerControl.HitTest(point);
    }

    /// <exclude/>
    protected override bool IsInteractive {
      // Clicks on the rendered image are handled only while the control is enabled.
      get {
        return Enabled;
      }
    }

    /// <exclude/>
    protected override void OnClick(ImageClickEventArgs e) {
      // The inner control acts on the click before the base raises the page's Click event, so
      // handlers see the result.
      InnerControl.OnImageClick(new Point(e.X, e.Y));
      base.OnClick(e);
    }
    #endregion

    /// <summary>
    /// The time range displayed by this time control.
    /// </summary>
    [
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public ITimeRange TimeBounds {
      get {
        return InnerControl.TimeBounds;
      }
      set {
        InnerControl.TimeBounds = value;
      }
    }

    /// <summary>
    /// The right and left margin for time scrolling.
    /// Scrolling will not be allowed when the position
    /// of the activities will enter the specified pixel
    /// right and left margin.
    /// </summary>
    [
    ViewStateProperty,
    DefaultValue(TimeScrollBar.DefaultTimeMargin),
    Category("Behavior"),
    RefreshProperties(RefreshProperties.All),
    Description("The right and left margin for time scrolling.")
    ]
    public int TimeMargin {
      get {
        return InnerControl.TimeMargin;
      }
      set {
        InnerControl.TimeMargin = value;
      }
    }

    /// <exclude/>
    protected override string RenderImageMap(HtmlTextWriter writer) {
      // With tooltips off, no row controller, or zero rows, there is nothing to map; null means no
      // image map is written.
      if (ShowTooltips &&
          RowController != null &&
          RowController.RowCount != 0) {
        return base.RenderImageMap(writer);
      } else {
        return null;
      }
    }

    /// <exclude/>
    protected override void FilterViewStateProperties(IDictionary properties) {
      // Base filtering runs first; these removals only drop the collections whose view state flag
      // is off.
      base.FilterViewStateProperties(properties);
      if (!EnableBarStyleViewState) {
        properties.Remove("ActivityBarStyles");
      }
      if (!EnableDateIndicatorsViewState) {
        properties.Remove("DateIndicators");
      }
      if (!EnableTimeGridViewState) {
        properties.Remove("TimeGrids");
      }
    }

    /// <exclude/>
    protected override void AddParsedSubObject(object obj) {
      // Default grids are cleared before the first grid from markup, so the markup list replaces
      // the defaults instead of adding to them. Once one is added, ShouldSerializeTimeGrids
      // reports a change and later grids are appended.
      if (obj is ILOG.Views.Gantt.Windows.Forms.TimeGrid) {
        if (!ShouldSerializeTimeGrids()) {
          TimeGrids.Clear();
        }
        TimeGrids.Add(obj as ILOG.Views.Gantt.Windows.Forms.TimeGrid);
      } else if (obj is DateIndicator) {
        // Indicators have no defaults, so they are appended with no clearing.
        DateIndicators.Add(obj as DateIndicator);
      } else if (obj is ActivityBarStyle) {
        // Same replace-then-append rule as time grids: the first parsed style clears the defaults,
        // later styles are appended.
        if (!ShouldSerializeActivityBarStyles()) {
          ActivityBarStyles.Clear();
        }
        ActivityBarStyles.Add(obj as ActivityBarStyle);
      } else {
        // Any other child goes to the base parser.
        base.AddParsedSubObject(obj);
      }
    }
  }
}
