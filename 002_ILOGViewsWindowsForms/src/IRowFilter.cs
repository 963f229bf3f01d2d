using System;

namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Defines the service provided by row filters.
  /// </summary>
  public interface IRowFilter {
    /// <summary>
    /// Should the row (and its sub-nodes) be shown or removed from the table.
    /// </summary>
    /// <param name="view">The view on which the filtering occurs</param>
    /// <param name="row">The row that is queried.</param>
    /// <returns>True to filter the row.</returns>
    bool FilterRow(TreeModelView view, Object row);

    /// <summary>
    /// The event that is fired when the filter has changed.
    /// </summary>
    event EventHandler RowFilterChanged;
  }
}
