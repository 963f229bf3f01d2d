/*
 * Implements ITreeModel as a tree with no nodes, so every query answers as if the node were
 * absent. The change event stores no handlers because nothing ever changes.
 */
using System;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// The tree model of a view that was given none: an empty tree.
    /// </summary>
    public class DefaultTreeModel : ITreeModel
    {
        public DefaultTreeModel()
        {
        }

        public event TreeModelChangeEventHandler TreeModelChanged
        {
            add { }
            remove { }
        }

        public object GetChild(object node, int index)
        {
            // A node always has zero children here, so no index is valid and every request throws.
            throw new IndexOutOfRangeException("The tree is empty.");
        }

        public int GetChildCount(object node)
        {
            return 0;
        }

        public bool IsLeaf(object node)
        {
            return true;
        }

        public object GetParent(object node)
        {
            return null;
        }

        public int GetIndexOfChild(object parent, object child)
        {
            return -1;
        }

        public bool Contains(object node)
        {
            return false;
        }
    }
}
