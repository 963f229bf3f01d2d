using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using ILOG.Views.Util;
using ILOG.Views.Internal;


namespace ILOG.Views.Windows.Forms
{

  /// <summary>
  /// The TableColumn class defines how a column is rendered in the header and
  /// in the rows of a <see cref="ILOG.Views.Windows.Forms.TreeTable"/>.  
  /// </summary>
  /// <remarks>
  /// <p>
  /// <list type="bullet">
  /// <item><description>Specify how a column is rendered with a <see cref='ILOG.Views.Windows.Forms.ITreeTableCellEditor'/>.</description></item>
  /// <item><description>Specify the height and width of a column.</description></item>
  /// <item><description>Specify the header of a column and its appearance.</description></item>
  /// </list>
  /// </p>  
  /// </remarks>
  [ToolboxItem(false)]
  [DesignTimeVisible(false)]
  [DefaultProperty("MappingName")]
  [TypeConverter(typeof(ILOG.Views.Windows.Forms.Design.TableColumnConverter))]
  public class TableColumn : Component
  {
    /// <summary>
    /// Creates a column with empty column name, header text and mapping name values.
    /// </summary>
    public TableColumn()
      : this((string)null, (string)null)
    {
    }


    /// <summary>
    /// Creates a column with specifies a header text and a mapping name.
    /// </summary>
    public TableColumn(string headerText, string mappingName)
    {
      _headerText = headerText;
      _width = -1;
      _mappingName = mappingName;
      _readOnly = false;
      _showToolTip = false;
      _propertyDescriptor = null;
      InitStringFormat();
    }


    /// <summary>
    /// Creates a column with specifies a PropertyDescriptor.
    /// </summary>
    public TableColumn(PropertyDescriptor prop)
    {
      _width = -1;
      _mappingName = null;
      _headerText = string.Empty;
      _readOnly = false;
      _showToolTip = false;
      _propertyDescriptor = prop;
      if (prop != null)
      {
        _mappingName = prop.Name;
        _headerText = prop.DisplayName;
      }
      InitStringFormat();
    }


    private void InitStringFormat()
    {
      _stringFormat = new StringFormat();
      _stringFormat.Trimming = StringTrimming.EllipsisCharacter;
      _stringFormat.FormatFlags = StringFormatFlags.NoWrap;
      _stringFormat.Alignment = ToStringAlignment(HorizontalAlignment.Left);
    }


    internal void FireEvent(object key, EventArgs e)
    {
      EventHandler eh = (EventHandler)Events[key];
      if (eh != null)
        eh(this, e);
    }


    /// <summary>
    /// Notification that the connected row controller changed.
    /// </summary>
    /// <remarks>
    /// This method is called when the table column is added to a table.
    /// </remarks>
    /// <param name="e">A RowControllerChangeEventArgs that contains the event data.</param>
    protected internal virtual void RowControllerChanged(RowControllerChangeEventArgs e)
    {
      // Inserting, deleting or resetting rows shifts the row indexes, so every index-keyed cache
      // entry may now point at the wrong row.
      if (e.Action == RowControllerAction.Add ||
        e.Action == RowControllerAction.Delete ||
        e.Action == RowControllerAction.Reset)
        _textValueCache.Clear();
    }


    /// <summary>
    /// Synchronous notification that a set of rows in the row collection
    /// has changed.
    /// </summary>
    /// <remarks>
    /// You might have to override this method if you implement a new row controller.
    /// </remarks>
    /// <param name="nodes">The new values of the rows that have changed.</param>
    /// <param name="indexes">The indexes of the rows that have changed.</param>
    /// <param name="propertyName">
    /// The property name of the value that has changed that should be repainted, 
    /// or <code>null</code> to repaint the entire column.
    /// </param>
    protected internal virtual void RowsChanged(object[] nodes, int[] indexes, string propertyName)
    {
      // A null node or index array means the whole column is stale. Otherwise only the listed
      // indexes are evicted, and -1 marks a row that is not in view.
      if (ShouldInvalidateColumn(propertyName))
      {
        if (nodes == null || indexes == null)
          _textValueCache.Clear();
        else if (_textValueCache.Count > 0)
            foreach (int index in indexes)
              if (index != -1)
                _textValueCache.Remove(index);
       }
    }


    /// <summary>
    /// This method determines whether this column should repaint if the
    /// given property has changed.
    /// </summary>
    protected internal virtual bool ShouldInvalidateColumn(string propertyName)
    {
      // A null property name means the whole row changed, which affects every column.
      return propertyName == null || MappingName == propertyName;
    }


    private object GetFirstValidNode()
    {
      if (Table != null)
      {
        for (int row = 0; row < Table.RowCount; ++row)
        {
          object item = Table.GetValueAt(row);
          if (!Table.IsGroup(row))
            return item;
        }
      }
      return null;
    }


    /// <summary>
    /// The PropertyDescriptor object that is used to read attributes of a 
    /// column value.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PropertyDescriptor PropertyDescriptor
    {
      // The descriptor is resolved lazily from the first non-group row's item. With no table, no
      // rows, or only group rows, this stays null and is retried on the next access.
      get
      {
        if (_propertyDescriptor == null && MappingName != null)
        {
          object item = GetFirstValidNode();
          if (item != null)
          {
            _propertyDescriptor = TypeDescriptor.GetProperties(item)[MappingName];
            // The change event fires only when a lookup actually succeeds, which also resets the
            // text cache and the cache decision.
            if (_propertyDescriptor != null)
              OnPropertyDescriptorChanged(EventArgs.Empty);
          }
        }
        return _propertyDescriptor;
      }
      set
      {
        _propertyDescriptor = value;
        // Assigning a descriptor overrides MappingName. A null descriptor clears the mapping name
        // as well.
        _mappingName = _propertyDescriptor == null ? null : _propertyDescriptor.Name;
        if (_table != null)
          _table.ColumnChanged(this, false);
        OnPropertyDescriptorChanged(EventArgs.Empty);
      }
    }


