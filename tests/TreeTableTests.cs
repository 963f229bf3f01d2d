using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ILOG.Views.Windows.Forms;
using Xunit;

namespace Tests
{
	// A small tree model: items with a name, a number and a kind; the top-level items are the
	// children of a hidden root.
	public class Item
	{
		public Item Parent;
		public ArrayList Children = new ArrayList();
		public string Name { get; set; }
		public int Value { get; set; }
		public string Kind { get; set; }
		public Item Add(string name, int value, string kind)
		{
			var child = new Item { Parent = this, Name = name, Value = value, Kind = kind };
			Children.Add(child);
			return child;
		}
		public override string ToString() { return Name; }
	}

	public class ItemModel : ITreeModel
	{
		public readonly Item Root = new Item();
		public event TreeModelChangeEventHandler TreeModelChanged;
		/// <summary>
		/// A null node means the hidden root.
		/// </summary>
		Item Of(object node) { return node == null ? Root : (Item)node; }
		public object GetChild(object node, int index) { return Of(node).Children[index]; }
		public int GetChildCount(object node) { return Of(node).Children.Count; }
		public bool IsLeaf(object node) { return Of(node).Children.Count == 0; }
		/// <summary>
		/// Top-level items report a null parent, not the root.
		/// </summary>
		public object GetParent(object node) { var p = ((Item)node).Parent; return p == Root ? null : p; }
		public int GetIndexOfChild(object parent, object child) { return Of(parent).Children.IndexOf(child); }
		public bool Contains(object node) { return node is Item; }
		public Item Find(string name) { return Find(Root, name); }
		static Item Find(Item item, string name)
		{
			if (item.Name == name) return item;
			foreach (Item child in item.Children) { var found = Find(child, name); if (found != null) return found; }
			return null;
		}
		public void Added(Item child)
		{
			// A top-level child is reported with a null parent and its index among the root's
			// children.
			TreeModelChanged(this, new TreeModelChangeEventArgs(TreeModelAction.Add, GetParent(child),
				Of(GetParent(child)).Children.IndexOf(child), new object[] { child }));
		}
		public void Reset(Item node) { TreeModelChanged(this, new TreeModelChangeEventArgs(node)); }
	}

	// Lets a test press keys on the table (the keyboard's Shift and Control come with the key).
	public class KeyTable : TreeTable
	{
		public KeyTable() : base(false) { }
		public void Press(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }
	}

	public class TreeTableTests
	{
		//  a(3,x) > a1(5,y) > a11(4,x);  a > a2(2,x);  b(1,y) > b1(6,x)
		public static ItemModel Model()
		{
			var m = new ItemModel();
			Item a = m.Root.Add("a", 3, "x"), b = m.Root.Add("b", 1, "y");
			a.Add("a1", 5, "y").Add("a11", 4, "x");
			a.Add("a2", 2, "x");
			b.Add("b1", 6, "x");
			return m;
		}

		public static T Table<T>(T table, ItemModel model) where T : TreeTable
		{
			table.Size = new Size(300, 200);
			table.Columns.Add(new TableColumn("Name", "Name"));
			table.Columns.Add(new TableColumn("Value", "Value"));
			table.TreeModel = model;
			table.CreateControl();
			return table;
		}

		public static string Rows(TreeTable t)
		{
			return string.Join(" ", Enumerable.Range(0, t.RowCount).Select(i => t.GetValueAt(i).ToString()));
		}

		// The point at the middle of the expand box of a row.
		public static Point ExpandBox(TreeTable t, int row, int level)
		{
			Rectangle cell = t.GetCellBounds(row, 0);
			// Each level indents 16 pixels and the box is 16 wide. At level 0 the middle is cell.X
			// + 8.
			return new Point(cell.X + level * 16 + 8, cell.Y + cell.Height / 2);
		}

		[Fact]
		public void PublicConstructorsRefuseWithoutALicense()
		{
			Assert.Throws<LicenseException>(() => new TreeTable());
			Assert.Throws<LicenseException>(() => new ILOG.Views.Web.UI.TreeTable());
		}

		[Fact]
		public void RowsFollowExpandCollapseAndACancelledExpandChangesNothing()
		{
			ItemModel model = Model();
			var t = Table(new KeyTable(), model);
			Assert.Equal("a a1 a11 a2 b b1", Rows(t));
			t.CollapseRow(0);
			Assert.Equal("a b b1", Rows(t));
			int changed = 0;
			// Only expanding is cancelled; collapsing still goes through.
			NodeStateChangeEventHandler cancel = (s, e) => e.Cancel = e.Expanding;
			t.NodeStateChanging += cancel;
			t.NodeStateChanged += (s, e) => changed++;
			t.OnImageClick(ExpandBox(t, 0, 0));
			Assert.Equal("a b b1", Rows(t));
			Assert.Equal(0, changed);
			t.NodeStateChanging -= cancel;
			t.OnImageClick(ExpandBox(t, 0, 0));
			Assert.Equal("a a1 a11 a2 b b1", Rows(t));
			Assert.Equal(1, changed);
			// A child added to the model shows under its expanded parent.
			model.Added(model.Find("b").Add("b2", 0, "y"));
			Assert.Equal("a a1 a11 a2 b b1 b2", Rows(t));
		}

