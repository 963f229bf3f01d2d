/*
 * Keeps the table's columns in a CollectionBase list and ties each column's link to its table to
 * its membership. The insert, remove, set and clear hooks call SetTable with the owning table or
 * with null. They then raise CollectionChanged with the action, index and count. OnValidate turns
 * away anything that is not a TableColumn before it reaches the list. Move reorders the inner list
 * directly and bypasses those hooks, so a moved column keeps its table and only a ColumnMoved
 * event is sent.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// The columns of a <see cref="TreeTable"/>, in display order. A column added here is
    /// attached to the table, and detached when removed.
    /// </summary>
    [ListBindable(false)]
    public class TableColumnCollection : CollectionBase
    {
        private TreeTable _table;
        private TableColumnsChangeEventHandler _collectionChanged;

        internal TableColumnCollection(TreeTable table)
        {
            _table = table;
        }

        public TableColumn this[int index]
        {
            get { return (TableColumn)List[index]; }
        }

        public int Add(TableColumn column)
        {
            return List.Add(column);
        }

        public int IndexOf(TableColumn column)
        {
            return List.IndexOf(column);
        }

        /// <summary>
        /// Moves a column to a new index, the other columns keeping their order.
        /// </summary>
        internal void Move(int from, int to)
        {
            if (from == to)
                return;
            // InnerList skips OnValidate and the insert and remove hooks, so the column is not
            // detached and reattached, and no add or remove event fires. After RemoveAt, the
            // target index refers to the shortened list: moving 0 to 2 in A, B, C gives B, C, A.
            object column = InnerList[from];
            InnerList.RemoveAt(from);
            InnerList.Insert(to, column);
            OnCollectionChanged(new TableColumnsChangeEventArgs(TableColumnsChangeAction.ColumnMoved, from, to));
        }

        /// <summary>
        /// Occurs when columns are added, removed, replaced or moved.
        /// </summary>
        public event TableColumnsChangeEventHandler CollectionChanged
        {
            add { _collectionChanged += value; }
            remove { _collectionChanged -= value; }
        }

        protected virtual void OnCollectionChanged(TableColumnsChangeEventArgs e)
        {
            if (_collectionChanged != null)
                _collectionChanged(this, e);
        }

        protected override void OnValidate(object value)
        {
            // This runs before List.Add, Insert and the indexer set, so a wrong type throws before
            // any hook changes a column or raises an event.
            if (!(value is TableColumn))
                throw new ArgumentException("value must be a TableColumn", "value");
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((TableColumn)value).SetTable(_table);
            OnCollectionChanged(new TableColumnsChangeEventArgs(TableColumnsChangeAction.ColumnsAdded, index, 1));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((TableColumn)value).SetTable(null);
            OnCollectionChanged(new TableColumnsChangeEventArgs(TableColumnsChangeAction.ColumnsRemoved, index, 1));
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((TableColumn)oldValue).SetTable(null);
            ((TableColumn)newValue).SetTable(_table);
            OnCollectionChanged(new TableColumnsChangeEventArgs(TableColumnsChangeAction.ColumnReplaced, index, 1));
        }

        protected override void OnClear()
        {
            // Columns are detached before the list empties. OnClearComplete then sends a single
            // ColumnsCleared event with index 0 and count 0, not one event per column.
            foreach (TableColumn column in InnerList)
                column.SetTable(null);
        }

        protected override void OnClearComplete()
        {
            OnCollectionChanged(new TableColumnsChangeEventArgs(TableColumnsChangeAction.ColumnsCleared, 0, 0));
        }
    }
}
