using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using ILOG.Views.Gantt.Data;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Gantt.Windows.Forms.Design;

namespace ILOG.Views.Gantt.Windows.Forms {
    /// <summary>
    /// HierarchyChart is an abstract class that contains a table and a
    /// Gantt sheet.
    /// </summary>
    [
    ToolboxItem(typeof(WinToolboxItem)),
    LicenseProvider(typeof(ILOGWinFormsLicenseProvider)),
    Designer("ILOG.Views.Gantt.Windows.Forms.Design.HierarchyChartDesigner"),
    DefaultEvent("GanttSheetClick"),
    DefaultProperty("GanttModel")
    ]
    public abstract class HierarchyChart :
        Control,
        ISupportInitialize,
        ITimeScrollable,
        ITimeLine,
        IGanttRowController {

        ///////////////////////////////////////////////////////////////////
        // Private members

        private GanttTable _table;

        private ScrollGanttSheet _scrollSheet;

        private Splitter _splitter;

        /// <summary>
        /// The table width the user last chose, by dragging, double-clicking the splitter or
        /// setting SplitterPosition; OnResize restores the table up to this width.
        /// </summary>
        private int _maxSplitterPos;

        private ITimeLine _timeLine;

        /// <summary>
        /// True while the time line is the built-in LinearTimeLine rather than one assigned from
        /// outside.
        /// </summary>
        private bool _defaultTimeLine;

        /// <summary>
        /// Set between BeginInit and EndInit.
        /// </summary>
        private bool _initializing;

        /// <summary>
        /// Creates the Gantt table displayed by the chart.
        /// </summary>
        /// <returns>The Gantt table.</returns>
        protected abstract GanttTable CreateGanttTable();

        /// <summary>
        /// Creates the scrollable Gantt sheet displayed by the chart.
        /// </summary>
        /// <returns>The scrollable Gantt sheet.</returns>
        protected abstract ScrollGanttSheet CreateScrollGanttSheet();

        ///////////////////////////////////////////////////////////////////
        // Constructors

        /// <summary>
        /// Protected constructor to allow this class to be derived.
        /// </summary>
        protected HierarchyChart() :
            this(true) {}

        /// <summary>
        /// Construction order matters. The table must exist before the sheet, because the sheet
        /// takes the table as its row controller below, and both must exist before the property
        /// setters that push values into them.
        /// </summary>
        internal HierarchyChart(bool checkLicense) : base() {
            _table = CreateGanttTable();
            _table.SetDesignHost(this);
            _splitter = new Splitter();
            _scrollSheet = CreateScrollGanttSheet();
            _scrollSheet.SetDesignHost(this);

            // The license is checked per part, so each of the table, the sheet and the time scale
            // is validated under its own type.
            if (checkLicense) {
	             _table.ValidateLicense(typeof(TreeTable), _table);
	             _scrollSheet.GanttSheet.ValidateLicense(typeof(GanttSheet), _scrollSheet.GanttSheet);
	             _scrollSheet.TimeScale.ValidateLicense(typeof(TimeScale), _scrollSheet.TimeScale);
            }
            
            // These subscriptions re-raise child events as chart events, and keep the table header
            // height tied to the time scale height.
            TimeScale.SizeChanged += 
                new EventHandler(TimeScaleSizeChanged);
            _scrollSheet.VisibleDurationChanged += 
                new EventHandler(DurationHasChanged);
            _scrollSheet.VisibleWidthChanged += 
                new EventHandler(VisibleWidthHasChanged);
            _table.RowControllerChanged += 
                new RowControllerChangeEventHandler(RowControllerHasChanged);
            _table.GanttModelChanging += 
                new EventHandler(GanttModelIsChanging);
            _table.GanttModelChanged += 
                new EventHandler(GanttModelHasChanged);

            // These setters also push the colours and the flat style into the table, the sheet and
            // the time scale, so all parts start with matching values.
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            HeaderBackColor = SystemColors.Control;
            HeaderForeColor = SystemColors.ControlText;
            FlatStyle = FlatStyle.Standard;
            _table.TabIndex = 1;
            // The table always shows its vertical bar and never a horizontal one.
            _table.VScrollBar = ScrollBarVisibility.Permanent;
            _table.HScrollBar = ScrollBarVisibility.Hidden;
                
            // The splitter takes the control colour, matching how ToImage paints it.
            _splitter.BackColor = SystemColors.Control;
            // Drags and double-clicks both update the remembered width.
            _splitter.SplitterMoved += 
                new SplitterEventHandler(SplitterHasMoved);
            _splitter.DoubleClick += 
                new EventHandler(SplitterDoubleClick);
                
            // The sheet draws its rows from the table, so scrolling, row heights and the selection
            // stay aligned between the two parts.
            _scrollSheet.RowController = _table;
            // Called once by hand so the table header matches the time scale height before any
            // size change has been raised.
            TimeScaleSizeChanged(TimeScale, EventArgs.Empty);
            if (RightToLeft != RightToLeft.Yes) {
	             _table.Dock = DockStyle.Left;
	             _scrollSheet.Dock = DockStyle.Fill;
	             _splitter.Dock = DockStyle.Left;
            } else {
	             _table.Dock = DockStyle.Right;
	             _scrollSheet.Dock = DockStyle.Fill;
	             _splitter.Dock = DockStyle.Right;
            }

            // With docking, the control added last is laid out first. The table therefore takes
            // the edge, the splitter sits next to it, and the sheet, added first, fills what is
            // left.
            SuspendLayout();
            Controls.Add(_scrollSheet);
            Controls.Add(_splitter);
            Controls.Add(_table);
            ResumeLayout(true);
            // The initial table width becomes the remembered splitter position that OnResize
            // restores when the chart grows.
            _maxSplitterPos = GanttTable.Width;
            // Installs the default LinearTimeLine through the setter so its events are wired and
            // forwarded.
            TimeLine = null;

            // A mouse down on the sheet or the time scale moves focus to the table, which handles
            // the keyboard.
            GanttSheet.MouseDown +=
                new MouseEventHandler(ScrollGanttSheetMouseDown);
            TimeScale.MouseDown +=
                new MouseEventHandler(ScrollGanttSheetMouseDown);

            // The control can be selected so it can take focus as a whole; focus is then handed to
            // the table.
            SetStyle(ControlStyles.Selectable, true);
            // Focus starts on the table, which handles keyboard navigation.
            _table.Focus();
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Unhook from the current time line before the children are disposed, so a shared
                // time line keeps no reference to this chart.
                if (_timeLine is IComponent) {
                    ((IComponent)_timeLine).Disposed -=
                        new EventHandler(DetachTimeLine);
                }
                _timeLine.TimeLineChanging -=
                    new TimeLineChangeEventHandler(TimeLineIsChanging);
                _timeLine.TimeLineChanged -=
                    new TimeLineChangeEventHandler(TimeLineHasChanged);
                // The field is assigned directly, bypassing the TimeLine setter. No handlers are
                // attached to this placeholder and no TimeLineChanged event is raised during
                // disposal.
                _timeLine = new LinearTimeLine();
                if (_table != null)
                    _table.Dispose();
                if (_scrollSheet != null)
                    _scrollSheet.Dispose();
                if (_splitter != null)
                    _splitter.Dispose();
            }
            base.Dispose(disposing);
        }

        ///////////////////////////////////////////////////////////////////
        // BeginInit/EndInit support

        internal void ValidateLicense(Type type, object instance) {
            // Validates the given type against both parts.
            GanttTable.ValidateLicense(type, instance);
            ScrollGanttSheet.ValidateLicense(type, instance);
        }

        /// <summary>
        /// Begin the initialize from designer.
        /// </summary>
        public void BeginInit() {
            // While this flag is set, OnResize leaves the table width alone, so widths restored by
            // the designer are not clamped half-way through.
            _initializing = true;
            _table.BeginInit();
            _scrollSheet.BeginInit();
        }

        /// <summary>
        /// End the initialize from designer.
        /// </summary>
        public void EndInit() {
            // Ends in the reverse order of BeginInit: the sheet finishes before the table that
            // acts as its row controller.
            _scrollSheet.EndInit();
            _table.EndInit();
            _initializing = false;
        }

        internal bool IsInitializing {
            // Read by other code in the assembly during designer initialization.
            get {
                // The flag set by BeginInit.
                return _initializing;
            }
        }

        /// <summary>
        /// Exposed inside the assembly so the scroll sheet wrapper can be reached directly.
        /// </summary>
        internal ScrollGanttSheet ScrollGanttSheet {
            get {
                // The scroll sheet field.
                return _scrollSheet;
            }
        }

        /// <summary>
        /// Override text property and hide it from designer.
        /// </summary>
        [Browsable(false)]
        public override string Text {
            get {
                // The chart's own value.
                return base.Text;
            }
            set {
                // Kept only to hide the property in the designer; the value is passed to the base
                // unchanged.
                base.Text = value;
            }
        }
        
