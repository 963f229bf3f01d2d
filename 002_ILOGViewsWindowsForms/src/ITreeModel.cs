namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Types of events that a tree model may fire.
  /// </summary>
  public enum TreeModelAction {
    /// <summary>
    /// A node was added in the tree.
    /// </summary>
    Add,
    /// <summary>
    /// A node was removed from the tree.
    /// </summary>
    Delete,
    /// <summary>
    /// A node was moved in the tree.
    /// </summary>
    Move,
    /// <summary>
    /// A node's property was changed.
    /// </summary>
    PropertyChange,
    /// <summary>
    /// The model of the tree was renewed. This happens on loading an xml
    /// document.
    /// </summary>
    Reset
  }

  /// <summary>
  /// Represents a method that handles the <see cref="ITreeModel.TreeModelChanged"/>
  /// event.
  /// </summary>
  public delegate void TreeModelChangeEventHandler(object sender, TreeModelChangeEventArgs e);

  /// <summary>
  /// Defines the primitive service of a tree model.
  /// </summary>
  public interface ITreeModel {
    /// <summary>
    /// Occurs when the structure of this tree model is modified.
    /// </summary>
    event TreeModelChangeEventHandler TreeModelChanged;

    /// <summary>
    /// Returns the child node of the specified node at the specified index.
    /// </summary>
    object GetChild(object node, int index);

    /// <summary>
    /// Returns the number of children nodes of the specified node.
    /// </summary>
    int GetChildCount(object node);

    /// <summary>
    /// Determines if the specified node is a leaf node.
    /// </summary>
    bool IsLeaf(object node);

    /// <summary>
    /// Returns the parent node of the specified node.
    /// </summary>
    object GetParent(object node);

    /// <summary>
    /// Returns the index of the specified child node within its parent.
    /// </summary>
    int GetIndexOfChild(object parent, object child);

    /// <summary>
    /// Returns whether this tree model "contains" the specified node.
    /// </summary>
    bool Contains(object node);
  }
}
