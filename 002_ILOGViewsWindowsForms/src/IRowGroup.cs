using System;

namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Defines the service provided by groupers.
  /// </summary>
  public interface IRowGroup {
    /// <summary>
    /// Returns the group associated to a node. The group may not
    /// be a child of the node. The group takes into account the
    /// highest nodes in the hierarchy.
    /// </summary>
    /// <param name="view">The view on which the grouping happens.</param>
    /// <param name="row">Node to evaluate.</param>
    /// <returns>The group corresponding to a node.</returns>
    object GetGroup(TreeModelView view, Object row);

    /// <summary>
    /// The event that is fired when the result of <see cref="GetGroup"/> would
    /// change for a node.
    /// </summary>
    event EventHandler RowGroupChanged;
  }
}