		[Fact]
		public void SwitchingAutoExpandKeepsEachNodesState()
		{
			var t = Table(new KeyTable(), Model());
			t.CollapseRow(1);				// a1
			t.AutoExpand = false;
			Assert.Equal("a a1 a2 b b1", Rows(t));
			t.CollapseRow(3);				// b
			t.AutoExpand = true;
			// Each node's collapsed state survives both switches.
			Assert.Equal("a a1 a2 b", Rows(t));
			Assert.True(t.IsRowExpanded(0));
			Assert.False(t.IsRowExpanded(1));
			Assert.False(t.IsRowExpanded(3));
		}

		[Fact]
		public void SelectionFollowsClicksShiftAndControlAndItsRows()
		{
			var t = Table(new KeyTable(), Model());
			var events = new ArrayList();
			t.SelectionChanged += (s, e) => events.Add(e.FirstIndex + "-" + e.LastIndex);
			Assert.Equal(0, t.CurrentRow);
			t.TreeModel = Model();
			Assert.Equal(0, t.CurrentRow);
			// A batch with no change raises no SelectionChanged.
			t.SelectionAdjusting = true;				// an empty batch
			t.SelectionAdjusting = false;
			Rectangle cell = t.GetCellBounds(1, 1);
			t.OnImageClick(new Point(cell.X + 5, cell.Y + 3));
			Assert.Equal(new[] { 1 }, t.GetSelection());
			Assert.Equal(new[] { "1-1" }, events.ToArray());
			t.Press(Keys.Down | Keys.Shift);
			t.Press(Keys.Down | Keys.Shift);
			Assert.Equal(new[] { 1, 2, 3 }, t.GetSelection());
			// Control+Down moves the current row without touching the selection.
			t.Press(Keys.Down | Keys.Control);
			Assert.Equal(4, t.CurrentRow);
			Assert.Equal(new[] { 1, 2, 3 }, t.GetSelection());
			t.AddSelectionInterval(5, 5);
			t.RemoveSelectionInterval(2, 2);
			// Selected rows 1, 3 and 5 are a1, a2 and b1.
			Assert.Equal(new[] { "a1", "a2", "b1" }, t.GetSelectedRows().Select(o => o.ToString()).ToArray());
			// Rows follow their nodes; collapsing a drops its selected descendants.
			t.CollapseRow(0);
			// a1 and a2 leave with a's collapse, and b1 moves from row 5 to row 2.
			Assert.Equal(new[] { 2 }, t.GetSelection());
			t.SelectionAdjusting = true;
			t.SetSelectionInterval(0, 1);
			t.SetSelected(2, true);
			int before = events.Count;
			t.SelectionAdjusting = false;
			Assert.Equal(new[] { 0, 1, 2 }, t.GetSelection());
			// The whole batch raises one event spanning rows 0 to 2.
			Assert.Equal(before + 1, events.Count);
			Assert.Equal("0-2", events[events.Count - 1]);
			t.MultiSelect = false;
			t.AddSelectionInterval(0, 1);
			// In single selection only the last index of the interval is kept.
			Assert.Equal(new[] { 1 }, t.GetSelection());
		}

		[Fact]
		public void CellEditIsCommittedToTheModelAndBadTextIsDropped()
		{
			ItemModel model = Model();
			var t = Table(new KeyTable(), model);
			t.EditCell(3, 1);								// a2.Value
			var editor = t.Controls.OfType<GenericValueEditor>().Single(c => c.Visible);
			Assert.Equal("2", editor.Text);
			editor.Text = "42";
			t.InternalValidateEditing();
			Assert.Equal(42, model.Find("a2").Value);
			Assert.Equal("42", t.Columns[1].GetToolTipValue(3, Point.Empty));
			// Text that does not convert ends editing and leaves the value at 42.
			editor.Text = "forty";
			t.InternalValidateEditing();
			Assert.False(t.IsEditing());
			Assert.Equal(42, model.Find("a2").Value);
			t.ReadOnly = true;
			t.EditCell(3, 1);
			Assert.False(t.IsEditing());
		}

		class AtLeast : IRowFilter
		{
			public int Min;
			public event EventHandler RowFilterChanged;
			public bool FilterRow(TreeModelView view, object row) { return ((Item)row).Value >= Min; }
		}

