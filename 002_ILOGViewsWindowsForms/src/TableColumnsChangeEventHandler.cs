namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Types of events that a TableColumnCollection may fire.
  /// </summary>
  public enum TableColumnsChangeAction {
    /// <summary>
    /// All the columns were removed.
    /// </summary>
    ColumnsCleared,
    /// <summary>
    /// A set of columns were added.
    /// </summary>
    ColumnsAdded,
    /// <summary>
    /// Columns were removed.
    /// </summary>
    ColumnsRemoved,
    /// <summary>
    /// A column was replaced by another one.
    /// </summary>
    ColumnReplaced,
    /// <summary>
    /// A column was moved from its index to a new one.
    /// </summary>
    ColumnMoved
  }


  /// <summary>
  /// Represents the method that handles the <see cref="TableColumnsChangeEventArgs"/>.
  /// </summary>
  public delegate void TableColumnsChangeEventHandler(object sender, TableColumnsChangeEventArgs e);
}