        /// <summary>
        /// Indicates whether the grid should be automatically adjusted with
        /// the time scale.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(true),
        Description("A Boolean value indicating whether the grid should be automatically adjusted with the time scale.")
        ]
        public bool AutoGrid {
            get {
                // Held by the scroll sheet.
                return _scrollSheet.AutoGrid;
            }
            set {
                _scrollSheet.AutoGrid = value;
            }
        }

        /// <summary>
        /// Indicates if scrolling is instantaneous or delayed until the
        /// user releases the mouse.
        /// </summary>
        [
        Category("Behavior"),
        DefaultValue(true),
        Description("Indicates if scrolling is instantaneous or delayed until the user releases the mouse."),
        Localizable(true)
        ]
        public bool InstantTimeScrolling {
            get {
                // Held by the scroll sheet.
                return _scrollSheet.InstantTimeScrolling;
            }
            set {
                _scrollSheet.InstantTimeScrolling = value;
            }
        }

        ///////////////////////////////////////////////////////////////////
        // Appearance

        /// <summary>
        /// Overrides DefaultSize.
        /// </summary>
        protected override Size DefaultSize {
            // The default size for a newly created chart.
            get {
                return new Size(400, 200);
            }
        }

        /// <summary>
        ///  Apply the new setting of RightToLeft to the chart .
        /// </summary>
        /// <param name="e">  Not used .</param>
        protected override void OnRightToLeftChanged(EventArgs e) {
            base.OnRightToLeftChanged(e);
            
            SuspendLayout();
            // Only the table and the splitter move sides; the sheet keeps Fill and takes whatever
            // space is left.
            if (RightToLeft == RightToLeft.No) {
                _table.Dock = DockStyle.Left;
                _splitter.Dock = DockStyle.Left;
            } else {
                _table.Dock = DockStyle.Right;
                _splitter.Dock = DockStyle.Right;
            }
            ResumeLayout();
        }

        /// <inheritdoc/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Windows.Forms.Control.ControlCollection Controls {
            get {
                // Hidden from serialization so the designer never writes out the child parts.
                return base.Controls;
            }
        }

        /// <inheritdoc/>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // _maxSplitterPos is the width the user last chose. Shrinking the chart narrows the
            // table to fit, and growing it restores the table up to that width. Example: with max
            // 300 and a splitter of 3, a width of 200 gives a table of 197, and a width of 500
            // gives min(300, 497) = 300.
            if (!_initializing) {
                // This branch always raises SplitterPositionChanged, even when the width did not
                // actually change.
                if (Width - SplitterWidth < GanttTable.Width) {
                    GanttTable.Width = Width - SplitterWidth;
                    OnSplitterPositionChanged(EventArgs.Empty);
                } else {
                    // Growing never makes the table wider than the remembered width, nor than the
                    // space left after the splitter.
                    int newWidth = Math.Min(_maxSplitterPos, Width - SplitterWidth);
                    if (newWidth != GanttTable.Width) {
                        GanttTable.Width = newWidth;
                        OnSplitterPositionChanged(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The background color.
        /// </summary>
        /// <remarks>
        /// This color is used when the <see cref="ILOG.Views.Gantt.Windows.Forms.GanttSheet"/> and
        /// <see cref="ILOG.Views.Gantt.Windows.Forms.GanttTable"/> need to explicitly set the color of their contents
        /// to the background color.
        /// </remarks>
        /// <seealso cref="AlternatingBackColor">AlternatingBackColor
        /// property</seealso>
        /// <seealso cref="ForeColor">ForeColor property</seealso>
        /// <overloads>This property overloads <see cref="Control.BackColor">inherited</see>.
        /// The empty Overloads property getter returns a Color value that is the background color of the chart.
        /// The setter assigns the specified Color to the background color of the chart.
        /// </overloads>
        [
        Category("Colors"),
        DefaultValue(typeof(Color), "Window"),
        Description("The background color."),
        Localizable(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public override Color BackColor {
            get {
                // The chart's own value.
                return base.BackColor;
            }
            set {
                base.BackColor = value;
                // The chart's value is pushed into both parts. The getters of the shared
                // properties read from a single part, so setting a child directly can make the
                // chart report a value the other part lacks.
                GanttTable.BackColor = value;
                ScrollGanttSheet.BackColor = value;
            }
        }
        /// <inheritdoc/>
        public override void ResetBackColor() {
            // Resetting goes through the setter so both parts return to the window colour.
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// The alternating background color.
        /// </summary>
        /// <remarks>
        /// This color is used when the <see cref="ILOG.Views.Gantt.Windows.Forms.GanttSheet"/> and
        /// <see cref="ILOG.Views.Gantt.Windows.Forms.GanttTable"/> need to set the alternating color explicitly.
        /// </remarks>
        /// <seealso cref="BackColor">BackColor property</seealso>
        [
        Category("Colors"),
        AmbientValue(typeof(Color), ""),
        Description("The alternating background color."),
        Localizable(true)
        ]
        public Color AlternatingBackColor {
            get {
                // Read from the table only; the setter keeps the sheet in step.
                return GanttTable.AlternatingBackColor;
            }
            set {
                GanttTable.AlternatingBackColor = value;
                // Set on both parts so alternating rows match across the splitter.
                GanttSheet.AlternatingBackColor = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="AlternatingBackColor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the AlternatingBackColor property is changed on the control.")
        ]
        public event EventHandler AlternatingBackColorChanged {
            // The handler is attached to the table itself, so when it fires the sender is the
            // table, not this chart.
            add {
                GanttTable.AlternatingBackColorChanged += value;
            }
            remove {
                GanttTable.AlternatingBackColorChanged -= value;
            }
        }
        /// <summary>
        /// Defers to the table's own serialization rule, so the chart writes the value only when
        /// the table would. A missing property is treated as not to be serialized.
        /// </summary>
        private bool ShouldSerializeAlternatingBackColor() {
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(GanttTable);
            PropertyDescriptor property =
                properties["AlternatingBackColor"];
            if (property == null) return false;
            return property.ShouldSerializeValue(GanttTable);
        }

        /// <summary>
        /// The back color used for groups of rows (see
        /// <see cref="ILOG.Views.Windows.Forms.TreeTable"/>).
        /// </summary>
        /// <remarks>
        /// This color is used when the <see cref="ILOG.Views.Gantt.Windows.Forms.GanttSheet"/> and
        /// <see cref="ILOG.Views.Gantt.Windows.Forms.GanttTable"/> need to set the group color explicitly.
        /// </remarks>
        /// <seealso cref="BackColor">BackColor property</seealso>
        [
        Category("Colors"),
        AmbientValue(typeof(Color), ""),
        Description("The background color for rows groups."),
        Localizable(true)
        ]
        public Color GroupBackColor {
            get {
                // Read from the table.
                return GanttTable.GroupBackColor;
            }
            set {
                // Set on the table only; the sheet is not updated here.
                GanttTable.GroupBackColor = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="GroupBackColor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the GroupBackColor property is changed on the control.")
        ]
        public event EventHandler GroupBackColorChanged {
            add {
                GanttTable.GroupBackColorChanged += value;
            }
            remove {
                GanttTable.GroupBackColorChanged -= value;
            }
        }
        private bool ShouldSerializeGroupBackColor() {
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(GanttTable);
            PropertyDescriptor property =
                properties["GroupBackColor"];
            if (property == null) return false;
            return property.ShouldSerializeValue(GanttTable);
        }

        /// <summary>
        /// The foreground color.
        /// </summary>
        /// <remarks>
        /// This color is used when the <see cref="ILOG.Views.Gantt.Windows.Forms.GanttSheet"/> and
        /// <see cref="ILOG.Views.Gantt.Windows.Forms.GanttTable"/> need to explicitly set the color of their contents
        /// to the foreground color.
        /// </remarks>
        /// <seealso cref="BackColor">BackColor property</seealso>
        [
        Category("Colors"),
        DefaultValue(typeof(Color), "WindowText"),
        Description("The foreground color."),
        Localizable(true)
        ]
        public override Color ForeColor {
            get {
                // The chart's own value.
                return base.ForeColor;
            }
            set {
                base.ForeColor = value;
                GanttTable.ForeColor = value;
                ScrollGanttSheet.ForeColor = value;
            }
        }
        /// <inheritdoc/>
        public override void ResetForeColor() {
            // Resetting goes through the setter so both parts return to the window text colour.
            ForeColor = SystemColors.WindowText;
        }

        /// <summary>
        /// The color of the non-row area of the chart.
        /// </summary>
        /// <remarks>
        /// This color is used when the <see cref="ILOG.Views.Gantt.Windows.Forms.GanttSheet"/> and
        /// <see cref="ILOG.Views.Gantt.Windows.Forms.GanttTable"/> need to set the background explicitly outside
        /// of rows.
        /// </remarks>
        [
        Category("Colors"),
        DefaultValue(typeof(Color), "AppWorkspace"),
        Description("The color of the non-row area of the chart."),
        Localizable(true)
        ]
        public Color BackgroundColor {
            get {
                // Read from the table.
                return GanttTable.BackgroundColor;
            }
            set {
                // The non-row area colour is set on the table and the scroll sheet.
                GanttTable.BackgroundColor = value;
                ScrollGanttSheet.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="BackgroundColor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the BackgroundColor property is changed on the control.")
        ]
        public event EventHandler BackgroundColorChanged {
            add {
                GanttTable.BackgroundColorChanged += value;
            }
            remove {
                GanttTable.BackgroundColorChanged -= value;
            }
        }

        /// <summary>
        /// The color of grid lines.
        /// </summary>
        [
        Category("Colors"),
        DefaultValue(typeof(Color), "Control"),
        Description("The color of grid lines."),
        Localizable(true)
        ]
        public Color GridLineColor {
            get {
                // Read from the table.
                return GanttTable.GridLineColor;
            }
            set {
                // The grid line colour is shared so grid lines continue across the splitter.
                GanttTable.GridLineColor = value;
                GanttSheet.GridLineColor = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="GridLineColor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the GridLineColor property is changed on the control.")
        ]
        public event EventHandler GridLineColorChanged {
            add {
                GanttTable.GridLineColorChanged += value;
            }
            remove {
                GanttTable.GridLineColorChanged -= value;
            }
        }
        
        /// <summary>
        /// The back color used for headers.
        /// </summary>
        [
        Category("Colors"),
        DefaultValue(typeof(Color), "Control"),
        Description("The background color of row header, column headers and time scale."),
        Localizable(true)
        ]
        public Color HeaderBackColor {
            get {
                // Read from the table.
                return _table.HeaderBackColor;
            }
            set {
                _table.HeaderBackColor = value;
                // Header colours apply to the table headers and to the time scale.
                TimeScale.BackColor = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="HeaderBackColor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the HeaderBackColor property is changed on the control.")
        ]
        public event EventHandler HeaderBackColorChanged {
            add {
                _table.HeaderBackColorChanged += value;
            }
            remove {
                _table.HeaderBackColorChanged -= value;
            }
        }

        /// <summary>
        /// The fore color used for headers.
        /// </summary>
        [
        Category("Colors"),
        DefaultValue(typeof(Color), "ControlText"),
        Description("The foreground color of row headers, column headers and time scale."),
        Localizable(true)
        ]
        public Color HeaderForeColor {
            get {
                // Read from the table.
                return _table.HeaderForeColor;
            }
            set {
                _table.HeaderForeColor = value;
                TimeScale.ForeColor = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="HeaderForeColor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the HeaderForeColor property is changed on the control.")
        ]
        public event EventHandler HeaderForeColorChanged {
            add {
                _table.HeaderForeColorChanged += value;
            }
            remove {
                _table.HeaderForeColorChanged -= value;
            }
        }

        /// <summary>
        /// The background color of selected rows.
        /// </summary>
        [
        Category("Colors"),
        DefaultValue(typeof(Color), "Highlight"),
        Description("The background color of selected rows."),
        Localizable(true)
        ]
        public Color SelectionBackColor {
            get {
                // Read from the table.
                return GanttTable.SelectionBackColor;
            }
            set {
                // Both parts paint selected rows with the same colours.
                GanttTable.SelectionBackColor = value;
                GanttSheet.SelectionBackColor = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="SelectionBackColor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the SelectionBackColor property is changed on the control.")
        ]
        public event EventHandler SelectionBackColorChanged {
            add {
                GanttTable.SelectionBackColorChanged += value;
            }
            remove {
                GanttTable.SelectionBackColorChanged -= value;
            }
        }

        /// <summary>
        /// The fore color used for selected rows.
        /// </summary>
        [
        Category("Colors"),
        DefaultValue(typeof(Color), "HighlightText"),
        Description("The foreground color of selected rows."),
        Localizable(true)
        ]
        public Color SelectionForeColor {
            get {
                // Read from the table.
                return GanttTable.SelectionForeColor;
            }
            set {
                GanttTable.SelectionForeColor = value;
                GanttSheet.SelectionForeColor = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="SelectionForeColor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the SelectionForeColor property is changed on the control.")
        ]
        public event EventHandler SelectionForeColorChanged {
            add {
                GanttTable.SelectionForeColorChanged += value;
            }
            remove {
                GanttTable.SelectionForeColorChanged -= value;
            }
        }

        /// <summary>
        /// The background image for the control.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(null),
        Description("The background image of the control."),
        Localizable(true)
        ]
        public override Image BackgroundImage {
            get {
                // Read from the sheet.
                return GanttSheet.BackgroundImage;
            }
            set {
                // The same image is given to the sheet and the table; the getter reads the sheet.
                GanttSheet.BackgroundImage = value;
                GanttTable.BackgroundImage = value;
            }
        }

        /// <summary>
        /// The border style.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(BorderStyle.Fixed3D),
        Description("The border style of the control."),
        Localizable(true)
        ]
        public BorderStyle BorderStyle {
            get {
                // Read from the table.
                return _table.BorderStyle;
            }
            set {
                // The border style is applied to both parts, and the table's value is reported;
                // its border also feeds the splitter double-click fit.
                _table.BorderStyle = value;
                _scrollSheet.BorderStyle = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="BorderStyle"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the BorderStyle property is changed on the control.")
        ]
        public event EventHandler BorderStyleChanged {
            add {
                GanttTable.BorderStyleChanged += value;
            }
            remove {
                GanttTable.BorderStyleChanged -= value;
            }
        }

        /// <summary>
        /// The grid line style.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(GridLineStyle.Dashed),
        Description("The style of horizontal grid lines."),
        Localizable(true)
        ]
        public GridLineStyle GridLineStyle {
            get {
                // Read from the table.
                return GanttTable.GridLineStyle;
            }
            set {
                // The line style is shared by both parts so row separators align across the
                // splitter.
                GanttTable.GridLineStyle = value;
                GanttSheet.GridLineStyle = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="GridLineStyle"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the GridLineStyle property is changed on the control.")
        ]
        public event EventHandler GridLineStyleChanged {
            add {
                GanttTable.GridLineStyleChanged += value;
            }
            remove {
                GanttTable.GridLineStyleChanged -= value;
            }
        }

        /// <inheritdoc/>
        [RefreshProperties(RefreshProperties.All)]
        public override Font Font {
            get {
                // The chart's own value.
                return base.Font;
            }
            set {
                base.Font = value;
            }
        }

        /// <summary>
        /// Returns the font of the column headers.
        /// </summary>
        [
        Category("Appearance"),
        AmbientValue(null),
        Description("The font used for headers."),
        Localizable(true)
        ]
        public Font HeaderFont {
            get {
                // Read from the table.
                return GanttTable.HeaderFont;
            }
            set {
                // The header font is also the time scale font.
                GanttTable.HeaderFont = value;
                TimeScale.Font = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="HeaderFont"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the HeaderFont property is changed on the control.")
        ]
        public event EventHandler HeaderFontChanged {
            add {
                GanttTable.HeaderFontChanged += value;
            }
            remove {
                GanttTable.HeaderFontChanged -= value;
            }
        }
        private bool ShouldSerializeHeaderFont() {
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(GanttTable);
            PropertyDescriptor property =
                properties["HeaderFont"];
            if (property == null) return false;
            return property.ShouldSerializeValue(GanttTable);
        }

        /// <inheritdoc/>
        protected override void OnFontChanged(EventArgs e) {
            base.OnFontChanged(e);
            // The base font is propagated to the table and the sheet whenever it changes,
            // including changes inherited from a parent.
            GanttTable.Font = Font;
            GanttSheet.Font = Font;
        }

        /// <summary>
        /// The drawing mode for headers.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(FlatStyle.Standard),
        Description("The drawing mode for headers."),
        Localizable(true)
        ]
        public FlatStyle FlatStyle {
            get { 
                // Read from the table.
                return GanttTable.FlatStyle; 
            }
            set { 
                // Headers in the table and in the time scale use the same drawing mode.
                GanttTable.FlatStyle = value;
                TimeScale.FlatStyle = value;
            }
        }

        /// <summary>
        /// The position of the splitter.
        /// </summary>
        [
        Category("Layout"),
        Description("The position of the splitter."),
        Localizable(true)
        ]
        public int SplitterPosition {
            get {
                // The table width is the splitter position.
                return _table.Width;
            }
            set {
                // Negative values throw; zero hides the table.
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("value",
                        "SplitterPosition cannot be negative");
                }
                // The value is clamped to the chart width, not to the width minus the splitter.
                // Example: 900 on a 400-wide chart stores 400.
                value = Math.Min(value, Width);
                if (SplitterPosition != value) {
                    _table.Width = value;
                    // An explicit position also becomes the width that OnResize restores after the
                    // chart is shrunk and grown again.
                    _maxSplitterPos = value;
                    OnSplitterPositionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The width of the splitter.
        /// </summary>
        [
        Category("Layout"),
        DefaultValue(3),
        Description("The width of the splitter."),
        Localizable(true)
        ]
        public int SplitterWidth {
            get {
                // The splitter's own width.
                return _splitter.Width;
            }
            set {
                // Negative widths throw; zero is accepted.
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("value",
                       "SplitterWidth cannot be negative");
                }
                // Only an actual change is passed on to the splitter.
                if (SplitterWidth != value) {
                    _splitter.Width = value;
                }
            }
        }

        /// <summary>
        /// A drag by the user becomes the new remembered width.
        /// </summary>
        private void SplitterHasMoved(object sender,
                                      SplitterEventArgs e) {
            _maxSplitterPos = GanttTable.Width;
            // Raised after every drag of the splitter.
            OnSplitterPositionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fits the table to its content: the row header width (when shown) plus all column widths,
        /// minus the horizontal scroll offset, plus the border on both sides and 1 pixel. Example:
        /// header 35, columns 100 and 80, offset 0, Fixed3D border gives 215 + 4 + 1 = 220, capped
        /// at the chart width minus the splitter.
        /// </summary>
        private void SplitterDoubleClick(object sender,
                                         EventArgs e) {
            // Columns are summed in collection order, and a hidden row header adds nothing.
            int width = GanttTable.RowHeadersVisible ? GanttTable.RowHeaderWidth : 0;
            foreach (TableColumn column in GanttTable.Columns) {
                width += column.Width;
            }
            int offset;
            // Border thickness in pixels per side, as used in the width computation below.
            switch (GanttTable.BorderStyle) {
            case BorderStyle.Fixed3D:
                offset = 2;
                break;
            case BorderStyle.FixedSingle:
                offset = 1;
                break;
            default:
                offset = 0;
                break;
            }
            // The result is capped so the table never pushes the splitter past the right edge.
            GanttTable.Width =
                Math.Min(Width - _splitter.Width,
                         width - GanttTable.HorizontalOffset + 2 * offset + 1);
            // The fitted width becomes the width restored on resize.
            _maxSplitterPos = GanttTable.Width;
            // Raised after every fit by double-click.
            OnSplitterPositionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the position of the splitter is changed.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the position of the splitter is changed.")
        ]
        public event EventHandler SplitterPositionChanged;

        /// <summary>
        /// Raise the SplitterPositionChanged event.
        /// </summary>
        /// <param name="e">event information.</param>
        protected virtual void OnSplitterPositionChanged(EventArgs e){
            // Raised after every change made by the chart, the splitter or a resize.
            if (SplitterPositionChanged != null)
                SplitterPositionChanged(this, e);
        }

        ///////////////////////////////////////////////////////////////////
        // Events

        /// <summary>
        /// Occurs when the Gantt table is clicked.
        /// </summary>
        [
        Category("Action"),
        Description("Occurs when the Gantt table is clicked.")
        ]
        public event EventHandler GanttTableClick {
            add {
                GanttTable.Click += value;
            }
            remove {
                GanttTable.Click -= value;
            }
        }

        /// <summary>
        /// Occurs when the Gantt sheet is clicked.
        /// </summary>
        [
        Category("Action"),
        Description("Occurs when the Gantt sheet is clicked.")
        ]
        public event EventHandler GanttSheetClick {
            add {
                // Forwarded to the sheet, so the sender is the sheet.
                GanttSheet.Click += value;
            }
            remove {
                GanttSheet.Click -= value;
            }
        }

        /// <summary>
        /// Occurs when the time scale is clicked.
        /// </summary>
        [
        Category("Action"),
        Description("Occurs when the time scale is clicked.")
        ]
        public event EventHandler TimeScaleClick {
            add {
                TimeScale.Click += value;
            }
            remove {
                TimeScale.Click -= value;
            }
        }

        /// <summary>
        /// Occurs when the Gantt table is double-clicked.
        /// </summary>
        [
        Category("Action"),
        Description("Occurs when the Gantt table is double-clicked.")
        ]
        public event EventHandler GanttTableDoubleClick {
            add {
                GanttTable.DoubleClick += value;
            }
            remove {
                GanttTable.DoubleClick -= value;
            }
        }

        /// <summary>
        /// Occurs when the Gantt sheet is double-clicked.
        /// </summary>
        [
        Category("Action"),
        Description("Occurs when the Gantt sheet is double-clicked.")
        ]
        public event EventHandler GanttSheetDoubleClick {
            add {
                GanttSheet.DoubleClick += value;
            }
            remove {
                GanttSheet.DoubleClick -= value;
            }
        }

        /// <summary>
        /// Occurs when the time scale is double-clicked.
        /// </summary>
        [
        Category("Action"),
        Description("Occurs when the time scale is double-clicked.")
        ]
        public event EventHandler TimeScaleDoubleClick {
            add {
                TimeScale.DoubleClick += value;
            }
            remove {
                TimeScale.DoubleClick -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the Gantt Table and the mouse button is pressed.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is over the Gantt Table and the mouse button is pressed.")
        ]
        public event MouseEventHandler GanttTableMouseDown {
            add {
                GanttTable.MouseDown += value;
            }
            remove {
                GanttTable.MouseDown -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the Gantt sheet and the mouse button is pressed.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is over the Gantt sheet and the mouse button is pressed.")
        ]
        public event MouseEventHandler GanttSheetMouseDown {
            add {
                GanttSheet.MouseDown += value;
            }
            remove {
                GanttSheet.MouseDown -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the time scale and the mouse button is pressed.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is over the time scale and the mouse button is pressed.")
        ]
        public event MouseEventHandler TimeScaleMouseDown {
            add {
                TimeScale.MouseDown += value;
            }
            remove {
                TimeScale.MouseDown -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer enters the Gantt table.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer enters the Gantt table.")
        ]
        public event EventHandler GanttTableMouseEnter {
            add {
                GanttTable.MouseEnter += value;
            }
            remove {
                GanttTable.MouseEnter -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer enters the Gantt sheet.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer enters the Gantt sheet.")
        ]
        public event EventHandler GanttSheetMouseEnter {
            add {
                GanttSheet.MouseEnter += value;
            }
            remove {
                GanttSheet.MouseEnter -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer enters the time scale.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer enters the time scale.")
        ]
        public event EventHandler TimeScaleMouseEnter {
            add {
                TimeScale.MouseEnter += value;
            }
            remove {
                TimeScale.MouseEnter -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer hovers over the Gantt table.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer hovers over the Gantt table.")
        ]
        public event EventHandler GanttTableMouseHover {
            add {
                GanttTable.MouseHover += value;
            }
            remove {
                GanttTable.MouseHover -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer hovers over the Gantt sheet.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer hovers over the Gantt sheet.")
        ]
        public event EventHandler GanttSheetMouseHover {
            add {
                GanttSheet.MouseHover += value;
            }
            remove {
                GanttSheet.MouseHover -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer hovers over the time scale.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer hovers over the time scale.")
        ]
        public event EventHandler TimeScaleMouseHover {
            add {
                TimeScale.MouseHover += value;
            }
            remove {
                TimeScale.MouseHover -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves the Gantt table.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer leaves the Gantt table.")
        ]
        public event EventHandler GanttTableMouseLeave {
            add {
                GanttTable.MouseLeave += value;
            }
            remove {
                GanttTable.MouseLeave -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves the Gantt sheet.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer leaves the Gantt sheet.")
        ]
        public event EventHandler GanttSheetMouseLeave {
            add {
                GanttSheet.MouseLeave += value;
            }
            remove {
                GanttSheet.MouseLeave -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves the time scale.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer leaves the time scale.")
        ]
        public event EventHandler TimeScaleMouseLeave {
            add {
                TimeScale.MouseLeave += value;
            }
            remove {
                TimeScale.MouseLeave -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over the Gantt table.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is moved over the Gantt table.")
        ]
        public event MouseEventHandler GanttTableMouseMove {
            add {
                GanttTable.MouseMove += value;
            }
            remove {
                GanttTable.MouseMove -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over the Gantt sheet.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is moved over the Gantt sheet.")
        ]
        public event MouseEventHandler GanttSheetMouseMove {
            add {
                GanttSheet.MouseMove += value;
            }
            remove {
                GanttSheet.MouseMove -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over the time scale.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is moved over the time scale.")
        ]
        public event MouseEventHandler TimeScaleMouseMove {
            add {
                TimeScale.MouseMove += value;
            }
            remove {
                TimeScale.MouseMove -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the Gantt table and a mouse button is released.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is over the Gantt table and a mouse button is released.")
        ]
        public event MouseEventHandler GanttTableMouseUp {
            add {
                GanttTable.MouseUp += value;
            }
            remove {
                GanttTable.MouseUp -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the Gantt sheet and a mouse button is released.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is over the Gantt sheet and a mouse button is released.")
        ]
        public event MouseEventHandler GanttSheetMouseUp {
            add {
                GanttSheet.MouseUp += value;
            }
            remove {
                GanttSheet.MouseUp -= value;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the time scale and a mouse button is released.
        /// </summary>
        [
        Category("Mouse"),
        Description("Occurs when the mouse pointer is over the time scale and a mouse button is released.")
        ]
        public event MouseEventHandler TimeScaleMouseUp {
            add {
                TimeScale.MouseUp += value;
            }
            remove {
                TimeScale.MouseUp -= value;
            }
        }

        /// <summary>
        /// Occurs when a node is being expanded or collapsed.
        /// </summary>
        [
        Category("Behavior"),
        Description("Occurs when a node is being expanded or collapsed.")
        ]
        public event NodeStateChangeEventHandler NodeStateChanging {
            add {
                GanttTable.NodeStateChanging += value;
            }
            remove {
                GanttTable.NodeStateChanging -= value;
            }
        }

        /// <summary>
        /// Occurs when a node has been expanded or collapsed.
        /// </summary>
        [
        Category("Behavior"),
        Description("Event fired after a node has been expanded or collapsed.")
        ]
        public event NodeStateChangeEventHandler NodeStateChanged {
            add {
                GanttTable.NodeStateChanged += value;
            }
            remove {
                GanttTable.NodeStateChanged -= value;
            }
        }

        /// <summary>
        /// Indicates if the user will handle the painting of table cells.
        /// </summary>
        [
        Category("Behavior"),
        Description("Indicates if the user will handle the painting of table cells."),
        DefaultValue(false),
        Localizable(true)
        ]
        public bool GanttTableOwnerDraw {
            get {
                // Owner drawing of cells is configured on the table.
                return GanttTable.OwnerDraw;
            }
            set {
                GanttTable.OwnerDraw = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="GanttTableOwnerDraw"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the GanttTableOwnerDraw property is changed on the control.")
        ]
        public event EventHandler GanttTableOwnerDrawChanged {
            add {
                GanttTable.OwnerDrawChanged += value;
            }
            remove {
                GanttTable.OwnerDrawChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the table draw cells in owner draw mode.
        /// </summary>
        [
        Category("Behavior"),
        Description("Occurs when the table draw cells in owner draw mode.")
        ]
        public event DrawTableCellEventHandler DrawGanttTableCell {
            add {
                GanttTable.DrawTableCell += value;
            }
            remove {
                GanttTable.DrawTableCell -= value;
            }
        }

        /// <summary>
        /// Allows multiple rows to be selected.
        /// </summary>
        [
        Category("Behavior"),
        Browsable(true),
        DefaultValue(true),
        Description("Allows multiple rows to be selected."),
        Localizable(true)
        ]
        public bool MultiSelect {
            get {
                // Read from the table.
                return GanttTable.MultiSelect;
            }
            set {
                // Both parts get the same multi-select setting so mouse selection in the sheet
                // follows the table's rules.
                GanttTable.MultiSelect = value;
                GanttSheet.MultiSelect = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="MultiSelect"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the MultiSelect property is changed on the control.")
        ]
        public event EventHandler MultiSelectChanged {
            add {
                GanttTable.MultiSelectChanged += value;
            }
            remove {
                GanttTable.MultiSelectChanged -= value;
            }
        }

        /// <summary>
        /// The collection of columns of the table.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Each <see cref="TableColumn"/> contained in the collection has a caption
        /// that is displayed at the top of the corresponding column the chart, 
        /// a width and a content alignment.
        /// </para>
        /// <para>
        /// Each <see cref="TableColumn"/> contained in this collection also has a mapping which indicates which property of
        /// the rows of the table should be displayed in the column.
        /// If the mapping is the empty string, the members of the collection are
        /// taken as a list of mappings that the property will look into.
        /// </para>
        /// </remarks>
        [
        Category("Appearance"),
        Description("The collection of columns of the table."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor("ILOG.Views.Windows.Forms.Design.TableColumnCollectionEditor",
                typeof(System.Drawing.Design.UITypeEditor)),
        MergableProperty(false)
        ]
        public TableColumnCollection TableColumns {
            get {
                // Returns the table's own column collection, so edits here act on the table
                // directly.
                return GanttTable.Columns;
            }
        }
        private bool ShouldSerializeTableColumns() {
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(GanttTable);
            PropertyDescriptor property =
                properties["Columns"];
            if (property == null) return false;
            return property.ShouldSerializeValue(GanttTable);
        }
        /// <summary>
        /// Resets the columns through the table's property descriptor, and only when it reports
        /// that a reset is possible.
        /// </summary>
        private void ResetTableColumns() {
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(GanttTable);
            PropertyDescriptor property =
                properties["Columns"];
            // Does nothing when the table cannot reset its columns.
            if (property != null && property.CanResetValue(GanttTable))
                property.ResetValue(GanttTable);
        }

        /// <summary>
        /// The preferred height of rows.
        /// </summary>
        [
        Category("Layout"),
        AmbientValue(-1),
        Description("The preferred height of rows."),
        Localizable(true),
        Browsable(true)
        ]
        public int PreferredRowHeight {
            get {
                // Read from the table.
                return GanttTable.PreferredRowHeight;
            }
            set {
                // Row heights are owned by the table; the sheet follows through the row
                // controller.
                GanttTable.PreferredRowHeight = value;
            }
        }

        /// <summary>
        /// Unlike the others, this one assumes the table exposes PreferredRowHeight.
        /// </summary>
        private bool ShouldSerializePreferredRowHeight() {
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(GanttTable);
            return properties["PreferredRowHeight"].ShouldSerializeValue(GanttTable);
        }

        /// <summary>
        /// The width of the row headers of the table.
        /// </summary>
        [
        Category("Layout"),
        DefaultValue(35),
        Description("The width of the row headers of the table."),
        Localizable(true)
        ]
        public int RowHeaderWidth {
            get {
                // Read from the table.
                return GanttTable.RowHeaderWidth;
            }
            set {
                // The row header width also counts toward the splitter double-click fit.
                GanttTable.RowHeaderWidth = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="RowHeaderWidth"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the RowHeaderWidth property is changed on the control.")
        ]
        public event EventHandler RowHeaderWidthChanged {
            add {
                GanttTable.RowHeaderWidthChanged += value;
            }
            remove {
                GanttTable.RowHeaderWidthChanged -= value;
            }
        }

        /// <summary>
        /// The visibility of row headers.
        /// </summary>
        [
        Category("Layout"),
        DefaultValue(true),
        Description("The visibility of row headers."),
        Localizable(true)
        ]
        public bool RowHeadersVisible {
            get {
                // Read from the table.
                return GanttTable.RowHeadersVisible;
            }
            set {
                // Hiding row headers removes their width from the splitter double-click fit.
                GanttTable.RowHeadersVisible = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="RowHeadersVisible"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the RowHeadersVisible property is changed on the control.")
        ]
        public event EventHandler RowHeadersVisibleChanged {
            add {
                GanttTable.RowHeadersVisibleChanged += value;
            }
            remove {
                GanttTable.RowHeadersVisibleChanged -= value;
            }
        }

        /// <summary>
        /// Indicates whether the user can resize rows using the mouse pointer.
        /// </summary>
        [
        Category("Behavior"),
        Browsable(true),
        DefaultValue(true),
        Description("Indicates whether the user can resize rows using the mouse pointer."),
        Localizable(true)
        ]
        public bool CanResizeRows {
            get {
                // Held by the table.
                return GanttTable.CanResizeRows;
            }
            set {
                GanttTable.CanResizeRows = value;
            }
        }

         /// <summary>
        /// Occurs when the <see cref="CanResizeRows"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the CanResizeRows property is changed on the control.")
        ]
        public event EventHandler CanResizeRowsChanged {
            add {
                GanttTable.CanResizeRowsChanged += value;
            }
            remove {
                GanttTable.CanResizeRowsChanged -= value;
            }
        }

        /// <summary>
        /// Indicates if the columns of the table can be resized with the
        /// mouse.
        /// </summary>
        [
        Category("Behavior"),
        Browsable(true),
        DefaultValue(true),
        Description("Indicates if the columns of the table can be resized with the mouse."),
        Localizable(true)
        ]
        public bool CanResizeTableColumns {
            get {
                // Held by the table.
                return GanttTable.CanResizeColumns;
            }
            set {
                GanttTable.CanResizeColumns = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="CanResizeTableColumns"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the CanResizeTableColumns property is changed on the control.")
        ]
        public event EventHandler CanResizeTableColumnsChanged {
            add {
                GanttTable.CanResizeColumnsChanged += value;
            }
            remove {
                GanttTable.CanResizeColumnsChanged -= value;
            }
        }

        /// <summary>
        /// Indicates if the columns of the table can be moved with the
        /// mouse.
        /// </summary>
        [
        Category("Behavior"),
        Browsable(true),
        DefaultValue(true),
        Description("Indicates if the columns of the table can be moved with the mouse."),
        Localizable(true)
        ]
        public bool CanMoveTableColumns {
            get {
                // Held by the table.
                return GanttTable.CanMoveColumns;
            }
            set {
                GanttTable.CanMoveColumns = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="CanMoveTableColumns"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the CanMoveTableColumns property is changed on the control.")
        ]
        public event EventHandler CanMoveTableColumnsChanged {
            add {
                GanttTable.CanMoveColumnsChanged += value;
            }
            remove {
                GanttTable.CanMoveColumnsChanged -= value;
            }
        }

        /// <summary>
        /// The Gantt table displayed on the left of the control.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public GanttTable GanttTable {
            get {
                // The same instance for the life of the chart.
                return _table;
            }
        }

        /// <summary>
        /// The filter expression to apply to the rows.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Configures the filter used to compute a subset of rows that
        /// must be displayed in the table.
        /// </para>
        /// <para>
        /// The format of the expression depends on the filter that was used
        /// to filter rows. By default the filter is an instance of
        /// <see cref="ILOG.Views.Windows.Forms.SimpleRowFilter"/>, which
        /// uses a SQL-like expression to operate.
        /// </para>
        /// <para>
        /// For example the filter expression "ActivityCount > 0" will display
        /// only rows whose property named "ActivityCount" is greater than 0.
        /// This filter suppose that the mapping "ActivityCount" is defined.
        /// </para>
        /// </remarks>
        /// <defaultvalue>The empty string</defaultvalue>
        [
        Category("Data"),
        DefaultValue(""),
        Description("A filter expression to show subsets of rows depending on their column values."),
        Localizable(true)
        ]
        public String RowFilter {
            get {
                // Held by the table.
                return GanttTable.RowFilter;
            }
            set {
                GanttTable.RowFilter = value;
            }
        }

        /// <summary>
        /// Sets a filter used to show or hide selected rows.
        /// </summary>
        /// <param name="filter">The filter.</param>
        public void SetRowFilter(IRowFilter filter) {
            // The filter applies to the table rows, and the sheet shows the same filtered rows.
            GanttTable.SetRowFilter(filter);
        }

        /// <summary>
        /// <c>true</c> if the mapping between row and columns objects
        /// needs to be updated.
        /// </summary>
        [Browsable(false)]
        public bool GanttTableNeedsMapping {
            get {
                // Held by the table.
                return GanttTable.NeedsMapping;
            }
        }

        /// <summary>
        /// Regenerates the view from the model.
        /// </summary>
        /// <seealso cref="SortRows(object,String,bool,int)">SortRows() method.</seealso>
        public void ResetGanttTableView() {
            // Rebuilds the table view from the model, which discards any sort applied earlier.
            GanttTable.ResetView();
        }

        /// <summary>
        /// Sorts the rows of the table using the specified mapping.
        /// </summary>
        /// <param name="node">The root node to sort. If <c>null</c> all
        /// nodes are sorted.</param>
        /// <param name="mappingName">the mapping name. If empty the
        /// column header will be used.</param>
        /// <param name="ascending">If <c>true</c> the order is acsending
        /// else the rows are sorted in descending order.</param>
        /// <param name="depth">the depth in the hierarchy</param>
        public void SortRows(object node,
                             String mappingName,
                             bool ascending,
                             int depth) {
            // Sorting is done by the table and followed by the sheet.
            GanttTable.SortRows(node, mappingName, ascending, depth);
        }

        /// <summary>
        /// Sorts the rows of the table using the specified mapping.
        /// </summary>
        /// <param name="mappingName">the mapping name. If empty the
        /// header column name will be used.</param>
        /// <param name="ascending">If <c>true</c> the rows are sorted in
        /// ascending order.</param>
        /// <seealso cref="ResetGanttTableView() method.">ResetGanttTableView() method.</seealso>
        public void SortRows(String mappingName, bool ascending) {
            // A null root with depth -1 is passed to sort from the top of the hierarchy.
            GanttTable.SortRows(null, mappingName, ascending, -1);
        }

        /// <summary>
        /// Sorts the rows of the table using the specified comparer.
        /// </summary>
        /// <param name="node">The root node to sort. If <c>null</c> all
        /// nodes are sorted.</param>
        /// <param name="comparer">the comparer to use</param>
        /// <param name="depth">the depth in the hierarchy</param>
        public void SortRows(object node,
                             IComparer comparer,
                             int depth) {
            // Sorting is done by the table and followed by the sheet.
            GanttTable.SortRows(node, comparer, depth);
        }

        /// <summary>
        /// Sorts the rows of the table using the specified comparer.
        /// </summary>
        /// <param name="comparer">the <see cref="System.Collections.IComparer"/>
        /// used to sort the rows.</param>
        /// <seealso cref="ResetGanttTableView() method.">ResetGanttTableView() method.</seealso>
        public void SortRows(IComparer comparer) {
            // The same whole-hierarchy call as above, using a comparer.
            GanttTable.SortRows(null, comparer, -1);
        }

        /// <summary>
        /// Sets a group used to show separators between sets of rows.
        /// </summary>
        /// <param name="group">The group.</param>
        public void SetRowGroup(IRowGroup group) {
            // Grouping is applied to the table rows.
            GanttTable.SetRowGroup(group);
        }

        /// <summary>
        /// Gets the <see cref="ILOG.Views.Gantt.Windows.Forms.GanttSheet"/> 
        /// part of the control.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public GanttSheet GanttSheet {
            get {
                // Reached through the scroll sheet.
                return _scrollSheet.GanttSheet;
            }
        }

        /// <summary>
        /// Indicates if the user will handle the painting of Gantt sheet rows.
        /// </summary>
        [
        Category("Behavior"),
        Description("Indicates if the user will handle the painting of Gantt sheet rows."),
        DefaultValue(false),
        Localizable(true)
        ]
        public bool GanttSheetOwnerDraw {
            get {
                // Owner drawing of rows is configured on the sheet.
                return GanttSheet.OwnerDraw;
            }
            set {
                GanttSheet.OwnerDraw = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="GanttSheetOwnerDraw"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the GanttSheetOwnerDraw property is changed on the control.")
        ]
        public event EventHandler GanttSheetOwnerDrawChanged {
            add {
                GanttSheet.OwnerDrawChanged += value;
            }
            remove {
                GanttSheet.OwnerDrawChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the Gantt sheet draws rows in owner draw mode.
        /// </summary>
        [
        Category("Behavior"),
        Description("Occurs when the Gantt sheet draws rows in owner draw mode.")
        ]
        public event DrawGanttSheetRowEventHandler DrawGanttSheetRow {
            add {
                GanttSheet.DrawRow += value;
            }
            remove {
                GanttSheet.DrawRow -= value;
            }
        }

        /// <summary>
        /// The height of activity bars.
        /// </summary>
        [
        Category("Layout"),
        Description("The height of activity bars."),
        AmbientValue(-1)
        ]
        public int ActivityBarHeight {
            get {
                // Read from the sheet.
                return GanttSheet.ActivityBarHeight;
            }
            set {
                // The bar height is held by the sheet.
                GanttSheet.ActivityBarHeight = value;
            }
        }

        private bool ShouldSerializeActivityBarHeight() {
            // These members delegate serialization and reset decisions to the sheet.
            return GanttSheet.ShouldSerializeActivityBarHeight();
        }

        /// <summary>
        /// Occurs when the <see cref="ActivityBarHeight"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the ActivityBarHeight property is changed on the control.")
        ]
        public event EventHandler ActivityBarHeightChanged {
            add {
                GanttSheet.ActivityBarHeightChanged += value;
            }
            remove {
                GanttSheet.ActivityBarHeightChanged -= value;
            }
        }

        /// <summary>
        /// The collection of styles for activities.
        /// </summary>
        [
        Category("Appearance"),
        Description("The collection of styles for activities."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor("ILOG.Views.Gantt.Windows.Forms.Design.ActivityBarStyleCollectionEditor",
               typeof(System.Drawing.Design.UITypeEditor)),
        MergableProperty(false)
        ]
        public ActivityBarStyleCollection ActivityBarStyles {
            // Returns the sheet's own collection.
            get {
                return GanttSheet.ActivityBarStyles;
            }
        }

        private bool ShouldSerializeActivityBarStyles() {
            // Decided by the sheet.
            return GanttSheet.ShouldSerializeActivityBarStyles();
        }

        /// <summary>
        /// Resets the styles for activities.
        /// </summary>
        public void ResetActivityBarStyles() {
            // DesignMode is passed so the sheet can reset the styles differently inside the
            // designer.
            GanttSheet.ResetActivityBarStyles(base.DesignMode);
        }

        /// <summary>
        /// The cursor used to indicate that an activity can be moved in
        /// the Gantt sheet.
        /// </summary>
        [
        Category("Behavior"),
        Browsable(true),
        Description("The cursor used to indicate that an activity can be moved in the Gantt sheet.")
        ]
        public Cursor MoveCursor {
            // Cursors are held by the sheet.
            get {
                // Read from the sheet.
                return GanttSheet.MoveCursor;
            }
            set {
                GanttSheet.MoveCursor = value;
            }
        }

        /// <summary>
        /// Cursor serialization and reset are delegated to the sheet.
        /// </summary>
        private bool ShouldSerializeMoveCursor() {
            return GanttSheet.ShouldSerializeMoveCursor();
        }

        /// <summary>
        /// Resetting delegates to the sheet so the designer and run time use the same default.
        /// </summary>
        private void ResetMoveCursor() {
            // Reset by the sheet.
            GanttSheet.ResetMoveCursor();
        }

        /// <summary>
        /// Occurs when the <see cref="MoveCursor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the MoveCursor property is changed on the control.")
        ]
        public event EventHandler MoveCursorChanged {
            add {
                GanttSheet.MoveCursorChanged += value;
            }
            remove {
                GanttSheet.MoveCursorChanged -= value;
            }
        }

        /// <summary>
        /// The cursor used to move an activity.
        /// </summary>
        [
        Category("Behavior"),
        Browsable(true),
        Description("The cursor used to move an activity.")
        ]
        public Cursor MoveActivityCursor {
            get {
                // Read from the sheet.
                return GanttSheet.MoveActivityCursor;
            }
            set {
                GanttSheet.MoveActivityCursor = value;
            }
        }

        private bool ShouldSerializeMoveActivityCursor() {
            // Decided by the sheet.
            return GanttSheet.ShouldSerializeMoveActivityCursor();
        }

        private void ResetMoveActivityCursor() {
            // Reset by the sheet.
            GanttSheet.ResetMoveActivityCursor();
        }

        /// <summary>
        /// The cursor used to resize an activity to the east.
        /// </summary>
        [
        Category("Behavior"),
        Browsable(true),
        Description("The cursor used to resize an activity to the east.")
        ]
        public Cursor SizeEastCursor {
            get {
                // Read from the sheet.
                return GanttSheet.SizeEastCursor;
            }
            set {
                GanttSheet.SizeEastCursor = value;
            }
        }

        private bool ShouldSerializeSizeEastCursor() {
            // Decided by the sheet.
            return GanttSheet.ShouldSerializeSizeEastCursor();
        }

        private void ResetSizeEastCursor() {
            // Reset by the sheet.
            GanttSheet.ResetSizeEastCursor();
        }

        /// <summary>
        /// Occurs when the <see cref="SizeEastCursor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the SizeEastCursor property is changed on the control.")
        ]
        public event EventHandler SizeEastCursorChanged {
            add {
                GanttSheet.SizeEastCursorChanged += value;
            }
            remove {
                GanttSheet.SizeEastCursorChanged -= value;
            }
        }

        /// <summary>
        /// The cursor used to resize an activity to the west.
        /// </summary>
        [
        Category("Behavior"),
        Browsable(true),
        Description("The cursor used to resize an activity to the west.")
        ]
        public Cursor SizeWestCursor {
            get {
                // Read from the sheet.
                return GanttSheet.SizeWestCursor;
            }
            set {
                GanttSheet.SizeWestCursor = value;
            }
        }

        private bool ShouldSerializeSizeWestCursor() {
            // Decided by the sheet.
            return GanttSheet.ShouldSerializeSizeWestCursor();
        }

        private void ResetSizeWestCursor() {
            // Reset by the sheet.
            GanttSheet.ResetSizeWestCursor();
        }

        /// <summary>
        /// Occurs when the <see cref="SizeWestCursor"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the SizeWestCursor property is changed on the control.")
        ]
        public event EventHandler SizeWestCursorChanged {
            add {
                GanttSheet.SizeWestCursorChanged += value;
            }
            remove {
                GanttSheet.SizeWestCursorChanged -= value;
            }
        }

        /// <summary>
        /// Indicates whether the vertical grid should be painted on non-row area of the Gantt sheet.
        /// </summary>
        [
        Category("Appearance"),
        Browsable(true),
        DefaultValue(false),
        Description("Indicates whether the vertical grid should be painted on non-row area of the Gantt sheet.")
        ]
        public bool VerticalGridToBottom {
            get {
                // Held by the sheet.
                return GanttSheet.VerticalGridToBottom;
            }
            set {
                GanttSheet.VerticalGridToBottom = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="VerticalGridToBottom"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the VerticalGridToBottom property is changed on the control.")
        ]
        public event EventHandler VerticalGridToBottomChanged {
            add {
                GanttSheet.VerticalGridToBottomChanged += value;
            }
            remove {
                GanttSheet.VerticalGridToBottomChanged -= value;
            }
        }

        /// <summary>
        /// The collection of vertical grids of the Gantt sheet.
        /// </summary>
        [
        Category("Appearance"),
        Description("The collection of vertical grids of the Gantt sheet."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(ILOG.Views.Gantt.Windows.Forms.Design.TimeGridCollectionEditor),
               typeof(System.Drawing.Design.UITypeEditor)),
        MergableProperty(false)
        ]
        public TimeGridCollection TimeGrids {
            get {
                // Returns the sheet's own collection.
                return GanttSheet.TimeGrids;
            }
        }

        private bool ShouldSerializeTimeGrids() {
            // Decided by the sheet.
            return GanttSheet.ShouldSerializeTimeGrids();
        }

        /// <summary>
        /// Reset is handled by the sheet.
        /// </summary>
        private void ResetTimeGrids() {
            // Reset by the sheet.
            GanttSheet.ResetTimeGrids();
        }

        /// <summary>
        /// Occurs before the time interval of an activity is changed using
        /// the mouse pointer.
        /// </summary>
        [
        Category("Behavior"),
        Description("Event fired before the time interval of an activity is changed using the mouse pointer.")
        ]
        public event BeforeEditActivityEventHandler BeforeEditActivity {
            add {
                GanttSheet.BeforeEditActivity += value;
            }
            remove {
                GanttSheet.BeforeEditActivity -= value;
            }
        }

        /// <summary>
        /// Occurs before the time interval of an activity is changed using
        /// the mouse pointer to check if the activity can be edited
        /// </summary>
        [
        Category("Behavior"),
        Description("Event fired before the time interval of an activity is changed using the mouse pointer to check if the activity can be edited")
        ]
        public event QueryActivityEditableEventHandler QueryActivityEditable {
            add {
                GanttSheet.QueryActivityEditable += value;
            }
            remove {
                GanttSheet.QueryActivityEditable -= value;
            }
        }

        /// <summary>
        /// Indicates whether selected rows should be painted on
        /// the Gantt sheet.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(true),
        Description("Indicates whether selected rows should be painted on the Gantt sheet.")
        ]
        public bool ShowSelectedRowsOnGanttSheet {
            get {
                // Held by the sheet.
                return GanttSheet.ShowSelectedRows;
            }
            set {
                GanttSheet.ShowSelectedRows = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="ShowSelectedRowsOnGanttSheet"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the ShowSelectedRowsOnGanttSheet property is changed on the control.")
        ]
        public event EventHandler ShowSelectedRowsOnGanttSheetChanged {
            add {
                GanttSheet.ShowSelectedRowsChanged += value;
            }
            remove {
                GanttSheet.ShowSelectedRowsChanged -= value;
            }
        }

        /// <summary>
        /// The collection of date indicators.
        /// </summary>
        [
        Category("Appearance"),
        Description("The collection of date indicators."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(ILOG.Views.Gantt.Windows.Forms.Design.DateIndicatorCollectionEditor),
               typeof(System.Drawing.Design.UITypeEditor)),
        MergableProperty(false)
        ]
        public DateIndicatorCollection DateIndicators {
            get {
                // Returns the sheet's own collection.
                return GanttSheet.DateIndicators;
            }
        }

        private bool ShouldSerializeDateIndicators() {
            // Decided by the sheet.
            return GanttSheet.ShouldSerializeDateIndicators();
        }

        /// <summary>
        /// Reset is handled by the sheet.
        /// </summary>
        private void ResetDateIndicators() {
            // Reset by the sheet.
            GanttSheet.ResetDateIndicators();
        }

        /// <summary>
        /// Indicates whether tooltips should be displayed using
        /// activity bar styles.
        /// </summary>
        [
        Category("Behavior"),
        DefaultValue(true),
        Description("Indicates whether tooltips should be displayed using activity bar styles.")
        ]
        public bool EnableStyleToolTips {
            get {
                // Held by the sheet.
                return GanttSheet.EnableStyleToolTips;
            }
            set {
                GanttSheet.EnableStyleToolTips = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="EnableStyleToolTips"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the EnableStyleToolTips property is changed on the control.")
        ]
        public event EventHandler EnableStyleToolTipsChanged {
            add {
                GanttSheet.EnableStyleToolTipsChanged += value;
            }
            remove {
                GanttSheet.EnableStyleToolTipsChanged -= value;
            }
        }

        /// <summary>
        /// The format of tooltip for activities.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Configures the string displayed in the tooltip when the mouse pointer
        /// is in an activity displayed by the Gantt sheet.
        /// </para>
        /// <para>
        /// The format of the string supports place holders of the form ${column-name}, where
        /// column-name is a mapping in the Activities.
        /// </para>
        /// <para>
        /// The following default name can also be used in the format:
        /// name, startTime, endTime, duration, wholeDays, style.
        /// </para>
        /// <para>
        /// For example the string "Activity's name is ${name}" will
        /// display "Activity's name is '<i>activity name</i>'" if its name is actually "activity name".
        /// </para>
        /// </remarks>
        [
        Category("Behavior"),
        Description("The format of tooltip for activities.")
        ]
        public String ActivityToolTip {
            get {
                // Held by the sheet.
                return GanttSheet.ActivityToolTip;
            }
            set {
                GanttSheet.ActivityToolTip = value;
            }
        }

        private bool ShouldSerializeActivityToolTip() {
            // Decided by the sheet.
            return GanttSheet.ShouldSerializeActivityToolTip();
        }

        /// <summary>
        /// Reset is handled by the sheet.
        /// </summary>
        private void ResetActivityToolTip() {
            // Reset by the sheet.
            GanttSheet.ResetActivityToolTip();
        }

        /// <summary>
        /// Occurs when the <see cref="ActivityToolTip"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the ActivityToolTip property is changed on the control.")
        ]
        public event EventHandler ActivityToolTipChanged {
            add {
                GanttSheet.ActivityToolTipChanged += value;
            }
            remove {
                GanttSheet.ActivityToolTipChanged -= value;
            }
        }

        /// <summary>
        /// Indicates whether tooltips should be displayed on activities.
        /// </summary>
        [
        Category("Behavior"),
        DefaultValue(true),
        Description("Indicates whether tooltips should be displayed on activities.")
        ]
        public bool ShowTooltips {
            get {
                // Held by the sheet.
                return GanttSheet.ShowTooltips;
            }
            set {
                GanttSheet.ShowTooltips = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="ShowTooltips"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the ShowTooltips property is changed on the control.")
        ]
        public event EventHandler ShowToolTipsChanged {
            add {
                GanttSheet.ShowToolTipsChanged += value;
            }
            remove {
                GanttSheet.ShowToolTipsChanged -= value;
            }
        }

        /// <summary>
        /// Indicates whether the user can modify the start time, end time
        /// or duration of the displayed activities with the mouse pointer.
        /// </summary>
        [
        Category("Behavior"),
        DefaultValue(true),
        Description("Indicates whether the user can modify the start time, end time or duration of the displayed activities with the mouse pointer.")
        ]
        public bool CanEditActivities {
            get {
                // Held by the sheet.
                return GanttSheet.CanEditActivities;
            }
            set {
                GanttSheet.CanEditActivities = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="CanEditActivities"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the CanEditActivities property is changed on the control.")
        ]
        public event EventHandler CanEditActivitiesChanged {
            add {
                GanttSheet.CanEditActivitiesChanged += value;
            }
            remove {
                GanttSheet.CanEditActivitiesChanged -= value;
            }
        }

        /// <summary>
        /// Indicates whether the modification of the time interval of an activity
        /// with the mouse pointer is instantaneous.
        /// </summary>
        [
        Category("Behavior"),
        DefaultValue(true),
        Description("Indicates whether the modification of the time interval of an activity with the mouse pointer is instantaneous.")
        ]
        public bool InstantEditing {
            get {
                // Held by the sheet.
                return GanttSheet.InstantEditing;
            }
            set {
                GanttSheet.InstantEditing = value;
            }
        }

        /// <summary>
        /// Occurs when the <see cref="InstantEditing"/> property is changed on
        /// the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the InstantEditing property is changed on the control.")
        ]
        public event EventHandler InstantEditingChanged {
            add {
                GanttSheet.InstantEditingChanged += value;
            }
            remove {
                GanttSheet.InstantEditingChanged -= value;
            }
        }

        /// <summary>
        /// The time unit used for snapping date and time values.
        /// </summary>
        [
        Category("Behavior"),
        DefaultValue(TimeUnit.Hour),
        Description("The time unit used for snapping date and time values.")
        ]
        public TimeUnit SnapUnit {
            get {
                // Held by the sheet.
                return GanttSheet.SnapUnit;
            }
            set {
                GanttSheet.SnapUnit = value;
            }
        }

        /// <inheritdoc/>
        [
        Browsable(true),
        DefaultValue(ScrollBarVisibility.Automatic),
        Category("Layout"),
        Description("The visibility of the vertical scrollbar."),
        Localizable(true)
        ]
        public ScrollBarVisibility VScrollBar {
            get {
                // Read from the sheet.
                return GanttSheet.VScrollBar;
            }
            set {
                // Only the sheet's vertical bar is exposed; the table's vertical bar is fixed in
                // the constructor.
                GanttSheet.VScrollBar = value;
            }
        }

        /// <summary>
        /// The number of animation steps when zooming.
        /// </summary>
        [
        Category("Behavior"),
        Description("The number of animation steps when zooming."),
        DefaultValue(0),
        Browsable(true)
        ]
        public int ZoomAnimationSteps {
            get {
                // Read from the scroll sheet.
                return _scrollSheet.ZoomAnimationSteps;
            }
            set {
                // The animation step count is held by the scroll sheet.
                _scrollSheet.ZoomAnimationSteps = value;
            }
        }

        /// <summary>
        /// Indicates if the user will handle the painting of time scale rows.
        /// </summary>
        [
        Category("Behavior"),
        Description("Indicates if the user will handle the painting of time scale rows."),
        DefaultValue(false),
        Localizable(true)
        ]
        public bool TimeScaleOwnerDraw {
            get {
                // Held by the time scale.
                return TimeScale.OwnerDraw;
            }
            set {
                TimeScale.OwnerDraw = value;
            }
        }

        /// <summary>
        /// Occurs when the time scale draws rows in owner draw mode.
        /// </summary>
        [
        Category("Behavior"),
        Description("Occurs when the time scale draws rows in owner draw mode.")
        ]
        public event DrawTimeScaleRowEventHandler DrawTimeScaleRow {
            add {
                TimeScale.DrawRow += value;
            }
            remove {
                TimeScale.DrawRow -= value;
            }
        }

        /// <summary>
        /// Occurs when the rows of the time scale have changed.
        /// </summary>
        [
        Category("TimeScale"),
        Description("Occurs when the rows of the time scale have changed.")
        ]
        public event EventHandler TimeScaleRowsChanged {
            add {
                TimeScale.RowsChanged += value;
            }
            remove {
                TimeScale.RowsChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the rows of the time scale must be recomputed.
        /// </summary>
        [
        Category("TimeScale"),
        Description("Occurs when the rows of the time scale must be recomputed.")
        ]
        public event EventHandler AdjustTimeScaleRows {
            add {
                TimeScale.AdjustRows += value;
            }
            remove {
                TimeScale.AdjustRows -= value;
            }
        }

        /// <summary>
        /// The collection of rows of the time scale.
        /// </summary>
        [
        Category("Appearance"),
        Description("The collection of rows of the time scale."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(TimeScaleRowCollectionEditor),
               typeof(System.Drawing.Design.UITypeEditor)),
        MergableProperty(false),
        ReadOnly(true),
        ]
        public TimeScaleRowCollection TimeScaleRows {
            get {
                // Returns the time scale's own collection.
                return TimeScale.Rows;
            }
        }

        private bool ShouldSerializeTimeScaleRows() {
            // Serialization of the time scale rows is decided by the time scale.
            return TimeScale.ShouldSerializeRows();
        }

        /// <summary>
        /// The policy used to handle the time scale rows.
        /// </summary>
        /// <remarks>
        /// The auto size value will choose the row policy depending
        /// on the visible width.
        /// </remarks>
        [
        Category("Appearance"),
        DefaultValue(TimeScaleRowPolicy.TwoRows),
        RefreshProperties(RefreshProperties.All),
        Description("The policy used to handle the time scale rows.")
        ]
        public TimeScaleRowPolicy TimeScaleRowPolicy {
            get {
                // Read from the time scale.
                return TimeScale.RowPolicy;
            }
            set {
                // Changing the policy can change the time scale height, and with it the table
                // header height.
                TimeScale.RowPolicy = value;
            }
        }

        /// <summary>
        /// Indicates whether the user can modify the zoom level of the time scale
        /// with the mouse pointer.
        /// </summary>
        [
        Category("Behavior"),
        Description("Indicates whether the user can modify the zoom level of the time scale with the mouse pointer."),
        Localizable(true),
        DefaultValue(true)
        ]
        public bool CanZoomTimeScale {
            get {
                // Held by the time scale.
                return TimeScale.CanZoom;
            }
            set {
                TimeScale.CanZoom = value;
            }
        }

        /// <summary>
        /// Indicates whether the user can pan the time scale with the mouse pointer.
        /// </summary>
        [
        Category("Behavior"),
        Description("Indicates whether the user can pan the time scale with the mouse pointer."),
        Localizable(true),
        DefaultValue(true)
        ]
        public bool CanPanTimeScale {
            get {
                // Held by the time scale.
                return TimeScale.CanPan;
            }
            set {
                TimeScale.CanPan = value;
            }
        }

        /// <summary>
        /// Indicates whether or not the separators of the time scale should be drawn.
        /// </summary>
        [
        Category("Appearance"),
        Description("Indicates whether or not the separators of the time scale should be drawn."),
        Localizable(true),
        DefaultValue(true)
        ]
        public bool PaintTimeScaleTicks {
            get {
                // Held by the time scale.
                return TimeScale.PaintTicks;
            }
            set {
                TimeScale.PaintTicks = value;
            }
        }

        /// <summary>
        /// Indicates whether the rows are visible.
        /// </summary>
        /// <param name="row">The index of the row.</param>
        public bool IsRowExpanded(int row) {
            // Expand and collapse calls act on table rows; the sheet follows the table's visible
            // rows.
            return GanttTable.IsRowExpanded(row);
        }

        /// <summary>
        /// Expands the specified row.
        /// </summary>
        /// <param name="row">The index of the row to expand.</param>
        /// <seealso cref="ILOG.Views.Windows.Forms.TreeTable"/>
        public void ExpandRow(int row) {
            // Expands through the table; the sheet shows the matching rows.
            GanttTable.ExpandRow(row);
        }

        /// <summary>
        /// Collapses the specified row.
        /// </summary>
        /// <param name="row">The index of the row to collapse.</param>
        /// <seealso cref="ILOG.Views.Windows.Forms.TreeTable"/>
        public void CollapseRow(int row) {
            // Collapses through the table; the sheet hides the matching rows.
            GanttTable.CollapseRow(row);
        }

        /// <summary>
        /// Expands the specified node and all its children.
        /// </summary>
        /// <param name="row">The index of the node to expand.</param>
        /// <seealso cref="ILOG.Views.Windows.Forms.TreeTable"/>
        public void ExpandAll(int row) {
            // Expands through the table, including all children of the row.
            GanttTable.ExpandAll(row);
        }

        /// <summary>
        /// Collapses the specified node and all its children.
        /// </summary>
        /// <param name="row">The index of the node to collapse.</param>
        /// <seealso cref="ILOG.Views.Windows.Forms.TreeTable"/>
        public void CollapseAll(int row) {
            // Collapses through the table, including all children of the row.
            GanttTable.CollapseAll(row);
        }

        /// <summary>
        /// Recursively expands from the root to the last row
        /// of all nodes in the hierarchy.
        /// </summary>
        public void ExpandAll() {
            // Expands the whole hierarchy through the table.
            GanttTable.ExpandAll();
        }

        /// <summary>
        /// Collapse nodes to show only the root.
        /// </summary>
        public void CollapseAll() {
            // Collapses through the table so only the root remains.
            GanttTable.CollapseAll();
        }

        /// <summary>
        /// Expands or collapse nodes below the specified level to displayed only
        /// the nodes above.
        /// </summary>
        /// <param name="level">the maximum level of nodes.
        /// The root node has the level number 0.</param>
        public void ShowOutlineLevel(int level) {
            // Level 0 is the root.
            GanttTable.ShowOutlineLevel(level);
        }

        /// <inheritdoc/>
        [
        Browsable(false),
        ReadOnly(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public TimeScale TimeScale {
            get {
                // Reached through the scroll sheet.
                return _scrollSheet.TimeScale;
            }
        }

        /// <summary>
        /// The time controller for the control.
        /// </summary>
        [
        Category("Data"),
        Description("The time controller for the chart."),
        RefreshProperties(RefreshProperties.All)
        ]
        public ITimeLine TimeLine {
            get {
                // Never null after construction.
                return _timeLine;
            }
            set {
                // In design mode, check that the new time line does not lead back to this chart
                // through a chain of time lines before wiring it in.
                if (base.DesignMode) {
                    // This check runs before any state changes, so a rejected value leaves the
                    // previous time line in place.
                    TimeControl.CheckForTimeLineCycles(this, value);
                }

                // Detach from the previous time line first, so a replaced time line can no longer
                // raise events on this chart or reset it when disposed.
                if (_timeLine is IComponent) {
                    ((IComponent)_timeLine).Disposed -= 
                        new EventHandler(DetachTimeLine);
                }
                // The null check is needed only on the first call from the constructor, when no
                // time line exists yet.
                if (_timeLine != null) {
                    _timeLine.TimeLineChanging -= 
                        new TimeLineChangeEventHandler(TimeLineIsChanging);
                    _timeLine.TimeLineChanged -= 
                        new TimeLineChangeEventHandler(TimeLineHasChanged);
                }

                // A null value is never stored. It installs a fresh LinearTimeLine and marks it as
                // the chart's own, which ShouldSerializeTimeLine, ShouldSerializeFirstVisibleTime
                // and ShouldSerializeVisibleDuration depend on.
                if (value == null) {
                    // Every null assignment creates a new instance; earlier default time lines are
                    // not reused.
                    value = new LinearTimeLine();
                    _defaultTimeLine = true;
                }
                else {
                    _defaultTimeLine = false;
                }

                _timeLine = value;

                // If an external time line component is disposed, DetachTimeLine falls back to a
                // default time line so the chart never keeps a disposed one.
                if (_timeLine is IComponent) {
                    ((IComponent)_timeLine).Disposed += 
                        new EventHandler(DetachTimeLine);
                }

                _timeLine.TimeLineChanging += 
                    new TimeLineChangeEventHandler(TimeLineIsChanging);
                _timeLine.TimeLineChanged += 
                    new TimeLineChangeEventHandler(TimeLineHasChanged);
                // The scroll sheet is given the same time line, so the chart and its sheet always
                // scroll and zoom together.
                _scrollSheet.TimeLine = value;

                // Raised on every assignment, including null, even when no time change happened.
                OnTimeLineChanged(new TimeLineChangeEventArgs());
            }
        }

        /// <summary>
        /// Only an external time line is written out by the designer; the built-in default is
        /// recreated by the constructor.
        /// </summary>
        private bool ShouldSerializeTimeLine() {
            // Written only for an external time line.
            return !_defaultTimeLine;
        }

        private void ResetTimeLine() {
            // Reset installs the default time line.
            TimeLine = null;
        }

        /// <summary>
        /// Runs when an external time line component is disposed. Assigning null installs a new
        /// default time line.
        /// </summary>
        private void DetachTimeLine(object sender, EventArgs e) {
            // Installs a fresh default time line.
            TimeLine = null;
        }

        /// <summary>
        /// Keeps the table column header as tall as the time scale so the first rows of both parts
        /// line up.
        /// </summary>
        private void TimeScaleSizeChanged(object sender, EventArgs e) {
            // Header height follows the time scale height.
            _table.ColumnHeaderHeight = TimeScale.Height;
        }

        /// <summary>
        /// Occurs when the GanttModel property is changing on the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the GanttModel property is changing on the control.")
        ]
        public event System.EventHandler GanttModelChanging;

        /// <summary>
        /// Occurs when the GanttModel property has changed on the control.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the GanttModel property has changed on the control.")
        ]
        public event System.EventHandler GanttModelChanged;

        /// <summary>
        /// The Gantt data model from which the chart will take its contents.
        /// </summary>
        [
        Category("Data"),
        Description("The Gantt data model for the chart.")
        ]
        public IGanttModel GanttModel {
            get {
                // Held by the table.
                return _table.GanttModel;
            }
            set {
                // The table raises the changing and changed events that the chart forwards.
                _table.GanttModel = value;
            }
        }

        private bool ShouldSerializeGanttModel() {
            // The GanttModel is held by the table; the chart only forwards to it and re-raises its
            // change events.
            return _table.ShouldSerializeGanttModel();
        }

        private void ResetGanttModel() {
            // Reset by the table.
            _table.ResetGanttModel();
        }

        /// <summary>
        /// Raises the GanttModelChanging event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnGanttModelChanging(EventArgs e) {
            // Raised before the table switches models.
            if (GanttModelChanging != null)
                GanttModelChanging(this, e);
        }

        /// <summary>
        /// Raises the GanttModelChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnGanttModelChanged(EventArgs e) {
            // Raised after the table has switched models.
            if (GanttModelChanged != null)
                GanttModelChanged(this, e);
        }

        /// <summary>
        /// Begins an update by suspending refreshes for the control.
        /// </summary>
        public void BeginUpdate() {
            // Both parts are suspended; calls must be paired with EndUpdate.
            _table.BeginUpdate();
            _scrollSheet.BeginUpdate();
        }

        /// <summary>
        /// Resumes normal refreshing of the control.
        /// </summary>
        public void EndUpdate() {
            // Resumes refreshing in the same order as BeginUpdate.
            _table.EndUpdate();
            _scrollSheet.EndUpdate();
        }

        /// <summary>
        /// Creates an image for the entire control.
        /// </summary>
        /// <returns>
        /// An image for the whole control.
        /// </returns>
        public Image ToImage() {
            // Defaults to 32 bits per pixel with alpha.
            return ToImage(System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Creates an image for the entire control with the specified
        /// format.
        /// </summary>
        /// <param name="format">The pixel format.</param>
        /// <returns>
        /// An image for the whole control.
        /// </returns>
        public Image ToImage(System.Drawing.Imaging.PixelFormat format) {
            // A handle is needed before the children can render. A zero-sized client area returns
            // null instead of an image.
            if (!IsHandleCreated) {
                CreateControl();
            }
            // A zero width or zero height returns null rather than an empty bitmap.
            if (ClientSize.Width == 0 || ClientSize.Height == 0) {
                return null;
            }
            // The client area is composed from each part's own image placed at that part's
            // position, then the splitter is filled with the control colour.
            Bitmap image = new Bitmap(ClientSize.Width, ClientSize.Height, format);
            Graphics graphics = Graphics.FromImage(image);
            // The clip is set to the whole client area before the parts are drawn.
            using (PaintEventArgs pe = new PaintEventArgs(graphics, ClientRectangle)) {
                graphics.Clip = new Region(pe.ClipRectangle);
                using (Image scrollSheetImage = _scrollSheet.ToImage(format)) {
                    // A hidden table contributes no image; only the sheet and the splitter are
                    // drawn.
                    using (Image tableImage =
                        _table.Visible ? _table.ToImage(format) : null) {
                        // In right-to-left layout the sheet starts at the left edge and the table
                        // is drawn at its own Left. Otherwise the table is at 0 and the sheet at
                        // its Left.
                        if (RightToLeft == RightToLeft.Yes) {
                            if (scrollSheetImage != null)
                                graphics.DrawImage(scrollSheetImage, 0, 0);
                            if (tableImage != null) {
                                graphics.DrawImage(tableImage, _table.Left, 0);
                            }
                        }
                        else {
                            if (tableImage != null)
                                graphics.DrawImage(tableImage, 0, 0);
                            if (scrollSheetImage != null) {
                                graphics.DrawImage(scrollSheetImage, _scrollSheet.Left, 0);
                            }
                        }
                        // The splitter area is filled with the system control colour, not the
                        // splitter's own BackColor.
                        graphics.FillRectangle(SystemBrushes.Control, _splitter.Bounds);
                    }
                }
            }
            // The caller owns the returned bitmap.
            return image;
        }

        ///////////////////////////////////////////////////////////////////
        // Row controller

        /// <summary>
        /// Occurs when the row controller changes.
        /// </summary>
        [
        Category("Property Changed"),
        Description("Occurs when the row controller changes.")
        ]
        public event RowControllerChangeEventHandler RowControllerChanged;

        /// <summary>
        /// Explicit implementation that forwards to the table, which acts as the row controller.
        /// </summary>
        bool IRowController.FirstVisibleRowAdjusting {
            // Read from the table.
            get {
                // Read from the table.
                return _table.FirstVisibleRowAdjusting;
            }
            // Forwarded to the table so the row-adjusting state is shared by both parts.
            set {
                // Written to the table.
                _table.FirstVisibleRowAdjusting = value;
            }
        }

        /// <summary>
        /// Indicates the first visible row in the Gantt chart.
        /// </summary>
        /// <value>The default value is 0.</value>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int FirstVisibleRow {
            // Read from the table.
            get {
                // Held by the table.
                return _table.FirstVisibleRow;
            }
            // Written to the table.
            set {
                // Setting the first visible row on the table also scrolls the sheet, since the
                // table is its row controller.
                _table.FirstVisibleRow = value;
            }
        }

        /// <summary>
        /// Indicates the current row displayed by the Gantt chart.
        /// </summary>
        /// <value>The default value is 0.</value>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int CurrentRow {
            // Read from the table.
            get {
                // Held by the table.
                return _table.CurrentRow;
            }
            // Written to the table.
            set {
                // The current row is held by the table.
                _table.CurrentRow = value;
            }
        }

        /// <summary>
        /// Disables the selection.
        /// </summary>
        /// <remarks>
        /// Enable to change the selection by the application,
        /// disable to change the selection by the user (e.g.
        /// using keyboard or mouse).
        /// </remarks>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool SelectionAdjusting {
            // Read from the table.
            get {
                // Held by the table.
                return GanttTable.SelectionAdjusting;
            }
            // Written to the table.
            set {
                // The flag is held by the table.
                GanttTable.SelectionAdjusting = value;
            }
        }

        /// <summary>
        /// Occurs when the selection has changed on the control.
        /// </summary>
        /// <remarks>
        /// Specify a delegate for this event in order to know when the user has changed
        /// the selection, either by clicking on a row in the table, or by using the
        /// keyboard.
        /// </remarks>
        [
        Category("Behavior"),
        Description("Occurs when the selection has changed on the control.")
        ]
        public event TableSelectionChangedEventHandler SelectionChanged {
            add {
                // Subscribers are attached to the table, which is therefore the sender.
                GanttTable.SelectionChanged += value;
            }
            remove {
                GanttTable.SelectionChanged -= value;
            }
        }

        /// <summary>
        /// Returns the indices of the currently selected rows.
        /// </summary>
        /// <returns>
        /// A sorted array of integers representing the selected indices.
        /// </returns>
        public int[] GetSelection() {
            // The selection is owned by the table; the sheet only displays it.
            return _table.GetSelection();
        }

        /// <summary>
        /// Defines a selection over an interval of rows.
        /// </summary>
        /// <param name = "index0">The start of the interval of rows to select.</param>
        /// <param name = "index1">The end of the interval of rows to select.</param>
        /// <remarks>
        /// <para>Use this method to replace the current selection.</para>
        /// <para>
        /// It is equivalent to calling <see cref="ClearSelection"/> then <see cref="AddSelectionInterval"/>.
        /// </para>
        /// </remarks>
        public void SetSelectionInterval(int index0, int index1) {
            // Every selection call is forwarded to the table, so the sheet repaints from the
            // table's state.
            _table.SetSelectionInterval(index0, index1);
        }

        /// <summary>
        /// Adds an interval of rows to the selection.
        /// </summary>
        /// <param name = "index0">the start of the interval of rows to add to the
        /// already selected rows</param>
        /// <param name = "index1">the end of the interval of rows to add to the already selected rows</param>
        public void AddSelectionInterval(int index0, int index1) {
            // Adds to the table's selection.
            _table.AddSelectionInterval(index0, index1);
        }

        /// <summary>
        /// Removes an interval of rows from the current selection.
        /// </summary>
        /// <param name = "index0">the first index of the interval to remove from the current
        /// selection</param>
        /// <param name = "index1">the last index of the interval to remove from the current
        /// selection</param>
        /// <remarks>
        /// When removing a selection interval the anchor
        /// is clipped to fit.
        /// </remarks>
        public void RemoveSelectionInterval(int index0, int index1) {
            // Removes from the table's selection.
            _table.RemoveSelectionInterval(index0, index1);
        }

        /// <summary>
        /// Marks a row in the list as selected.
        /// </summary>
        /// <param name = "row">the index of the row in the table to mark as selected</param>
        /// <param name = "value"><c>true</c> to select the specified row, <c>false</c> to deselect
        /// the specified row.</param>
        public void SetSelected(int row, bool value) {
            // Applied to the table.
            _table.SetSelected(row, value);
        }

        /// <summary>
        /// Returns <c>true</c> if the specified row represents a selected item.
        /// </summary>
        /// <param name = "row">the index of the row to check.</param>
        /// <returns><c>true</c> if the specified row is currently selected, otherwise <c>false</c>.</returns>
        public bool IsSelected(int row) {
            // Read from the table.
            return _table.IsSelected(row);
        }

        /// <summary>
        /// Deselects all rows.
        /// </summary>
        public void ClearSelection() {
            // Clears the table's selection.
            _table.ClearSelection();
        }

        /// <summary>
        /// Returns the distance from the top of the control to 
        /// the top of the row.
        /// </summary>
        /// <returns>the distance from the top of the control to the
        /// top of the row, or -1 if the index is invalid.
        /// </returns>
        public int GetRowPosition(int row) {
            // Positions and heights come from the table and also apply to the sheet's rows.
            return _table.GetRowPosition(row);
        }

        /// <summary>
        /// Returns the height of the row at the specified index.
        /// </summary>
        /// <param name = "row">The index of the row.</param>
        /// <returns>the height at the specified row, or -1 if
        /// the index is invalid</returns>
        /// <seealso cref="SetRowHeight(int,int) method">SetRowHeight() method.</seealso>
        /// <seealso cref="SetRowHeights(int) method">SetRowHeights() method.</seealso>
        public int GetRowHeight(int row) {
            // Read from the table.
            return _table.GetRowHeight(row);
        }

        /// <summary>
        /// Sets the height for the specified row.
        /// </summary>
        /// <param name = "row">The index of the row.</param>
        /// <param name = "height">the new row height.</param>
        public void SetRowHeight(int row, int height) {
            // A height set on the table row also applies to the matching sheet row.
            _table.SetRowHeight(row, height);
        }

        /// <summary>
        /// Sets all the rows to the specified height.
        /// </summary>
        /// <param name = "height">the new row height.</param>
        public void SetRowHeights(int height) {
            // Sets every row height on the table.
            _table.SetRowHeights(height);
        }

        /// <summary>
        /// Returns the number of visible rows in the table.
        /// </summary>
        /// <returns>the number of visible rows in the table.</returns>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int RowCount {
            get {
                // The count comes from the table.
                return _table.RowCount;
            }
        }

        /// <summary>
        /// Returns the value of the row at the specified row.
        /// </summary>
        /// <param name = "index">The row index of the value.</param>
        /// <returns>the value in the the row at the specified row.</returns>
        public object GetValueAt(int index) {
            // Values are read from the table's rows.
            return _table.GetValueAt(index);
        }

        /// <summary>
        /// Returns the row index of the row containing the given value.
        /// </summary>
        /// <returns>
        /// the index of the row containing the specified value.
        /// </returns>
        public int IndexOfRow(Object row) {
            // The index is resolved by the table.
            return _table.IndexOfRow(row);
        }

        /// <summary>
        /// Clicks on the sheet or the time scale keep keyboard focus on the table, which handles
        /// row navigation.
        /// </summary>
        private void ScrollGanttSheetMouseDown(object sender,
                                               MouseEventArgs e) {
            // Focus is moved only if the table does not already have it.
            if (!_table.Focused)
                _table.Focus();
        }

        /// <summary>
        /// Re-raised with the chart as the sender.
        /// </summary>
        private void RowControllerHasChanged(object sender,
                                             RowControllerChangeEventArgs e) {
            if (RowControllerChanged != null) {
                // Raised with this chart as the sender.
                RowControllerChanged(this, e);
            }
        }

        private void GanttModelIsChanging(object sender, 
                                          EventArgs e) {
            // Re-raised with this chart as the sender.
            OnGanttModelChanging(e);
        }

        private void GanttModelHasChanged(object sender,
                                          EventArgs e) {
            // Forwards the table's changed event.
            OnGanttModelChanged(e);
        }

        ///////////////////////////////////////////////////////////////////
        // Events

        /// <summary>
        /// Occurs when the time line has changed, for example when the first
        /// visible time has changed or the sheet has zoomed.
        /// </summary>
        [
        Category("Time"),
        Description("Occurs when the time line has changed, for example when the first visible time has changed or the sheet has zoomed.")
        ]
        public event TimeLineChangeEventHandler TimeLineChanged;

        /// <summary>
        /// Occurs when the time line is changing, for example when
        /// the first visible time is changing or the sheet is zooming.
        /// </summary>
        [
        Category("Time"),
        Description("Occurs when the time line is changing, for example when the first visible time is changing or the sheet is zooming.")
        ]
        public event TimeLineChangeEventHandler TimeLineChanging;

        /// <summary>
        /// Occurs when the visible time duration has changed.
        /// </summary>
        [
        Category("Time"),
        Description("Occurs when the visible time duration has changed.")
        ]
        public event EventHandler VisibleDurationChanged;

        /// <summary>
        /// Occurs when the visible width has changed.
        /// </summary>
        [
        Category("Time"),
        Description("Occurs when the visible width has changed.")
        ]
        public event EventHandler VisibleWidthChanged;

        ///////////////////////////////////////////////////////////////////
        // ITimeLine

        double ITimeLine.GetUnits(System.DateTime reference,
                                  System.DateTime time) {
            // The ITimeLine members are explicit and forward to the current time line, which is
            // never null once the constructor has run.
            return _timeLine.GetUnits(reference, time);
        }

        System.DateTime ITimeLine.GetTime(System.DateTime reference,
                                          double units) {
            // Forwarded from the current time line.
            return _timeLine.GetTime(reference, units);
        }

        System.DateTime ITimeLine.GetNextTime(System.DateTime time) {
            // Forwarded from the current time line.
            return _timeLine.GetNextTime(time);
        }

        System.DateTime ITimeLine.GetPreviousTime(System.DateTime time) {
            // Forwarded from the current time line.
            return _timeLine.GetPreviousTime(time);
        }

        /// <summary>
        /// Forwarded from the current time line.
        /// </summary>
        bool ITimeLine.IsLinear {
            get {
                return _timeLine.IsLinear;
            }
        }

        /// <summary>
        /// Forwarded from the current time line.
        /// </summary>
        double ITimeLine.GetSizeOf(System.TimeSpan duration) {
            return _timeLine.GetSizeOf(duration);
        }

        void ITimeLine.SetTimeInterval(System.DateTime startTime,
                                       System.DateTime endTime,
                                       float width) {
            // Applied to the current time line, which may be shared.
            _timeLine.SetTimeInterval(startTime, endTime, width);
        }

        bool ITimeLine.Adjusting {
            get {
                // Read from the current time line.
                return _timeLine.Adjusting;
            }
            set {
                // Set on the current time line.
                _timeLine.Adjusting = value;
            }
        }

        /// <summary>
        /// Forwards the time line's changing notification with this chart as the sender, so
        /// handlers never see the inner time line object.
        /// </summary>
        private void TimeLineIsChanging(object sender,
                                        TimeLineChangeEventArgs e) {
            // Raised only when a handler is attached.
            if (TimeLineChanging != null)
                TimeLineChanging(this, e);
        }

        private void OnTimeLineChanged(TimeLineChangeEventArgs e) {
            // Raised only when a handler is attached.
            if (TimeLineChanged != null)
                TimeLineChanged(this, e);
        }

        private void TimeLineHasChanged(object sender,
                                        TimeLineChangeEventArgs e) {
            // Events from the current time line are forwarded through the same path as the
            // notification raised after an assignment.
            OnTimeLineChanged(e);
        }

        private void DurationHasChanged(object sender,
                                        EventArgs e) {
            // Forwarded from the scroll sheet with this chart as the sender.
            if (VisibleDurationChanged != null)
                VisibleDurationChanged(this, e);
        }

        private void VisibleWidthHasChanged(object sender,
                                            EventArgs e) {
            // Forwarded from the scroll sheet with this chart as the sender.
            if (VisibleWidthChanged != null)
                VisibleWidthChanged(this, e);
        }

        /// <summary>
        /// The first visible time for the chart.
        /// </summary>
        [
        Category("Time"),
        Description("The first visible time for the chart."),
        Localizable(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public DateTime FirstVisibleTime {
            get {
                // Read from the current time line.
                return _timeLine.FirstVisibleTime;
            }
            // Writes to the current time line, which may be shared with other controls.
            set {
                _timeLine.FirstVisibleTime = value;
            }
        }

        /// <summary>
        /// The first visible time is serialized only while the chart owns its default time line.
        /// With an external time line, that time line holds the value.
        /// </summary>
        private bool ShouldSerializeFirstVisibleTime() {
            // Written only with the default time line.
            return _defaultTimeLine;
        }

        /// <summary>
        /// The visible duration of the chart.
        /// </summary>
        [
        Category("Time"),
        Description("The visible duration of the chart."),
        Localizable(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public TimeSpan VisibleDuration {
            get {
                // Read from the scroll sheet.
                return _scrollSheet.VisibleDuration;
            }
            set {
                // Goes through the scroll sheet so the time scale and the sheet are updated
                // together.
                _scrollSheet.VisibleDuration = value;
            }
        }

        /// <summary>
        /// The same rule applies as for FirstVisibleTime: the duration belongs to the external time
        /// line when one is set.
        /// </summary>
        private bool ShouldSerializeVisibleDuration() {
            // Written only with the default time line.
            return _defaultTimeLine;
        }

        /// <summary>
        /// The last visible time of the chart.
        /// </summary>
        [
        Category("Time"),
        Description("The last visible time of the chart."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        RefreshProperties(RefreshProperties.All)
        ]
        public DateTime LastVisibleTime {
            get {
                // Read from the time scale.
                return TimeScale.LastVisibleTime;
            }
            set {
                // Delegated to the time scale.
                TimeScale.LastVisibleTime = value;
            }
        }

        /// <summary>
        /// The visible time interval of the time scale.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public DateTimeInterval VisibleTimeInterval {
            get {
                // Read from the time scale.
                return TimeScale.VisibleTimeInterval;
            }
            set {
                // Delegated to the time scale.
                TimeScale.VisibleTimeInterval = value;
            }
        }

        /// <summary>
        /// The scrollable width is the width of the sheet's time rectangle, not of the whole
        /// control.
        /// </summary>
        int ITimeScrollable.VisibleWidth {
            get {
                // The width of the sheet's time rectangle.
                return GanttSheet.TimeRectangle.Width;
            }
        }

        /// <summary>
        /// The scrolling time bounds of the Gantt sheet.
        /// </summary>
        [
        Category("Data"),
        Description("The scrolling time bounds of the Gantt sheet."),
        RefreshProperties(RefreshProperties.All)
        ]
        public ITimeRange TimeBounds {
            get {
                // Read from the sheet.
                return GanttSheet.TimeBounds;
            }
            set {
                // The scrolling bounds live on the sheet.
                GanttSheet.TimeBounds = value;
            }
        }

        private bool ShouldSerializeTimeBounds() {
            // Serialization of the bounds is decided by the sheet.
            return GanttSheet.ShouldSerializeTimeBounds();
        }

        private void ResetTimeBounds() {
            // Reset by the sheet.
            GanttSheet.ResetTimeBounds();
        }

        /// <summary>
        /// The right and left margin for time scrolling.
        /// </summary>
        [
        Category("Behavior"),
        DefaultValue(TimeScrollBar.DefaultTimeMargin),
        Description("The right and left margin for time scrolling."),
        RefreshProperties(RefreshProperties.All),
        Localizable(true)
        ]
        public int TimeMargin {
            get {
                // Read from the sheet.
                return GanttSheet.TimeMargin;
            }
            set {
                // The time margin is held by the sheet.
                GanttSheet.TimeMargin = value;
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseWheel(MouseEventArgs e) {
            // Control plus the wheel zooms: a positive delta zooms in, and any other delta, zero
            // included, zooms out. Without Control the wheel is left to the base handling.
            base.OnMouseWheel(e);
            // ModifierKeys is the live keyboard state, read when the wheel event is handled.
            if ((ModifierKeys & Keys.Control) != 0) {
                if (e.Delta > 0) {
                    // Each wheel notch with Control held zooms in by one step.
                    ZoomIn();
                }
                else {
                    // Each notch the other way zooms out by one step.
                    ZoomOut();
                }
            }
        }

        /// <summary>
        /// The point is in chart coordinates. It goes to the first visible part that contains it,
        /// translated into that part's coordinates; the table is tried first. A point on the
        /// splitter reaches no part.
        /// </summary>
        internal void OnImageClick(Point pt) {
            // A hidden table is skipped, so a click in its area can fall through to the sheet.
            if (_table.Visible) {
                if (_table.Bounds.Contains(pt)) {
                    // Translated into table coordinates before being passed on.
                    pt.Offset(-_table.Left, -_table.Top);
                    _table.OnImageClick(pt);
                    return;
                }
            }
            // A hidden sheet is skipped as well.
            if (_scrollSheet.Visible) {
                if (_scrollSheet.Bounds.Contains(pt)) {
                    // Translated into sheet coordinates before being passed on.
                    pt.Offset(-_scrollSheet.Left, -_scrollSheet.Top);
                    _scrollSheet.OnImageClick(pt);
                    return;
                }
            }
        }

        /// <summary>
        /// Moves the selection up one row and makes it visible.
        /// </summary>
        public void ScrollUp() {
            // Vertical movement is driven by the table and followed by the sheet.
            GanttTable.ScrollUp();
        }

        /// <summary>
        /// Moves the selection down one row and makes it visible.
        /// </summary>
        public void ScrollDown() {
            // Moves by one row through the table.
            GanttTable.ScrollDown();
        }

        /// <summary>
        /// Moves the selection up one page and makes it visible.
        /// </summary>
        public void PageUp() {
            // Moves by one page through the table.
            GanttTable.PageUp();
        }

        /// <summary>
        /// Moves the selection down one page and makes it visible.
        /// </summary>
        public void PageDown() {
            // Paging is driven by the table and followed by the sheet.
            GanttTable.PageDown();
        }
        
        /// <summary>
        /// Removes activities of all currently selected rows and removes those rows.
        /// </summary>
        public void RemoveSelectedRows() {
            // Row removal goes through the table, which owns the rows.
            GanttTable.RemoveSelectedRows();
        }
        
        /// <summary>
        /// Copies the selection to the clipboard and
        /// removes the corresponding rows.
        /// </summary>
        public void CutToClipboard() {
            // Cutting goes through the table, which owns the rows.
            GanttTable.CutToClipboard();
        }
        
        /// <summary>
        /// Copies the selection to the clipboard.
        /// </summary>
        public void CopyToClipboard() {
            // Copying goes through the table.
            GanttTable.CopyToClipboard();
        }

        /// <summary>
        /// Inserts the content of the clipboard as rows starting from the current row.
        /// </summary>
        public void PasteFromClipboard() {
            // Pasting inserts at the table's current row.
            GanttTable.PasteFromClipboard();
        }

        /// <summary>
        /// Makes the gantt sheet zoom in.
        /// </summary>
        public void ZoomIn() {
            // Zooming is driven by the time scale, which updates the shared time line.
            TimeScale.ZoomIn();
        }

        /// <summary>
        /// Makes the gantt sheet zoom out.
        /// </summary>
        public void ZoomOut() {
            // Zooming out is driven by the time scale.
            TimeScale.ZoomOut();
        }

        /// <summary>
        /// Makes the scrollbar scroll left.
        /// </summary>
        public void ScrollLeft() {
            // Horizontal scrolling goes through the scroll sheet.
            ScrollGanttSheet.ScrollLeft();
        }

        /// <summary>
        /// Makes the scrollbar scroll right.
        /// </summary>
        public void ScrollRight() {
            // Horizontal scrolling goes through the scroll sheet.
            ScrollGanttSheet.ScrollRight();
        }

        /// <summary>
        /// Zooms to a visible duration value which depends on the bounds
        /// of activities.
        /// </summary>
        /// <param name="animate">The flag to animate the zooming.</param>
        public void ZoomToFit(bool animate) {
            // Fit-to-content is computed by the sheet from its activities.
            GanttSheet.ZoomToFit(animate);
        }

        /// <summary>
        /// Scrolls the table if the specified row is not visible.
        /// </summary>
        /// <param name="rowIndex">the index of the row to make visible.</param>
        public void EnsureRowVisible(int rowIndex) {
            // Scrolls the table, and the sheet follows through the row controller.
            GanttTable.EnsureRowVisible(rowIndex);
        }

    }
}
