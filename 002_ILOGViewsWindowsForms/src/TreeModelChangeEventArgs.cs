using System;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// Provides data for the <see cref="ITreeModel.TreeModelChanged"/> event.
    /// </summary>
    public class TreeModelChangeEventArgs : EventArgs
    {
        private TreeModelAction _action;
        private object _node;
        private object[] _nodes;
        private object[] _children;
        private string _property;
        private int _index = -1;
        private object _oldParent;
        private object _newParent;
        private int _newIndex = -1;

        /// <summary>
        /// The whole tree changed.
        /// </summary>
        public TreeModelChangeEventArgs()
            : this((object)null)
        {
        }

        /// <summary>
        /// The subtree under a node changed; a null node stands for the whole tree.
        /// </summary>
        public TreeModelChangeEventArgs(object node)
        {
            _action = TreeModelAction.Reset;
            _node = node;
        }

        /// <summary>
        /// A property of some nodes changed; a null property means any property.
        /// </summary>
        public TreeModelChangeEventArgs(object[] nodes, string property)
        {
            _action = TreeModelAction.PropertyChange;
            _nodes = nodes;
            _property = property;
        }

        /// <summary>
        /// Children were added to or removed from a parent, starting at index.
        /// </summary>
        public TreeModelChangeEventArgs(TreeModelAction action, object parent, int index, object[] children)
        {
            _action = action;
            _node = parent;
            _index = index;
            _children = children;
        }

        /// <summary>
        /// A node moved from one parent and index to another.
        /// </summary>
        public TreeModelChangeEventArgs(object node, object oldParent, int oldIndex, object newParent, int newIndex)
        {
            _action = TreeModelAction.Move;
            _node = node;
            _oldParent = oldParent;
            _index = oldIndex;
            _newParent = newParent;
            _newIndex = newIndex;
        }

        public TreeModelAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// The changed node: the parent for Add and Delete, the moved node for Move.
        /// </summary>
        public object Node
        {
            get { return _node; }
        }

        public object[] Nodes
        {
            get { return _nodes; }
        }

        public object[] Children
        {
            get { return _children; }
        }

        public string Property
        {
            get { return _property; }
        }

        /// <summary>
        /// The index of the first added or removed child, or the old index of a moved node.
        /// </summary>
        public int Index
        {
            get { return _index; }
        }

        public object OldParent
        {
            get { return _oldParent; }
        }

        public object NewParent
        {
            get { return _newParent; }
        }

        public int NewIndex
        {
            get { return _newIndex; }
        }
    }
}
