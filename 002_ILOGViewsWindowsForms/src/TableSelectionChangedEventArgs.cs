namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Represents the method that handles the 
  /// <see cref="TreeTable.SelectionChanged"/> event.
  /// </summary>
  public delegate void TableSelectionChangedEventHandler(
    object sender, TableSelectionChangedEventArgs e);
}

namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Provides data for the <see cref="TreeTable.SelectionChanged"/> event: the range of rows
  /// whose selection state changed.
  /// </summary>
  public class TableSelectionChangedEventArgs : System.EventArgs {
    private int _firstIndex;
    private int _lastIndex;

    public TableSelectionChangedEventArgs(int firstIndex, int lastIndex) {
      _firstIndex = firstIndex;
      _lastIndex = lastIndex;
    }

    public int FirstIndex {
      get { return _firstIndex; }
    }

    public int LastIndex {
      get { return _lastIndex; }
    }
  }
}
