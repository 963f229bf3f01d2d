using System;
using System.Drawing;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// Provides data for the DrawTableCell event, raised for each cell while OwnerDraw is set.
    /// The handler draws the cell, or sets DrawDefault to let the table draw it.
    /// </summary>
    public class DrawTableCellEventArgs : EventArgs
    {
        private Graphics _graphics;
        private Rectangle _bounds;
        private int _row;
        private int _column;
        private Font _font;
        private Color _foreColor;
        private Color _backColor;
        private bool _selected;
        private bool _drawDefault;

        public DrawTableCellEventArgs(Graphics graphics, Rectangle bounds, int row, int column,
            Font font, Color foreColor, Color backColor, bool selected)
        {
            Set(graphics, bounds, row, column, font, foreColor, backColor, selected);
        }

        // The table keeps one instance and refills it for each cell.
        internal void Set(Graphics graphics, Rectangle bounds, int row, int column,
            Font font, Color foreColor, Color backColor, bool selected)
        {
            _graphics = graphics;
            _bounds = bounds;
            _row = row;
            _column = column;
            _font = font;
            _foreColor = foreColor;
            _backColor = backColor;
            _selected = selected;
            _drawDefault = false;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        public Rectangle Bounds
        {
            get { return _bounds; }
        }

        public int Row
        {
            get { return _row; }
        }

        public int Column
        {
            get { return _column; }
        }

        public Font Font
        {
            get { return _font; }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
        }

        public Color BackColor
        {
            get { return _backColor; }
        }

        public bool Selected
        {
            get { return _selected; }
        }

        /// <summary>
        /// Set by the handler to have the table draw the cell as it would without OwnerDraw.
        /// </summary>
        public bool DrawDefault
        {
            get { return _drawDefault; }
            set { _drawDefault = value; }
        }
    }
}
