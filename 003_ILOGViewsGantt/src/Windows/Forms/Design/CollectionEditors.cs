namespace ILOG.Views.Gantt.Windows.Forms.Design
{
    using System;
    using System.ComponentModel.Design;

    /// <summary>
    /// Edits the time grids of a chart in the designer.
    /// </summary>
    internal class TimeGridCollectionEditor : CollectionEditor
    {
        public TimeGridCollectionEditor(Type type)
            : base(type)
        {
        }
    }

    /// <summary>
    /// Edits the date indicators of a chart in the designer.
    /// </summary>
    internal class DateIndicatorCollectionEditor : CollectionEditor
    {
        public DateIndicatorCollectionEditor(Type type)
            : base(type)
        {
        }
    }
}
