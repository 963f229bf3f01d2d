using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Web.UI;

namespace Infragistics.WebUI
{
	/// <summary>
	/// What a style is resolved for.
	/// </summary>
	public enum StyleContext { Default, Header, Footer }

	/// <summary>
	/// A control that works out the style in effect for its cells and columns.
	/// </summary>
	public interface IResolveStyles
	{
		Infragistics.WebUI.UltraWebGrid.GridItemStyle Resolve(Infragistics.WebUI.UltraWebGrid.UltraGridCell cell);
		Infragistics.WebUI.UltraWebGrid.GridItemStyle Resolve(Infragistics.WebUI.UltraWebGrid.UltraGridColumn column);
		StyleContext Context { get; set; }
	}
}

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A cell and the value posted for it.
	/// </summary>
	public class ChangedCellPair
	{
		private UltraGridCell cell;
		private object changedValue;

		public ChangedCellPair(UltraGridCell cell, object changedValue)
		{
			this.cell = cell;
			this.changedValue = changedValue;
		}

		public UltraGridCell Cell { get { return this.cell; } }
		public object ChangedValue { get { return this.changedValue; } }
	}

	/// <summary>
	/// Walks the cells whose posted values failed validation on the last pass.
	/// </summary>
	public class InvalidCellsEnumerator : IEnumerator
	{
		private IEnumerator pairs;

		public InvalidCellsEnumerator(UltraWebGrid grid)
		{
			this.pairs = grid.invalidChangedCellPairs.GetEnumerator();
		}

		public object Current
		{
			get { return ((ChangedCellPair)this.pairs.Current).Cell; }
		}

		public bool MoveNext()
		{
			return this.pairs.MoveNext();
		}

		public void Reset()
		{
			this.pairs.Reset();
		}
	}

	/// <summary>
	/// Receives the rows of a grid one by one (UltraWebGrid.Export).
	/// </summary>
	public interface IUltraGridExporter
	{
		void BeginExport(UltraGridLayout layout, RowsCollection rows);
		void ProcessRow(UltraGridRow row, ProcessRowParams processRowParams);
		void EndExport(bool cancel);
	}

	/// <summary>
	/// What the server answers an XmlHttp request with: the row the request changed.
	/// </summary>
	public class XmlHTTPResponse
	{
		private UltraGridRow row;

		public UltraGridRow Row
		{
			get { return this.row; }
			set { this.row = value; }
		}
	}

	/// <summary>
	/// Holds the renderer factories plugged into the grid, in the order they were added.
	/// </summary>
	public class RendererConsumerBase : IPlugInConsumer
	{
		private ArrayList factories = new ArrayList();

		public int Count
		{
			get { return this.factories.Count; }
		}

		public IPlugInFactory GetFactoryByIndex(int index)
		{
			return (IPlugInFactory)this.factories[index];
		}

		void IPlugInConsumer.AddFactory(IPlugInFactory factoryImpl)
		{
			if (!this.factories.Contains(factoryImpl))
				this.factories.Add(factoryImpl);
		}

		void IPlugInConsumer.RemoveFactory(IPlugInFactory factoryImpl)
		{
			this.factories.Remove(factoryImpl);
		}
	}

	/// <summary>
	/// Design-time editor of the grid's bands.
	/// </summary>
	public class BandsEditor : CollectionEditor
	{
		public BandsEditor(Type type) : base(type) {}

		protected override Type CreateCollectionItemType()
		{
			return typeof(UltraGridBand);
		}
	}

	/// <summary>
	/// Design-time editor of a band's columns.
	/// </summary>
	public class ColumnsEditor : CollectionEditor
	{
		public ColumnsEditor(Type type) : base(type) {}

		protected override Type CreateCollectionItemType()
		{
			return typeof(UltraGridColumn);
		}
	}

	/// <summary>
	/// Design-time editor of a grid's rows (those of a combo's drop-down).
	/// </summary>
	public class RowsEditor : CollectionEditor
	{
		public RowsEditor(Type type) : base(type) {}

		protected override Type CreateCollectionItemType()
		{
			return typeof(UltraGridRow);
		}
	}

	/// <summary>
	/// Design-time editor that picks an image file.
	/// </summary>
	public class FilePathUIEditor : System.Windows.Forms.Design.FileNameEditor
	{
		protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
		{
			base.InitializeDialog(openFileDialog);
			openFileDialog.Filter = "Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|All files (*.*)|*.*";
		}
	}
}
