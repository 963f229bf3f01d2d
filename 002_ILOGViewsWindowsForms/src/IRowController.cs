namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Types of events that a row controller may fire.
  /// </summary>
  public enum RowControllerAction {
    /// <summary>
    /// A scroll action.
    /// </summary>
    Scroll,
    /// <summary>
    /// A row was added to the controller.
    /// </summary>
    Add,
    /// <summary>
    /// A row was removed from the controller.
    /// </summary>
    Delete,
    /// <summary>
    /// A row was resized.
    /// </summary>
    Resize,
    /// <summary>
    /// The current row has changed.
    /// </summary>
    CurrentRow,
    /// <summary>
    /// The selection has changed.
    /// </summary>
    SelectionChanged,
    /// <summary>
    /// The contents of the table were changed.
    /// </summary>
    Change,
    /// <summary>
    /// The Table Controller has been reset.
    /// </summary>
    Reset
  }

  /// <summary>
  /// Represents the method that handles the <see cref="IRowController.RowControllerChanged"/>
  /// event.
  /// </summary>
  public delegate void RowControllerChangeEventHandler(object sender, RowControllerChangeEventArgs e);

  /// <summary>
  /// Defines the service provided by row controllers to the view.
  /// </summary>
  public interface IRowController {

    // Rows

    /// <summary>
    /// Indicates that the whole content of the row controller changed.
    /// </summary>
    event RowControllerChangeEventHandler RowControllerChanged;

    /// <summary>
    /// Gets the number of rows in the managed table or tree.
    /// </summary>
    int RowCount { get; }

    /// <summary>
    /// Gets a row value.
    /// </summary>
    object GetValueAt(int row);

    /// <summary>
    /// Gets the index of the row holding the specified value.
    /// </summary>
    int IndexOfRow(object value);

    // Ranges of rows

    /// <summary>
    /// First row that can be seen in the client area.
    /// </summary>
    int FirstVisibleRow { get; set; }

    // Hints

    /// <summary>
    /// Indicates whether the first visible row computation is currently being adjusted.
    /// </summary>
    bool FirstVisibleRowAdjusting { get; set; }

    /// <summary>
    /// Current row.
    /// </summary>
    int CurrentRow { get; set; }

    /// <summary>
    /// Indicates whether the selection computation is currently being adjusted.
    /// </summary>
    bool SelectionAdjusting { get; set; }

    // Selection

    /// <summary>
    /// Selects the rows starting from index0 to index1.
    /// </summary>
    void SetSelectionInterval(int index0, int index1);

    /// <summary>
    /// Adds the rows starting from index0 to index1 to the
    /// selection.
    /// </summary>
    void AddSelectionInterval(int index0, int index1);

    /// <summary>
    /// Removes the rows starting from index0 to index1 from the
    /// selection.
    /// </summary>
    void RemoveSelectionInterval(int index0, int index1);

    /// <summary>
    /// Sets whether the specified row is selected or not.
    /// </summary>
    void SetSelected(int row, bool value);

    /// <summary>
    /// Returns whether or not the specified row is selected.
    /// </summary>
    bool IsSelected(int row);

    /// <summary>
    /// Gets an array holding the indices of the selected rows.
    /// </summary>
    int[] GetSelection();

    /// <summary>
    /// Clears the current selection.
    /// </summary>
    void ClearSelection();

    // Size and position

    /// <summary>
    /// Returns the position of the upper border of the specified row.
    /// </summary>
    /// <param name="row">The index of the row.</param>
    /// <returns>The position in pixels of the top side of the row.</returns>
    int GetRowPosition(int row);

    /// <summary>
    /// Returns the height of a row.
    /// </summary>
    /// <param name="row">The index of the row.</param>
    /// <returns>The row height in pixels.</returns>
    int GetRowHeight(int row);

    /// <summary>
    /// Sets the height of a row.
    /// </summary>
    /// <param name="row">The index of the row.</param>
    /// <param name="height">The row's new height in pixels.</param>
    /// <remarks>This height can be overwritten by the table view.</remarks>
    void SetRowHeight(int row, int height);

    /// <summary>
    /// Sets the height for all the rows.
    /// </summary>
    /// <param name="height">A height for all the rows in pixels.</param>
    void SetRowHeights(int height);
  }
}
