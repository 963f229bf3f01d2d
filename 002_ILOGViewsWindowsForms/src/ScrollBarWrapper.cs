using System;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// Works out the parts of a scroll bar (arrows, track and thumb) from its size and values,
    /// so that a point can be hit tested, a click replayed, and the bar drawn into an image.
    /// Points are in the scroll bar's own coordinates.
    /// </summary>
    internal class ScrollBarWrapper : IDisposable
    {
        private ScrollBar _scrollBar;

        public ScrollBarWrapper(ScrollBar scrollBar)
        {
            _scrollBar = scrollBar;
        }

        private bool Vertical
        {
            get { return _scrollBar is VScrollBar; }
        }

        private int Length
        {
            get { return Vertical ? _scrollBar.Height : _scrollBar.Width; }
        }

        private int ArrowLength
        {
            get
            {
                int arrow = Vertical ? SystemInformation.VerticalScrollBarArrowHeight
                    : SystemInformation.HorizontalScrollBarArrowWidth;
                return Math.Min(arrow, Length / 2);
            }
        }

        // The highest value the user can reach: Maximum - LargeChange + 1.
        private int MaxValue
        {
            get { return Math.Max(_scrollBar.Minimum, _scrollBar.Maximum - _scrollBar.LargeChange + 1); }
        }

        /// <summary>
        /// The thumb's start and length along the bar.
        /// </summary>
        private void GetThumb(out int start, out int length)
        {
            int track = Length - 2 * ArrowLength;
            int range = _scrollBar.Maximum - _scrollBar.Minimum + 1;
            length = Math.Min(track, Math.Max(8, track * _scrollBar.LargeChange / Math.Max(1, range)));
            int span = MaxValue - _scrollBar.Minimum;
            start = ArrowLength + (span <= 0 ? 0 : (track - length) * (_scrollBar.Value - _scrollBar.Minimum) / span);
        }

        /// <summary>
        /// The part of the scroll bar under a point.
        /// </summary>
        public ScrollEventType HitTest(Point pt)
        {
            int pos = Vertical ? pt.Y : pt.X;
            int start, length;
            GetThumb(out start, out length);
            if (pos < ArrowLength)
                return ScrollEventType.SmallDecrement;
            if (pos >= Length - ArrowLength)
                return ScrollEventType.SmallIncrement;
            if (pos < start)
                return ScrollEventType.LargeDecrement;
            if (pos >= start + length)
                return ScrollEventType.LargeIncrement;
            return ScrollEventType.ThumbPosition;
        }

        /// <summary>
        /// Replays a click at a point: an arrow moves by SmallChange, the track by LargeChange,
        /// and a click on the thumb leaves the value. The scroll bar raises Scroll as for a user
        /// click, and its handlers may change the new value.
        /// </summary>
        public void OnClick(Point pt)
        {
            ScrollEventType type = HitTest(pt);
            int value = _scrollBar.Value;
            switch (type)
            {
            case ScrollEventType.SmallDecrement:
                value -= _scrollBar.SmallChange;
                break;
            case ScrollEventType.SmallIncrement:
                value += _scrollBar.SmallChange;
                break;
            case ScrollEventType.LargeDecrement:
                value -= _scrollBar.LargeChange;
                break;
            case ScrollEventType.LargeIncrement:
                value += _scrollBar.LargeChange;
                break;
            }
            value = Math.Max(_scrollBar.Minimum, Math.Min(MaxValue, value));
            ScrollEventArgs e = new ScrollEventArgs(type, _scrollBar.Value, value,
                Vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
            if (_scrollBar is InternalVScrollBar)
                ((InternalVScrollBar)_scrollBar).RaiseScroll(e);
            else if (_scrollBar is InternalHScrollBar)
                ((InternalHScrollBar)_scrollBar).RaiseScroll(e);
            _scrollBar.Value = Math.Max(_scrollBar.Minimum, Math.Min(MaxValue, e.NewValue));
        }

        /// <summary>
        /// Draws the scroll bar at its bounds: arrows, track and thumb.
        /// </summary>
        public void Paint(Graphics g)
        {
            Rectangle bounds = _scrollBar.Bounds;
            int arrow = ArrowLength;
            int start, length;
            GetThumb(out start, out length);
            ButtonState state = _scrollBar.Enabled ? ButtonState.Normal : ButtonState.Inactive;
            using (Brush track = new SolidBrush(SystemColors.ScrollBar))
                g.FillRectangle(track, bounds);
            if (Vertical)
            {
                ControlPaint.DrawScrollButton(g, bounds.X, bounds.Y, bounds.Width, arrow, ScrollButton.Up, state);
                ControlPaint.DrawScrollButton(g, bounds.X, bounds.Bottom - arrow, bounds.Width, arrow, ScrollButton.Down, state);
                if (_scrollBar.Enabled)
                    ControlPaint.DrawButton(g, bounds.X, bounds.Y + start, bounds.Width, length, ButtonState.Normal);
            }
            else
            {
                ControlPaint.DrawScrollButton(g, bounds.X, bounds.Y, arrow, bounds.Height, ScrollButton.Left, state);
                ControlPaint.DrawScrollButton(g, bounds.Right - arrow, bounds.Y, arrow, bounds.Height, ScrollButton.Right, state);
                if (_scrollBar.Enabled)
                    ControlPaint.DrawButton(g, bounds.X + start, bounds.Y, length, bounds.Height, ButtonState.Normal);
            }
        }

        public void Dispose()
        {
            _scrollBar = null;
        }
    }
}
