using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A column whose header, footer and cells are drawn by templates. The grid instantiates
	/// them into HeaderItem, FooterItem and, per cell, CellItems.
	/// </summary>
	public class TemplatedColumn : UltraGridColumn
	{
		private ITemplate headerTemplate;
		private ITemplate footerTemplate;
		private ITemplate cellTemplate;
		private HeaderItem headerItem;
		private FooterItem footerItem;
		private ArrayList cellItems = new ArrayList();

		public TemplatedColumn() : this(false)
		{
		}

		public TemplatedColumn(bool trackViewState) : base(trackViewState)
		{
		}

		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(HeaderItem))]
		public ITemplate HeaderTemplate
		{
			get { return this.headerTemplate; }
			set { this.headerTemplate = value; }
		}

		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(FooterItem))]
		public ITemplate FooterTemplate
		{
			get { return this.footerTemplate; }
			set { this.footerTemplate = value; }
		}

		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(CellItem))]
		public ITemplate CellTemplate
		{
			get { return this.cellTemplate; }
			set { this.cellTemplate = value; }
		}

		[Browsable(false)]
		public HeaderItem HeaderItem
		{
			get { return this.headerItem; }
			set { this.headerItem = value; }
		}

		[Browsable(false)]
		public FooterItem FooterItem
		{
			get { return this.footerItem; }
			set { this.footerItem = value; }
		}

		/// <summary>
		/// The cell template items, at the cells' CellItemIndex.
		/// </summary>
		[Browsable(false)]
		public ArrayList CellItems
		{
			get { return this.cellItems; }
		}
	}

	/// <summary>
	/// The container a column's header template is instantiated in.
	/// </summary>
	public class HeaderItem : Control, INamingContainer
	{
		private TemplatedColumn column;

		public HeaderItem(TemplatedColumn column)
		{
			this.column = column;
		}

		public TemplatedColumn Column { get { return this.column; } }
	}

	/// <summary>
	/// The container a column's footer template is instantiated in.
	/// </summary>
	public class FooterItem : Control, INamingContainer
	{
		private TemplatedColumn column;

		public FooterItem(TemplatedColumn column)
		{
			this.column = column;
		}

		public TemplatedColumn Column { get { return this.column; } }
	}

	/// <summary>
	/// The container a column's cell template is instantiated in, for one cell; binding
	/// expressions reach the cell and its value through it.
	/// </summary>
	public class CellItem : Control, INamingContainer
	{
		private UltraGridCell cell;

		public CellItem(UltraGridCell cell)
		{
			this.cell = cell;
		}

		public UltraGridCell Cell { get { return this.cell; } }
		public object Value { get { return this.cell.Value; } }
	}

	/// <summary>
	/// The container a band's row edit template is instantiated in.
	/// </summary>
	public class RowEditItem : Control, INamingContainer
	{
		private UltraGridBand band;

		public RowEditItem(UltraGridBand band)
		{
			this.band = band;
		}

		public UltraGridBand Band { get { return this.band; } }
	}
}
