using System;
namespace ILOG.Views.Windows.Forms {
  /// <summary>
  /// Represents the <see cref="T:System.EventArgs"/> 
  /// that is passed to the <see cref="M:ILOG.Views.Windows.Forms.TreeModelView.GetChildIndex(System.Object,System.Object)" /> method.
  /// </summary>
  /// <remarks>This class is the parameter passed to the GetChildIndex(Object, Object) method.
  ///  In this method call the parent row, and child row (are objects), and you
  /// specify the child row's index within the parent row's collection of child rows.
  /// </remarks> 
  public class QueryNodeIndexEventArgs : EventArgs {
    private Object _parent;
    private Object _child;
    private int _index;
    /// <summary>
    ///  Initializes a new instance of the <see cref="T:ILOG.Views.Windows.Forms.QueryNodeIndexEventArgs"/> class.
    /// </summary>
    internal QueryNodeIndexEventArgs() {
    }
    /// <summary>
    /// Instances are set up again with Initialize and cleared with Clean, so one object can serve
    /// several queries, and its fields are only valid between those two calls.
    /// </summary>
    internal void Initialize(Object parent, Object child, int index) {
      _parent = parent;
      _child = child;
      _index = index;
    }
    internal void Clean() {
      // Clean releases the parent and child references so that a kept instance does not keep rows
      // alive; the index is not reset and keeps its last value.
      _parent = _child = null;
    }
    /// <value>
    /// Gets the parent row.
    /// </value>
    /// <remarks>
    /// Override the <see cref="M:ILOG.Views.Windows.Forms.TreeModelView.GetChildIndex(System.Object,System.Object)" /> method to know the parent row's index. 
    /// In the overriden method you are passed an object designating the parent row.
    /// </remarks>
    public Object Parent {
      get { return _parent;}
    }
    /// <value>
    /// Gets the child row.
    /// </value>
    /// <remarks>
    /// Override the <see cref="M:ILOG.Views.Windows.Forms.TreeModelView.GetChildIndex(System.Object,System.Object)" /> method to know the child row's index.
    /// In the overriden method you are passed an object designating the child row.
    /// </remarks>
    public Object Child {
      get { return _child;}
    }
    /// <value>
    /// Sets the index of the child (child node) to the parent (parent node).
    /// </value>
    /// <remarks>
    /// In the <see cref="M:ILOG.Views.Windows.Forms.TreeModelView.GetChildIndex(System.Object,System.Object)" /> method you know the row index of the row
    /// child, and the row index of the row parent. You can use these two row indices to determine the index
    /// of the child relative to the parent
    /// </remarks>
    public int Index {
      // The index starts as the value given to Initialize, so a handler that leaves it alone keeps
      // that value.
      get { return _index; }
      // The setter is how a handler reports the child's position, and the value is read back after
      // the query.
      set { _index = value;}
    }
  }
}
