/*
 * A Gantt chart whose table lists the activities of a model and whose sheet draws their bars and
 * constraint links. Its factory overrides create a plain GanttTable and a ScrollActivitySheet. The
 * constraint-link properties and events are forwarded to that sheet, and the row queries are
 * forwarded to the table. The tree-editing methods change the model's activity lists directly by
 * inserting, removing or reordering entries and setting ParentActivity to match, then call
 * StructureChanged so that the table rebuilds its rows from the lists.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

using ILOG.Views.Gantt.Data;
using ILOG.Views.Windows.Forms;

namespace ILOG.Views.Gantt.Windows.Forms {
    /// <summary>
    /// A chart showing the activities of a Gantt model in a table, with their bars and the
    /// links of their constraints beside it.
    /// </summary>
    [
    ToolboxItem(typeof(WinToolboxItem)),
    LicenseProvider(typeof(ILOGWinFormsLicenseProvider))
    ]
    public class GanttChart : HierarchyChart, IActivityRowController {

        /// <summary>
        /// Creates a chart; the license is checked.
        /// </summary>
        public GanttChart() : this(true) {
        }

        /// <summary>
        /// The public constructor always asks for the license check; this one lets other code in
        /// the assembly choose.
        /// </summary>
        internal GanttChart(bool checkLicense) : base(checkLicense) {
        }

        protected override GanttTable CreateGanttTable() {
            return new GanttTable(false, false);
        }

        protected override ScrollGanttSheet CreateScrollGanttSheet() {
            return new ScrollActivitySheet(false);
        }

        private ScrollActivitySheet ActivitySheet {
            get {
                // The cast holds because CreateScrollGanttSheet returns a ScrollActivitySheet. A
                // subclass whose factory returned another sheet type would make every member that
                // goes through ActivitySheet throw InvalidCastException.
                return (ScrollActivitySheet)ScrollGanttSheet;
            }
        }

        ///////////////////////////////////////////////////////////////////
        // Constraint links

        [
        Category("Appearance"),
        DefaultValue(ConstraintLinkStyle.Direct),
        Description("The style of constraint links between activities.")
        ]
        public ConstraintLinkStyle ConstraintLinkStyle {
            get {
                return ActivitySheet.ConstraintLinkStyle;
            }
            set {
                ActivitySheet.ConstraintLinkStyle = value;
            }
        }

        [
        Category("Colors"),
        AmbientValue(typeof(Color), ""),
        Description("The color of constraint links.")
        ]
        public Color ConstraintsColor {
            get {
                return ActivitySheet.ConstraintsColor;
            }
            set {
                ActivitySheet.ConstraintsColor = value;
            }
        }

        private bool ShouldSerializeConstraintsColor() {
            // The designer asks here whether to persist the color; the decision is left to the
            // sheet that holds the value.
            return ActivitySheet.GanttSheet.ShouldSerializeConstraintsColor();
        }

        [
        Category("Behavior"),
        DefaultValue(false),
        Description("Indicates if the user will handle the painting of constraint links.")
        ]
        public bool ConstraintsOwnerDraw {
            get {
                return ActivitySheet.ConstraintsOwnerDraw;
            }
            set {
                ActivitySheet.ConstraintsOwnerDraw = value;
            }
        }

        [
        Category("Behavior"),
        Description("Occurs when the activity sheet draws constraint links in owner draw mode.")
        ]
        public event DrawConstraintLinkEventHandler DrawConstraintLink {
            add {
                // Handlers are stored on the inner sheet; the chart keeps no list of its own, so
                // removing a handler must go through the same path.
                ActivitySheet.DrawConstraintLink += value;
            }
            remove {
                ActivitySheet.DrawConstraintLink -= value;
            }
        }

        [
        Category("Behavior"),
        Description("Occurs when the activity sheet does hit testing on constraint links in owner draw mode.")
        ]
        public event HitTestConstraintLinkEventHandler HitTestConstraintLink {
            add {
                ActivitySheet.HitTestConstraintLink += value;
            }
            remove {
                ActivitySheet.HitTestConstraintLink -= value;
            }
        }

        ///////////////////////////////////////////////////////////////////
        // Activity rows

        public IActivity GetActivityAt(int rowIndex) {
            return GanttTable.GetActivityAt(rowIndex);
        }

        public IActivity GetCurrentActivity() {
            return GanttTable.GetCurrentActivity();
        }

        public IActivity[] GetSelectedActivities() {
            return GanttTable.GetSelectedActivities();
        }

        public int GetRowHeight(IActivity activity) {
            // The cast to object picks the table's object overload for the row of this activity.
            return GanttTable.GetRowHeight((object)activity);
        }

        public void SetRowHeight(IActivity activity, int height) {
            GanttTable.SetRowHeight((object)activity, height);
        }

        public bool IsRowVisible(IActivity activity) {
            return GanttTable.IsRowVisible(activity);
        }

        public void ExpandAll(IActivity activity) {
            GanttTable.ExpandAll((object)activity);
        }

        public void CollapseAll(IActivity activity) {
            GanttTable.CollapseAll((object)activity);
        }

        ///////////////////////////////////////////////////////////////////
        // Changing the tree of activities

        /// <summary>
        /// Adds a new activity of the model after the current row's activity, under the same
        /// parent (at the end of the top level without a current activity), and returns its row.
        /// </summary>
        public int NewActivity(string id, string name, DateTimeInterval interval) {
            // Without a model there is no list to insert into, so the call fails at once instead
            // of creating an orphan activity.
            IGanttModel model = GanttModel;
            if (model == null) {
                throw new InvalidOperationException("The chart has no Gantt model.");
            }
            IActivity activity = model.CreateActivity(id, name, interval);
            IActivity current = GetCurrentActivity();
            // With a current activity, the new one goes into the list that holds the current
            // activity, among its siblings. Otherwise it goes into the model's top-level list.
            IList list = current == null ? model.Activities : GanttTable.GetOwnerList(current);
            // The parent is set to match the list chosen above, so that the tree links and the
            // list membership agree.
            activity.ParentActivity = current == null ? null : current.ParentActivity;
            // Example: a current activity at index 2 of a five-item list gives insert index 3,
            // right after it. With no current activity the index is Count, so the new activity is
            // appended.
            list.Insert(current == null ? list.Count : list.IndexOf(current) + 1, activity);
            // The rows are rebuilt before IndexOfRow is asked, so the returned row index already
            // includes the new activity.
            GanttTable.StructureChanged();
            return GanttTable.IndexOfRow(activity);
        }

        /// <summary>
        /// Makes an activity the last child of the activity before it.
        /// </summary>
        public void IndentActivity(IActivity activity) {
            IList list = GanttTable.GetOwnerList(activity);
            int index = list.IndexOf(activity);
            // An index of 0 means there is no previous sibling to become the parent, and -1 means
            // the activity is not in the list. In both cases the tree is left unchanged.
            if (index <= 0) {
                return;
            }
            IActivity parent = (IActivity)list[index - 1];
            // The activity is removed from its own list before it is added under the previous
            // sibling, so it is never in two lists at once.
            list.RemoveAt(index);
            parent.ChildActivities.Add(activity);
            activity.ParentActivity = parent;
            GanttTable.StructureChanged();
            // The new parent is expanded so the moved activity stays visible as its last child
            // row.
            GanttTable.ExpandRow((object)parent);
        }

        /// <summary>
        /// Makes an activity the next sibling of its parent.
        /// </summary>
        public void OutdentActivity(IActivity activity) {
            IActivity parent = activity.ParentActivity;
            // A top-level activity has no parent to move out of, so outdenting it does nothing.
            if (parent == null) {
                return;
            }
            // The list holding the parent is found before the child moves, and the child is
            // inserted just after the parent in it, one level up.
            IList list = GanttTable.GetOwnerList(parent);
            parent.ChildActivities.Remove(activity);
            list.Insert(list.IndexOf(parent) + 1, activity);
            activity.ParentActivity = parent.ParentActivity;
            GanttTable.StructureChanged();
        }

        public void MoveActivityUp(IActivity activity) {
            MoveActivity(activity, -1);
        }

        public void MoveActivityDown(IActivity activity) {
            MoveActivity(activity, 1);
        }

        // Swaps an activity with its previous (-1) or next (1) sibling.
        private void MoveActivity(IActivity activity, int step) {
            IList list = GanttTable.GetOwnerList(activity);
            int index = list.IndexOf(activity);
            // Example: index 0 with step -1, or the last index with step 1, falls outside the list
            // and nothing moves. An activity not found in the list (-1) also returns.
            if (index < 0 || index + step < 0 || index + step >= list.Count) {
                return;
            }
            // Removing and then inserting at index + step swaps the activity with its neighbour.
            // For example, moving B down in [A, B, C] gives [A, C, B], and moving B up gives [B,
            // A, C].
            list.RemoveAt(index);
            list.Insert(index + step, activity);
            GanttTable.StructureChanged();
        }
    }
}
