/*
 * Supplies the tree table's appearance and layout settings: selection colors, owner drawing,
 * border, grid lines, fonts, header sizes, preferred row and column sizes, and the scrollbars.
 * Most public setters follow one pattern: store the value only when it differs, then repaint or
 * recompute scrolling as needed, then raise a matching change event that FireEvent looks up in the
 * control's Events list by key. A negative backing value for the column header height or the
 * preferred row height means automatic, and the effective value is then derived from the fonts.
 * Font changes reach AdjustRowHeights, which measures the font and rescales rows while the row
 * height is automatic. Scrolling centers on UpdateScroll, which is guarded against re-entry and
 * recomputes scrollbar visibility, then the horizontal and vertical ranges, then the edit
 * control's position.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;
using System.Windows.Forms;
using ILOG.Views.Windows.Forms.Design;
using ILOG.Views.Internal;


namespace ILOG.Views.Windows.Forms
{
    ////////////////////////////////////////////////////////////////////////
    //// Control
    public partial class TreeTable 
        : Control, IRowController, ISupportInitialize
    {
        /// <summary>
        /// The setter compares before storing, so assigning the same color again neither repaints
        /// nor raises SelectionBackColorChanged; the designer treats the system Highlight color as
        /// the default and does not write it out.
        /// </summary>
        [Category("Colors")]
        [DefaultValue(typeof(Color), "Highlight")]
        [LocalizableAttribute(true)]
        [Description("The background color of selected rows.")]
        public Color SelectionBackColor
        {
            get
            {
                return _selectionBackColor;
            }
            set
            {
                if(_selectionBackColor != value)
                {
                    _selectionBackColor = value;
                    // Invalidation is queued before the event is raised, so the repaint is still
                    // requested if a handler throws.
                    InternalInvalidate();
                    OnSelectionBackColorChanged(EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Handlers are stored in the component's Events list under a key object rather than in a
        /// delegate field; add, remove and OnSelectionBackColorChanged must all use the same key,
        /// or handlers are never found by FireEvent.
        /// </summary>
        [Description("Occurs when the SelectionBackColor property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler SelectionBackColorChanged
        {
            add
            {
                Events.AddHandler(EventSelectionBackColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventSelectionBackColorChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the SelectionBackColorChanged event.
        /// </summary>
        protected virtual void OnSelectionBackColorChanged(EventArgs e)
        {
            // An override that does not call this base method stops every subscriber from
            // receiving the event.
            FireEvent(EventSelectionBackColorChanged, e);
        }

        /// <summary>
        /// Same pattern as SelectionBackColor: an unchanged value is ignored, and a new one
        /// repaints before SelectionForeColorChanged is raised; the default is the system
        /// HighlightText color.
        /// </summary>
        [Description("The foreground color of selected rows.")]
        [DefaultValue(typeof(Color), "HighlightText")]
        [Category("Colors")]
        [LocalizableAttribute(true)]
        public Color SelectionForeColor
        {
            get
            {
                return _selectionForeColor;
            }
            set
            {
                if(_selectionForeColor != value)
                {
                    _selectionForeColor = value;
                    InternalInvalidate();
                    OnSelectionForeColorChanged(EventArgs.Empty);
                }
            }
        }
        
        [Description("Occurs when the SelectionForeColor property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler SelectionForeColorChanged
        {
            add
            {
                Events.AddHandler(EventSelectionForeColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventSelectionForeColorChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the SelectionForeColorChanged event.
        /// </summary>
        protected virtual void OnSelectionForeColorChanged(EventArgs e)
        {
            FireEvent(EventSelectionForeColorChanged, e);
        }

        /// <summary>
        /// Changing the flag invalidates the control so the next paint uses the new mode, then
        /// raises OwnerDrawChanged; assigning the current value does nothing.
        /// </summary>
        [CategoryAttribute("Behavior")]
        [DefaultValue(false)]
        [DescriptionAttribute("Indicates if the user will handle the painting of cells.")]
        [LocalizableAttribute(true)]
        public bool OwnerDraw
        {
            get
            {
                return _ownerDraw;
            }
            set
            {
                if(_ownerDraw != value)
                {
                    _ownerDraw = value;
                    InternalInvalidate();
                    OnOwnerDrawChanged(EventArgs.Empty);
                }
            }
        }
        [Description("Occurs when the OwnerDraw property is changed on the control.")]
        [Category("Property Changed")]
        public event EventHandler OwnerDrawChanged
        {
            add
            {
                Events.AddHandler(EventOwnerDrawChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventOwnerDrawChanged, value);
            }
        }
        
        protected virtual void OnOwnerDrawChanged(EventArgs e)
        {
            FireEvent(EventOwnerDrawChanged, e);
        }

        /// <summary>
        /// Overridden only to hide Text from the property grid through Browsable(false); both
        /// accessors pass straight through to the base control.
        /// </summary>
        [BrowsableAttribute(false)]
            public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// A new border changes the window style, so UpdateStyles is called to make the window read
        /// CreateParams again; the border also changes the client size, so scroll ranges and
        /// scrollbar layout are recomputed before the repaint and the event.
        /// </summary>
        [Description("The border style of the control.")]
        [LocalizableAttribute(true)]
        [DefaultValue(BorderStyle.Fixed3D)]
        [CategoryAttribute("Appearance")]
        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                if(_borderStyle != value)
                {
                    _borderStyle = value;
                    UpdateStyles();
                    UpdateScroll();
                    LayoutScrollBars();
                    InternalInvalidate();
                    OnBorderStyleChanged(EventArgs.Empty);
                }
            }
        }
        
        [Description("Occurs when the BorderStyle property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler BorderStyleChanged
        {
            add
            {
                Events.AddHandler(EventBorderStyleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventBorderStyleChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the BorderStyleChanged event.
        /// </summary>
        protected virtual void OnBorderStyleChanged(EventArgs e)
        {
            FireEvent(EventBorderStyleChanged, e);
        }

        /// <summary>
        /// Maps BorderStyle to window style bits: FixedSingle adds a plain border to Style, Fixed3D
        /// adds a sunken client edge to ExStyle, and None adds nothing.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                switch(_borderStyle)
                {
                case BorderStyle.FixedSingle:
                    cp.Style |= 0x00800000; // WS_BORDER
                    break;
                case BorderStyle.Fixed3D:
                    cp.ExStyle |= 0x00000200; // WS_EX_CLIENTEDGE
                    break;
                }
                return cp;
            }
        }
        
        /// <summary>
        /// Resets the scrollbar sizes after a system color change, followed by a new scroll
        /// computation and layout; it returns early while either scrollbar does not exist yet.
        /// </summary>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            // fix problem due to non-client painting of windows
            // workaround: set back scrollbars height
            if(_hScrollBar == null || _vScrollBar == null)
                return;
            // A width or height of 0 means that bar's visibility flag is off, so only visible bars
            // get their system size back.
            if(HScrollBarHeight != 0)
                _hScrollBar.Height = HScrollBarHeight;
            if(VScrollBarWidth != 0)
                _vScrollBar.Width = VScrollBarWidth;
            UpdateScroll();
            LayoutScrollBars();
        }

        /// <summary>
        /// Measures the font again each time the control becomes visible; AdjustRowHeights does
        /// nothing when the measured height has not changed.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if(Visible)
                AdjustRowHeights();
        }

        /// <summary>
        /// Once the handle exists, the bars are sized from their current visibility flags, the font
        /// is measured, and only then are scroll ranges and layout computed. UpdateScroll returns
        /// early until the handle exists, so this is where it first takes effect, and the row
        /// heights must already be adjusted so that the row total it uses is current. The bars are
        /// used without null checks, so CreateScrollBars must have run before this.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            _vScrollBar.Width = VScrollBarWidth;
            _hScrollBar.Height = HScrollBarHeight;
            AdjustRowHeights();
            UpdateScroll();
            LayoutScrollBars();
        }

        /// <summary>
        /// Changing the style only repaints and raises GridLineStyleChanged; it does not affect
        /// layout or scrolling.
        /// </summary>
        [DefaultValue(GridLineStyle.Solid)]
        [CategoryAttribute("Appearance")]
        [DescriptionAttribute("The style of grid lines.")]
        [LocalizableAttribute(true)]
        public GridLineStyle GridLineStyle
        {
            get
            {
                return _gridLineStyle;
            }
            set
            {
                if(_gridLineStyle != value)
                {
                    _gridLineStyle = value;
                    InternalInvalidate();
                    OnGridLineStyleChanged(EventArgs.Empty);
                }
            }
        }
        
        [Description("Occurs when the GridLineStyle property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler GridLineStyleChanged
        {
            add
            {
                Events.AddHandler(EventGridLineStyleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventGridLineStyleChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the GridLineStyleChanged event.
        /// </summary>
        protected virtual void OnGridLineStyleChanged(EventArgs e)
        {
            FireEvent(EventGridLineStyleChanged, e);
        }

        /// <summary>
        /// RefreshProperties.All makes the property grid read every property again after a Font
        /// change, because HeaderFont, ColumnHeaderHeight and PreferredRowHeight can be derived
        /// from the font.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
            public override Font Font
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
        /// A null backing field means the header uses the control Font, so the getter falls back to
        /// Font. AmbientValue(null) tells the designer that null is the inherited value, and
        /// ShouldSerializeHeaderFont keeps the property out of generated code while it is unset.
        /// Assigning null returns the header to the control font.
        /// </summary>
        [Description("The font used for column headers.")]
        [Category("Appearance")]
        [LocalizableAttribute(true)]
        [AmbientValue(null)]
        public Font HeaderFont
        {
            get
            {
                if(_headerFont != null)
                    return _headerFont;
                return Font;
            }
            set
            {
                if(_headerFont != value)
                {
                    _headerFont = value;
                    InternalInvalidate();
                    OnHeaderFontChanged(EventArgs.Empty);
                }
            }
        }
        
        [Description("Occurs when the HeaderFont property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler HeaderFontChanged
        {
            add
            {
                Events.AddHandler(EventHeaderFontChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventHeaderFontChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the HeaderFontChanged event.
        /// </summary>
        protected virtual void OnHeaderFontChanged(EventArgs e)
        {
            // While the header height is automatic (negative field), its effective value is
            // HeaderFont.Height + 4, so a header font change also changes the header height:
            // scrolling is recomputed, the control repaints, and ColumnHeaderHeightChanged is
            // raised. With a fixed height, only the font event fires.
            FireEvent(EventHeaderFontChanged, e);
            if(_columnHeaderHeight < 0) // auto
            {
                UpdateScroll();
                InternalInvalidate();
                OnColumnHeaderHeightChanged(EventArgs.Empty);
            }
        }

        private bool ShouldSerializeHeaderFont()
        {
            return _headerFont != null;
        }

        /// <summary>
        /// Measures the sample text with the control Font and rounds the size up with Size.Ceiling;
        /// for example, a measured height of 15.3 becomes 16. The Graphics object is disposed as
        /// soon as the measurement is taken.
        /// </summary>
        private int ComputePreferredFontHeight()
        {
            Size size;
            using(Graphics g = CreateGraphics())
            {
                size = Size.Ceiling(g.MeasureString("TEST", Font));
            }
            return size.Height;
        }

        /// <summary>
        /// Acts only when the measured height differs from the cached _fontHeight. In automatic row
        /// height mode, rows are scaled by the ratio of the new height to the old one; for example,
        /// 13 to 16 gives a ratio of about 1.23. With an explicit preferred height, rows keep their
        /// sizes and only the cache changes.
        /// </summary>
        private void AdjustRowHeights()
        {
            int newFontHeight = ComputePreferredFontHeight();
            if(_fontHeight != newFontHeight)
            {
                int prevFontHeight = _fontHeight;
                if(_preferredRowHeight < 0)
                {
                    float coef = ((float)newFontHeight /
                                  (float)prevFontHeight);
                    ScaleRowHeights(coef);
                }
                // The cache is updated only after scaling, because in automatic mode
                // PreferredRowHeight is computed from _fontHeight, and ScaleRowHeights needs the
                // old value to recognize rows that still have the old default height.
                _fontHeight = newFontHeight;
                // The event is raised only in automatic mode, because only then does the effective
                // PreferredRowHeight change with the font.
                if(_preferredRowHeight < 0)
                    OnPreferredRowHeightChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Treats each row height as 3 pixels of padding plus a part that scales. Rows at the old
        /// preferred height get the rounded, scaled preferred content plus 3; other rows are scaled
        /// with truncation and kept at or above 0. For example, with preferred height 16 and ratio
        /// 1.25, the content 13 becomes round(16.25) = 16, giving 19, while a 30 pixel row becomes
        /// 3 + (int)(27 × 1.25) = 3 + 33 = 36.
        /// </summary>
        private void ScaleRowHeights(float coef)
        {
            int numRows = RowCount;
            // There is nothing to change when the table has no rows or the ratio is exactly 1.
            if(numRows == 0 || coef == 1)
                return;
            // Read once before the loop, so every row is compared against the old preferred height
            // while rows are being rewritten.
            int preferredRowHeight = PreferredRowHeight;
            int newPreferredRowHeight
                = (int)Math.Round(coef * (PreferredRowHeight - 3));
            int rowHeight;
            for(int i = 0; i < numRows; i++)
            {
                rowHeight = GetRowHeight(i);
                if(rowHeight == preferredRowHeight)
                    InternalSetRowHeight(i, newPreferredRowHeight + 2 + 1);
                else
                {
                    int newRowHeight = 3 + (int)((rowHeight - 3f) * coef);
                    newRowHeight = Math.Max(0, newRowHeight);
                    InternalSetRowHeight(i, newRowHeight);
                }
            }
            // TableRow objects in _tableRowsCache keep their own height values and go through the
            // same transformation, so they match the heights stored per index.
            int h;
            foreach(TableRow r in _tableRowsCache.Values)
            {
                h = r.height;
                if(h == preferredRowHeight)
                    r.height = newPreferredRowHeight + 2 + 1;
                else
                {
                    int newRowHeight = 3 + (int)((h - 3f) * coef);
                    newRowHeight = Math.Max(0, newRowHeight);
                    r.height = newRowHeight;
                }
            }
            // A row's position depends on the heights of all rows above it, so positions are
            // recomputed from row 0. Row controller listeners are then notified, and the scroll
            // ranges and the display are refreshed.
            RecomputeRowIndexesAndPositions(0);
            OnRowControllerChanged(new RowControllerChangeEventArgs());
            UpdateScroll();
            InternalInvalidate();
        }

        /// <summary>
        /// Row heights follow the new font only when PreferredRowHeight is automatic;
        /// AdjustRowHeights checks that itself.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // change row heights if PreferredRowHeight is auto
            AdjustRowHeights();
            // With no header font of its own, the header effectively changes font too, so
            // OnHeaderFontChanged also runs; it updates the automatic header height as well.
            if(_headerFont == null)
            {
                // header font changed
                InternalInvalidate();
                OnHeaderFontChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Changing the style only repaints and raises FlatStyleChanged.
        /// </summary>
        [DefaultValue(FlatStyle.Standard)]
        [Description("The drawing mode for headers.")]
        [LocalizableAttribute(true)]
        [CategoryAttribute("Appearance")]
        public FlatStyle FlatStyle
        {
            get
            {
                return _flatStyle;
            }
            set
            {
                if(_flatStyle != value)
                {
                    _flatStyle = value;
                    InternalInvalidate();
                    OnFlatStyleChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// True for both Flat and Popup; Standard and System give false.
        /// </summary>
        private bool FlatMode
        {
            get
            {
                return _flatStyle == FlatStyle.Flat ||
                    _flatStyle == FlatStyle.Popup;
            }
        }
        
        [Description("Occurs when the FlatStyle property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler FlatStyleChanged
        {
            add
            {
                Events.AddHandler(EventFlatStyleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventFlatStyleChanged, value);
            }
        }
        
        protected virtual void OnFlatStyleChanged(EventArgs e)
        {
            FireEvent(EventFlatStyleChanged, e);
        }

        /// <summary>
        /// Hiding the headers makes VisibleColumnHeaderHeight 0, which gives that height to the
        /// cell area in CellsRectangle and GetVisibleHeight; the setter repaints and raises the
        /// event.
        /// </summary>
        [DefaultValue(true)]
        [Description("The visibility of column headers.")]
        [LocalizableAttribute(true)]
        [CategoryAttribute("Layout")]
        public bool ColumnHeadersVisible
        {
            get
            {
                return _columnHeaderVisible;
            }
            set
            {
                if (_columnHeaderVisible != value)
                {
                    _columnHeaderVisible = value;
                    InternalInvalidate();
                    OnColumnHeadersVisibleChanged(EventArgs.Empty);
                }
            }
        }
        
        [Description("Occurs when the ColumnHeadersVisible property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler ColumnHeadersVisibleChanged
        {
            add
            {
                Events.AddHandler(EventColumnHeaderVisibleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventColumnHeaderVisibleChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the ColumnHeadersVisibleChanged event.
        /// </summary>
        protected virtual void OnColumnHeadersVisibleChanged(EventArgs e)
        {
            FireEvent(EventColumnHeaderVisibleChanged, e);
        }

        /// <summary>
        /// Hiding the row headers makes VisibleRowHeaderWidth 0 for layout; the setter repaints and
        /// raises the event.
        /// </summary>
        [Description("The visibility of row headers.")]
        [DefaultValue(true)]
        [LocalizableAttribute(true)]
        [CategoryAttribute("Layout")]
        public bool RowHeadersVisible
        {
            get
            {
                return _rowHeaderVisible;
            }
            set
            {
                if(_rowHeaderVisible != value)
                {
                    _rowHeaderVisible = value;
                    InternalInvalidate();
                    OnRowHeadersVisibleChanged(EventArgs.Empty);
                }
            }
        }
        
        [Description("Occurs when the RowHeadersVisible property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler RowHeadersVisibleChanged
        {
            add
            {
                Events.AddHandler(EventRowHeadersVisibleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowHeadersVisibleChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the RowHeadersVisibleChanged event.
        /// </summary>
        protected virtual void OnRowHeadersVisibleChanged(EventArgs e)
        {
            FireEvent(EventRowHeadersVisibleChanged, e);
        }

        //// Property: AutoColumnHeaderSize - obsolete
        // return true if ColumnHeaderHeight == -1
        //
        // set Automatic(value == true)
        // set UseFixed(value == false)
        [BrowsableAttribute(false)]
            [DesignerSerializationVisibility
                (DesignerSerializationVisibility.Hidden)]
            [Obsolete("Please see ColumnHeaderHeight")]
            public bool AutoColumnHeaderSize
        {
            // True while the header height field is negative, which is the automatic mode.
            get
            {
                return _columnHeaderHeight < 0;
            }
            set
            {
                if(AutoColumnHeaderSize != value)
                { // value changed
                    // Switching automatic mode on stores -1. Switching it off reads
                    // ColumnHeaderHeight while the field is still negative, so the current
                    // automatic height becomes the fixed value.
                    _columnHeaderHeight =
                        value ? -1 : ColumnHeaderHeight;
                }
            }
        }
        //// Property: DefaultColumnHeaderHeight
        // return the height of a column header when its height is automatically
        // fixed
        private int DefaultColumnHeaderHeight
        {
            // Header font height plus 4 pixels of padding; for example, a header font 15 pixels
            // high gives 19.
            get
            {
                return HeaderFont.Height + 4;
            }
        }

        /// <summary>
        /// A negative field means automatic, and the getter then returns DefaultColumnHeaderHeight,
        /// so it never reports a negative value. AmbientValue(-1) lets the designer reset to
        /// automatic, and ShouldSerializeColumnHeaderHeight writes out only fixed heights. Any
        /// negative assignment is stored as is and means automatic.
        /// </summary>
        [AmbientValue(-1)]
        [Description("The height of column header.")]
        [LocalizableAttribute(true)]
        [CategoryAttribute("Layout")]
        public int ColumnHeaderHeight
        {
            get
            {
                if(_columnHeaderHeight >= 0)
                    return _columnHeaderHeight;
                return DefaultColumnHeaderHeight;
            }
            set
            {
                if(value != _columnHeaderHeight)
                {
                    _columnHeaderHeight = value;
                    // The header height moves the cell area, so scroll ranges are recomputed
                    // before the repaint and the event.
                    UpdateScroll();
                    InternalInvalidate();
                    OnColumnHeaderHeightChanged(EventArgs.Empty);
                }
            }
        }
        internal bool ShouldSerializeColumnHeaderHeight()
        {
            return _columnHeaderHeight >= 0;
        }
        
        [Description("Occurs when the ColumnHeaderHeight property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler ColumnHeaderHeightChanged
        {
            add
            {
                Events.AddHandler(EventColumnHeaderHeightChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventColumnHeaderHeightChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the ColumnHeaderHeightChanged event.
        /// </summary>
        protected virtual void OnColumnHeaderHeightChanged(EventArgs e)
        {
            FireEvent(EventColumnHeaderHeightChanged, e);
        }

        /// <summary>
        /// Height the column headers actually take up: 0 when they are hidden, otherwise the
        /// effective header height.
        /// </summary>
        private int VisibleColumnHeaderHeight
        {
            get
            {
                if(!ColumnHeadersVisible)
                    return 0;
                return ColumnHeaderHeight;
            }
        }

        /// <summary>
        /// Negative widths throw; zero is accepted. A change recomputes scrolling, because the row
        /// header width reduces the horizontal space available to columns.
        /// </summary>
        [CategoryAttribute("Layout")]
        [Description("The width of row headers.")]
        [DefaultValue(defaultRowHeaderWidth)]
        [LocalizableAttribute(true)]
        public int RowHeaderWidth
        {
            get
            {
                return _rowHeaderWidth;
            }
            set
            {
                if(value < 0)
                    throw new ArgumentOutOfRangeException(
                        "value", "value must be positive");
                if(_rowHeaderWidth != value)
                {
                    _rowHeaderWidth = value;
                    UpdateScroll();
                    InternalInvalidate();
                    OnRowHeaderWidthChanged(EventArgs.Empty);
                }
            }
        }
        
        [Description("Occurs when the RowHeaderWidth property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler RowHeaderWidthChanged
        {
            add
            {
                Events.AddHandler(EventRowHeaderWidthChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowHeaderWidthChanged, value);
            }
        }
        
        protected virtual void OnRowHeaderWidthChanged(EventArgs e)
        {
            FireEvent(EventRowHeaderWidthChanged, e);
        }

        /// <summary>
        /// Width the row headers actually take up: 0 when they are hidden.
        /// </summary>
        private int VisibleRowHeaderWidth
        {
            get
            {
                if(!RowHeadersVisible)
                    return 0;
                return RowHeaderWidth;
            }
        }

        /// <summary>
        /// Measured font height plus 2 + 1 pixels of padding, the same padding ScaleRowHeights
        /// uses; for example, a font height of 16 gives 19.
        /// </summary>
        internal int DefaultRowHeight
        {
            get
            {
                return _fontHeight + 2 + 1;
            }
        }

        /// <summary>
        /// A negative field means automatic, and the getter then returns DefaultRowHeight. The
        /// setter applies the new height to every row through SetRowHeights only in design mode or
        /// during initialization; at run time, existing rows keep their heights and only
        /// PreferredRowHeightChanged is raised.
        /// </summary>
        [BrowsableAttribute(true)]
            [LocalizableAttribute(true)]
            [Description("The preferred height of rows.")]
            [AmbientValue(-1)]
            [CategoryAttribute("Layout")]
            public int PreferredRowHeight
        {
            get
            {
                if(_preferredRowHeight >= 0)
                    return _preferredRowHeight;
                return DefaultRowHeight;
            }
            set
            {
                if(_preferredRowHeight != value)
                {
                    _preferredRowHeight = value;
                    if(InternalDesignMode || IsInitializing())
                        SetRowHeights(PreferredRowHeight);
                    OnPreferredRowHeightChanged(EventArgs.Empty);
                }
            }
        }
        private bool ShouldSerializePreferredRowHeight()
        {
            return _preferredRowHeight >= 0;
        }
        
        [Description("Occurs when the PreferredRowHeight property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler PreferredRowHeightChanged
        {
            add
            {
                Events.AddHandler(EventPreferredRowHeightChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventPreferredRowHeightChanged, value);
            }
        }
        
        protected virtual void OnPreferredRowHeightChanged(EventArgs e)
        {
            FireEvent(EventPreferredRowHeightChanged, e);
        }

        /// <summary>
        /// Negative widths throw. A valid new value is stored and PreferredColumnWidthChanged is
        /// raised; the setter neither repaints nor recomputes scrolling.
        /// </summary>
        [LocalizableAttribute(true)]
        [Description("The preferred column width.")]
        [CategoryAttribute("Layout")]
        [DefaultValue(defaultPreferredColumnWidth)]
        public int PreferredColumnWidth
        {
            get
            {
                return _preferredColumnWidth;
            }
            set
            {
                if(value < 0)
                    throw new ArgumentOutOfRangeException(
                        "value", "value must be a positive integer");
                if(value != _preferredColumnWidth)
                {
                    _preferredColumnWidth = value;
                    OnPreferredColumnWidthChanged(EventArgs.Empty);
                }
            }
        }
        
        [Description("Occurs when the PreferredColumnWidth property is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler PreferredColumnWidthChanged
        {
            add
            {
                Events.AddHandler(EventPreferredColumnWidthChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventPreferredColumnWidthChanged, value);
            }
        }
        
        /// <summary>
        /// Fires the PreferredColumnWidthChanged event.
        /// </summary>
        protected virtual void OnPreferredColumnWidthChanged(EventArgs e)
        {
            FireEvent(EventPreferredColumnWidthChanged, e);
        }


        /// <summary>
        /// Returns 0 while the bar is hidden and the system width otherwise, so layout code can
        /// subtract it in every case without checking visibility.
        /// </summary>
        private int VScrollBarWidth
        {
            get
            {
                if(!GetFlag(FlagVScrollBarVisible))
                    return 0;
                return SystemInformation.VerticalScrollBarWidth;
            }
        }

        /// <summary>
        /// Returns 0 while the bar is hidden and the system height otherwise, for the same uniform
        /// layout arithmetic.
        /// </summary>
        private int HScrollBarHeight
        {
            get
            {
                if(!GetFlag(FlagHScrollBarVisible))
                    return 0;
                return SystemInformation.HorizontalScrollBarHeight;
            }
        }

        /// <summary>
        /// Both bars start hidden with the AsNeeded policy. The vertical bar reports both
        /// ValueChanged and Scroll, while the horizontal bar reports only ValueChanged. Adding them
        /// to Controls makes them child controls of the table.
        /// </summary>
        private void CreateScrollBars()
        {
            // create vertical scrollbar
            SetFlag(FlagVScrollBarVisible, false);
            _vScrollBarVisibility = ScrollBarVisibility.AsNeeded;
            _vScrollBar = new InternalVScrollBar();
            _vScrollBar.Cursor = Cursors.Default;
            _vScrollBar.ValueChanged += new EventHandler(HandleVerticalScroll);
            _vScrollBar.Scroll +=
                new ScrollEventHandler(HandleVerticalScrollBarScroll);
            // create horizontal scrollbar
            SetFlag(FlagHScrollBarVisible, false);
            _hScrollBarVisibility = ScrollBarVisibility.AsNeeded;
            _hScrollBar = new InternalHScrollBar();
            _hScrollBar.Cursor = Cursors.Default;
            _hScrollBar.ValueChanged += new EventHandler(HandleHorizontalScroll);
            Controls.AddRange(new Control[] {_vScrollBar, _hScrollBar});
        }
        /// <summary>
        /// The setter calls UpdateScroll even when the value is unchanged. No event is raised for
        /// the policy itself; ScrollBarVisibilityChanged fires only if the computed visibility
        /// changes.
        /// </summary>
        [Description("The visibility of the vertical scrollbar.")]
            [LocalizableAttribute(true)]
            [CategoryAttribute("Layout")]
            [DefaultValue(ScrollBarVisibility.AsNeeded)]
            [BrowsableAttribute(true)]
            public ScrollBarVisibility VScrollBar
        {
            get
            {
                return _vScrollBarVisibility;
            }
            set
            {
                _vScrollBarVisibility = value;
                UpdateScroll();
            }
        }
        
        /// <summary>
        /// Same as VScrollBar: the policy is stored and visibility is recomputed through
        /// UpdateScroll.
        /// </summary>
        [BrowsableAttribute(true)]
            [LocalizableAttribute(true)]
            [Description("The visibility of the horizontal scrollbar.")]
            [CategoryAttribute("Layout")]
            [DefaultValue(ScrollBarVisibility.AsNeeded)]
            public ScrollBarVisibility HScrollBar
        {
            get
            {
                return _hScrollBarVisibility;
            }
            set
            {
                _hScrollBarVisibility = value;
                UpdateScroll();
            }
        }
        /// <summary>
        /// Reports the computed visibility flag, not the policy set through HScrollBar.
        /// </summary>
        private bool IsHScrollBarVisible
        {
            get
            {
                return GetFlag(FlagHScrollBarVisible);
            }
        }
        private bool IsVScrollBarVisible
        {
            get
            {
                return GetFlag(FlagVScrollBarVisible);
            }
        }
        /// <summary>
        /// Visible and Hidden force the flag on or off. AsNeeded leaves the flag unchanged, so for
        /// that policy the caller must compute visibility itself.
        /// </summary>
        private void UpdateScrollBarForcedVisibility(
            ScrollBarVisibility visibility, ulong flag)
        {
            switch(visibility)
            {
            case ScrollBarVisibility.Visible: // always visible
                SetFlag(flag, true);
                break;
            case ScrollBarVisibility.Hidden: // always hidden
                SetFlag(flag, false);
                break;
            default:
                // Automatic - do nothing
                break;
            }
        }

        ////
        // define a method that computes the available visible height
        private int GetVisibleHeight()
        {
            // Kept at 0 or above; for example, a client height of 100 with a 19 pixel header and a
            // 17 pixel horizontal bar leaves 64.
            return Math.Max(
                0, ClientSize.Height -
                VisibleColumnHeaderHeight - HScrollBarHeight);
        }
        ////
        // define a method that returns true if the vertical scrollbar is needed
        private bool IsVerticalScrollBarNeeded()
        {
            // vscroll is needed if we need more than available height
            if(RowCount == 0)
                return false;
            // Depends on the current horizontal bar flag through HScrollBarHeight, so the answer
            // can change after that flag is set.
            int visibleHeight = GetVisibleHeight();
            if(visibleHeight <= 0)
                return false;
            return GetRowHeightSum() > visibleHeight;
        }
        ////
        // define a method that returns true if the horizontal scrollbar is
        // needed
        private bool IsHorizontalScrollBarNeeded()
        {
            // Depends on the current vertical bar flag through VScrollBarWidth.
            int columnsWidth = GetColumnsWidth();
            int availableWidth
                = ClientSize.Width - VisibleRowHeaderWidth - VScrollBarWidth;
            // An exact fit counts as needing the bar: an available width of 300 with columns
            // totalling 300 returns true.
            return availableWidth <= columnsWidth;
        }
        // define a method that computes scrollbar visibility
        private void UpdateScrollBarVisibility()
        {
            // remember previous scrollbars visibility
            bool vScrollBarWasVisible = GetFlag(FlagVScrollBarVisible);
            // Both bars are AsNeeded: both start hidden and each need is tested. If only one bar
            // is needed, showing it takes space from the other direction, so the other test runs
            // again with the first bar now visible. For example, rows that just fit without a
            // horizontal bar can overflow once its height is taken, and then both bars are shown.
            bool hScrollBarWasVisible = GetFlag(FlagHScrollBarVisible);
            // set vertical scrollbar visibility
            if(_hScrollBarVisibility == ScrollBarVisibility.AsNeeded &&
                _vScrollBarVisibility == ScrollBarVisibility.AsNeeded)
            {
                // hides both vertical and horizontal scrollbars, test if one
                // or both scrollbars should be displayed
                SetFlag(FlagVScrollBarVisible, false);
                SetFlag(FlagHScrollBarVisible, false);
                bool hScrollBarNeeded = IsHorizontalScrollBarNeeded();
                bool vScrollBarNeeded = IsVerticalScrollBarNeeded();
                if(hScrollBarNeeded || vScrollBarNeeded)
                {
                    if(hScrollBarNeeded && vScrollBarNeeded)
                    { // displays scrollbars
                        SetFlag(FlagVScrollBarVisible, true);
                        SetFlag(FlagHScrollBarVisible, true);
                    }
                    else if(hScrollBarNeeded)
                    { // displays hscroll and vscroll if needed
                        SetFlag(FlagHScrollBarVisible, true);
                        SetFlag(FlagVScrollBarVisible, IsVerticalScrollBarNeeded());
                    }
                    else if(vScrollBarNeeded)
                    { // displays vscroll and hscroll if needed
                        SetFlag(FlagVScrollBarVisible, true);
                        SetFlag(FlagHScrollBarVisible, IsHorizontalScrollBarNeeded());
                    }
                }
            }
            else if(_hScrollBarVisibility ==
                ScrollBarVisibility.AsNeeded)
            {
                // In the mixed cases, the forced bar is set first so that the AsNeeded test for
                // the other bar already accounts for its size.
                UpdateScrollBarForcedVisibility(
                    _vScrollBarVisibility, FlagVScrollBarVisible);
                SetFlag(FlagHScrollBarVisible, IsHorizontalScrollBarNeeded());
            }
            else if(_vScrollBarVisibility ==
                ScrollBarVisibility.AsNeeded)
            {
                UpdateScrollBarForcedVisibility(
                    _hScrollBarVisibility, FlagHScrollBarVisible);
                SetFlag(FlagVScrollBarVisible, IsVerticalScrollBarNeeded());
            }
            else
            {
                // handle vertical scrollbar visibility
                UpdateScrollBarForcedVisibility(
                    _vScrollBarVisibility, FlagVScrollBarVisible);
                // handle horizontal scrollbar visibility
                UpdateScrollBarForcedVisibility(
                    _hScrollBarVisibility, FlagHScrollBarVisible);
            }
            // relayout scrollbars if visibility changes
            if(vScrollBarWasVisible != GetFlag(FlagVScrollBarVisible) ||
                hScrollBarWasVisible != GetFlag(FlagHScrollBarVisible))
            {
                // The bars are sized from the new flags, so a hidden bar gets a width or height of
                // 0 before layout and the event.
                _vScrollBar.Width = VScrollBarWidth;
                _hScrollBar.Height = HScrollBarHeight;
                LayoutScrollBars();
                OnScrollBarVisibilityChanged();
            }
        }
        [Description("Occurs when the visibility of scrollbars is changed on the control.")]
            [Category("Property Changed")]
            public event EventHandler ScrollBarVisibilityChanged
        {
            add
            {
                Events.AddHandler(EventScrollbarVisibilityChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventScrollbarVisibilityChanged, value);
            }
        }
        protected virtual void OnScrollBarVisibilityChanged()
        {
            FireEvent(EventScrollbarVisibilityChanged, EventArgs.Empty);
        }
        ////
        // define a method that updates the scrollbar scroll positions
        internal void UpdateScroll()
        {
            if(_vScrollBar == null ||
                _hScrollBar == null ||
                !IsHandleCreated)
                return;
            // Work inside, such as setting scrollbar values that raise ValueChanged, may call back
            // into this method; the flag makes those nested calls return at once.
            if(GetFlag(FlagUpdatingScroll))
                return;
            SetFlag(FlagUpdatingScroll, true);
            try
            {
                // The cell being edited is scrolled into view first, then visibility is decided
                // (it sets the bar sizes the ranges depend on), then both ranges are set, and
                // finally the edit control is placed at its new position.
                if(IsEditing())
                    EnsureVisible(EditingRow, EditingColumn);
                UpdateScrollBarVisibility();
                UpdateHorizontalScroll();
                UpdateVerticalScroll();
                PlaceEditControl();
            }
            finally
            {
                // Cleared in finally so that an exception does not leave scroll updates blocked
                // for good.
                SetFlag(FlagUpdatingScroll, false);
            }
        }

        // define a method that updates the horizontal scroll values to handle
        // all table columns + rows headers
        private void UpdateHorizontalScroll()
        {
            // set or update horizontal scroll min max values
            int hScrollMin = 0;
            // The range runs from 0 to the total column width, and the page size is the width left
            // for cells after the row headers and the vertical bar.
            int hScrollMax = GetColumnsWidth();
            int hScrollLargeChange =
                Math.Max(0, ClientSize.Width - VisibleRowHeaderWidth - VScrollBarWidth);
            // The page is capped at the whole range plus one; for example, columns totalling 150
            // with 400 pixels available give a LargeChange of 151.
            if (hScrollLargeChange > hScrollMax + 1)
                hScrollLargeChange = hScrollMax + 1;
            if (HorizontalOffset < hScrollMin)
                _horizontalOffset = hScrollMin;
            // The highest reachable offset is Maximum - LargeChange + 1; for example, columns of
            // 500 in a 200 pixel page allow offsets up to 301.
            if (HorizontalOffset > hScrollMax - hScrollLargeChange + 1)
                _horizontalOffset = hScrollMax - hScrollLargeChange + 1;
            _hScrollBar.Minimum = hScrollMin;
            _hScrollBar.Maximum = hScrollMax;
            _hScrollBar.LargeChange = hScrollLargeChange;
            _hScrollBar.Value = HorizontalOffset;
            _hScrollBar.SmallChange = 10;
            // The bar is disabled when one page covers all columns, and the offset is then clamped
            // to 0.
            _hScrollBar.Enabled = hScrollLargeChange != hScrollMax + 1;
            InternalInvalidate();
        }
        /// <summary>
        /// Total row height is the top of the last row plus that row's height, so it relies on row
        /// positions being current; with no rows it is 0. For example, a last row at 380 that is 19
        /// high gives 399.
        /// </summary>
        public int GetRowHeightSum()
        {
            int height = 0;
            int numRows = RowCount;
            if(numRows != 0)
                height = PositionFromRowIndex(numRows - 1)
                         + GetRowHeight(numRows - 1);
            return height;
        }

        //// Property: CellsRectangle
        // return the available rectangle region for cells painting
        [BrowsableAttribute(false)]
            public Rectangle CellsRectangle
        {
            // Starts from the client area and removes the visible column header and the
            // scrollbars. For example, a 400 by 300 client with a 19 pixel header, 40 pixel row
            // headers and 17 pixel bars gives (40, 19, 343, 264) left to right.
            get
            {
                Rectangle rect = ClientRectangle;
                // remove column headers height from available height
                int columnHeaderHeight = VisibleColumnHeaderHeight;
                rect.Y += columnHeaderHeight;
                rect.Height -= columnHeaderHeight;
                // remove scrollbars from available height
                rect.Height -= HScrollBarHeight;
                // accept table wanted visibility of headers
                int rowHeaderWidth = VisibleRowHeaderWidth;
                int vScrollBarWidth = VScrollBarWidth;
                // Right to left, the row headers sit on the right and the vertical bar on the
                // left, so X moves past the bar instead; the width loses both amounts in either
                // direction.
                if(!IsRightToLeft())
                    rect.X += rowHeaderWidth;
                else
                    rect.X += vScrollBarWidth;
                rect.Width -= rowHeaderWidth;
                rect.Width -= vScrollBarWidth;
                return rect;
            }
        }
        
    }
}