    /// <summary>
    /// Occurs when the PropertyDescriptor property is changed on the control.
    /// </summary>
    [Description("Occurs when the PropertyDescriptor property is changed on the control.")]
    [Category("Property Changed")]
    [Browsable(false)]
    public event EventHandler PropertyDescriptorChanged
    {
      add { Events.AddHandler(EventPropertyDescriptor, value); }
      remove { Events.RemoveHandler(EventPropertyDescriptor, value); }
    }


    /// <summary>
    /// Called when the PropertyDescriptor property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnPropertyDescriptorChanged(EventArgs e)
    {
      _textValueCache.Clear();
      _computedCacheTextValues = false;
      FireEvent(EventPropertyDescriptor, e);
    }


    /// <summary>
    /// The IFormatProvider used to convert values to string.
    /// </summary>
    [DefaultValue(null)]
    [Browsable(false)]
    public IFormatProvider FormatInfo
    {
      get { return _formatInfo; }
      set
      {
        // This only guards the assignment, not the notification: ColumnChanged runs even when the
        // value did not change.
        if (_formatInfo == null || !_formatInfo.Equals(value))
          _formatInfo = value;
        _textValueCache.Clear();
        if (_table != null)
          _table.ColumnChanged(this, false);
      }
    }


    /// <summary>
    /// A format string used to convert values to string.
    /// </summary>
    [Category("Appearance")]
    [Description("The format used to format the text in this column.")]
    [Localizable(true)]
    [DefaultValue("")]
    [Browsable(true)]
    public string Format
    {
      get { return _format; }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException("Format");
        if (_format != value)
        {
          _textValueCache.Clear();
          _format = value;
          if (_table != null)
            _table.ColumnChanged(this, false);
          OnFormatChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Occurs when the Format property is changed on the column.
    /// </summary>
    [Description("Occurs when the Format property is changed on the column.")]
    [Category("Property Changed")]
    public event System.EventHandler FormatChanged
    {
      add { Events.AddHandler(EventFormat, value); }
      remove { Events.RemoveHandler(EventFormat, value); }
    }


    /// <summary>
    /// Called when the Format property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnFormatChanged(EventArgs e)
    {
      FireEvent(EventFormat, e);
    }


    /// <summary>
    /// A format string used to convert values to string when editing.
    /// </summary>
    [DefaultValue("")]
    [Browsable(true)]
    [Category("Appearance")]
    [Description("The format used to format the text in this column when editing.")]
    [Localizable(true)]
    public string EditFormat
    {
      get { return _editFormat; }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException("EditFormat");
        if (_editFormat != value)
        {
          _editFormat = value;
          OnEditFormatChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Occurs when the EditFormat property is changed on the column.
    /// </summary>
    [Description("Occurs when the EditFormat property is changed on the column.")]
    [Category("Property Changed")]
    public event EventHandler EditFormatChanged
    {
      add { Events.AddHandler(EventEditFormat, value); }
      remove { Events.RemoveHandler(EventEditFormat, value); }
    }


    /// <summary>
    /// Called when the EditFormat property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnEditFormatChanged(EventArgs e)
    {
      FireEvent(EventEditFormat, e);
    }


    /// <summary>
    /// A StringFormat that specifies formatting and layout in a cell.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StringFormat StringFormat
    {
      get
      {
        return _stringFormat;
      }
      set
      {
        // Passing null restores the defaults: ellipsis trimming, no wrapping, near alignment.
        if (value == null)
          InitStringFormat();
        else
          _stringFormat = value;
        if (_table != null)
          _table.ColumnChanged(this, false);
        OnStringFormatChanged(EventArgs.Empty);
      }
    }


    /// <summary>
    /// Occurs when the StringFormat property is changed on the column.
    /// </summary>
    [Description("Occurs when the StringFormat property is changed on the column.")]
    [Category("Property Changed")]
    [Browsable(false)]
    public event EventHandler StringFormatChanged
    {
      add { Events.AddHandler(EventStringFormat, value); }
      remove { Events.RemoveHandler(EventStringFormat, value); }
    }


    /// <summary>
    /// Called when the StringFormat property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnStringFormatChanged(EventArgs e)
    {
      FireEvent(EventStringFormat, e);
    }


    internal static StringAlignment ToStringAlignment(HorizontalAlignment align)
    {
      switch (align)
      {
      case HorizontalAlignment.Center:
        return StringAlignment.Center;
      case HorizontalAlignment.Left:
        return StringAlignment.Near;
      case HorizontalAlignment.Right:
      default:
        return StringAlignment.Far;
      }
    }


    internal static HorizontalAlignment ToHorizontalAlignment(StringAlignment align)
    {
      switch (align)
      {
      case StringAlignment.Center:
        return HorizontalAlignment.Center;
      case StringAlignment.Near:
        return HorizontalAlignment.Left;
      default:
        return HorizontalAlignment.Right;
      }
    }


    /// <summary>
    /// The alignment of text in a cell of the column.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [System.ObsoleteAttribute("Please use TextAlign instead")]
    public HorizontalAlignment Alignment
    {
      get { return ToHorizontalAlignment(TextAlign); }
      set { TextAlign = ToStringAlignment(value); }
    }


    /// <summary>
    /// The alignment of text in a cell of the column.
    /// </summary>
    [Description("The alignment of text in a cell of the column.")]
    [Localizable(true)]
    [Category("Appearance")]
    [Browsable(true)]
    [DefaultValue(StringAlignment.Near)]
    public StringAlignment TextAlign
    {
      get { return _stringFormat.Alignment; }
      set
      {
        if (TextAlign != value)
        {
          // The StringFormat is copied instead of mutated, so the setter runs and notifies the
          // table and listeners. A StringFormat shared with another column is never altered in
          // place.
          StringFormat sf = new StringFormat(StringFormat);
          sf.Alignment = value;
          StringFormat = sf;
        }
      }
    }


    /// <summary>
    /// Indicates whether the text in a cell should be word-wrapped.
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [Description("Indicates whether the text in a cell should be word-wrapped.")]
    [Localizable(true)]
    [DefaultValue(false)]
    public bool WordWrapping
    {
      get { return (_stringFormat.FormatFlags & StringFormatFlags.NoWrap) == 0; }
      set
      {
        if (WordWrapping != value)
        {
          // Same copy-and-assign pattern as TextAlign, for the same reason.
          StringFormat sf = new StringFormat(StringFormat);
          if (value)
            sf.FormatFlags &= ~StringFormatFlags.NoWrap;
          else
            sf.FormatFlags |= StringFormatFlags.NoWrap;
          StringFormat = sf;
        }
      }
    }


    /// <summary>
    /// Reset the PropertyDescriptor object that refresh with MappingName.
    /// </summary>
    internal void ResetPropertyDescriptor()
    {
      _propertyDescriptor = null;
      _textValueCache.Clear();
      if (_table != null)
        _table.ColumnChanged(this, false);
    }


    /// <summary>
    /// The name of the property displayed in the column.
    /// </summary>
    [Description("The name of the property displayed in the column.")]
    [Category("Data")]
    [DefaultValue("")]
    [Browsable(true)]
    public string MappingName
    {
      get { return _mappingName; }
      set
      {
        if (value != _mappingName)
        {
          _mappingName = value;
          _propertyDescriptor = null;
          _textValueCache.Clear();
          if (_table != null)
            _table.ColumnChanged(this, false);
          OnMappingNameChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Occurs when the MappingName property is changed on the control.
    /// </summary>
    [Description("Occurs when the MappingName property is changed on the control.")]
    [Category("Property Changed")]
    public event System.EventHandler MappingNameChanged
    {
      add { Events.AddHandler(EventMappingName, value); }
      remove { Events.RemoveHandler(EventMappingName, value); }
    }


    /// <summary>
    /// Called when the MappingName property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnMappingNameChanged(EventArgs e)
    {
      FireEvent(EventMappingName, e);
    }


    /// <summary>
    /// Indicates whether the column is editable or not.
    /// </summary>
    [DefaultValue(false)]
    [Description("Indicates whether the column is editable or not.")]
    [Browsable(true)]
    [Category("Behavior")]
    public bool ReadOnly
    {
      get { return _readOnly; }
      set
      {
        if (_readOnly != value)
        {
          _readOnly = value;
          OnReadOnlyChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Returns whether the cell located in the column at the given row index
    /// is editable.
    /// </summary>
    /// <param name="rowIndex">Index in the table view.</param>
    /// <returns>True if the cell is editable.</returns>
    public virtual bool IsRowEditable(int rowIndex)
    {
      // Editing needs the column writable, a resolved descriptor, a writable property for this
      // node, and a node of the descriptor's component type. Group rows fail the last check when
      // their node is a different type.
      if (_readOnly)
        return false;
      PropertyDescriptor prop = PropertyDescriptor;
      if (prop == null)
        return false;
      object node = Table.GetValueAt(rowIndex);
      return !PropertyDescriptorUtil.IsPropertyReadOnly(prop, node) &&
        prop.ComponentType.IsInstanceOfType(node);
    }


    /// <summary>
    /// Occurs when the ReadOnly property is changed on the control.
    /// </summary>
    [Description("Occurs when the ReadOnly property is changed on the control.")]
    [Category("Property Changed")]
    public event EventHandler ReadOnlyChanged
    {
      add { Events.AddHandler(EventReadOnly, value); }
      remove { Events.RemoveHandler(EventReadOnly, value); }
    }


    /// <summary>
    /// Called when the ReadOnly property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnReadOnlyChanged(EventArgs e)
    {
      FireEvent(EventReadOnly, e);
    }


    /// <summary>
    /// Indicates whether the column shows a tooltip or not.
    /// </summary>
    [Description("Indicates whether the column shows a tooltip or not.")]
    [Category("Behavior")]
    [Browsable(true)]
    [DefaultValue(false)]
    public bool ShowToolTip
    {
      get { return _showToolTip; }
      set
      {
        if (_showToolTip != value)
        {
          _showToolTip = value;
          OnShowToolTipChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Occurs when the ShowToolTip property is changed on the control.
    /// </summary>
    [Description("Occurs when the ShowToolTip property is changed on the control.")]
    [Category("Property Changed")]
    public event EventHandler ShowToolTipChanged
    {
      add { Events.AddHandler(EventShowToolTip, value); }
      remove { Events.RemoveHandler(EventShowToolTip, value); }
    }


    /// <summary>
    /// Called when the ShowToolTip property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnShowToolTipChanged(EventArgs e)
    {
      FireEvent(EventShowToolTip, e);
    }


    /// <summary>
    /// A text displayed when the value of a cell is a null reference.
    /// </summary>
    [DefaultValue("")]
    [Localizable(true)]
    [Category("Appearance")]
    [Description("A text displayed when the value of a cell is a null reference.")]
    [Browsable(true)]
    public string NullText
    {
      get { return _nullText; }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException("NullText");
        if (value != _nullText)
        {
          _textValueCache.Clear();
          _nullText = value;
          if (_table != null)
            _table.ColumnChanged(this, false);
          OnNullTextChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Occurs when the NullText property is changed on the control.
    /// </summary>
    [Description("Occurs when the NullText property is changed on the control.")]
    [Category("Property Changed")]
    public event System.EventHandler NullTextChanged
    {
      add { Events.AddHandler(EventNullText, value); }
      remove { Events.RemoveHandler(EventNullText, value); }
    }


    /// <summary>
    /// Called when the NullText property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnNullTextChanged(EventArgs e)
    {
      FireEvent(EventNullText, e);
    }


    /// <summary>
    /// Retrieves or sets the image list that contains image objects
    /// to be displayed in the header of the column.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(null)]
    [Description("The image list that contains image objects used by the column.")]
    public ImageList ImageList
    {
      get
      {
        return _imageList;
      }
      set
      {
        if (value != _imageList)
        {
          // Removing the handler works with a new delegate instance because delegates compare
          // equal by target and method.
          EventHandler h = new EventHandler(DetachImageList);
          if (_imageList != null)
            _imageList.Disposed -= h;
          _imageList = value;
          if (_imageList != null)
            _imageList.Disposed += h;
          if (_table != null)
            _table.ColumnChanged(this, false);
        }
      }
    }


    /// <summary>
    /// When the ImageList is disposed, this column lets go of it so no disposed list is used in
    /// painting.
    /// </summary>
    private void DetachImageList(object sender, EventArgs e)
    {
      ImageList = null;
    }


    protected override void Dispose(bool disposing)
    {
      if (disposing && _imageList != null)
        _imageList.Disposed -= new EventHandler(DetachImageList);
      base.Dispose(disposing);
    }


    /// <summary>
    /// The image displayed in the header of the column.
    /// </summary>
    [Category("Appearance")]
    [Description(@"The image displayed in the header of the column.")]
    [TypeConverter(typeof(ImageIndexConverter))]
    [Editor("ILOG.Views.Windows.Forms.Design.ImageIndexEditor",
      typeof(UITypeEditor))]
    public int HeaderImageIndex
    {
      get
      {
        if (ImageList == null)
          return -1;
        // An index past the end of the list is clamped to the last image, or -1 when the list is
        // empty. The stored index stays unchanged, so it applies again if images are added later.
        if (_headerImageIndex >= ImageList.Images.Count)
          return ImageList.Images.Count - 1;
        return _headerImageIndex;
      }
      set
      {
        // Any negative value is normalized to -1, which means no image.
        if (value < 0)
          value = -1;
        if (_headerImageIndex != value)
        {
          _headerImageIndex = value;
          if (_table != null)
            _table.ColumnChanged(this, false);
        }
      }
    }


    private bool ShouldSerializeHeaderImageIndex()
    {
      return _headerImageIndex != -1;
    }


    /// <summary>
    /// An image displayed in the header of the column.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image HeaderImage
    {
      get
      {
        // An explicit HeaderImage takes precedence over the ImageList entry. When set, it also
        // clears the index.
        if (_headerImage == null && ImageList != null && HeaderImageIndex >= 0)
          return ImageList.Images[HeaderImageIndex];
        return _headerImage;
      }
      set
      {
        if (_headerImage != value)
        {
          _headerImage = value;
          if (_headerImage != null)
            HeaderImageIndex = -1;
          if (_table != null)
            _table.ColumnChanged(this, false);
        }
      }
    }


    internal void SetTable(TreeTable table)
    {
      _table = table;
    }


    /// <summary>
    /// The TreeTable object that the column belongs to.
    /// </summary>
    [Browsable(false)]
    public TreeTable Table
    {
      get
      {
        return _table;
      }
    }


    /// <summary>
    /// The ITreeModel object associated with the grid.
    /// </summary>
    protected ITreeModel TreeModel
    {
      get
      {
        if (_table == null)
          return null;
        return _table.TreeModel;
      }
    }


    /// <summary>
    /// The TreeModelView object associated with the grid.
    /// </summary>
    protected TreeModelView TreeModelView
    {
      get
      {
        if (_table == null)
          return null;
        return _table.TreeModelView;
      }
    }


    /// <summary>
    /// The width of the column.
    /// </summary>
    [Localizable(true)]
    [Category("Layout")]
    [Browsable(true)]
    [AmbientValue(-1)]
    [Description("The width of the column.")]
    public int Width
    {
      get
      {
        // -1 means the width is unset: the table's preferred width is used, or 75 when the column
        // is not in a table.
        if (_width != -1)
          return _width;
        if (_table != null)
          return _table.PreferredColumnWidth;
        return TreeTable.defaultPreferredColumnWidth;
      }
      set
      {
        // Negative widths are normalized to -1, the unset marker. ColumnChanged is passed true
        // here, unlike other properties, since the layout changes.
        if (value < 0)
          value = -1;
        if (_width != value)
        {
          _width = value;
          if (_table != null)
            _table.ColumnChanged(this, true);
          OnWidthChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Occurs when the Width property is changed on the control.
    /// </summary>
    [Description("Occurs when the Width property is changed on the control.")]
    [Category("Property Changed")]
    public event EventHandler WidthChanged
    {
      add { Events.AddHandler(EventWidth, value); }
      remove { Events.RemoveHandler(EventWidth, value); }
    }


    /// <summary>
    /// Called when the Width property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnWidthChanged(EventArgs e)
    {
      FireEvent(EventWidth, e);
    }


    private bool ShouldSerializeWidth()
    {
      return _width != -1;
    }


    /// <summary>
    /// Returns the optimal height of the cell located in the column at the
    /// given index.
    /// </summary>
    protected internal virtual int GetPreferredHeight(Graphics g, int row)
    {
      // The height is measured at the column width so wrapped text gets its full height, plus 3
      // pixels of padding.
      return Size.Ceiling(
        g.MeasureString(GetTextValue(row), Table.Font, Width, _stringFormat)).Height + 3;
    }


    /// <summary>
    /// Returns the optimal width of the cell located in the column at the
    /// given index.
    /// </summary>
    protected internal virtual int GetPreferredWidth(Graphics g, int row)
    {
      // The width is measured without a limit to get the single-line text width, plus 4 pixels of
      // padding.
      return Size.Ceiling(
        g.MeasureString(GetTextValue(row), Table.Font,
        int.MaxValue, _stringFormat)).Width + 4;
    }


    /// <summary>
    /// Returns the optimal width of the column's header.
    /// </summary>
    /// <param name="g">The graphic to use to measure the header</param>
    /// <returns>The optimal width of the column's header.</returns>
    protected internal virtual int GetPreferredHeaderWidth(Graphics g)
    {
      StringFormat headerFormatTmp = new StringFormat();
      Size size;
      try
      {
        headerFormatTmp.Trimming = StringTrimming.EllipsisCharacter;
        headerFormatTmp.FormatFlags = StringFormatFlags.LineLimit;
        headerFormatTmp.LineAlignment = StringAlignment.Center;
        headerFormatTmp.Alignment = StringAlignment.Center;
        size = Size.Ceiling(
          g.MeasureString(HeaderText, Table.HeaderFont,
          int.MaxValue, headerFormatTmp));
      }
      finally
      {
        headerFormatTmp.Dispose();
      }
      if (HeaderImage != null)
        size.Width += HeaderImage.Width;
      // 8 pixels of header padding. The image width is added alongside the text, matching
      // PaintHeader.
      return size.Width + 8;
    }


    internal void EndInitTable()
    {
    }


    /// <summary>
    /// The text displayed in the header of the column.
    /// </summary>
    [Description("The text displayed in the header of the column.")]
    [Category("Appearance")]
    [Localizable(true)]
    [DefaultValue("")]
    [Browsable(true)]
    public string HeaderText
    {
      get
      {
        if (_headerText != null)
          return _headerText;
        return string.Empty;
      }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException("HeaderText");
        if (value != _headerText)
        {
          _headerText = value;
          if (_table != null)
            _table.ColumnChanged(this, false);
          OnHeaderTextChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Occurs when the HeaderText property is changed on the control.
    /// </summary>
    [Description("Occurs when the HeaderText property is changed on the control.")]
    [Category("Property Changed")]
    public event EventHandler HeaderTextChanged
    {
      add { Events.AddHandler(EventHeaderText, value); }
      remove { Events.RemoveHandler(EventHeaderText, value); }
    }


    /// <summary>
    /// Called when the HeaderText property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnHeaderTextChanged(EventArgs e)
    {
      FireEvent(EventHeaderText, e);
    }


    /// <summary>
    /// When CacheTextValues has been set explicitly, that value wins. Otherwise the choice from
    /// ShouldCacheTextValues is computed once and reused until the PropertyDescriptor changes and
    /// clears the computed flag.
    /// </summary>
    private bool GetCacheTextValues()
    {
      if (!_computedCacheTextValues && !_forcedCacheTextValues)
      {
        _cacheTextValues = ShouldCacheTextValues();
        _computedCacheTextValues = true;
      }
      return _cacheTextValues;
    }


    /// <summary>
    /// Indicates whether the string representations of the text values 
    /// displayed in a column are cached or not.
    /// </summary>
    [Browsable(false)]
    public bool CacheTextValues
    {
      get
      {
        return _cacheTextValues;
      }
      // Setting this value pins it, so it no longer follows the property type. Turning caching off
      // drops every cached string.
      set
      {
        _forcedCacheTextValues = true;
        _cacheTextValues = value;
        if (!_cacheTextValues)
          _textValueCache.Clear();
      }
    }


    private bool ShouldSerializeCacheTextValues()
    {
      return _forcedCacheTextValues;
    }


    /// <summary>
    /// Returns to automatic mode, so the next GetTextValue call decides again from the property
    /// type.
    /// </summary>
    private void ResetCacheTextValues()
    {
      _forcedCacheTextValues = false;
      _computedCacheTextValues = false;
      _cacheTextValues = false;
      _textValueCache.Clear();
    }


    /// <summary>
    /// Returns whether the cells contained in this column should cache
    /// the textual representations of their value.
    /// </summary>
    protected virtual bool ShouldCacheTextValues()
    {
      // Caching is applied only to DateTime and TimeSpan values, whose text goes through the
      // custom converters and format providers.
      PropertyDescriptor prop = PropertyDescriptor;
      if (prop == null)
        return false;
      System.Type type = PropertyDescriptor.PropertyType;
      return type == typeof(System.DateTime) || type == typeof(System.TimeSpan);
    }

     
    /// <summary>
    /// Returns the textual representation of the value of the cell located 
    /// at the given index in the column.
    /// <param name="rowIndex">The index of the row to get the text value from.</param>
    /// </summary>
    protected internal virtual string GetTextValue(int rowIndex)
    {
      // Group rows show no value in this column and are never cached.
      if (Table.IsGroup(rowIndex))
        return string.Empty;
      bool cache = GetCacheTextValues();
      string rep;
      if (cache)
      {
        // The cache is keyed by view row index, so the RowsChanged and RowControllerChanged
        // handlers must clear the entry for any index whose row or value changes.
        rep = _textValueCache[rowIndex] as string;
        if (rep != null)
          return rep;
      }
      object value = GetColumnValueAtRow(rowIndex);
      if (value != null)
      {
        // The context is set to this row's item and descriptor only for the duration of GetText,
        // because converters receive it. It is always reset, even when GetText throws.
        if (_context == null)
          _context = new InternalDescriptorContext();
        _context.SetValues(Table.GetValueAt(rowIndex), PropertyDescriptor);
        try
        {
          rep = GetText(value);
        }
        finally
        {
          _context.ResetValues();
        }
      }
      else if (NullText != null)
        rep = NullText;
      else
        rep = string.Empty;
      if (cache)
        _textValueCache[rowIndex] = rep;
      return rep;
    }


    /// <summary>
    /// Returns whether the column ShouldShowToolTip for the cell located in the 
    /// column at the give row index.
    /// </summary>
    /// <param name="rowIndex">The index of the row to get the cell value from.</param>
    public virtual bool ShouldShowToolTip(int rowIndex, Point p)
    {
      using (Graphics g = Table.CreateGraphics())
      {
        int width = GetPreferredWidth(g, rowIndex);
        int height = GetPreferredHeight(g, rowIndex);
        // A tooltip is needed when unwrapped text is wider than the column or the text is taller
        // than the row. Each call creates and disposes a Graphics object.
        return (!WordWrapping && (Width < width)) || (Table.GetRowHeight(rowIndex) < height);
      }
    }


    [System.ObsoleteAttribute("Please use GetToolTipAreas instead")]
    protected internal virtual bool SupportMultipleToolTips()
    {
      return false;
    }


    /// <summary>
    /// Returns the tooltip's value for the cell located in the column at the 
    /// give row index.
    /// </summary>
    /// <param name="rowIndex">The index of the row to get the cell value from.</param>
    public virtual string GetToolTipValue(int rowIndex, Point p)
    {
      return GetTextValue(rowIndex);
    }


    /// <summary>
    /// Returns the tooltip area that corresponds to the given point for
    /// the cell located in the at the given row.
    /// If the point is not within any tooltip area, an empty rectangle
    /// is returned.
    /// The default implementation is calling the GetToolTipAreas method and returns
    /// the first area containing the given point.
    /// </summary>
    /// <param name="rowIndex">The index of the row to get the cell tooltip you want to know about.</param>
    /// <param name="p">A Point representing the coordinates of the x and y 
    /// position of the CellArea relative to the upper-left corner of the control.
    /// </param>
    public Rectangle GetToolTipArea(int rowIndex, Point p)
    {
      Rectangle[] areas = GetToolTipAreas(rowIndex);
      foreach (Rectangle area in areas)
        if (area.Contains(p))
          return area;

      return Rectangle.Empty;
    }


    /// <summary>
    /// Returns the set of Rectangles where a tooltip should appear
    /// for the cell located in the column at the given row.
    /// </summary>
    /// <param name="rowIndex">The index of the row to get the cell tooltip you want to know about.</param>
    public virtual Rectangle[] GetToolTipAreas(int rowIndex)
    {
      // This method needs the table for row height. Areas are relative to the cell origin.
      if (Table == null)
        throw new System.NullReferenceException("TableColumn not added to a Table !");
      Rectangle rect = new Rectangle(0, 0, Width, Table.GetRowHeight(rowIndex));
      return new Rectangle[] { rect };
    }


    /// <summary>
    /// Returns the value of the cell located in the column at the given index.
    /// <param name="rowIndex">The index of the row to get the cell value from.</param>
    /// </summary>
    public virtual object GetColumnValueAtRow(int rowIndex)
    {
      object item = Table.GetValueAt(rowIndex);
      PropertyDescriptor prop = PropertyDescriptor;
      if (item == null || prop == null)
        return null;
      // Exceptions from the getter are swallowed, and the cell shows as null, which means
      // NullText.
      try
      {
        return prop.GetValue(item);
      }
      catch (System.Exception)
      {
      }
      return null;
    }


    /// <summary>
    /// Sets the value of the cell located in the column at the given
    /// row index.
    /// <param name="rowIndex">The index of the row to get the cell value from.</param>
    /// <param name="value">The value of the row to get the cell value from.</param>
    /// </summary>
    public virtual void SetColumnValueAtRow(int rowIndex, object value)
    {
      PropertyDescriptor prop = PropertyDescriptor;
      // Unlike IsRowEditable, this ignores ReadOnly and does not check the item type. Callers must
      // gate on IsRowEditable.
      if (prop != null && !prop.IsReadOnly && Table != null)
        PropertyDescriptor.SetValue(Table.GetValueAt(rowIndex), value);
    }


    /// <summary>
    /// The ITreeTableCellEditor object used to edit the values of this column (cells)
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DefaultValue(null)]
    [Category("Behavior")]
    public ITreeTableCellEditor CellEditor
    {
      get { return _cellEditor; }
      set
      {
        if (_cellEditor != value)
        {
          _cellEditor = value;
          OnCellEditorChanged(EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// Occurs when the CellEditor property is changed on the control.
    /// </summary>
    [Description("Occurs when the CellEditor property is changed on the control.")]
    [Category("Property Changed")]
    [Browsable(false)]
    public event EventHandler CellEditorChanged
    {
      add { Events.AddHandler(EventCellEditor, value); }
      remove { Events.RemoveHandler(EventCellEditor, value); }
    }


    /// <summary>
    /// Called when the CellEditor property is changed.
    /// </summary>
    /// <param name="e">An empty <see cref="System.EventArgs"/>.</param>
    protected virtual void OnCellEditorChanged(EventArgs e)
    {
      FireEvent(EventCellEditor, e);
    }


    internal IFormatProvider GetFormatProvider()
    {
      PropertyDescriptor prop = PropertyDescriptor;

      if (prop != null)
      {
        // Only with no provider or a plain CultureInfo are TimeSpan and DateTime values given the
        // extended format info. A custom IFormatProvider is always passed through unchanged.
        if (_formatInfo == null || _formatInfo is CultureInfo)
        {
          if (prop.PropertyType == typeof(System.TimeSpan))
            return ExtendedTimeSpanFormatInfo.GetInstance(_formatInfo);

          if (prop.PropertyType == typeof(System.DateTime))
            return ExtendedDateTimeFormatInfo.GetInstance(_formatInfo);
        }
      }
      return _formatInfo;
    }


    internal TypeConverter GetTypeConverter()
    {
      PropertyDescriptor prop = PropertyDescriptor;
      if (prop == null)
        return null;

      // The pretty converters replace only the stock framework converters. A converter attached to
      // the property by an attribute is kept.
      if (prop.PropertyType == typeof(System.TimeSpan) &&
          prop.Converter.GetType() == typeof(System.ComponentModel.TimeSpanConverter))
        return _prettyTimeSpanConverter;
      else if (prop.PropertyType == typeof(System.DateTime) &&
               prop.Converter.GetType() == typeof(System.ComponentModel.DateTimeConverter))
        return _prettyDateTimeConverter;

      return prop.Converter;
    }


    /// <summary>
    /// Returns true when the type converter gives the text. A custom format (a Format string or a
    /// custom provider) always takes string.Format. Otherwise a per-property converter is used;
    /// with the default converter, IFormattable values or an unusable converter take
    /// string.Format and the rest take the converter.
    /// </summary>
    private bool ShouldUseTypeConverter(Object value)
    {
      bool hasCustomFormat = !HasDefaultFormatInfo;
      bool hasCustomConverter = !HasDefaultTypeConverter;
      bool useStringFormat;
      if (hasCustomFormat)
        useStringFormat = true;
      else if (hasCustomConverter)
        useStringFormat = false;
      else
        useStringFormat = (value is System.IFormattable) || !IsValidTypeConverter;
      return !useStringFormat;
    }


    private bool IsValidTypeConverter
    {
      get
      {
        TypeConverter tc = GetTypeConverter();
        // A ReferenceConverter is not accepted for text conversion, even when it reports that it
        // can convert to string.
        return tc != null && tc.GetType() != typeof(ReferenceConverter) &&
          tc.CanConvertTo(_context, typeof(System.String));
      }
    }


    private bool HasDefaultTypeConverter
    {
      get
      {
        PropertyDescriptor prop = PropertyDescriptor;
        if (prop == null)
          return true;
        // True when the property uses the same converter its type would get by default, meaning no
        // per-property converter is attached.
        TypeConverter converter = TypeDescriptor.GetConverter(prop.PropertyType);
        return converter == prop.Converter;
      }
    }


    private bool HasDefaultFormatInfo
    {
      get
      {
        return (_formatInfo == null || _formatInfo is CultureInfo) && _format.Length == 0;
      }
    }


    /// <summary>
    /// Strings pass through unchanged. A value whose type the property type can't hold, or a
    /// conversion that throws, falls back to ToString.
    /// </summary>
    private string GetText(object value)
    {
      if (value is string)
        return (string)value;
      PropertyDescriptor prop = PropertyDescriptor;
      if (prop != null && prop.PropertyType.IsAssignableFrom(value.GetType()))
      {
        try
        {
          if (ShouldUseTypeConverter(value))
          {
            TypeConverter typeConverter = GetTypeConverter();
            if (typeConverter != null && typeConverter.CanConvertTo(_context, typeof(string)))
              return typeConverter.ConvertToString(_context, _formatInfo as CultureInfo, value);
          }
          else
          {
            // For example, Format "N2" gives the pattern "{0:N2}", so 3.14159 renders as "3.14"
            // under the provider from GetFormatProvider.
            string fmt = (_format.Length != 0 ? "{0:" + _format + "}" : "{0}");
            return string.Format(GetFormatProvider(), fmt, value);
          }
        }
        catch (System.Exception)
        {
        }
      }
      if (value == null)
        return string.Empty;
      return value.ToString();
    }


    /// <summary>
    /// This method should draw the content of column header of the
    /// column into graphics.
    /// </summary>
    /// <param name="g">The Graphics object.</param>
    /// <param name="bounds">The Rectangle in the gc where to draw the header.</param>
    /// <param name="foreground">The Brush to use to fill the shapes of the drawing.</param>
    /// <param name="background">The Brush to use to fill the background of the header.</param>
    /// <param name="rightToLeft">A boolean set to true if the header should be
    /// drawn in right to left orientation.</param> 
    protected internal virtual void PaintHeader(Graphics g, Rectangle bounds, Brush foreground, Brush background, bool rightToLeft)
    {
      Image image = HeaderImage;
      String text = HeaderText;
      // Empty text is treated as absent, so a column with neither text nor image draws nothing.
      if (text.Length == 0)
        text = null;

      if (text == null && image == null)
        return;

      if (image == null)
      {
        using (StringFormat stringFormat = new StringFormat())
        {
          stringFormat.Trimming = StringTrimming.EllipsisCharacter;
          stringFormat.FormatFlags = StringFormatFlags.LineLimit;
          stringFormat.LineAlignment = StringAlignment.Center;
          stringFormat.Alignment = StringAlignment.Center;
          if (rightToLeft)
            stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
          g.DrawString(text, Table.HeaderFont, foreground, bounds, stringFormat);
        }
      }
      else
      {
        int x, y;

        if (text == null)
        {
          // An image alone is centered, but kept 2 pixels from the leading edge when the column is
          // narrower than the image.
          if (rightToLeft)
            x = System.Math.Min(bounds.Right - 2 - image.Width, bounds.X + bounds.Width / 2 - image.Width / 2);
          else
            x = System.Math.Max(bounds.X + 2, bounds.X + bounds.Width / 2 - image.Width / 2);
          y = bounds.Y + bounds.Height / 2 - image.Height / 2;
          g.DrawImageUnscaled(image, x, y);
          return;
        }

        SizeF stringSize = g.MeasureString(text, Table.HeaderFont);
        // Width of the image plus the text, with 3 pixels between them. This block is centered in
        // whatever space remains.
        int w = (int)System.Math.Ceiling(stringSize.Width) + image.Width + 3;
        int remainingWidth = System.Math.Max(0, bounds.Width - w);
        int xOffset = remainingWidth / 2;
        // When the centering margin is under 2 pixels, yOffset adds enough to keep the image 2
        // pixels from the edge. For example, xOffset 0 gives yOffset 2.
        int yOffset = (xOffset < 2) ? 2 - xOffset : 0;

        if (rightToLeft)
          g.DrawImageUnscaled(image, bounds.Right - xOffset - yOffset - image.Width,
            bounds.Y + bounds.Height / 2 - image.Height / 2);
        else
          g.DrawImageUnscaled(image, bounds.X + xOffset + yOffset,
            bounds.Y + bounds.Height / 2 - image.Height / 2);
        if (!rightToLeft)
        {
          int d = xOffset + image.Width;
          bounds.X += d + yOffset;
          bounds.Width -= d + yOffset;
        }
        else
        {
          // For right to left, the text area begins after the left margin. The image, its gap and
          // the right margin are removed from the width.
          bounds.X += yOffset + xOffset;
          bounds.Width -= remainingWidth + 2 * yOffset + image.Width + 3;
        }

        // The text is skipped when the image consumes the whole header.
        if (bounds.Width > 0)
        {
          using (StringFormat stringFormat = new StringFormat())
          {
            if (rightToLeft)
              stringFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = StringAlignment.Near;
            g.DrawString(text, Table.HeaderFont, foreground, bounds, stringFormat);
          }
        }
      }
    }


    /// <summary>
    /// This method should draw the content of the cell located in the given
    /// column at the given row into graphics.
    /// </summary>
    /// <param name="g">The Graphics object.</param>
    /// <param name="bounds">The Rectangle in the gc where to draw the header.</param>
    /// <param name="rowIndex">The index of the row to drawn the value from.</param>
    /// <param name="background">The Brush to use to fill the background of the cell.</param>
    /// <param name="foreground">The Brush to use to fill the shapes of the drawing.</param>
    /// <param name="font">The Font of the cell.</param>
    protected internal virtual void Paint(Graphics g, Rectangle bounds,
      int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
    {
      // Drawing uses a copy, so the per-paint flags never leak into the column's shared
      // StringFormat.
      using (StringFormat sf = new StringFormat(_stringFormat))
      {
        if (background != null)
          g.FillRectangle(background, bounds);
        if (font != null && foreground != null)
        {
          // Text starts 2 pixels below the cell top, matching the 3-pixel padding in
          // GetPreferredHeight.
          bounds.Y += 2;
          // LineLimit is applied only for rows at least the default row height, so no partially
          // clipped line shows in a tall wrapped row.
          if (WordWrapping && bounds.Height >= Table.DefaultRowHeight)
            sf.FormatFlags |= StringFormatFlags.LineLimit;
          // Follow the direction of the tree in the cells
          if (isRightToLeft)
            sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
          String rep = GetTextValue(rowIndex);
          g.DrawString(rep, font, foreground, bounds, sf);
        }
      }
    }


    #region fields
    private int _width;
    private string _headerText;
    private ImageList _imageList;
    private TreeTable _table;
    private string _mappingName;
    private bool _readOnly;
    private bool _showToolTip;
    private PropertyDescriptor _propertyDescriptor;
    private IFormatProvider _formatInfo;
    private StringFormat _stringFormat;
    private InternalDescriptorContext _context;
    private Image _headerImage;
    private ITreeTableCellEditor _cellEditor;
    #endregion

    #region dummy event key objects.
    private static readonly object EventWidth = new object();
    private static readonly object EventHeaderText = new object();
    private static readonly object EventMappingName = new object();
    private static readonly object EventNullText = new object();
    private static readonly object EventReadOnly = new object();
    private static readonly object EventShowToolTip = new object();
    private static readonly object EventPropertyDescriptor = new object();
    private static readonly object EventCellEditor = new object();
    private static readonly object EventFormat = new object();
    private static readonly object EventEditFormat = new object();
    private static readonly object EventStringFormat = new object();
    #endregion

    #region fields not serialized
    private string _nullText = string.Empty;
    private string _format = string.Empty;
    private string _editFormat = string.Empty;
    private int _headerImageIndex = -1;
    private bool _computedCacheTextValues = false;
    private bool _forcedCacheTextValues = false;
    private bool _cacheTextValues = false;
    /// <summary>
    /// Keys are view row indexes and values are formatted strings. Entries only stay valid while
    /// the indexes, the mapping and the format are unchanged.
    /// </summary>
    private System.Collections.Hashtable _textValueCache =
      new System.Collections.Hashtable();
    private static readonly TypeConverter _prettyTimeSpanConverter =
      new PrettyTimeSpanConverter();
    private static readonly TypeConverter _prettyDateTimeConverter =
      new PrettyDateTimeConverter();
    #endregion
  }
}
