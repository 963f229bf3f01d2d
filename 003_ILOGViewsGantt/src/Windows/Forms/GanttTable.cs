/*
 * Shows a Gantt model as a tree table in one of two fixed shapes: activities under their parent
 * activities, or resources with their reservations under them. Setting GanttModel wraps the model
 * in a GanttTreeModel of the chosen shape and hands it to the base table, and NodeChanged and
 * StructureChanged then raise that tree model's change event after the table edits the model
 * through paste or removal. RowFilter turns its text into a SimpleRowFilter, which checks the
 * whole expression once when built and then re-reads its tokens for every row. NameColumn supplies
 * the first column, showing the name of the activity or resource of each row, or of the activity
 * behind a reservation.
 */
namespace ILOG.Views.Gantt.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    using ILOG.Views.Gantt;
    using ILOG.Views.Gantt.Data;
    using ILOG.Views.Internal;
    using ILOG.Views.Windows.Forms;

    /// <summary>
    /// A tree table over a Gantt model: the activities under their parents, or the resources
    /// with their reservations.
    /// </summary>
    [ToolboxItem(typeof(WinToolboxItem))]
    [LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
    public class GanttTable : TreeTable, IGanttRowController, IActivityRowController, IReservationRowController
    {
        /// <summary>
        /// The model and its tree wrapper are replaced together by the GanttModel setter, so
        /// _treeModel is null exactly when _model is null; NodeChanged and StructureChanged rely on
        /// that check.
        /// </summary>
        private IGanttModel _model;
        private GanttTreeModel _treeModel;
        /// <summary>
        /// Fixed at construction: it picks the name column's header and width, whether the time
        /// columns are added, and the tree shape built for every model.
        /// </summary>
        private bool _reservations;
        /// <summary>
        /// The trimmed text of the current filter; empty means no filter is set.
        /// </summary>
        private string _rowFilter = string.Empty;

        public GanttTable() : this(true, false)
        {
        }

        /// <summary>
        /// A table of the activities, or of the resources and their reservations.
        /// </summary>
        internal GanttTable(bool checkLicense, bool reservations) : base(false)
        {
            // Internal callers passing false skip the license validation.
            if (checkLicense)
                ValidateLicense(typeof(GanttTable), this);
            _reservations = reservations;
            GridLineStyle = GridLineStyle.Dashed;
            // Header text and width come from resource strings chosen by the reservations flag.
            Columns.Add(new NameColumn(GanttResourceManager.GetString(reservations
                ? GanttResourceManager.ResourceNameColumnHeader : GanttResourceManager.ActivityNameColumnHeader),
                ColumnSize(reservations ? GanttResourceManager.ResourceNameColumnSize : GanttResourceManager.ActivityNameColumnSize)));
            // Only the activity table gets the start, end and duration columns, each bound by the
            // property name it passes.
            if (!reservations)
            {
                AddColumn(GanttResourceManager.StartTimeColumnHeader, "StartTime", GanttResourceManager.StartTimeColumnSize);
                AddColumn(GanttResourceManager.EndTimeColumnHeader, "EndTime", GanttResourceManager.EndTimeColumnSize);
                AddColumn(GanttResourceManager.DurationColumnHeader, "Duration", GanttResourceManager.DurationColumnSize);
            }
            ResetColumnsModified();
        }

        private void AddColumn(string header, string mapping, string size)
        {
            TableColumn column = new TableColumn(GanttResourceManager.GetString(header), mapping);
            column.Width = ColumnSize(size);
            Columns.Add(column);
        }

        /// <summary>
        /// The width is stored as a resource string and parsed with the invariant culture, so a
        /// value that is not an integer throws when the table is built.
        /// </summary>
        private static int ColumnSize(string key)
        {
            return int.Parse(GanttResourceManager.GetString(key), CultureInfo.InvariantCulture);
        }

        #region Model
        [Category("Property Changed")]
        [Description("Occurs when the GanttModel property is changing on the control.")]
        public event EventHandler GanttModelChanging;

        [Category("Property Changed")]
        [Description("Occurs when the GanttModel property has changed on the control.")]
        public event EventHandler GanttModelChanged;

        /// <summary>
        /// The model shown by the table.
        /// </summary>
        [Category("Data")]
        [Description("The Gantt data model for the table.")]
        public IGanttModel GanttModel
        {
            get { return _model; }
            set
            {
                // Assigning the same instance raises no events and builds no new tree.
                if (_model == value)
                    return;
                // Raised before the field changes, so handlers still read the old model.
                if (GanttModelChanging != null)
                    GanttModelChanging(this, EventArgs.Empty);
                _model = value;
                // A new wrapper is built for every model; null clears the table's tree model as
                // well.
                _treeModel = value == null ? null : new GanttTreeModel(value, _reservations);
                TreeModel = _treeModel;
                if (GanttModelChanged != null)
                    GanttModelChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Serialized only while a model is set; the reset goes through the setter so both change
        /// events are raised.
        /// </summary>
        internal bool ShouldSerializeGanttModel()
        {
            return _model != null;
        }

        internal void ResetGanttModel()
        {
            GanttModel = null;
        }

        /// <summary>
        /// Tells the table that a property of a row object changed.
        /// </summary>
        internal void NodeChanged(object node, string property)
        {
            // Does nothing while no model is set; otherwise raises a change for the single node
            // and the named property.
            if (_treeModel != null)
                _treeModel.Fire(new TreeModelChangeEventArgs(new object[] { node }, property));
        }

        /// <summary>
        /// Tells the table that objects were added, moved or removed in the model.
        /// </summary>
        internal void StructureChanged()
        {
            // Raised with event arguments that name no node and no property.
            if (_treeModel != null)
                _treeModel.Fire(new TreeModelChangeEventArgs());
        }

        /// <summary>
        /// True when the rows are mapped through a filter or a grouping.
        /// </summary>
        [Browsable(false)]
        public bool NeedsMapping
        {
            get { return TreeModelView.NeedsMapping; }
        }

        /// <summary>
        /// Shows the rows of the model again, without filter, grouping or sort.
        /// </summary>
        public void ResetView()
        {
            // The stored text is cleared too, so RowFilter reads empty after the view is reset.
            _rowFilter = string.Empty;
            TreeModelView.ResetView();
        }

        /// <summary>
        /// A filter expression on the mapped properties of the rows, such as
        /// "Duration &gt; '1.00:00' AND Name LIKE 'A%'"; empty shows every row.
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [Description("A filter expression to show subsets of rows depending on their column values.")]
        public string RowFilter
        {
            get { return _rowFilter; }
            set
            {
                // Null becomes empty and spaces are trimmed, so "  " sets no filter at all.
                string filter = value == null ? string.Empty : value.Trim();
                // SimpleRowFilter throws ArgumentException for text it cannot read, before
                // _rowFilter is assigned, so a refused expression leaves the previous text and
                // filter in place.
                IRowFilter rowFilter = filter.Length == 0 ? null : new SimpleRowFilter(filter);
                _rowFilter = filter;
                SetRowFilter(rowFilter);
            }
        }
        #endregion

        #region Rows of the model
        public IActivity GetActivityAt(int rowIndex)
        {
            return GetValueAt(rowIndex) as IActivity;
        }

        public IActivity GetCurrentActivity()
        {
            // CurrentRow outside the rows, such as -1 when there is no current row, gives null
            // instead of reaching GetValueAt.
            return CurrentRow >= 0 && CurrentRow < RowCount ? GetActivityAt(CurrentRow) : null;
        }

        public IActivity[] GetSelectedActivities()
        {
            // The cast holds because GetSelected builds an array whose element type is the
            // requested type.
            return (IActivity[])GetSelected(typeof(IActivity));
        }

        public IReservation GetReservationAt(int rowIndex)
        {
            return GetValueAt(rowIndex) as IReservation;
        }

        public IReservation GetCurrentReservation()
        {
            return CurrentRow >= 0 && CurrentRow < RowCount ? GetReservationAt(CurrentRow) : null;
        }

        public IReservation[] GetSelectedReservations()
        {
            return (IReservation[])GetSelected(typeof(IReservation));
        }

        private Array GetSelected(Type type)
        {
            ArrayList rows = new ArrayList();
            // Selected rows of another kind are skipped, such as resource rows when reservations
            // are asked for.
            foreach (int row in GetSelection())
            {
                object value = GetValueAt(row);
                if (type.IsInstanceOfType(value))
                    rows.Add(value);
            }
            return rows.ToArray(type);
        }

        /// <summary>
        /// The list of the model holding a row object.
        /// </summary>
        internal IList GetOwnerList(object node)
        {
            // A top-level activity has no parent and so belongs to the model's own activity list;
            // a child belongs to its parent's ChildActivities.
            IActivity activity = node as IActivity;
            if (activity != null)
                return activity.ParentActivity != null ? activity.ParentActivity.ChildActivities : _model.Activities;
            IReservation reservation = node as IReservation;
            if (reservation != null)
                return reservation.Resource.Reservations;
            // Resources belong to the model's list; any other object has no owner list and gives
            // null.
            return node is IResource ? _model.Resources : null;
        }

        /// <summary>
        /// Removes the objects of the selected rows from the model.
        /// </summary>
        public void RemoveSelectedRows()
        {
            // Does nothing on a read-only table or one without a model.
            if (ReadOnly || _model == null)
                return;
            foreach (object node in GetSelectedRows())
            {
                IList list = GetOwnerList(node);
                if (list != null)
                    list.Remove(node);
                IReservation reservation = node as IReservation;
                // A reservation is also taken out of its activity's list, so neither the resource
                // nor the activity keeps it.
                if (reservation != null && reservation.Activity != null)
                    reservation.Activity.Reservations.Remove(reservation);
            }
            // The selection is cleared first because its row indexes point at rows just removed;
            // StructureChanged then makes the table read the tree again.
            ClearSelection();
            StructureChanged();
        }
        #endregion

        #region Clipboard
        /// <summary>
        /// Puts the text of the selected rows on the clipboard: a line per row, the cells
        /// separated by tabs.
        /// </summary>
        public void CopyToClipboard()
        {
            // With no selected row the clipboard is left as it was.
            int[] rows = GetSelection();
            if (rows.Length == 0)
                return;
            StringBuilder text = new StringBuilder();
            foreach (int row in rows)
            {
                // Each row gives every column's text in column order; for two rows of three
                // columns the result is "a\tb\tc" and "d\te\tf", each followed by a newline.
                for (int column = 0; column < Columns.Count; column++)
                {
                    if (column > 0)
                        text.Append('\t');
                    text.Append(Columns[column].GetTextValue(row));
                }
                text.Append(Environment.NewLine);
            }
            // Passing true asks that the text stay on the clipboard after the application exits.
            Clipboard.SetDataObject(text.ToString(), true);
        }

        /// <summary>
        /// Copies the selected rows to the clipboard, then removes them from the model.
        /// </summary>
        public void CutToClipboard()
        {
            // The copy runs first, while the rows still hold their objects; on a read-only table
            // the text is copied but nothing is removed.
            CopyToClipboard();
            RemoveSelectedRows();
        }

        /// <summary>
        /// Sets the cells from the current row down to the lines of text on the clipboard, the
        /// cells of a line separated by tabs; cells that cannot be edited or converted are
        /// left.
        /// </summary>
        public void PasteFromClipboard()
        {
            if (ReadOnly)
                return;
            IDataObject data = Clipboard.GetDataObject();
            // Only string data is pasted; any other clipboard content is ignored.
            string text = data == null ? null : data.GetData(typeof(string)) as string;
            if (text == null)
                return;
            // Line endings are unified and trailing newlines dropped, so the text CopyToClipboard
            // writes does not yield an empty last line: "a\tb\r\nc\td\r\n" gives the lines "a\tb"
            // and "c\td".
            string[] lines = text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            // With no current row, CurrentRow is -1 and pasting starts at the first row.
            int row = Math.Max(0, CurrentRow);
            // Lines beyond the last row are dropped, as are cells beyond the last column.
            for (int i = 0; i < lines.Length && row < RowCount; i++, row++)
            {
                string[] cells = lines[i].Split('\t');
                for (int column = 0; column < cells.Length && column < Columns.Count; column++)
                {
                    TableColumn tableColumn = Columns[column];
                    PropertyDescriptor property = tableColumn.PropertyDescriptor;
                    // Columns without a bound property, and cells the column reports as not
                    // editable, are skipped.
                    if (property == null || !tableColumn.IsRowEditable(row))
                        continue;
                    try
                    {
                        // Each converted cell is written and reported at once, so a later cell
                        // that fails does not undo the cells already set on that row.
                        tableColumn.SetColumnValueAtRow(row, property.Converter.ConvertFromString(cells[column]));
                        NodeChanged(GetValueAt(row), property.Name);
                    }
                    catch (Exception)
                    {
                        // A cell whose text does not convert keeps its value.
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Draws the table into an image of a pixel format.
        /// </summary>
        public Image ToImage(PixelFormat format)
        {
            // When the format already matches, the drawn image is returned as is; otherwise it is
            // redrawn into a new bitmap and disposed, so the caller owns the returned image in
            // both cases.
            Image image = ToImage();
            if (image.PixelFormat == format)
                return image;
            Bitmap copy = new Bitmap(image.Width, image.Height, format);
            using (Graphics g = Graphics.FromImage(copy))
                g.DrawImage(image, 0, 0, image.Width, image.Height);
            image.Dispose();
            return copy;
        }
    }

    /// <summary>
    /// The tree of a Gantt model shown by a Gantt table: the activities under their parents,
    /// or the resources with their reservations.
    /// </summary>
    internal class GanttTreeModel : ITreeModel
    {
        /// <summary>
        /// The wrapped model, read on every call, so the tree always reflects the model's current
        /// lists.
        /// </summary>
        private IGanttModel _model;
        private bool _reservations;

        public event TreeModelChangeEventHandler TreeModelChanged;

        public GanttTreeModel(IGanttModel model, bool reservations)
        {
            _model = model;
            _reservations = reservations;
        }

        internal void Fire(TreeModelChangeEventArgs e)
        {
            if (TreeModelChanged != null)
                TreeModelChanged(this, e);
        }

        private IList GetChildren(object node)
        {
            // A null node is the root: its children are the resources in the reservations shape
            // and the top-level activities otherwise.
            if (node == null)
                return _reservations ? _model.Resources : _model.Activities;
            // In the reservations shape activities are not tree nodes, so they report no children.
            if (node is IActivity)
                return _reservations ? null : ((IActivity)node).ChildActivities;
            // Reservations, and objects of any other kind, have no list and so count as leaves.
            if (node is IResource)
                return ((IResource)node).Reservations;
            return null;
        }

        public object GetChild(object node, int index)
        {
            // Only valid for nodes whose child count is above zero; a leaf has no list to index.
            return GetChildren(node)[index];
        }

        public int GetChildCount(object node)
        {
            IList children = GetChildren(node);
            return children == null ? 0 : children.Count;
        }

        public bool IsLeaf(object node)
        {
            return GetChildCount(node) == 0;
        }

        public object GetParent(object node)
        {
            // A top-level activity returns its null parent, which stands for the root; resources
            // also return null.
            if (node is IActivity)
                return ((IActivity)node).ParentActivity;
            if (node is IReservation)
                return ((IReservation)node).Resource;
            return null;
        }

        public int GetIndexOfChild(object parent, object child)
        {
            IList children = GetChildren(parent);
            // Nodes without a child list answer -1 for any child.
            return children == null ? -1 : children.IndexOf(child);
        }

        public bool Contains(object node)
        {
            // Decided by the kind of the object only, not by whether it is in the model.
            return _reservations ? node is IResource || node is IReservation : node is IActivity;
        }
    }

    /// <summary>
    /// The first column of a Gantt table: the name of the activity, resource, or activity of
    /// the reservation of a row.
    /// </summary>
    internal class NameColumn : TableColumn
    {
        // For a column recreated by its type, as from a web chart's view state.
        public NameColumn()
        {
        }

        public NameColumn(string header, int width) : base(header, "Name")
        {
            Width = width;
        }

        /// <summary>
        /// A reservation row shows the name of its activity; a reservation without an activity
        /// falls through to the null result.
        /// </summary>
        public override object GetColumnValueAtRow(int rowIndex)
        {
            object row = Table.GetValueAt(rowIndex);
            if (row is IReservation)
                row = ((IReservation)row).Activity;
            if (row is IActivity)
                return ((IActivity)row).Name;
            if (row is IResource)
                return ((IResource)row).Name;
            // Rows of any other kind show their ToString text.
            return row == null ? null : row.ToString();
        }
    }

    /// <summary>
    /// A row filter from an expression on the properties of the rows: comparisons
    /// (=, &lt;&gt;, !=, &lt;, &gt;, &lt;=, &gt;=, LIKE with % and _) of a property with a number,
    /// 'text' or true/false, joined by AND, OR, NOT and parentheses.
    /// </summary>
    internal class SimpleRowFilter : IRowFilter
    {
        /// <summary>
        /// Each match skips leading spaces, then takes a quoted string with doubled quotes, an
        /// operator or parenthesis, or a run of other characters; "Name LIKE 'A%'" gives Name, LIKE
        /// and the quoted A%.
        /// </summary>
        private static readonly Regex TokenPattern = new Regex(
            @"\s*(?:(?<text>'(?:[^']|'')*')|(?<op><>|!=|<=|>=|=|<|>|\(|\))|(?<word>[^\s'()<>=!]+))",
            RegexOptions.Compiled);

        /// <summary>
        /// Parallel arrays: _quoted marks the tokens that came from quotes, so a quoted 'AND' is
        /// read as a value, never a keyword.
        /// </summary>
        private string[] _tokens;
        private bool[] _quoted;
        /// <summary>
        /// Cursor shared by all parsing methods; FilterRow and the constructor each reset it to 0
        /// before walking the tokens.
        /// </summary>
        private int _position;

        public event EventHandler RowFilterChanged;

        /// <exception cref="ArgumentException">The expression cannot be read.</exception>
        public SimpleRowFilter(string expression)
        {
            ArrayList tokens = new ArrayList(), quoted = new ArrayList();
            int index = 0;
            // Trailing spaces are trimmed because the pattern needs a token after its leading
            // spaces and would fail at the end.
            expression = expression.TrimEnd();
            while (index < expression.Length)
            {
                Match match = TokenPattern.Match(expression, index);
                // A match must begin right where the previous one ended; in "a ! b" the lone "!"
                // fits no group, the next match starts later, and the expression is refused.
                if (!match.Success || match.Index != index)
                    throw new ArgumentException("The filter expression cannot be read at " + index + ".", "expression");
                if (match.Groups["text"].Success)
                {
                    string text = match.Groups["text"].Value;
                    // The quotes are removed and doubled quotes undone, so 'O''Brien' becomes
                    // O'Brien.
                    tokens.Add(text.Substring(1, text.Length - 2).Replace("''", "'"));
                    quoted.Add(true);
                }
                else
                {
                    tokens.Add(match.Groups["op"].Success ? match.Groups["op"].Value : match.Groups["word"].Value);
                    quoted.Add(false);
                }
                index = match.Index + match.Length;
            }
            _tokens = (string[])tokens.ToArray(typeof(string));
            _quoted = (bool[])quoted.ToArray(typeof(bool));
            // Reads the expression once without a row, so that a wrong one is refused now.
            _position = 0;
            // With a null row every comparison is false, but each one still reads its three tokens
            // and checks its operator, so the whole grammar is validated here.
            Or(null);
            // Tokens left after a complete expression, as in "A = 1 B", are refused.
            if (_position != _tokens.Length)
                throw new ArgumentException("The filter expression has extra text.", "expression");
        }

        public bool FilterRow(TreeModelView view, object row)
        {
            _position = 0;
            return Or(row);
        }

        private bool IsWord(string word)
        {
            // Keywords match without regard to case, and only unquoted tokens.
            return _position < _tokens.Length && !_quoted[_position] &&
                string.Compare(_tokens[_position], word, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private string Next()
        {
            // Raised when a comparison lacks tokens, as in "Name =".
            if (_position >= _tokens.Length)
                throw new ArgumentException("The filter expression ends too early.");
            return _tokens[_position++];
        }

        /// <summary>
        /// OR binds loosest, then AND, then NOT and parentheses; "A = 1 OR B = 2 AND C = 3" reads
        /// as A = 1 OR (B = 2 AND C = 3).
        /// </summary>
        private bool Or(object row)
        {
            bool result = And(row);
            while (IsWord("OR"))
            {
                _position++;
                // The non-short-circuit | always evaluates the right side, so its tokens are
                // consumed even when the result is already true; with || the cursor would stop
                // early and the parse would go wrong.
                result = And(row) | result;
            }
            return result;
        }

        private bool And(object row)
        {
            bool result = Not(row);
            while (IsWord("AND"))
            {
                _position++;
                // The & likewise parses the right side even after a false result.
                result = Not(row) & result;
            }
            return result;
        }

        private bool Not(object row)
        {
            if (IsWord("NOT"))
            {
                _position++;
                // NOT applies to the next NOT, parenthesis or comparison, so NOT NOT A = 1 equals
                // A = 1.
                return !Not(row);
            }
            if (IsWord("("))
            {
                _position++;
                bool result = Or(row);
                if (!IsWord(")"))
                    throw new ArgumentException("A parenthesis of the filter expression is not closed.");
                _position++;
                return result;
            }
            return Comparison(row);
        }

        private bool Comparison(object row)
        {
            string name = Next();
            string op = Next().ToUpperInvariant();
            // Read before Next moves the cursor past the literal.
            bool quoted = _position < _tokens.Length && _quoted[_position];
            string literal = Next();
            // The operator is checked before the null-row test, so the constructor's dry run
            // refuses unknown comparisons.
            if (Array.IndexOf(new string[] { "=", "<>", "!=", "<", ">", "<=", ">=", "LIKE" }, op) < 0)
                throw new ArgumentException("Unknown comparison " + op + " in the filter expression.");
            if (row == null)
                return false;
            // A missing property or a null value makes every comparison false, including <> and
            // !=.
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[name];
            object value = property == null ? null : property.GetValue(row);
            if (value == null)
                return false;
            if (op == "LIKE")
            {
                // Regex.Escape leaves % and _ alone, so they can be swapped for .* and .
                // afterwards; 'A%' becomes ^A.*$, matched against the whole text without regard to
                // case.
                string pattern = "^" + Regex.Escape(literal).Replace("%", ".*").Replace("_", ".") + "$";
                return Regex.IsMatch(Convert.ToString(value, CultureInfo.InvariantCulture), pattern, RegexOptions.IgnoreCase);
            }
            int order = Compare(value, literal, quoted);
            switch (op)
            {
            case "=": return order == 0;
            case "<": return order < 0;
            case ">": return order > 0;
            case "<=": return order <= 0;
            case ">=": return order >= 0;
            // Covers both <> and !=, the only operators left.
            default: return order != 0;
            }
        }

        // Compares a property value with a literal read as a value of the same kind.
        private static int Compare(object value, string literal, bool quoted)
        {
            double number;
            // Only an unquoted literal that parses as a number compares numerically, and only with
            // a non-string, non-date, non-bool convertible value; a TimeSpan is not IConvertible
            // and falls through to TimeSpan.Parse, so '1.00:00' is one day.
            if (!quoted && !(value is string) && value is IConvertible && !(value is DateTime) && !(value is bool) &&
                double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo(number);
            if (value is bool)
                return ((bool)value).CompareTo(bool.Parse(literal));
            if (value is DateTime)
                return ((DateTime)value).CompareTo(DateTime.Parse(literal, CultureInfo.InvariantCulture));
            if (value is TimeSpan)
                return ((TimeSpan)value).CompareTo(TimeSpan.Parse(literal, CultureInfo.InvariantCulture));
            // Every other value compares as text, ordinal and ignoring case, so a quoted '10'
            // sorts before '9'.
            return string.Compare(Convert.ToString(value, CultureInfo.InvariantCulture), literal, StringComparison.OrdinalIgnoreCase);
        }
    }
}
