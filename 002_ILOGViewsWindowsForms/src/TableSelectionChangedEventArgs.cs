namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Represents the method that handles the 
  /// <see cref="TreeTable.SelectionChanged"/> event.
  /// </summary>
  public delegate void TableSelectionChangedEventHandler(
    object sender, TableSelectionChangedEventArgs e);
}