		[Fact]
		public void SortFilterAndGroupGoThroughTheView()
		{
			var t = Table(new KeyTable(), Model());
			// Sorting by Value ascending gives b(1) before a(3), and a2(2) before a1(5).
			t.SortRows(null, "Value", true, -1);
			Assert.Equal("b b1 a a2 a1 a11", Rows(t));
			t.SortRows(null, "Name", true, -1);
			t.SetRowFilter(new AtLeast { Min = 4 });
			// a(3) and b(1) stay despite Min = 4 because a descendant passes; a2(2) is dropped.
			Assert.Equal("a a1 a11 b b1", Rows(t));
			t.SetRowFilter(null);
			t.SetRowGroup(new DefaultRowGroup("Kind"));
			// Grouping flattens the tree: every item sits under its kind's group, sorted by Name.
			Assert.Equal("Kind : x a a11 a2 b1 Kind : y a1 b", Rows(t));
			Assert.True(t.IsGroup(0));
			Assert.False(t.IsGroup(1));
			Assert.NotNull(t.TreeModelView.FindGroup("y"));
			// A row with no kind goes into a group of its own.
			var m = Model();
			m.Find("b1").Kind = null;
			var n = Table(new KeyTable(), m);
			n.SetRowGroup(new DefaultRowGroup("Kind"));
			// 3 groups + 6 items = 9 rows.
			Assert.Equal(9, n.RowCount);
			// Its group reads as an empty key; the grouped table paints and sorts both ways.
			Assert.Equal("Kind : x a a11 a2 Kind : y a1 b Kind :  b1", Rows(n));
			n.ToImage().Dispose();
			n.SortRows(null, "Name", true, -1);
			// Ascending, the empty key sorts before x and y.
			Assert.Equal("Kind :  b1 Kind : x a a11 a2 Kind : y a1 b", Rows(n));
			n.SortRows(null, "Name", false, -1);
			Assert.Equal("Kind : y b a1 Kind : x a2 a11 a Kind :  b1", Rows(n));
			Func<string> groups = () => string.Join("|", Enumerable.Range(0, n.RowCount).Where(n.IsGroup).Select(n.GetValueAt));
			n.SortRows(null, "Kind", true, -1);
			Assert.Equal("Kind : |Kind : x|Kind : y", groups());
			n.SortRows(null, "Kind", false, -1);
			Assert.Equal("Kind : y|Kind : x|Kind : ", groups());
			// Under a filter, a reset of a filtered-out row, and rows added under it that the
			// filter drops, change no row.
			var f = Model();
			var filtered = Table(new KeyTable(), f);
			filtered.SetRowFilter(new AtLeast { Min = 4 });
			Item a2 = f.Find("a2");
			f.Reset(a2);
			f.Added(a2.Add("a21", 1, "x"));
			// a2 is filtered out (2 < 4), and a21 (1) would be too.
			Assert.Equal("a a1 a11 b b1", Rows(filtered));
		}

		[Fact]
		public void ToImagePaintsSelectedRowsHeadersAndTheEmptyArea()
		{
			var t = Table(new KeyTable(), Model());
			t.SetSelectionInterval(1, 1);
			using (var image = (Bitmap)t.ToImage())
			{
				Rectangle selected = t.GetCellBounds(1, 1), plain = t.GetCellBounds(2, 1);
				// The pixel sits 6 in from the right and 3 down so that it misses text and grid
				// lines.
				Assert.Equal(t.SelectionBackColor.ToArgb(), image.GetPixel(selected.Right - 6, selected.Y + 3).ToArgb());
				Assert.Equal(t.BackColor.ToArgb(), image.GetPixel(plain.Right - 6, plain.Y + 3).ToArgb());
				Rectangle last = t.GetRowBounds(t.RowCount - 1);
				// Below the last row lies the empty area in the background color.
				Assert.Equal(t.BackgroundColor.ToArgb(), image.GetPixel(last.X + 3, last.Bottom + 5).ToArgb());
				Assert.Equal(t.HeaderBackColor.ToArgb(), image.GetPixel(t.GetColumnBounds(1).Right - 6, 3).ToArgb());
				// The header's text is drawn at the automatic header height.
				Rectangle header = new Rectangle(t.GetColumnBounds(0).X + 2, 2, t.GetColumnBounds(0).Width - 4, t.ColumnHeaderHeight - 4);
				// Some dark pixel (brightness under 0.4) inside the header, 2 pixels in from each
				// edge, shows text was drawn.
				Assert.Contains(Enumerable.Range(header.X, header.Width).SelectMany(x => Enumerable.Range(header.Y, header.Height)
					.Select(y => image.GetPixel(x, y).GetBrightness())), b => b < 0.4f);
			}
		}
	}
}
