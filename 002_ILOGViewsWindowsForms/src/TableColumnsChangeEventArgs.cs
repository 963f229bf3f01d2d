using System;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// Provides data for the <see cref="TableColumnCollection.CollectionChanged"/> event.
    /// </summary>
    public class TableColumnsChangeEventArgs : EventArgs
    {
        private TableColumnsChangeAction _action;
        private int _index;
        private int _count;

        /// <summary>
        /// count columns changed starting at index; for ColumnMoved, index is the old index
        /// and count the new one.
        /// </summary>
        public TableColumnsChangeEventArgs(TableColumnsChangeAction action, int index, int count)
        {
            _action = action;
            _index = index;
            _count = count;
        }

        public TableColumnsChangeAction Action
        {
            get { return _action; }
        }

        public int Index
        {
            get { return _index; }
        }

        public int Count
        {
            get { return _count; }
        }
    }
}
