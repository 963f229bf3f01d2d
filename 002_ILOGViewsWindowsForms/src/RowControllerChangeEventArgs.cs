using System;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// Provides data for the <see cref="IRowController.RowControllerChanged"/> event.
    /// </summary>
    public class RowControllerChangeEventArgs : EventArgs
    {
        private RowControllerAction _action;
        private int _index = -1;
        private int _count;
        private int _height = -1;

        /// <summary>
        /// The row controller was reset.
        /// </summary>
        public RowControllerChangeEventArgs()
        {
            _action = RowControllerAction.Reset;
        }

        /// <summary>
        /// The rows scrolled to a new first visible row.
        /// </summary>
        public RowControllerChangeEventArgs(int firstVisibleRow)
        {
            _action = RowControllerAction.Scroll;
            _index = firstVisibleRow;
        }

        /// <summary>
        /// An action on one row, such as a new current row.
        /// </summary>
        public RowControllerChangeEventArgs(RowControllerAction action, int row)
            : this(action, row, 1)
        {
        }

        /// <summary>
        /// A row was given a new height.
        /// </summary>
        public RowControllerChangeEventArgs(int row, int height)
        {
            _action = RowControllerAction.Resize;
            _index = row;
            _count = 1;
            _height = height;
        }

        /// <summary>
        /// An action on count rows starting at index, such as rows added or removed.
        /// </summary>
        public RowControllerChangeEventArgs(RowControllerAction action, int index, int count)
        {
            _action = action;
            _index = index;
            _count = count;
        }

        public RowControllerAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// The first row concerned: the first visible row for Scroll, the current row for CurrentRow.
        /// </summary>
        public int Index
        {
            get { return _index; }
        }

        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// The new height of a resized row.
        /// </summary>
        public int Height
        {
            get { return _height; }
        }
    }
}
