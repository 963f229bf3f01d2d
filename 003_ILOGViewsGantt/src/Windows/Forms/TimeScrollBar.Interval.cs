using System;

namespace ILOG.Views.Gantt.Windows.Forms
{
    public partial class TimeScrollBar
    {
        /// <summary>
        /// Sets the interval the scroll bar ranges over: the time range widened on both sides by
        /// TimeMargin pixels of the scrolled time line, or the time range alone when there is no
        /// time line or the widened interval leaves the DateTime range.
        /// </summary>
        private void UpdateIntervalWithMargin()
        {
            _interval = _timeRange.TimeInterval;
            if (_timeScrollable == null)
            {
                return;
            }
            try
            {
                _interval = new DateTimeInterval(
                    _timeScrollable.GetTime(_timeRange.StartTime, -_timeMargin),
                    _timeScrollable.GetTime(_timeRange.EndTime, _timeMargin));
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }
    }
}
