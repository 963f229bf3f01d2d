using System;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// Navigation between the nodes of a tree model.
    /// </summary>
    internal static class TreeModelUtil
    {
        public static object GetFirstChild(ITreeModel model, object node)
        {
            return model.GetChildCount(node) == 0 ? null : model.GetChild(node, 0);
        }

        public static object GetLastChild(ITreeModel model, object node)
        {
            int count = model.GetChildCount(node);
            return count == 0 ? null : model.GetChild(node, count - 1);
        }

        /// <summary>
        /// The next sibling of a node, or null for the last child.
        /// </summary>
        public static object GetSibling(ITreeModel model, object node)
        {
            object parent = model.GetParent(node);
            int index = model.GetIndexOfChild(parent, node) + 1;
            return (index <= 0 || index >= model.GetChildCount(parent)) ? null : model.GetChild(parent, index);
        }

        /// <summary>
        /// The previous sibling of a node, or null for the first child.
        /// </summary>
        public static object GetUpSibling(ITreeModel model, object node)
        {
            object parent = model.GetParent(node);
            int index = model.GetIndexOfChild(parent, node) - 1;
            return index < 0 ? null : model.GetChild(parent, index);
        }
    }
}
