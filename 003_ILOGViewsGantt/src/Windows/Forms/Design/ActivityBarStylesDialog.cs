/*
 * Keeps a working copy of a set of bar styles and edits it through a list box and a property grid.
 * Assigning Styles copies the given styles into the copy the dialog owns and rebuilds the list,
 * with one entry per style at the same index. Selecting an entry puts that style into the grid.
 * Add and Remove change the owned copy and rebuild the list, so the indexes of the list and the
 * styles stay in step. OK and Cancel close the dialog with a result, and the edited copies remain
 * in Styles.
 */
namespace ILOG.Views.Gantt.Windows.Forms.Design
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The designer's dialog editing the bar styles of a Gantt sheet: a list of the styles,
    /// the properties of the selected one, and buttons to add and remove styles.
    /// </summary>
    internal class ActivityBarStylesDialog : Form
    {
        /// <summary>
        /// The setter of Styles fills this collection with Set rather than replacing it, so the
        /// getter returns this same object for the whole life of the dialog.
        /// </summary>
        private ActivityBarStyleCollection _styles = new ActivityBarStyleCollection();
        private ListBox _list = new ListBox();
        private PropertyGrid _properties = new PropertyGrid();

        public ActivityBarStylesDialog()
        {
            Text = "Activity Bar Styles";
            ClientSize = new Size(480, 320);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _list.SetBounds(8, 8, 160, 240);
            _list.SelectedIndexChanged += new EventHandler(StyleSelected);
            _properties.SetBounds(176, 8, 296, 272);
            Button add = NewButton("Add", 8, 256);
            add.Click += new EventHandler(AddStyle);
            Button remove = NewButton("Remove", 88, 256);
            remove.Click += new EventHandler(RemoveStyle);
            Button ok = NewButton("OK", 312, 288);
            ok.DialogResult = DialogResult.OK;
            Button cancel = NewButton("Cancel", 392, 288);
            cancel.DialogResult = DialogResult.Cancel;
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { _list, _properties, add, remove, ok, cancel });
        }

        private static Button NewButton(string text, int x, int y)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, 80, 24);
            return button;
        }

        /// <summary>
        /// The styles edited: setting copies them, the dialog edits the copies.
        /// </summary>
        public ActivityBarStyleCollection Styles
        {
            get { return _styles; }
            set
            {
                _styles.Set(value);
                FillList();
            }
        }

        private void FillList()
        {
            _list.Items.Clear();
            foreach (ActivityBarStyle style in _styles)
                _list.Items.Add(style.Name.Length != 0 ? style.Name : style.Filter.ToString());
            // The rebuilt list has no selection, so the grid is cleared rather than left on a
            // style that is no longer selected.
            _properties.SelectedObject = null;
        }

        private void StyleSelected(object sender, EventArgs e)
        {
            _properties.SelectedObject = _list.SelectedIndex < 0 ? null : _styles[_list.SelectedIndex];
        }

        private void AddStyle(object sender, EventArgs e)
        {
            _styles.Add(new ActivityBarStyle());
            FillList();
            // Selecting the new last entry raises SelectedIndexChanged, which shows the new style
            // in the grid ready to edit.
            _list.SelectedIndex = _styles.Count - 1;
        }

        private void RemoveStyle(object sender, EventArgs e)
        {
            if (_list.SelectedIndex < 0)
                return;
            _styles.RemoveAt(_list.SelectedIndex);
            FillList();
        }
    }
}
