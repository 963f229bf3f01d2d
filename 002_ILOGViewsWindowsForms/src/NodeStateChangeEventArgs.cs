using System.ComponentModel;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// Provides data for the NodeStateChanging and NodeStateChanged events. Setting Cancel
    /// while the state is changing keeps the node as it is.
    /// </summary>
    public class NodeStateChangeEventArgs : CancelEventArgs
    {
        private object _node;
        private bool _expanding;

        public NodeStateChangeEventArgs(object node, bool expanding)
        {
            _node = node;
            _expanding = expanding;
        }

        public object Node
        {
            get { return _node; }
        }

        /// <summary>
        /// True when the node is being expanded, false when it is being collapsed.
        /// </summary>
        public bool Expanding
        {
            get { return _expanding; }
        }
    }
}
