using System;
using System.Windows.Forms;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>
    /// The vertical scroll bar of a table. It can be sent a scroll as if the user had made it,
    /// which is how clicks on a drawn image of the table reach it.
    /// </summary>
    internal class InternalVScrollBar : VScrollBar
    {
        public InternalVScrollBar()
        {
            TabStop = false;
        }

        internal void RaiseScroll(ScrollEventArgs e)
        {
            OnScroll(e);
        }
    }

    /// <summary>
    /// The horizontal scroll bar of a table; see <see cref="InternalVScrollBar"/>.
    /// </summary>
    internal class InternalHScrollBar : HScrollBar
    {
        public InternalHScrollBar()
        {
            TabStop = false;
        }

        internal void RaiseScroll(ScrollEventArgs e)
        {
            OnScroll(e);
        }
    }
}
