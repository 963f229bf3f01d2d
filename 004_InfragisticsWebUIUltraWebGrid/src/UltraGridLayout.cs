using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.ComponentModel.Design;

using Microsoft.Win32;

using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebGrid.UltraCalc;
using Infragistics.WebUI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Holds the layout settings of the grid.
	/// </summary>
	public class UltraGridLayout: System.Web.UI.IStateManager
		                         ,Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization
	{
		internal const string JS_FileNameDef = "ig_WebGrid.js";
		internal const string JS_FileNameDef_dl = "ig_WebGrid_dl.js";
		internal const string JS_FileNameDef_dom = "ig_WebGrid_dom.js";
		internal const string JS_FileNameDef_srt = "ig_WebGrid_srt.js";
		internal const string JS_FileNameDef_nn = "ig_WebGrid_nn.js";
		internal const string JS_FileNameDef_ie = "ig_WebGrid_ie.js";
		internal const string JS_FileNameDef_an = "ig_WebGrid_an.js";
		internal const string JS_FileNameDef_kb = "ig_WebGrid_kb.js";
		internal const string JS_FileNameDef_ml = "ig_WebGrid_ml.js";
		internal const string JS_FileNameDef_ie6 = "ig_WebGrid_ie6.js";
		internal const string JS_FileNameDef_gb = "ig_WebGrid_gb.js";
		internal const string JS_FileNameDef_ft = "ig_WebGrid_ft.js";

		internal const string JS_FileNameDef_ro = "ig_WebGrid_ro.js";
		internal const string JS_FileNameDef_ro2 = "ig_WebGrid_ro2.js";
		internal const string JS_FileNameDef_xml = "ig_WebGrid_xml.js";


		internal const string groupByRowDescriptionMaskDefault = "[caption] : [value] ([count])";
		internal const string javaScriptFileNameDefault = "/ig_common/20051/scripts/ig_WebGrid.js";
		internal const string javaScriptFileNameCommonDefault = "/ig_common/20051/Scripts/ig_shared.js";
		internal const string nullTextDefault = "";
		internal const string noDataMessage = "No Data To Display";
		private string name;
		private bool isTrackingViewState = false;
        private StateBag _viewState;
        private SortedList groupByColumns = null;
		internal BandsCollection bands = new BandsCollection();
		internal Pager pager = new Pager();

		internal bool allowStyleCreation = true;
		internal bool trial = false;
		internal int scrollLeft = 0;
		internal int scrollTop = 0;
		internal int browserLevel = 0;
		private BrowserTarget browser = BrowserTarget.IE5;

		internal RowsCollection rows = new RowsCollection();


		/// <summary>
		/// Constructor function for this class which initializes new instances of
		/// <see cref="UltraGridLayout">UltraGridLayout</see> class.
		/// </summary>
		public UltraGridLayout()
		{
			this.selectedCells.lo = this;
			this.selectedRows.lo = this;
			this.selectedColumns.lo = this;
			this.pager.lo = this;
			this.groupByBox.lo = this;
			// The field is always null at construction, so the add-new box gets its back-reference
			// later, when AddNewBox creates it.
			if(this.addNewBox != null)
				this.addNewBox.lo = this;
			// Applies the localized text only when it differs from the built-in message, so view
			// state stays empty in the default case.
			if( SR.GetString("IV_UltraGridLayout_P_NoDataMessage") != noDataMessage )
				this.NoDataMessage = SR.GetString("IV_UltraGridLayout_P_NoDataMessage");
		}
		internal BrowserTarget Browser
		{
			get{return this.browser;}
			set
			{
				this.browser = value;
			}
		}

		internal bool bDesignTime = false;

		#region [[LayoutName]]
		/// <summary>
		/// Name of the layout.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true), 
		 LocalizedDescription("LD_UltraGridLayout_P_Name"), Browsable(false) ]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		#endregion //[[LayoutName]]

		#region [[Layout]]
		/// <summary>
		/// Specifies style of frame tag.
		/// </summary>
		internal GridItemStyle frameStyle = new GridItemStyle();

		/// <summary>
		/// Indicates the style of the frame that surrounds the grid.
		/// </summary>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_FrameStyle"), 
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty), 
		 TypeConverter(typeof(ExpandableObjectConverter)), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle FrameStyle
		{
			get
			{
				return this.frameStyle;
			}
			set
			{
				this.frameStyle = value;
			}
		}

		/// <summary>
		///  Provides access to the collection of Rows items at the root level of the grid. 
		///  This collection can contain Row and GroupByRow items.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowsCollection Rows
		{
			get
			{
				// Binds the root rows to the first band lazily, since the bands may be added after
				// the rows collection was created.
				if(this.rows.Band == null && this.Bands.Count > 0)
					this.rows.Band = this.Bands[0];
				return this.rows;
			}
			set
			{
				this.rows = value;
			}
		}
		internal void setRows(RowsCollection rows)
		{
			this.rows = rows;
		}

		#endregion //[[Layout]]
		
		/// <summary>
		/// Provides access to the collection of Band objects. 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		 PersistenceMode(PersistenceMode.InnerProperty)]
		public BandsCollection Bands
		{
			get
			{
				return this.bands;
			}
		}
		internal void setBands(BandsCollection passInBands)
		{
			this.bands = passInBands;
		} 
		
		/// <summary>
		/// Used to obtain Version of web grid deserialized from XML.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string Version
		{
			get			
			{
				object o = ViewState["Version"];
				if(o != null)
					return (string)o;
				return null;
			}
			set
			{				
				ViewState["Version"] = value;
			}
		}

		#region [[Behavior]]

		/// <summary>
		/// Provides access to the Pager, or paging behavior, object for this grid instance.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		 LocalizedDescription("LD_UltraGridLayout_P_Pager"), PersistenceMode(PersistenceMode.InnerProperty), 
		 TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true) ]
		public Pager Pager
		{
			get
			{
				return this.pager;
			}
		}
		internal void setPager(Pager passInPager)
		{
			this.pager = passInPager;
		}


		#region [[SelectedSth]]
		/// <summary>
		/// Used to define default selection behavior of cells for each column
		/// </summary>
		/// <remarks>Can be overridden with "SelectType" property of UltraGridColumn class or grid header initialization tag
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_SelectTypeCellDefault"), 
		 DefaultValue(typeof(SelectType), "None"), NotifyParentProperty(true) ]
		public SelectType SelectTypeCellDefault
		{
			get
			{
				object o = ViewState["SelectTypeCellDefault"];
				if(o!=null)
					return (SelectType)o;
				return SelectType.None;
			}
			set
			{
				ViewState["SelectTypeCellDefault"] = value;
			}
		}

		/// <summary>
		/// Used to define default selection behavior of Rows for each Band
		/// </summary>
		/// <remarks>Can be overridden with "SelectType" defined for particular band.
		/// Behavior can be seen on client side.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_SelectTypeRowDefault"), 
		 DefaultValue(typeof(SelectType), "None"), NotifyParentProperty(true) ]
		public SelectType SelectTypeRowDefault
		{
			get
			{
				object o = ViewState["SelectTypeRowDefault"];
				if(o!=null)
					return (SelectType)o;
				return SelectType.None;
			}
			set
			{
				ViewState["SelectTypeRowDefault"] = value;
			}
		}

		/// <summary>
		/// Used to define default selection behavior of columns for each Band
		/// </summary>
		/// <remarks>Can be defined in Column or Band tag.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_SelectTypeColDefault"), 
		 DefaultValue(typeof(SelectType), "None"), NotifyParentProperty(true) ]
		public SelectType SelectTypeColDefault
		{
			get
			{
				object o = ViewState["SelectTypeColDefault"];
				if(o!=null)
					return (SelectType)o;
				return SelectType.None;
			}
			set
			{
				ViewState["SelectTypeColDefault"] = value;
			}
		}
		#endregion //[[SelectedSth]]
		#region [[General]]
		/// <summary>
		/// Specifies default indentation of expansion indicator for child bands in the hierarchical grid.
		/// </summary>
		/// <remarks>
		/// Sets the horizontal distance, in pixels, that the band will be indented from its parent. 
		/// The parent may be another Band or a Row. Settings of this property are acceptable in child band
		/// object as well, but band level overrides workspace definition.
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_IndentationDefault"), 
		 DefaultValue(22), NotifyParentProperty(true) ]
		public int IndentationDefault
		{
			get
			{
				object o = ViewState["IndentationDefault"];
				if(o!=null)
					return (int)o;
				return 22;
			}
			set
			{
				ViewState["IndentationDefault"] = value;
			}
		}

		/// <summary>
		/// Specifies the default mask used to describe group-by rows.
		/// </summary>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_GroupByRowDescriptionMaskDefault"), 
		 DefaultValue("[caption] : [value] ([count])"), NotifyParentProperty(true) ]
		public string GroupByRowDescriptionMaskDefault
		{
			get
			{
				object o = ViewState["GroupByRowDescriptionMask"];
				if(o!=null)
					return (string)o;
				return groupByRowDescriptionMaskDefault;
			}
			set
			{
				ViewState["GroupByRowDescriptionMask"] = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasImageUrls
		{
			get{return this.imageUrls != null;}
		}

		/// <summary>
		/// Provides access to the image URLs used by the grid.
		/// </summary>
		[LocalizedCategory("LC_Images"), LocalizedDescription("LD_UltraGridLayout_P_ImageUrls"), 
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty), 
		 TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true) ]
		public ImageUrls ImageUrls
		{
			get
			{
				if (imageUrls == null)
				{
					imageUrls = new ImageUrls();
					// A sub-object created while tracking has already started must begin tracking
					// itself too, or its changes would be lost from view state.
					if (IsTrackingViewState)
					{
						((IStateManager)imageUrls).TrackViewState();
					}
					imageUrls.grid = grid;
				}
				return imageUrls;
			}
			set
			{
				imageUrls = value;
			}
		}
		private ImageUrls imageUrls = null;

		/// <summary>
		/// Specifies the path of the grid's script file.
		/// </summary>
		[LocalizedCategory("LC_JavaScript"), LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileName"), 
		 DefaultValue("/ig_common/20051/scripts/ig_WebGrid.js"), NotifyParentProperty(true) ]
		public string JavaScriptFileName
		{
			get
			{
				object o = ViewState["JavaScriptFileName"];
				if(o!=null)
					return (string)o;
				return javaScriptFileNameDefault;
			}
			set
			{
				ViewState["JavaScriptFileName"] = value;
			}
		}

		/// <summary>
		/// Specifies the path of the shared script file.
		/// </summary>
		[LocalizedCategory("LC_JavaScript"), LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileNameCommon"), 
		 DefaultValue("/ig_common/20051/Scripts/ig_shared.js"), NotifyParentProperty(true) ]
		public string JavaScriptFileNameCommon
		{
			get
			{
				object o = ViewState["JavaScriptFileNameCommon"];
				if(o!=null)
					return (string)o;
				return javaScriptFileNameCommonDefault;
			}
			set
			{
				ViewState["JavaScriptFileNameCommon"] = value;
			}
		}

		/// <summary>
		/// Indicates whether rows can be expanded by default.
		/// </summary>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_ExpandableDefault"), 
		 DefaultValue(Expandable.Yes), NotifyParentProperty(true) ]
		public Expandable ExpandableDefault
		{
			get
			{
				object o = ViewState["ExpandableDefault"];
				if(o!=null)
					return (Expandable)o;
				return Expandable.Yes;
			}
			set
			{
				ViewState["ExpandableDefault"] = value;
			}
		}

		/// <summary>
		/// Indicates whether the default styles are merged with the styles they derive from.
		/// </summary>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_MergeStyles"), 
		 DefaultValue(true), NotifyParentProperty(true) ]
		public bool MergeStyles
		{
			get
			{
				object o = ViewState["MergeStyles"];
				if(o!=null)
					return (bool)o;
				return true;
			}
			set
			{
				ViewState["MergeStyles"] = value;
			}
		}

		/// <summary>
		/// Indicates the style used to format the headers across the grid. 
		/// </summary>
		/// <remarks>The style of the column headers in the grid determines the overall 
		///		appearance of the grid, since the columns provide the structure through 
		///		which the grid displays rows and cells.
		/// </remarks>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_HeaderStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle HeaderStyleDefault
		{
			get 

			{
				if (headerStyleDefault == null)
				{
					// Passing the tracking flag lets a style created after tracking starts record
					// its changes in view state.
					headerStyleDefault = new GridItemStyle(IsTrackingViewState);
				}

				return headerStyleDefault;
			}        										
			set
			{
				headerStyleDefault = value;
			}

		}
		internal GridItemStyle headerStyleDefault = null;
		private GridItemStyle headerStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle HeaderStyleMerged
		{
			// Merged styles are computed once and cached. Later changes to the default styles or
			// to MergeStyles do not show until the cached value is replaced through the setter.
			get
			{

				if(this.headerStyleMerged == null)
				{
					this.headerStyleMerged = new GridItemStyle();
					if(this.HasHeaderStyleDefault)
					{
						this.headerStyleMerged.CopyFrom(this.HeaderStyleDefault);
					}

					if (MergeStyles)
					{
						// Header style is the row style plus header-specific overrides. The merge
						// chain runs from the frame style to row, to header, to footer.
						this.headerStyleMerged.MergeWith(this.RowStyleMerged);
					}
				}
				return this.headerStyleMerged;

			}
			set
			{

				this.headerStyleMerged = value;
			}
		}

		/// <summary>
		/// Indicates the default sorting behavior of the grid columns. Can be overridden on Band level.
		/// </summary>
		/// <remarks>
		/// <P><B>See Also</B></P>
		/// <P><A href=javascript:HelpTopic("pg_Displaying_Columns.htm")>To see the code for the AllowColResizing property</A></P>
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_AllowSortingDefault"), 
		 DefaultValue(AllowSorting.No), NotifyParentProperty(true) ]
		public AllowSorting AllowSortingDefault
		{
			get
			{
				object o = ViewState["AllowSortingDefault"];
				if(o!=null)
					return (AllowSorting)o;
				return AllowSorting.No;
			}
			set
			{
				ViewState["AllowSortingDefault"] = value;
			}
		}
		#region [[RowAlternateStyle]]
		/// <summary>
		/// Indicates the style used to format every other row in the grid. 
		/// </summary>
		/// <remarks>The overall appearance of a grid can be controlled by the row style. 
		/// alternate row style can be used to distinguish every 
		/// other row by adding banding to the grid.
		/// </remarks>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_RowAlternateStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle RowAlternateStyleDefault
		{
			get
			{
				if (rowAlternateStyleDefault == null)
				{
					rowAlternateStyleDefault = new GridItemStyle(IsTrackingViewState);
				}

				return rowAlternateStyleDefault;
			}        										
			set
			{
				rowAlternateStyleDefault = value;
			}

		}
		internal GridItemStyle rowAlternateStyleDefault = null;
		private GridItemStyle rowAlternateStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle RowAlternateStyleMerged
		{
			get
			{

				if(this.rowAlternateStyleMerged == null)
				{
					this.rowAlternateStyleMerged = new GridItemStyle();
					if(this.HasRowAlternateStyleDefault)
					{
						this.rowAlternateStyleMerged.CopyFrom(this.RowAlternateStyleDefault);
					}

					if (MergeStyles)
					{
						this.rowAlternateStyleMerged.MergeWith(this.RowStyleMerged);
						// Merges row height as well, so alternate rows keep the normal row height.
						this.rowAlternateStyleMerged.MergeWith(this.RowStyleMerged, "height");
					}
				}
				return this.rowAlternateStyleMerged;

			}
			set
			{

				this.rowAlternateStyleMerged = value;
			}
		}
		#endregion [[RowAlternateStyle]]
		/// <summary>
		/// Specifies the padding, in pixels, to be inserted between the cells of each band of the grid. 
		/// </summary>
		/// <remarks>
		/// The cell padding value sets the amount of empty space, in pixels, 
		/// to place between the border and the content of grid cells. 
		/// <P><B>See Also</B></P>
		/// <P><A href=javascript:HelpTopic("Cell_Padding.htm")>To see the code for the CellPadding property</A></P>
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_CellPaddingDefault"), 
		 DefaultValue(0), NotifyParentProperty(true) ]
		public int CellPaddingDefault		
		{
			get
			{
				object o = ViewState["CellPaddingDefault"];
				if(o!=null)
					return (int)o;
				return 0;
			}
			set
			{
				ViewState["CellPaddingDefault"] = value;
			}
		}
		
		/// <summary>
		/// Specifies the spacing, in pixels, to be inserted between the cells of each band of the grid
		/// </summary>
		/// <remarks>The cell spacing value sets the thickness of the borders that appear 
		///	between the cells.
		///		<P><A href=javascript:HelpTopic("Cell_Spacing.htm")>To see the code for the CellSpacing 
		///		property</A></P>
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_CellSpacingDefault"), 
		 DefaultValue(0), NotifyParentProperty(true) ]
		public int CellSpacingDefault		
		{
			get
			{
				object o = ViewState["CellSpacingDefault"];
				if(o!=null)
					return (int)o;
				return 0;
			}
			set
			{
				ViewState["CellSpacingDefault"] = value;
			}
		}
		#endregion //[[General]]

		#region [[UltraGridClientSideEvents]]
		
		/// <summary>
		///  Provides access to the ClientSideEvents objects of the grid.
		/// </summary>
		/// <remarks>
		/// These properties allow the developer to attach client-side JavaScript 
		/// functions that execute based on a user action. 
		/// <P><B>See Also</B></P>
		/// <P><A href="javascript:HelpTopic('H_HOW_TO_FIRE_CUSTOM_CLIENT_SIDE_EVENTS.htm');">How to 
		/// Fire Custom Client Side Events </A></P>
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_ClientSideEvents"), 
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty), 
		 TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true) ]
		public  ClientSideEvents ClientSideEvents
		{
			get
			{
				if (clientSideEvents == null)
				{
					clientSideEvents = new ClientSideEvents();
					if (IsTrackingViewState)
					{
						((IStateManager)clientSideEvents).TrackViewState();
					}
				}

				return clientSideEvents;
			}        										
			set
			{
				clientSideEvents = value;
			}
		}
		private ClientSideEvents clientSideEvents = null;
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasClientSideEvents
		{
			get{return this.clientSideEvents != null;}
		}

		#endregion //[[UltraGridClientSideEvents]]

		#region [[Editing]]
		/// <summary>
		/// Indicates the style used to format cells that are in edit mode
		/// </summary>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_EditCellStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle EditCellStyleDefault
		{
			get 
			{
				if (editCellStyleDefault == null)
				{
					editCellStyleDefault = new GridItemStyle(IsTrackingViewState);
				}
				return editCellStyleDefault;
			}        										
			set
			{
				editCellStyleDefault = value;
			}
		}
		internal GridItemStyle editCellStyleDefault = null;
		#endregion //[[Editing]]
		#region [[Footers]]

		/// <summary>
		/// Indicates the style used to format the footers across the grid. 
		/// </summary>
		/// <remarks>The style of the footer in the grid determines the overall 
		///		appearance of the grid, since the columns provide the structure through 
		///		which the grid displays rows and cells.
		/// </remarks>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_FooterStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle FooterStyleDefault
		{
			get 
			{
				if (footerStyleDefault == null)
				{
					footerStyleDefault = new GridItemStyle(IsTrackingViewState);
				}
				return footerStyleDefault;
			}        										
			set
			{
				footerStyleDefault = value;
			}
		}
		internal GridItemStyle footerStyleDefault=null;
		private GridItemStyle footerStyleMerged=null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle FooterStyleMerged
		{
			get
			{
				if(this.footerStyleMerged == null)
				{
					this.footerStyleMerged = new GridItemStyle();
					if(this.HasFooterStyleDefault)
					{
						this.footerStyleMerged.CopyFrom(this.FooterStyleDefault);
					}

					if (MergeStyles)
					{
						this.footerStyleMerged.MergeWith(this.HeaderStyleMerged);
					}
				}

				return this.footerStyleMerged;
			}
			set	{this.footerStyleMerged = value;}
		}

		/// <summary>
		///  Indicates the gridlines to display in the grid.
		/// </summary>
		/// <remarks>
		/// This property determines which gridlines, interior, exterior, both, or none, 
		/// the grid displays.
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_GridLinesDefault"), 
		 DefaultValue(typeof(UltraGridLines), "Both"), NotifyParentProperty(true) ]
		public UltraGridLines GridLinesDefault		
		{
			get
			{
				object o = ViewState["GridLinesDefault"];
				if(o!=null)
					return (UltraGridLines)o;
				return UltraGridLines.Both;
			}
			set
			{
				ViewState["GridLinesDefault"] = value;
			}
		}
		#endregion //[[Footers]]
		#region [[RowCount]]
		/// <summary>
		/// Specifies the number of rows that will be displayed in the grid/current level. 
		/// </summary>
		/// <remarks>
		/// The <see cref="Pager">Pager</see> property of the object defines 
		/// paging behavior. 
		/// </remarks>
		/// <seealso cref="UltraWebGrid.RowCount"/>
		[LocalizedDescription("LD_UltraGridLayout_P_RowRange"), LocalizedCategory("LC_Behavior"), 
		 NotifyParentProperty(true), DefaultValue(50) ]
		public int RowsRange
		{
			get
			{
				object o = ViewState["RowsRange"];
				if(o!=null)
					return (int)o;
				return 50;
			}
			set
			{
				ViewState["RowsRange"] = value;
			}
		}
		internal int getRowsRange()
		{
			// Returns -1 when the first band's leading sorted column is grouped. Other values are
			// the RowsRange row count.
			if(this.Bands != null && this.Bands.Count > 0 && this.Bands[0].SortedColumns.Count > 0 && this.Bands[0].SortedColumns[0].IsGroupByColumn)
				return -1;

			return this.RowsRange;
		}
		#endregion //[[RowCount]]
		#region [[RowSelectorStyle]]
		/// <summary>
		///  Indicates the style used to format the area used for row indicators across the grid. 
		/// </summary>
		/// <remarks>Row indicators are appearing when <see cref="RowSelectorsDefault">RowSelectorsDefault</see> is set
		/// to "Yes".
		/// </remarks>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_RowSelectorStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle RowSelectorStyleDefault
		{
			set{this.rowSelectorStyleDefault = value;}
			get
			{
				if (rowSelectorStyleDefault == null)
				{
					rowSelectorStyleDefault = new GridItemStyle(IsTrackingViewState);
				}
				return rowSelectorStyleDefault;
			} 
		}
		internal GridItemStyle rowSelectorStyleDefault = null;
		private GridItemStyle rowSelectorStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle RowSelectorStyleMerged
		{
			get
			{
				if(this.rowSelectorStyleMerged == null)
				{
					this.rowSelectorStyleMerged = new GridItemStyle();
					if(this.HasRowSelectorStyleDefault)
					{
						this.rowSelectorStyleMerged.CopyFrom(this.RowSelectorStyleDefault);
					}

					if (this.MergeStyles)
					{
						// Only the listed visual properties come from the header style. Font and
						// size are left out on purpose by this list.
						this.rowSelectorStyleMerged.MergeWith(this.HeaderStyleMerged, "background;border-color;border-left-color;border-top-color;border-right-color;border-bottom-color;border-style;border-width;border-left-width;border-top-width;border-right-width;border-bottom-width;color;cursor;background-image;text-align;vertical-align;white-space;text-overflow;");
						// With cell padding set, row selectors that have no padding of their own
						// get explicit zero padding on all four sides.
						if(this.CellPaddingDefault!=0 && this.rowSelectorStyleMerged.Padding.IsEmpty())
						{
							this.rowSelectorStyleMerged.Padding.Left = new Unit("0px");
							this.rowSelectorStyleMerged.Padding.Top = new Unit("0px");
							this.rowSelectorStyleMerged.Padding.Right = new Unit("0px");
							this.rowSelectorStyleMerged.Padding.Bottom = new Unit("0px");
						}
					}
				}
				return this.rowSelectorStyleMerged;

			}
			set
			{

				this.rowSelectorStyleMerged = value;
			}

		}
		#endregion //[[RowSelectorStyle]]

		#region [[SelectedHeaderStyle]]
		/// <summary>
		/// Determines the style of the header element when corresponding Cell or Row is selected. 
		/// </summary>
		/// <remarks>
		/// Property is set along with "SelectTypeCellDefault" or "SelectTypeRowDefault" Workspace 
		/// or band properties.
		/// </remarks>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_SelectedHeaderStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle SelectedHeaderStyleDefault
		{											
			get 
			{
                if (selectedHeaderStyleDefault == null) {
                    selectedHeaderStyleDefault = new GridItemStyle(IsTrackingViewState);
                }
				return selectedHeaderStyleDefault;
			}        										
			set
			{
				selectedHeaderStyleDefault = value;
			}
		}
        internal GridItemStyle selectedHeaderStyleDefault = null;
        private GridItemStyle selectedHeaderStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle SelectedHeaderStyleMerged 
		{ 
			get
			{
				if(this.selectedHeaderStyleMerged == null)
				{
					this.selectedHeaderStyleMerged = new GridItemStyle();
                    if (this.HasSelectedHeaderStyleDefault) {
						this.selectedHeaderStyleMerged.CopyFrom(this.SelectedHeaderStyleDefault);
					}

					if (MergeStyles)
					{
						// The selected header merges the selected row style first. Properties set
						// by either merge are not overridden by later merges, assuming MergeWith
						// only fills unset values.
						this.selectedHeaderStyleMerged.MergeWith(this.SelectedRowStyleMerged);
						this.selectedHeaderStyleMerged.MergeWith(this.HeaderStyleMerged);
					}
				}
				return this.selectedHeaderStyleMerged;
			}
			set
			{
				this.selectedHeaderStyleMerged = value;
			} 
		}
        #endregion //[[SelectedHeaderStyle]]

        #region [[RowStyle]]
        /// <summary>
		/// Indicates the style used to format the rows across the grid. 
		/// </summary>
		/// <remarks>This style determines the overall appearance of the grid, 
		/// since rows make up a significant component of the grid.
		/// </remarks>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_RowStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle RowStyleDefault
		{
			get 
			{
				if (rowStyleDefault == null)
				{
					rowStyleDefault = new GridItemStyle(IsTrackingViewState);
				}
				return rowStyleDefault;
			}        										
			set
			{
				rowStyleDefault = value;
			}
		}
		internal GridItemStyle rowStyleDefault = null;
		private GridItemStyle rowStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle RowStyleMerged
		{
			get
			{
				if(this.rowStyleMerged == null)
				{
					this.rowStyleMerged = new GridItemStyle();
					if(this.HasRowStyleDefault)
					{
						this.rowStyleMerged.CopyFrom(this.RowStyleDefault);
					}

					if (MergeStyles)
					{
						// Only these inherited text and background properties come from the frame
						// style. Borders and size stay with the row.
						this.rowStyleMerged.MergeWith(this.FrameStyle, "background;font;color;cursor;text-align;vertical-align;white-space;text-overflow");
					}
				}
				return this.rowStyleMerged;

			}
			set
			{
				this.rowStyleMerged = value;
			}

		}
		#endregion //[[RowStyle]]

		#region [[GroupByRowStyle]]
		/// <summary>
		/// Indicates the style used to format the group-by rows across the grid. 
		/// </summary>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_GroupByRowStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle GroupByRowStyleDefault
		{
			get 
			{
				if (groupByRowStyleDefault == null)
				{
					groupByRowStyleDefault = new GridItemStyle(IsTrackingViewState);
				}
				return groupByRowStyleDefault;
			}        										
			set
			{
				groupByRowStyleDefault = value;
			}
		}
		internal GridItemStyle groupByRowStyleDefault = null;
		private GridItemStyle groupByRowStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle GroupByRowStyleMerged
		{
			get
			{
				if(this.groupByRowStyleMerged == null)
				{
					this.groupByRowStyleMerged = new GridItemStyle();
					if(this.HasGroupByRowStyleDefault)
					{
						this.groupByRowStyleMerged.CopyFrom(this.GroupByRowStyleDefault);
					}

					if (MergeStyles)
					{
						this.groupByRowStyleMerged.MergeWith(this.HeaderStyleMerged);
						// This condition can never be true, because the same property is tested
						// for NotSet and for not NotSet, so Left is never assigned here.
						if (this.groupByRowStyleMerged.HorizontalAlign == System.Web.UI.WebControls.HorizontalAlign.NotSet && this.groupByRowStyleMerged.HorizontalAlign != System.Web.UI.WebControls.HorizontalAlign.NotSet)
						{
							this.groupByRowStyleMerged.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
						}
					}
				}
				return this.groupByRowStyleMerged;
			}
			set
			{
				this.groupByRowStyleMerged = value;
			}
		}
		#endregion //[[GroupByRowStyle]]
		#region [[SelectedGroupByRowsStyle]]
		/// <summary>
		/// Determines the style of the group-by row element when corresponding Row is selected. 
		/// </summary>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_SelectedGroupByRowStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle SelectedGroupByRowStyleDefault
		{
			get 
			{
				if (selectedGroupByRowStyleDefault == null)
				{
					selectedGroupByRowStyleDefault = new GridItemStyle(IsTrackingViewState);
				}
				return selectedGroupByRowStyleDefault;
			}        										
			set
			{
				selectedGroupByRowStyleDefault = value;
			}
		}
		internal GridItemStyle selectedGroupByRowStyleDefault = null;
		private GridItemStyle selectedGroupByRowStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle SelectedGroupByRowStyleMerged
		{
			get
			{
				if(this.selectedGroupByRowStyleMerged == null)
				{
					this.selectedGroupByRowStyleMerged = new GridItemStyle();
					if(this.HasSelectedGroupByRowStyleDefault)
					{
						this.selectedGroupByRowStyleMerged.CopyFrom(this.SelectedGroupByRowStyleDefault);
					}

					if (MergeStyles)
					{
						this.selectedGroupByRowStyleMerged.MergeWith(this.SelectedRowStyleMerged);
						this.selectedGroupByRowStyleMerged.MergeWith(this.GroupByRowStyleMerged);
					}
				}
				return this.selectedGroupByRowStyleMerged;
			}
			set
			{
				this.selectedGroupByRowStyleMerged = value;
			}
		}
		#endregion //[[SelectedGroupByRowsStyle]]



		#region [[SelectedRowsStyle]]
		/// <summary>
		/// Determines the style of the row element when corresponding Row is selected. 
		/// </summary>
		/// <remarks>
		/// Property is set along with "SelectTypeCellDefault" or "SelectTypeRowDefault" Workspace 
		/// or band properties.
		/// </remarks>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_SelectedRowStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle SelectedRowStyleDefault
		{
			get 
			{
				if (selectedRowStyleDefault == null)
				{
					selectedRowStyleDefault = new GridItemStyle(IsTrackingViewState);
				}
				return selectedRowStyleDefault;
			}        										
			set
			{
				selectedRowStyleDefault = value;
			}
		}
		internal GridItemStyle selectedRowStyleDefault = null;
		private GridItemStyle selectedRowStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle SelectedRowStyleMerged
		{
			get
			{
				if(this.selectedRowStyleMerged == null)
				{
					this.selectedRowStyleMerged = new GridItemStyle();
					if(HasSelectedRowStyleDefault)
					{
						this.selectedRowStyleMerged.CopyFrom(this.SelectedRowStyleDefault);
					}

					if (MergeStyles)
					{
						this.selectedRowStyleMerged.MergeWith(this.RowStyleMerged);
					}
				}
				return this.selectedRowStyleMerged;
			}
			set
			{
				this.selectedRowStyleMerged = value;
			}
		}
		#endregion //[[SelectedRowStyle]]

		/// <summary>
		///  Contains the currently active row in the UltraWebGrid control.
		/// </summary>
		/// <remarks>
		/// Returns the row of the active cell if a cell is active.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridRow ActiveRow
		{
			get
			{ 
				// The active cell wins over the stored active row, so ActiveRow always describes
				// the row of the active cell.
				if(activeCell!=null)
					return activeCell.Row;
				else
					return this.activeRow;
			}        										
			set
			{
				this.activeRow = value;
				if(this.activeRow!=null)
				{
					this.activeCell = null;
				}
			}
		}
		internal UltraGridRow activeRow = null;

		/// <summary>
		/// Contains the currently active cell in the grid. 
		/// </summary>
		/// <remarks>
		/// Setting an active cell clears the active row.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridCell ActiveCell
		{
			get
			{
				return this.activeCell;
			}        										
			set
			{
				this.activeCell = value;
				if(this.activeCell!=null)
				{
					this.activeRow = null;
				}
			}
		}
		private UltraGridCell activeCell=null;
		/// <summary>
		/// Indicates whether adding new rows is allowed. 
		/// </summary>
		/// <remarks>
		/// Can be overridden at the level of Band object.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_AllowAddNewDefault"), 
		 DefaultValue(AllowAddNew.No), NotifyParentProperty(true) ]
		public AllowAddNew AllowAddNewDefault
		{
			get
			{
				object o = ViewState["AllowAddNewDefault"];
				if(o!=null)
					return (AllowAddNew)o;
				return AllowAddNew.No;
			}
			set
			{
				ViewState["AllowAddNewDefault"] = value;
			}
		}
		/// <summary>
		/// Indicates whether deleting rows is allowed. 
		/// </summary>
		/// <remarks>
		/// Set this property to <STRONG>Yes</STRONG> to allow row deletion in the grid.
		/// Can be overridden at the level of Band object.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_AllowDeleteDefault"), 
		 DefaultValue(AllowDelete.No), NotifyParentProperty(true) ]
		public AllowDelete AllowDeleteDefault
		{
			get
			{
				object o = ViewState["AllowDeleteDefault"];
				if(o!=null)
					return (AllowDelete)o;
				return AllowDelete.No;
			}
			set
			{
				ViewState["AllowDeleteDefault"] = value;
			}
		}
		internal AllowDelete allowDeleteDefault = AllowDelete.No;

		/// <summary>
		/// Indicates whether row numbering is enabled. 
		/// </summary>
		/// <remarks>
		/// Changing the value resets the current row numbers.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_AllowRowNumbering"), 
		 DefaultValue(RowNumbering.None), NotifyParentProperty(true) ]
		public RowNumbering AllowRowNumberingDefault
		{
			get
			{
				object o = ViewState["AllowRowNumbering"];
				if(o!=null)
					return (RowNumbering)o;
				return RowNumbering.None;
			}
			set
			{
				ViewState["AllowRowNumbering"] = value;
				// Changing the numbering mode restarts numbering on the layout, on every band and
				// on every rows collection.
				this.ResetCurrentRowNumber();
			}
		}
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_EnableClientSideRenumbering"), 
		 DefaultValue(false), NotifyParentProperty(true) ]
		public bool EnableClientSideRenumbering
		{
			get
			{
				object o = ViewState["EnableClientSideRenumbering"];
				if(o!=null)
					return (bool)o;
				return false;
			}
			set
			{
				ViewState["EnableClientSideRenumbering"] = value;
			}
		}

		private void ResetCurrentRowNumber()
		{
			this.currentRowNumber = 0;

			foreach(UltraGridBand band in this.bands)
				band.CurrentRowNumber = 0;
				
			this.ClearRowNumberOffRows(this.rows);
		}

		/// <summary>
		/// Walks the whole row tree, setting the counter of each nested rows collection back to
		/// zero. A null collection ends that branch.
		/// </summary>
		private void ClearRowNumberOffRows(RowsCollection rc)
		{
			if(rc == null)
				return;

			rc.CurrentRowNumber = 0;

			foreach(UltraGridRow row in rc)
			{
				this.ClearRowNumberOffRows(row.rows);
			}
		}

		private long currentRowNumber = 0;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal long CurrentRowNumber
		{
			get{return this.currentRowNumber;}
			set{this.currentRowNumber = value;}
		}

		/// <summary>
		/// Indicates whether updating rows is allowed. 
		/// </summary>
		/// <remarks>
		/// Define whether rows can be updated at <see cref="AllowUpdateDefault">AllowUpdateDefault</see> 
		/// at the level of UltraWebGrid, Band or Column object.
		/// <P>
		/// Set this property to <STRONG>Yes</STRONG> to allow row updating in the grid.
		/// </P>
		/// <P>
		/// Set this property to <STRONG>No</STRONG> to prevent row updating.
		/// </P>
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_AllowUpdateDefault"), 
		 DefaultValue(AllowUpdate.No), NotifyParentProperty(true) ]
		public AllowUpdate AllowUpdateDefault
		{
			get
			{
				object o = ViewState["AllowUpdateDefault"];
				if(o!=null)
					return (AllowUpdate)o;
				return AllowUpdate.No;
			}
			set
			{
				// While the grid is read-only, values that would enable updating are dropped
				// without an error.
				if (this.ReadOnly == Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet || (value != AllowUpdate.Yes && value != AllowUpdate.RowTemplateOnly))
				{
					ViewState["AllowUpdateDefault"] = value;
				}
			}
		}

		/// <summary>
		/// Determines whether columns can be resized by default. 
		/// </summary>
		/// <remarks>
		/// By default column resizability is <b>disabled</b>.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_AllowColSizingDefault"), 
		 DefaultValue(AllowSizing.Fixed), NotifyParentProperty(true) ]
		public AllowSizing AllowColSizingDefault
		{
			get
			{
				object o = ViewState["AllowColSizingDefault"];
				if(o!=null)
					return (AllowSizing)o;
				return AllowSizing.Fixed;
			}
			set
			{
				ViewState["AllowColSizingDefault"] = value;
			}
		}

		
		/// <remarks>
		/// By default row "resizability" is disabled.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_RowSizingDefault"), 
		 DefaultValue(AllowSizing.Fixed), NotifyParentProperty(true) ]
		public AllowSizing RowSizingDefault
		{
			get
			{
				object o = ViewState["RowSizingDefault"];
				if(o!=null)
					return (AllowSizing)o;
				return AllowSizing.Fixed;
			}
			set
			{
				ViewState["RowSizingDefault"] = value;
			}
		}


		/// <summary>
		/// Retrieves or sets initial width of a new column.
		/// Must be set to valid Unit value.		
		/// </summary>
		/// <remarks>
		/// The ColWidth property defines the initial values of the width for a 
		/// given column in the grid. 
		/// <P>
		/// <SPAN>By default this value is assigned to 100 pixels.</SPAN>
		/// </P>
		/// <P><B>See Also</B></P>
		///<P>
		///		<A href=javascript:HelpTopic("Col_Width.htm")>To see the code for the ColWidth property</A>
		///</P> 
		///</remarks>
		[LocalizedCategory("LC_Appearance"), DefaultValue(typeof(Unit), "100px"), LocalizedDescription("LD_UltraGridLayout_P_ColWidthDefault"), NotifyParentProperty(true)]
		public Unit ColWidthDefault
		{
			get
			{
				object o = ViewState["ColWidthDefault"];
				if(o!=null)
					return (Unit)o;
				return new Unit("100px");
			}
			set
			{
				ViewState["ColWidthDefault"] = value;
			}
		}

		
		#region [[$Exposure]]

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowAlternateStyleDefault
		{
			get{return this.rowAlternateStyleDefault != null;}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedHeaderStyleDefault
		{
			get{return this.selectedHeaderStyleDefault != null;}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowSelectorStyleDefault
		{
			get{return this.rowSelectorStyleDefault != null;}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasEditCellStyleDefault
		{
			get{return this.editCellStyleDefault != null;}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFrameStyle
		{
            get { return this.frameStyle != null; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHeaderStyleDefault
		{
			get{return this.headerStyleDefault != null;}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFooterStyleDefault
		{
			get{return this.footerStyleDefault != null;}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowStyleDefault
		{
			get{return this.rowStyleDefault != null;}
		}

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasRowExpAreaStyleDefault {
            get { return this.rowExpAreaStyleDefault != null; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedRowStyleDefault
		{
			get{return this.selectedRowStyleDefault != null;}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasGroupByRowStyleDefault
		{
			get{return this.groupByRowStyleDefault != null;}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedGroupByRowStyleDefault
		{
			get{return this.selectedGroupByRowStyleDefault != null;}
		}

		#endregion //[[$Exposure]]

		#region [[NullText]]
		/// <summary>
		///  Indicates the value to be displayed for null values in the grid.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_NullTextDefault"), 
		 DefaultValue(""), NotifyParentProperty(true) ]
		public string NullTextDefault
		{
			get
			{
				object o = ViewState["NullTextDefault"];
				if(o!=null)
					return (string)o;
				return "";
			}
			set
			{
				ViewState["NullTextDefault"] = value;
			}
		}
		#endregion //[[NullText]]
		#region [[RowHeight]]

		/// <summary>
		/// Specifies the initial height of the rows in the band
		/// </summary>
		/// <remarks>
		/// This property defines the default height of rows in the grid, 
		/// described specificaly for each band.
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_RowHeightDefault"), 
		 DefaultValue(typeof(Unit), ""), NotifyParentProperty(true) ]
		public Unit RowHeightDefault
		{
			get
			{
				object o = ViewState["RowHeightDefault"];
				if(o!=null)
					return (Unit)o;
				return Unit.Empty;
			}
			set
			{
				ViewState["RowHeightDefault"] = value;
			}
		}
		#endregion //[[RowHeight]]
		/// <summary>
		/// Indicates the algorithm to use to layout the columns of the grid
		/// </summary>
		/// <remarks>
		/// This controls how column layouts are assigned to the columns in the grid. 
		/// <P>
		/// The value can only be set to Auto when neither stationary margins nor fixed headers are used.
		/// </P>
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_TableLayout"), 
		 DefaultValue(typeof(TableLayout), "Auto"), NotifyParentProperty(true) ]
		public TableLayout TableLayout
		{
			get
			{
				object o = ViewState["TableLayout"];
				if(o!=null)
					return (TableLayout)o;
				return TableLayout.Auto;
			}
			set
			{
				// Auto is accepted only when there are no stationary margins and no fixed headers.
				// Fixed is always accepted.
				if (this.StationaryMargins == StationaryMargins.No && this.UseFixedHeaders == false || value == TableLayout.Fixed)
				{
					ViewState["TableLayout"] = value;
				}
				else if (this.StationaryMargins != StationaryMargins.No || this.UseFixedHeaders == true)
				{
					// When Auto is refused, the value is dropped without an error. A message box
					// is shown only at design time.
					if (this.Grid.Page != null && this.Grid.Page.Site != null &&
						this.Grid.Page.Site.DesignMode)
					{
						System.Windows.Forms.MessageBox.Show(SR.GetString("TableLayoutFixedHeadersNoAuto"), SR.GetString("MBUltraWebGrid"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Lets the programmer store a value with this grid
		/// </summary>
		/// <remarks>
		/// The programmer can use this property to store a value or name that 
		///	is associated with this grid.
		///<P><B>See Also</B></P>
		/// <A href=javascript:HelpTopic("H_UltraWebGrid_Tag.htm")>To see the code for 
		/// the Tag property</A>
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get
			{
				object o = ViewState["Tag"];
				if(o!=null)
					return o;
				return null;
			}
			set
			{
				ViewState["Tag"] = value;
			}
		}

		/// <summary>
		/// Indicates the style of the grid layout
		/// </summary>
		/// <remarks>
		/// Specifies the hierarchical structure of a <b>UltraWebGrid</b> objects.
		/// <p>
		/// If ViewType is <b>OutlookGroupBy</b>. <see cref="UltraGridLayout.GroupByBox">GroupByBox</see> 
		/// should be visible in order to group rows.
		/// </p>
		///	<P><B>See Also</B></P>
		///	<P><A href=javascript:HelpTopic("H_HOW_TO_SPECIFY_UltraGridViewType.htm")>To see the code for 
		///	the ViewType property</A></P>
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_ViewType"), 
		 DefaultValue(typeof(ViewType), "Flat"), NotifyParentProperty(true) ]
		public ViewType ViewType
		{
			get
			{
				object o = ViewState["ViewType"];
				if(o!=null)
					return (ViewType)o;
				return ViewType.Flat;
			}
			set	
			{
				// OutlookGroupBy is refused while read-only. Leaving OutlookGroupBy ungroups every
				// band by clearing the group-by flag on its leading sorted columns.
				if (this.ReadOnly == Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet || value != ViewType.OutlookGroupBy)
				{
					if(this.ViewType == ViewType.OutlookGroupBy && value != ViewType.OutlookGroupBy)
					{
						for(int i = 0; i < this.Bands.Count; i++)
						{
							// This relies on clearing IsGroupByColumn removing the column from the
							// front of SortedColumns. Otherwise the loop would not end.
							while(this.Bands[i].SortedColumns.Count > 0 && this.Bands[i].SortedColumns[0].IsGroupByColumn)
								this.Bands[i].SortedColumns[0].IsGroupByColumn = false;
						}
					}
					ViewState["ViewType"] = value;
				}
			}
		}
		internal ViewType viewType = Infragistics.WebUI.UltraWebGrid.ViewType.Flat;
		#region [[RowSelectorOptions]]
		/// <summary>
		/// Determines whether the current grid row selector column is visible. 
		/// </summary>
		/// <remarks>
		/// The grid row selector column contains indicators for navigating, editing and maintaining rows. 
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_RowSelectorsDefault"), 
		 DefaultValue(typeof(RowSelectors), "Yes"), NotifyParentProperty(true) ]
		public RowSelectors RowSelectorsDefault
		{
			get
			{
				object o = ViewState["RowSelectorsDefault"];
				if(o!=null)
					return (RowSelectors)o;
				return RowSelectors.Yes;
			}
			set
			{
				ViewState["RowSelectorsDefault"] = value;
			}
		}
		#endregion //[[RowSelectorOptions]]
		#region [[CellClickAction]]
		/// <summary>
		/// Specifies the cell behavior when the user clicks a cell.
		/// </summary>
		/// <remarks>
		/// The CellClickAction property defines whether clicking a cell places the cell in edit mode or selects the cell.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_CellClickActionDefault"), 
		 DefaultValue(typeof(CellClickAction), "CellSelect"), NotifyParentProperty(true) ]
		public CellClickAction CellClickActionDefault
		{
			get
			{
				object o = ViewState["CellClickActionDefault"];
				if(o!=null)
					return (CellClickAction)o;
				return CellClickAction.CellSelect;
			}
			set
			{
				ViewState["CellClickActionDefault"] = value;
			}
		}
		#endregion //[[CellClickAction]]

		#region [[$Grid]]
		/// <summary>
		/// Contains a reference to the UltraWebGrid object that owns this layout.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraWebGrid Grid 
		{
			get 
			{			
				return grid;
			}
			set
			{
				grid = value;
			}
		}
        [NonSerialized]
		UltraWebGrid grid = null;

		#endregion //[[$Grid]]

		#region [[ColFootersVisibleDefault]]
		/// <summary>
		/// Determines whether the column footers are visible. 
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_ColFootersVisibleDefault"), 
		 DefaultValue(typeof(ShowMarginInfo), "No"), NotifyParentProperty(true) ]
		public ShowMarginInfo ColFootersVisibleDefault
		{
			get
			{
				object o = ViewState["ColFootersVisibleDefault"];
				if(o!=null)
					return (ShowMarginInfo)o;
				return ShowMarginInfo.No;
			}
			set
			{
				ViewState["ColFootersVisibleDefault"] = value;
			}
		}

		#endregion //[[ColFootersVisibleDefault]]

		#region [[ColHeadersVisibleDefault]]

		/// <summary>
		/// Determines whether the column header is visible.
		///	Presented at the levels: UltraWebGrid, Band. 
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_ColHeadersVisibleDefault"), 
		 DefaultValue(typeof(ShowMarginInfo), "Yes"), NotifyParentProperty(true) ]
		public ShowMarginInfo ColHeadersVisibleDefault
		{
			get
			{
				object o = ViewState["ColHeadersVisibleDefault"];
				if(o!=null)
					return (ShowMarginInfo)o;
				return ShowMarginInfo.Yes;
			}
			set
			{
				ViewState["ColHeadersVisibleDefault"] = value;
			}
		}
		#endregion //[[ColHeadersVisibleDefault]]

		#region [[RowPosition/top/left]]

		[Browsable(false)] internal string Position {get{return this.position;} set{this.position=value;}}
		[Browsable(false)] internal string Left{get{return this.left;} set{this.left=value;}}
		[Browsable(false)] internal string Top{get{return this.top;} set{this.top=value;}}

		string position = null;
		string left = null;
		string top = null;
		#endregion //[[RowPosition/top/left]]

        #region [[StylesRO]]
		#region [[SelectedObjects]]
        /// <summary>
		/// Contains the collection of the selected rows. 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedRowsCollection SelectedRows
		{
			get 
			{
				return this.selectedRows;
			}        										
		}
		internal SelectedRowsCollection selectedRows = new SelectedRowsCollection();

		/// <summary>
		/// Contains the collection of the selected cells. 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedCellsCollection SelectedCells
		{
			get 
			{
				return this.selectedCells;
			}        										
		}
		internal SelectedCellsCollection selectedCells = new SelectedCellsCollection();

		/// <summary>		Contains the collection of elements of the selected columns. 	</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedColsCollection SelectedColumns
		{
			get 
			{
				return this.selectedColumns;
			}        										
		}
		internal SelectedColsCollection selectedColumns = new SelectedColsCollection();
		#endregion //[[SelectedObjects]]
		#region[[Group By Box]]
		/// <summary>
		/// Groups, sorts, and filters data in the grid
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_GroupByBox"), 
		 PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		 TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true) ]
		public GroupByBox GroupByBox
		{
			get
			{
				return this.groupByBox;
			}
		}
		private GroupByBox groupByBox = new GroupByBox();
		internal void setGroupByBox(GroupByBox gbb)
		{
			this.groupByBox = gbb;
		}
		#endregion [[Group By Box]]
		
		/// <summary>
		/// Indicates whether the grid manages its rows internally. 
		/// </summary>
		[LocalizedCategory("LC_Data"), LocalizedDescription("LD_UltraGridLayout_P_EnableInternalRowsManagement"), 
		 DefaultValue(false), NotifyParentProperty(true) ]
		public bool EnableInternalRowsManagement
		{
			get
			{
				object o = ViewState["EnableInternalRowsManagement"];
				if(o!=null)
					return (bool)o;
				return false;
			}
			set
			{
				ViewState["EnableInternalRowsManagement"] = value;
			}
		}

	
		#endregion //[[StylesRO]]
		#region [[AllowColumnMove]]
		/// <summary>
		/// Determines whether the user is allowed to move columns on the client
		/// </summary>
		/// <remarks>
		/// Sets ability to move columns(<b>UltraGridColumn</b> objects) on the client side.
		/// <P><B>See Also</B></P>
		/// <P><A href=javascript:HelpTopic("pg_Displaying_Columns.htm")>To see the code for 
		/// the AllowColumnMove property</A></P>
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_AllowColumnMoveDefault1"), 
		 DefaultValue(Infragistics.WebUI.UltraWebGrid.AllowColumnMoving.None), NotifyParentProperty(true) ]
		public AllowColumnMoving AllowColumnMovingDefault
		{
			get
			{
				object o = ViewState["AllowColumnMovingDefault"];
				if(o!=null)
					return (AllowColumnMoving)o;
				return AllowColumnMoving.None;
			}
			set
			{
                // Moving columns on the client is refused unless the grid's browser level is Xml.
                // With no grid attached, it is accepted.
                if (value == AllowColumnMoving.OnClient && Grid != null && Grid.Browser != BrowserLevel.Xml) return;
				ViewState["AllowColumnMovingDefault"] = value;
			}
		}
		#endregion //[[AllowColumnMove]]
		#region [[HeaderClickAction]]
		/// <summary>
		/// Specifies whether to sort or select a column when the user clicks its header area. 
		/// </summary>
		/// <remarks>
		/// Sort specifies that the the grid rows will be sorted by the column corresponding 
		/// to the column header selected. 
		/// SortMulti specifies multiple-column sorting: the user can select the primary sort column,
		/// and then hold down the shift key to specify subsidiary sorts.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_HeaderClickActionDefault"), 
		 DefaultValue(typeof(HeaderClickAction), "Select"), NotifyParentProperty(true) ]
		public HeaderClickAction HeaderClickActionDefault
		{
			get
			{
				object o = ViewState["HeaderClickActionDefault"];
				if(o!=null)
					return (HeaderClickAction)o;
				return HeaderClickAction.Select;
			}
			set
			{
				ViewState["HeaderClickActionDefault"] = value;
			}
		}

		#endregion //[[HeaderClickAction]]

		#region [[AddNew]]
		/// <summary>
		/// Provides access to the AddNew box, or add new row editing behavior, object for this grid instance.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		 LocalizedDescription("LD_UltraGridLayout_P_AddNewBox"), PersistenceMode(PersistenceMode.InnerProperty), 
		 TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true) ]
		public AddNewBox AddNewBox
		{
			get
			{
				if(this.addNewBox==null)
				{
					this.addNewBox = new AddNewBox();
					if(IsTrackingViewState)
					{
						((IStateManager)this.addNewBox).TrackViewState();
					}
					this.addNewBox.lo = this;
				}
				return this.addNewBox;
			}
		}
		private AddNewBox addNewBox=null;
		internal void setAddNewBox(AddNewBox anb)
		{
			this.addNewBox=anb;
		}
		#endregion [[AddNewBox]]
		#region [[ActivationObject]]

		/// <summary>
		/// Contains properties related to the behavior of the active cell of a control. 
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_ActivationObject"), 
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty), 
		 TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true) ]
		public ActivationObject ActivationObject
		{
			get
			{
				if (this.activationObject == null)
				{
					activationObject = new ActivationObject();
					if(IsTrackingViewState)
					{
						((IStateManager)this.activationObject).TrackViewState();
					}
				}
				return this.activationObject;
			}
		}
		private ActivationObject activationObject=null;
		internal void setActivationObject(ActivationObject ao)
		{
			this.activationObject = ao;
		}

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasAddNewBox {
            get { return this.addNewBox != null; }
        }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasActivationObject
		{
			get{return this.activationObject != null;}
		}

        #endregion //[[AddNew]]

		#region [[CompactRendering]]
		/// <summary>
		/// Determines whether compact output is rendered to the browser. 
		/// </summary>
		/// <remarks>
		/// By default is <b>True</b>.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_CompactRendering"), 
		 DefaultValue(true), NotifyParentProperty(true) ]
		public bool CompactRendering
		{
			get
			{
				object o = ViewState["CompactRendering"];
				if(o!=null)
					return (bool)o;
				return true;
			}
			set
			{
				ViewState["CompactRendering"] = value;
			}
		}
		#endregion //[[CompactRendering]]

		#region "[[DefaultCentury]]"

		/// <summary>
		/// Property used for rendering date tooltips on the client-side. Default value is 1900. 
		/// <p> Depending on regional settings you may use this property to specify different centuries.
		/// Example for EUR: 2000, which is 21st century.
		///	</p>
		///<p>
		///	Values that are negative or not a multiple of 100 are ignored.
		///</p>
		/// </summary>
		[Category("Behavior"), LocalizedDescription("LD_UltraGridLayout_P_DefaultCentury"), 
		 DefaultValue(1900), NotifyParentProperty(true) ]
		public int DefaultCentury
		{
			set
			{
				// Accepts only non-negative multiples of 100. For example, 1950 / 100 * 100 gives
				// 1900, which is not equal to 1950, so 1950 is ignored.
				if (value<0 || value/100*100!=value)
					return;
				
				ViewState["DefaultCentury"] = value;
			}
			get
			{
				object o = ViewState["DefaultCentury"];
				if(o!=null)
					return (int)o;
				return 1900;
			}
		}

		#endregion //[[DefaultCentury]]
		#region [[StationaryView]]
		/// <summary>
		/// Indicates whether the grid displays a stationary margin on the top and/or left sides of the grid at runtime.
		/// </summary>
		/// <remarks>
		/// Setting a stationary margin forces a fixed table layout.
		/// </remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_StationaryView"), 
		 DefaultValue(typeof(Infragistics.WebUI.UltraWebGrid.StationaryMargins), "No"), NotifyParentProperty(true) ]
		public StationaryMargins StationaryMargins
		{
			get
			{
				object o = ViewState["StationaryMargins"];
				if(o!=null)
					return (StationaryMargins)o;
				return StationaryMargins.No;
			}
			set
			{
				ViewState["StationaryMargins"] = value;
				// Stationary margins need a fixed table layout, so the layout is switched to Fixed
				// after the value is stored.
				if(value != StationaryMargins.No)
				{
					this.TableLayout = Infragistics.WebUI.UltraWebGrid.TableLayout.Fixed;
				}
			}
		}

		#endregion //[[StationaryView]]
		#region [[ReadOnly]]
		/// <summary>
		/// Makes the grid read-only; setting it turns off load on demand, grouping and updating.
		/// </summary>
		[LocalizedCategory("LC_Data"), LocalizedDescription("LD_UltraGridLayout_P_ReadOnly"), 
		 DefaultValue(typeof(ReadOnly), "NotSet"), NotifyParentProperty(true) ]
		public ReadOnly ReadOnly
		{
			get
			{
				object o = ViewState["ReadOnly"];
				if(o!=null)
					return (ReadOnly)o;
				return ReadOnly.NotSet;
			}
			set
			{
				// The value is stored before the related settings are cleared, because the setters
				// called below check ReadOnly.
				ViewState["ReadOnly"] = value;
				if (value != ReadOnly.NotSet)
				{
					if (this.LoadOnDemand != Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet)
					{
						// Each dependent setter below accepts the disabling value even while
						// ReadOnly is set, so these calls take effect.
						this.LoadOnDemand = Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet;
					}
					if (this.ViewType == Infragistics.WebUI.UltraWebGrid.ViewType.OutlookGroupBy)
					{
						this.ViewType = Infragistics.WebUI.UltraWebGrid.ViewType.Hierarchical;
					}
					if (AllowUpdateDefault == Infragistics.WebUI.UltraWebGrid.AllowUpdate.Yes || AllowUpdateDefault == Infragistics.WebUI.UltraWebGrid.AllowUpdate.RowTemplateOnly)
					{
						AllowUpdateDefault = Infragistics.WebUI.UltraWebGrid.AllowUpdate.No;
					}
					// Reading AddNewBox creates the box if it does not exist yet.
					if (!this.AddNewBox.Hidden)
					{
						this.AddNewBox.Hidden = true;
					}
					for (int i = 0; i < this.Bands.Count; i++)
					{
						if (this.Bands[i].AllowUpdate == Infragistics.WebUI.UltraWebGrid.AllowUpdate.Yes || this.Bands[i].AllowUpdate == Infragistics.WebUI.UltraWebGrid.AllowUpdate.RowTemplateOnly)
						{
							this.Bands[i].AllowUpdate = Infragistics.WebUI.UltraWebGrid.AllowUpdate.NotSet;	
						}
						for (int j = 0; j < this.Bands[i].Columns.Count; j++)
						{
							if (this.Bands[i].Columns[j].AllowUpdate == Infragistics.WebUI.UltraWebGrid.AllowUpdate.Yes || this.Bands[i].Columns[j].AllowUpdate == Infragistics.WebUI.UltraWebGrid.AllowUpdate.RowTemplateOnly)
							{
								this.Bands[i].Columns[j].AllowUpdate = Infragistics.WebUI.UltraWebGrid.AllowUpdate.NotSet;
							}
						}
					}
				}
			}
		}
		#endregion //[[ReadOnly]]
		#region [[BorderCollapse]]
		/// <summary>
		/// Determines the border collapsing behavior for all of the cells of each band in the grid. 
		/// </summary>
		/// <remarks>Setting this Workspace level of the grid defines it for entire grid. Can be overriden on the band level.</remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_BorderCollapseDefault"), 
		 DefaultValue(typeof(BorderCollapse), "Collapse"), NotifyParentProperty(true) ]
		public BorderCollapse BorderCollapseDefault
		{
			get
			{
				object o = ViewState["BorderCollapseDefault"];
				if(o!=null)
					return (BorderCollapse)o;
				return BorderCollapse.Collapse;
			}
			set
			{
				ViewState["BorderCollapseDefault"] = value;
			}
		}
		#endregion //[[BorderCollapse]]
		
		#region [[RowExpAreaStyle]]
		/// <summary>
		/// Indicates the style used to format the area where row expansion indicators are displayed. 
		/// </summary>
		/// <remarks>
		/// The style determines the overall appearance of the area left of all rows.
		/// </remarks>
		[LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_RowExpAreaStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle RowExpAreaStyleDefault
		{
			get
			{
				if (rowExpAreaStyleDefault == null)
				{
					rowExpAreaStyleDefault = new GridItemStyle(IsTrackingViewState);
				}

				return rowExpAreaStyleDefault;
			}        										
			set
			{
				rowExpAreaStyleDefault = value;
			}

		}
		internal GridItemStyle rowExpAreaStyleDefault = null;
		private GridItemStyle rowExpAreaStyleMerged = null;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle RowExpAreaStyleMerged
		{
			get
			{

				if(this.rowExpAreaStyleMerged == null)
				{
					this.rowExpAreaStyleMerged = new GridItemStyle();
					if(this.HasRowExpAreaStyleDefault)
					{
						this.rowExpAreaStyleMerged.CopyFrom(this.RowExpAreaStyleDefault);
					}

					if (MergeStyles)
					{
						// The expansion area takes only its background from the header style.
						this.rowExpAreaStyleMerged.MergeWith(this.HeaderStyleMerged, "background");
					}
				}
				return this.rowExpAreaStyleMerged;

			}
			set
			{

				this.rowExpAreaStyleMerged = value;
			}

		}
		#endregion //[[RowExpAreaStyle]]

		private Strings strings=null;

		#region [[AutoGenerateColumns]]

		/// <summary>
		/// Indicates whether columns should be automatically generated by UltraWebGrid.
		/// </summary>
		/// <remarks>
		/// NOTE: If columns are auto-generated at design-time to maintain your column settings upon postback, 
		/// the columns should be saved using the SaveLayout method of the UltraWebGrid. 
		/// To load these columns you can call the LoadLayout method.
		/// </remarks>
		[LocalizedCategory("LC_Data"), LocalizedDescription("LD_UltraGridLayout_P_AutoGenerateColumns"), 
		 DefaultValue(true), NotifyParentProperty(true) ]
		public bool AutoGenerateColumns
		{
			get
			{
				object o = ViewState["AutoGenerateColumns"];
				if(o!=null)
					return (bool)o;
				return true;
			}
			set
			{
				ViewState["AutoGenerateColumns"] = value;
			}
		}
		#endregion //[[AutoGenerateColumns]]

		#region [[LoadOnDemand]]

		/// <summary>
		/// Specifies how additional rows are loaded on demand.
		/// </summary>
		/// <remarks>
		/// Xml loading is only accepted when the browser supports it; it turns off paging.
		///</remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_LoadOnDemand"), 
		 DefaultValue(typeof(Infragistics.WebUI.UltraWebGrid.LoadOnDemand), "NotSet"), NotifyParentProperty(true) ]
		public LoadOnDemand LoadOnDemand
		{
			get
			{
				object o = ViewState["LoadOnDemand"];
				if(o!=null)
					return (LoadOnDemand)o;
				return LoadOnDemand.NotSet;
			}
			set
			{
				if (this.ReadOnly == Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet || value == Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet)
				{
					// Xml loading is dropped when the grid's browser is not Xml-capable. Without a
					// grid attached, the value is accepted.
					if (value == LoadOnDemand.Xml && this.Grid != null && this.Grid.Browser != BrowserLevel.Xml)
						return;
					// Xml loading and paging are exclusive, so paging is turned off.
					if (value == Infragistics.WebUI.UltraWebGrid.LoadOnDemand.Xml && this.Pager != null && this.Pager.AllowPaging)
					{
						this.Pager.AllowPaging = false;
					}
					ViewState["LoadOnDemand"] = value;
				}
			}
		}
		#endregion //[[LoadOnDemand]]


		#region [[ScrollBar]]
		/// <summary>
		/// Specifies when the grid will display the scroll bar(s).
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_ScrollBar"), 
		 DefaultValue(typeof(Infragistics.WebUI.UltraWebGrid.ScrollBar), "Auto"), NotifyParentProperty(true) ]
		public ScrollBar ScrollBar
		{
			get
			{
				object o = ViewState["ScrollBar"];
				if(o!=null)
					return (ScrollBar)o;
				return ScrollBar.Auto;
			}
			set
			{
				ViewState["ScrollBar"] = value;
			}
		}
		#endregion //[[ScrollBar]]
		#region [[ScrollBarView]]
		/// <summary>
		/// Indicates where to display the scroll bars in the grid.
		/// </summary>
		/// <remarks>
		/// The default is to display scroll bars both horizontally and vertically. 
		///</remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_ScrollBarView"), 
		 DefaultValue(typeof(Infragistics.WebUI.UltraWebGrid.ScrollBarView), "Both"), NotifyParentProperty(true) ]
		public ScrollBarView ScrollBarView
		{
			get
			{
				object o = ViewState["ScrollBarView"];
				if(o!=null)
					return (ScrollBarView)o;
				return ScrollBarView.Both;
			}
			set
			{
				ViewState["ScrollBarView"] = value;
			}
		}

		#endregion //[[ScrollBarView]]
		#region [[NoDataMessage]]
		/// <summary>
		/// Contains a String that is displayed when there is no data available.
		/// </summary>
		/// <remarks>
		/// By default is set to "No Data To Display".
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_NoDataMessage"), 
		 DefaultValue("No Data To Display"), NotifyParentProperty(true) ]
		public string NoDataMessage
		{
			get
			{
				object o = ViewState["NoDataMessage"];
				if(o!=null)
					return (string)o;
				return noDataMessage;
			}
			set
			{
				ViewState["NoDataMessage"] = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasStrings
		{get{return this.strings != null;}}

		#endregion //[[NoDataMessage]]
		#region [[Strings]]
		/// <summary>
		/// Contains the text messages used by the grid.
		/// </summary>
		/// <remarks>
		/// By default these text messages are set to English, although these can be modified.
		/// </remarks>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_Strings"), 
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty), 
		 TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true) ]
		public Strings Strings
		{
			get
			{
				if(this.strings == null)
				{
					this.strings = new Strings();
					this.strings.lo = this;
					if(IsTrackingViewState)
					{
						((IStateManager)this.strings).TrackViewState();
					}
				}
				return this.strings;
			}
			set
			{
				this.strings = value;
			}
		}

		/// <summary>
		/// Alias of <see cref="Section508Compliant">Section508Compliant</see>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false), Browsable(false)]
		public bool Section508Complaint
		{
			get{return this.Section508Compliant;}
			set
			{
				this.Section508Compliant = value;
			}
		}
		#endregion //[[Strings]]
		#region [[Section508Complaint]]
		/// <summary>
		/// Indicates whether the grid output should comply with Section 508.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_Section508Compliant"), 
		 DefaultValue(false), NotifyParentProperty(true) ]
		public bool Section508Compliant
		{
			get
			{
				object o = ViewState["Section508Compliant"];
				if(o!=null)
					return (bool)o;
				return false;
			}
			set
			{
				ViewState["Section508Compliant"] = value;
			}
		}
		#endregion //[[Section508Complaint]]
		#region [[TabDirection]]
		/// <summary>
		///Specifies whether the positioning of tab controls from one cell to another proceeds left-to-right or right-to-left.
		/// </summary>
		/// <remarks>
		/// Use this property to specify whether tab sequencing will begin in the upper-left-hand corner of the grid, 
		/// working left-to-right and then top-to-bottom through the cells, or in the upper-right corner, 
		/// and work right-to-left and then top-to-bottom.
		///</remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_TabDirection"), 
		 DefaultValue(typeof(Infragistics.WebUI.UltraWebGrid.TabDirection), "LeftToRight"), NotifyParentProperty(true) ]
		public TabDirection TabDirection
		{
			get
			{
				object o = ViewState["TabDirection"];
				if(o!=null)
					return (TabDirection)o;
				return Infragistics.WebUI.UltraWebGrid.TabDirection.LeftToRight;
			}
			set
			{
				ViewState["TabDirection"] = value;
			}
		}
		#endregion //[[TabDirection]]
		#region [[$StateChanges]]
		/// <summary>
		/// Contains collection of client-side changes that have to be applied server-side.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public StateChanges StateChanges
		{
			get
			{
				if(this.stateChanges == null)
				{
					this.stateChanges = new StateChanges();
				}
				return this.stateChanges;
			}
		}
		private StateChanges stateChanges = null;
		#endregion //[[$StateChanges]]
		#region [[$ScrollPosition]]
        /// <summary>
        ///Property is used in rendering process to control 
        /// the scrollTop behavior of output HTML for flat rendering process
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ScrollTop {
            get { return this.scrollTop; }
            set { this.scrollTop = value; }
        }
        /// <summary>
        ///Property is used in rendering process to control 
        /// the scrollLeft behavior of output HTML for flat rendering process
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ScrollLeft {
            get { return this.scrollLeft; }
            set { this.scrollLeft = value; }
        }


		#endregion //[[$ScrollPosition]]
		#region [[UseFixedHeadersUltraWebGrid member]]
		/// <summary>
		///Indicates whether fixed headers are used.
		/// </summary>
		/// <remarks>
		/// Turning fixed headers on forces a fixed table layout.
		///</remarks>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_UseFixedHeaders"), 
		 DefaultValue(false), NotifyParentProperty(true) ]
		public bool UseFixedHeaders
		{
			get
			{
				object o = ViewState["UseFixedHeaders"];
				if(o!=null)
					return (bool)o;
				return false;
			}
			set
			{
				ViewState["UseFixedHeaders"] = value;
				// Fixed headers need a fixed table layout. The value is stored first so that the
				// TableLayout setter sees it.
				if(value == true && this.TableLayout != TableLayout.Fixed)
				{
					this.TableLayout = TableLayout.Fixed;
				}
			}
		}

        #endregion //[[UseFixedHeadersUltraWebGrid member]]
        #region [[NewMembers]]
        /// <summary>
        ///Indicates the default indicator shown in the headers of fixed columns.
        /// </summary>
        [LocalizedDescription("LD_UltraGridLayout_P_FixedHeaderIndicatorDefault"),
        DefaultValue(typeof(Infragistics.WebUI.UltraWebGrid.FixedHeaderIndicator), "None"), NotifyParentProperty(true)]
        public Infragistics.WebUI.UltraWebGrid.FixedHeaderIndicator FixedHeaderIndicatorDefault {
            get {
                object o = this.ViewState["FixedHeaderIndicatorDefault"];
                if (o != null)
                    return (Infragistics.WebUI.UltraWebGrid.FixedHeaderIndicator)o;
                return Infragistics.WebUI.UltraWebGrid.FixedHeaderIndicator.None;
            }
            set {
                this.ViewState["FixedHeaderIndicatorDefault"] = value;
            }
        }
        #endregion //[[newmember]]
        #region [[FixedCellStyleDefault]]
        /// <summary>
        /// Indicates the style used to format the fixed cells in fixed columns.
        ///</summary>
        [LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_FixedCellStyleDefault"), 
         PersistenceMode(PersistenceMode.InnerProperty), 
         Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
         NotifyParentProperty(true) ]
        public GridItemStyle FixedCellStyleDefault {
            get {
                // When allowStyleCreation is false, these fixed-column style getters return null
                // and do not create a style.
                if (this.fixedCellStyleDefault == null && allowStyleCreation)
                {
                    this.fixedCellStyleDefault = new GridItemStyle(IsTrackingViewState);
                }
                return this.fixedCellStyleDefault;
            }
            set { this.fixedCellStyleDefault = value; }
        }
        internal GridItemStyle fixedCellStyleDefault = null;

        private GridItemStyle fixedCellStyleMerged = null;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal GridItemStyle FixedCellStyleMerged {
            get {
                if (this.fixedCellStyleMerged == null)
                {
                    this.fixedCellStyleMerged = new GridItemStyle();
                    if (this.HasFixedCellStyleDefault)
                        this.fixedCellStyleMerged.CopyFrom(this.FixedCellStyleDefault);
                    if (MergeStyles)
                        this.fixedCellStyleMerged.MergeWith(this.RowStyleMerged);
                }
                return this.fixedCellStyleMerged;
            }
            set { this.fixedCellStyleMerged = value; }
        }
        #endregion //[[FixedCellStyleDefault]]
        #region [[FixedHeaderStyleDefault]]
        /// <summary>
        /// Indicates the style used to format the headers of fixed columns.
        ///</summary>
        [LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_FixedHeaderStyleDefault"), 
         PersistenceMode(PersistenceMode.InnerProperty), 
         Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
         NotifyParentProperty(true) ]
        public GridItemStyle FixedHeaderStyleDefault {
            get {
                if (this.fixedHeaderStyleDefault == null && allowStyleCreation) {
                    this.fixedHeaderStyleDefault = new GridItemStyle(IsTrackingViewState);
                }
                return this.fixedHeaderStyleDefault;
            }
            set { this.fixedHeaderStyleDefault = value; }
        }
        internal GridItemStyle fixedHeaderStyleDefault = null;

        private GridItemStyle fixedHeaderStyleMerged = null;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal GridItemStyle FixedHeaderStyleMerged {
            get {
                if (this.fixedHeaderStyleMerged == null) {
                    this.fixedHeaderStyleMerged = new GridItemStyle();
                    if (this.HasFixedHeaderStyleDefault)
                        this.fixedHeaderStyleMerged.CopyFrom(this.FixedHeaderStyleDefault);
                    if (MergeStyles)
                        this.fixedHeaderStyleMerged.MergeWith(this.HeaderStyleMerged);
                }
                return this.fixedHeaderStyleMerged;
            }
            set { this.fixedHeaderStyleMerged = value; }
        }
        #endregion //[[FixedHeaderStyleDefault]]
        #region [[fixedfooterstyleDefault]]
        /// <summary>
        ///Indicates the style used to format the footer of a fixed column.
        ///</summary>
        [LocalizedCategory("LC_Styles"), LocalizedDescription("LD_UltraGridLayout_P_FixedFooterStyleDefault"), 
         PersistenceMode(PersistenceMode.InnerProperty), 
         Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
         NotifyParentProperty(true) ]
        public GridItemStyle FixedFooterStyleDefault {
            get {
                if (this.fixedFooterStyleDefault == null && allowStyleCreation) {
                    this.fixedFooterStyleDefault = new GridItemStyle(IsTrackingViewState);
                }
                return this.fixedFooterStyleDefault;
            }
            set { this.fixedFooterStyleDefault = value; }
        }
        internal GridItemStyle fixedFooterStyleDefault = null;

        private GridItemStyle fixedFooterStyleMerged = null;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal GridItemStyle FixedFooterStyleMerged {
            get {
                if (this.fixedFooterStyleMerged == null) {
                    this.fixedFooterStyleMerged = new GridItemStyle();
                    if (this.HasFixedFooterStyleDefault)
                        this.fixedFooterStyleMerged.CopyFrom(this.FixedFooterStyleDefault);
                    if (MergeStyles)
                        this.fixedFooterStyleMerged.MergeWith(this.FixedHeaderStyleMerged);
                }
                return this.fixedFooterStyleMerged;
            }
            set { this.fixedFooterStyleMerged = value; }
        }
        #endregion //[[fixedfooterstyleDefault]]

		#region [[AuxHasStyles]]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFixedCellStyleDefault
		{
			get{return this.fixedCellStyleDefault != null;}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFixedHeaderStyleDefault
		{
			get{return this.fixedHeaderStyleDefault != null;}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFixedFooterStyleDefault
		{
			get{return this.fixedFooterStyleDefault != null;}
		}


		#endregion//[[AuxHasStyles]]
		#region [[FixedColumnScrollType]]
		/// <summary>
		/// Specifies how fixed columns scroll.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_FixedColumnScrollType"), 
		 DefaultValue(typeof(Infragistics.WebUI.UltraWebGrid.FixedColumnScrollType), "Pixel"), NotifyParentProperty(true) ]
		public Infragistics.WebUI.UltraWebGrid.FixedColumnScrollType FixedColumnScrollType
		{
			get
			{
				object o = ViewState["FixedColumnScrollType"];
				if(o!=null)
					return (FixedColumnScrollType)o;
				return FixedColumnScrollType.Pixel;
			}
			set
			{
				ViewState["FixedColumnScrollType"] = value;
			}
		}
		#endregion //[[FixedColumnScrollType]]
		#endregion

		#region [[SaveLoad]]
        /// <summary>
        /// Loads layout using string onto current UltraWebGrid object. Saved XML format is identical when using LoadLayout.<br></br>
        /// <b>NOTE:</b> After you load a layout, you should clean Rows collection, because they could have old saved data: "Rows.Clear()".
        /// </summary>
        /// <param name="xmlString">string with valid XML object.</param>
		public void LoadLayout(string xmlString)
		{
			LoadLayout(xmlString, true,true,true,true);
		}
        /// <summary>
        /// Loads layout using string onto current UltraWebGrid object. 
        /// <b>NOTE:</b> After you load a layout, you should clean Rows collection, because they could have old saved data: "Rows.Clear()".
        /// </summary>
		/// <param name="xmlString">string with valid XML object.</param>
        /// <param name="bReadStyles">Boolean value. If true, the method loads Styles.</param>
        /// <param name="bReadBehaviors">Boolean value. If true, the method loads the following properties: The  EditCell, the AddNewBox, the ActivationObject, GroupBy, RowScrollingType, Pager properties.</param>
        /// <param name="bReadColumns">Boolean value. If true, the method loads Columns or bands properties.</param>
        /// <param name="bReadData">Boolean value. If true., the method loads Rows into grid</param>
		public void LoadLayout(string xmlString, bool bReadStyles, bool bReadBehaviors, bool bReadColumns, bool bReadData)
		{
			// With XmlResolver set to null, external entities and DTD references in the input are
			// not fetched.
			System.Xml.XmlTextReader myReader  = new System.Xml.XmlTextReader(xmlString, System.Xml.XmlNodeType.Document, null);
			myReader.XmlResolver = null;
			LoadLayout(myReader, bReadStyles, bReadBehaviors, bReadColumns, bReadData);
			// The reader is not closed if LoadLayout throws.
			myReader.Close();
		}

        /// <summary>
        /// Loads layout using System.Xml.XmlTextReader onto current UltraWebGrid object.<br></br>
        /// <b>NOTE:</b> After you load a layout, you should clean Rows collection, because they could have old saved data: "Rows.Clear()".
        /// </summary>
        /// <param name="xmlReader">XmlTextReader with properly opened stream to be loaded into grid</param>
		public void LoadLayout(System.Xml.XmlTextReader xmlReader)
		{
			LoadLayout(xmlReader, true,true,true,true);
		}
        /// <summary>
        /// Loads layout using System.Xml.XmlTextReader onto current UltraWebGrid object.
        /// <b>NOTE:</b> After you load a layout, you should clean Rows collection, because they could have old saved data: "Rows.Clear()".
        /// </summary>
        /// <param name="xmlReader">XmlTextReader with properly opened stream to be loaded into grid</param>
        /// <param name="bReadStyles">Boolean value. If true, the method loads Styles.</param>
        /// <param name="bReadBehaviors">Boolean value. If true, the method loads the following properties: The  EditCell, the AddNewBox, the ActivationObject, GroupBy, RowScrollingType, Pager properties.</param>
        /// <param name="bReadColumns">Boolean value. If true, the method loads Columns or bands properties.</param>
        /// <param name="bReadData">Boolean value. If true., the method loads Rows into grid</param>
		public void LoadLayout(System.Xml.XmlTextReader xmlReader, bool bReadStyles, bool bReadBehaviors, bool bReadColumns, bool bReadData)
		{
			XmlRead xmlRead = new XmlRead();
			xmlRead.LoadLayout(this, xmlReader, bReadStyles, bReadBehaviors, bReadColumns, bReadData);
		}

        /// <summary>
        /// Saves user settings onto XML file.
        /// </summary>
        /// <param name="filename">output file name</param>
		public void SaveLayout(string filename)
		{
			SaveLayout(filename, true,true,true,true);
		}
        /// <summary>
        /// Saves user settings onto XML file.
        /// </summary>
        /// <param name="filename">output file name</param>
        /// <param name="bWriteStyles">Boolean value. If true, the method saves Styles.</param>
        /// <param name="bWriteBehaviors">Boolean value. If true, the method saves the following properties: The EditCell, the AddNewBox, the ActivationObject, GroupBy, RowScrollingType, Pager properties.</param>
        /// <param name="bWriteColumns">Boolean value. If true, the method saves Columns or bands properties.</param>
        /// <param name="bWriteData">Boolean value. If true., the method saves Rows into XML file.</param>
		public void SaveLayout(string filename, bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData)
		{
			System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(filename, null);
			SaveLayout(xmlWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);
			xmlWriter.Close();
		}
        /// <summary>
        /// Saves user settings onto string variable.
        /// </summary>
        /// <returns>string variable that contains XML file</returns>
        public string SaveLayout()
        {
            return SaveLayout(true, true, true, true);
        }
        /// <summary>
        /// Saves user settings onto string variable.
        /// </summary>
        /// <param name="bWriteStyles">Boolean value. If true, the method saves Styles.</param>
        /// <param name="bWriteBehaviors">Boolean value. If true, the method saves the following properties: The EditCell, the AddNewBox, the ActivationObject, GroupBy, RowScrollingType, Pager properties.</param>
        /// <param name="bWriteColumns">Boolean value. If true, the method saves Columns or bands properties.</param>
        /// <param name="bWriteData">Boolean value. If true., the method saves Rows into string.</param>
        /// <returns>string with a valid XML file</returns>
        public string SaveLayout(bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData)
        {
            System.IO.Stream stream = null;
            System.IO.StreamWriter streamWriter = null;
            System.IO.StreamReader streamReader = null;
            System.Xml.XmlTextWriter xmlWriter = null;
            stream = new System.IO.MemoryStream();
            streamWriter = new System.IO.StreamWriter(stream);
            xmlWriter = new System.Xml.XmlTextWriter(streamWriter);
            SaveLayout(xmlWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);
            // The writer is flushed before the stream is rewound. Otherwise buffered XML would be
            // missing from the string that is read back.
            xmlWriter.Flush();
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            streamReader = new System.IO.StreamReader(stream);
            string sOutputSerializedString = streamReader.ReadToEnd();
            xmlWriter.Close();
            stream.Close();
            return sOutputSerializedString;
        }

        /// <summary>
        /// Saves user settings onto XML file.
        /// </summary>
        /// <param name="xmlWriter">System.Xml.XmlTextWriter instance, opened for saving custom xml</param>
        /// <remarks>XmlTextWriter must be opened for writing. Close() method after call to SaveLayout() method considered as user responsibility.</remarks>
		public void SaveLayout(System.Xml.XmlTextWriter xmlWriter)
		{
			SaveLayout(xmlWriter, true,true,true,true);
		}
        /// <summary>
        /// Saves user settings onto XML file.
        /// </summary>
        /// <param name="xmlWriter">System.Xml.XmlTextWriter instance, opened for saving custom xml</param>
        /// <param name="bWriteStyles">Boolean value. If true, the method saves Styles.</param>
        /// <param name="bWriteBehaviors">Boolean value. If true, the method saves the following properties: The EditCell, the AddNewBox, the ActivationObject, GroupBy, RowScrollingType, Pager properties.</param>
        /// <param name="bWriteColumns">Boolean value. If true, the method saves Columns or bands properties.</param>
        /// <param name="bWriteData">Boolean value. If true., the method saves Rows into XML file.</param>
        /// <remarks>XmlTextWriter must be opened for writing. Close() method after call to SaveLayout() method considered as user responsibility.</remarks>
		public void SaveLayout(System.Xml.XmlTextWriter xmlWriter, bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData)
		{
			XmlWrite xmlWrite = new XmlWrite();
			xmlWrite.SaveLayout(this, xmlWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);
		}
		#endregion //[[SaveLoad]]

		/// <summary>
		/// Returns an empty string.
		///</summary>
		public override string ToString()
		{
			return "";
		}
		#region [[Copy/clone/reset]]

		/// <summary>
		/// Resets UltraGridLayout object.
		/// </summary>
		public void Reset()
		{
			// Dropping the state bag returns every view-state-backed property to its getter's
			// default. The bag is recreated on next access.
			this._viewState = null;
			if (this.HasActivationObject)
			{
				this.ActivationObject.Reset();
			}
			if (this.HasAddNewBox)
			{
				this.AddNewBox.Reset();
			}
			if (this.HasEditCellStyleDefault)
			{
				this.EditCellStyleDefault.Reset();
			}
			if (this.HasFooterStyleDefault)
			{
				this.FooterStyleDefault.Reset();
			}
			if (this.HasFrameStyle)
			{
				this.FrameStyle.Reset();
			}
			this.GroupByBox.Reset();
			if (this.HasGroupByRowStyleDefault)
			{
				this.GroupByRowStyleDefault.Reset();
			}
			if (this.HasHeaderStyleDefault)
			{
				this.HeaderStyleDefault.Reset();
			}
			if (this.HasImageUrls)
			{
				this.ImageUrls.Reset();
			}
			this.Pager.Reset();
			if (this.HasRowAlternateStyleDefault)
			{
				this.RowAlternateStyleDefault.Reset();
			}
			if (this.HasRowSelectorStyleDefault)
			{
				this.RowSelectorStyleDefault.Reset();
			}
			if (this.HasRowStyleDefault)
			{
				this.RowStyleDefault.Reset();
			}
            if (this.HasRowExpAreaStyleDefault) {
                this.RowExpAreaStyleDefault.Reset();           
            }
			if (this.HasSelectedGroupByRowStyleDefault)
			{
                this.SelectedGroupByRowStyleDefault.Reset();
			}
			if (this.HasSelectedHeaderStyleDefault)
			{
				this.SelectedHeaderStyleDefault.Reset();
			}
			if (this.HasSelectedRowStyleDefault)
			{
				this.SelectedRowStyleDefault.Reset();
			}
			if (this.HasStrings)
			{
				this.Strings.Reset();
			}
			if (this.HasFixedCellStyleDefault)
			{
				this.FixedCellStyleDefault.Reset();
			}
			if (this.HasFixedHeaderStyleDefault)
			{
				this.FixedHeaderStyleDefault.Reset();
			}
			if (this.HasFixedFooterStyleDefault)
			{
				this.FixedFooterStyleDefault.Reset();
			}
		}

		
		/// <summary>
		/// Makes a complete copy of the current UltraGridLayout object and returns it.
		/// </summary>
		/// <returns>Returns a cloned copy of UltraGridLayout object.</returns>
		public UltraGridLayout Clone()
		{
			UltraGridLayout clone = new UltraGridLayout();
			clone.CopyFrom(this);
			return clone;
		}


		/// <summary>
		/// Copies the settings, bands, rows, selection and active element of the passed layout into this one.
		/// </summary>
		/// <returns>Returns this layout.</returns>
		public UltraGridLayout CopyFrom(UltraGridLayout passin)
		{
			// Copying a layout onto itself would reset its styles before they were read, so it
			// returns at once.
			if(passin == this) 
			{
				return this; 
			}
			// The grid is assigned first because later setters, such as AllowColumnMovingDefault
			// and LoadOnDemand, check the grid's browser level.
			this.Grid = passin.Grid;
			this.ActivationObject.CopyFrom(passin.ActivationObject);
			if(this.HasAddNewBox)
			{
				this.AddNewBox.Reset();
			}
			if(passin.HasAddNewBox)
			{
				this.AddNewBox.CopyFrom(passin.AddNewBox);
			}
			this.AllowAddNewDefault = passin.AllowAddNewDefault;
			this.AllowColSizingDefault = passin.AllowColSizingDefault;
			this.AllowDeleteDefault = passin.AllowDeleteDefault;
			this.AllowSortingDefault = passin.AllowSortingDefault;
			this.AllowUpdateDefault = passin.AllowUpdateDefault;
			this.CellClickActionDefault = passin.CellClickActionDefault;
			this.CellPaddingDefault = passin.CellPaddingDefault;
			this.CellSpacingDefault = passin.CellSpacingDefault;
			this.ClientSideEvents.CopyFrom(passin.ClientSideEvents);
			this.ColFootersVisibleDefault = passin.ColFootersVisibleDefault;
			this.ColHeadersVisibleDefault = passin.ColHeadersVisibleDefault;
			this.ColWidthDefault = passin.ColWidthDefault;
			if(this.HasEditCellStyleDefault)
			{
				this.EditCellStyleDefault.Reset();
			}
			if(passin.HasEditCellStyleDefault)
			{
				this.EditCellStyleDefault.CopyFrom(passin.EditCellStyleDefault);
			}
			this.EnableInternalRowsManagement = passin.EnableInternalRowsManagement;
			this.AllowColumnMovingDefault = passin.AllowColumnMovingDefault;
			this.ExpandableDefault = passin.ExpandableDefault;
			if(this.HasFooterStyleDefault)
			{
				this.FooterStyleDefault.Reset();
			}
			if(passin.HasFooterStyleDefault)
			{
				this.FooterStyleDefault.CopyFrom(passin.FooterStyleDefault);
			}
			if(this.HasFrameStyle)
			{
				this.FrameStyle.Reset();
			}
			if(passin.HasFrameStyle)
			{
				this.FrameStyle.CopyFrom(passin.FrameStyle);
			}
			this.GridLinesDefault = passin.GridLinesDefault;
			this.GroupByBox.CopyFrom(passin.GroupByBox);
			this.GroupByRowDescriptionMaskDefault = passin.GroupByRowDescriptionMaskDefault;
			if(this.HasGroupByRowStyleDefault)
			{
				this.GroupByRowStyleDefault.Reset();
			}
			if(passin.HasGroupByRowStyleDefault)
			{
				this.GroupByRowStyleDefault.CopyFrom(passin.GroupByRowStyleDefault);
			}
			this.HeaderClickActionDefault = passin.HeaderClickActionDefault;
			if(this.HasHeaderStyleDefault)
			{
				this.HeaderStyleDefault.Reset();
			}
			if(passin.HasHeaderStyleDefault)
			{
				this.HeaderStyleDefault.CopyFrom(passin.HeaderStyleDefault);
			}
			this.ImageUrls.CopyFrom(passin.ImageUrls);
			this.IndentationDefault = passin.IndentationDefault;
			this.JavaScriptFileName = passin.JavaScriptFileName;
			this.JavaScriptFileNameCommon = passin.JavaScriptFileNameCommon;
			this.MergeStyles = passin.MergeStyles;
			this.NullTextDefault = passin.NullTextDefault;
			this.Pager.CopyFrom(passin.Pager);
			if(this.HasRowAlternateStyleDefault)
			{
				this.RowAlternateStyleDefault.Reset();
			}
			if(passin.HasRowAlternateStyleDefault)
			{
				this.RowAlternateStyleDefault.CopyFrom(passin.RowAlternateStyleDefault);
			}
			this.RowHeightDefault = passin.RowHeightDefault;
			this.RowSelectorsDefault = passin.RowSelectorsDefault;
			if(this.HasRowSelectorStyleDefault)
			{
				this.RowSelectorStyleDefault.Reset();
			}
			if(passin.HasRowSelectorStyleDefault)
			{
				this.RowSelectorStyleDefault.CopyFrom(passin.RowSelectorStyleDefault);
			}
			this.RowSizingDefault = passin.RowSizingDefault;
			if(this.HasRowStyleDefault)
			{
				this.RowStyleDefault.Reset();
			}
            // The row expansion area style is reset here and then copied from the source.
            if (this.HasRowExpAreaStyleDefault) {
                this.RowExpAreaStyleDefault.Reset();
            }
            if (passin.HasRowExpAreaStyleDefault) {
                this.RowExpAreaStyleDefault.CopyFrom(passin.RowExpAreaStyleDefault);
            }
            if (passin.HasRowStyleDefault) {
                this.RowStyleDefault.CopyFrom(passin.RowStyleDefault);
            }
			if(this.HasSelectedGroupByRowStyleDefault)
			{
                this.SelectedGroupByRowStyleDefault.Reset();
			}
			if(passin.HasSelectedGroupByRowStyleDefault)
			{
                this.SelectedGroupByRowStyleDefault.CopyFrom(passin.SelectedGroupByRowStyleDefault);
			}
			if(this.HasSelectedHeaderStyleDefault)
			{
				this.SelectedHeaderStyleDefault.Reset();
			}
			if(passin.HasSelectedHeaderStyleDefault)
			{
				this.SelectedHeaderStyleDefault.CopyFrom(passin.SelectedHeaderStyleDefault);
			}
			if(this.HasSelectedRowStyleDefault)
			{
				this.SelectedRowStyleDefault.Reset();
			}
			if(passin.HasSelectedRowStyleDefault)
			{
				this.SelectedRowStyleDefault.CopyFrom(passin.SelectedRowStyleDefault);
			}
			this.SelectTypeCellDefault = passin.SelectTypeCellDefault;
			this.SelectTypeColDefault = passin.SelectTypeColDefault;
			this.SelectTypeRowDefault = passin.SelectTypeRowDefault;
            // TableLayout is copied before StationaryMargins and UseFixedHeaders. Those setters
            // can force Fixed again, and their values decide whether Auto is accepted.
            this.TableLayout = passin.TableLayout;
            this.ViewType = passin.ViewType;
            this.StationaryMargins = passin.StationaryMargins;
            this.CompactRendering = passin.CompactRendering;
            // Setting ReadOnly can clear the LoadOnDemand value copied just before it.
            // LoadOnDemand is then copied again below, and its setter ignores values other than
            // NotSet while ReadOnly is set.
            this.ReadOnly = passin.ReadOnly;
            this.BorderCollapseDefault = passin.BorderCollapseDefault;
            this.AutoGenerateColumns = passin.AutoGenerateColumns;
            this.LoadOnDemand = passin.LoadOnDemand;
            this.ScrollBar = passin.ScrollBar;
            this.ScrollBarView = passin.ScrollBarView;
            this.NoDataMessage = passin.NoDataMessage;
			this.Strings.CopyFrom(passin.Strings);
			if(this.HasFixedCellStyleDefault)
			{
				this.FixedCellStyleDefault.Reset();
			}
			if(passin.HasFixedCellStyleDefault)
			{
				this.FixedCellStyleDefault.CopyFrom(passin.FixedCellStyleDefault);
			}
			if(this.HasFixedHeaderStyleDefault)
			{
				this.FixedHeaderStyleDefault.Reset();
			}
			if(passin.HasFixedHeaderStyleDefault)
			{
				this.FixedHeaderStyleDefault.CopyFrom(passin.FixedHeaderStyleDefault);
			}
			if(this.HasFixedFooterStyleDefault)
			{
				this.FixedFooterStyleDefault.Reset();
			}
			if(passin.HasFixedFooterStyleDefault)
			{
				this.FixedFooterStyleDefault.CopyFrom(passin.FixedFooterStyleDefault);
			}

			this.FixedHeaderIndicatorDefault = passin.FixedHeaderIndicatorDefault;
			this.FixedColumnScrollType = passin.FixedColumnScrollType;
			this.UseFixedHeaders = passin.UseFixedHeaders;

			// Bands are rebuilt before rows because the new rows collection takes Bands[0] as its
			// band. If the source has no bands, the rows collection is left without a band.
			this.bands = new BandsCollection();
			this.bands.lo = this;
			for (int i = 0, n = passin.Bands.Count; i<n; i++ ) 
			{
				Bands.Add(new UltraGridBand(this.IsTrackingViewState));
				Bands[i].CopyFrom(passin.Bands[i]);
			}
            this.rows = new RowsCollection(this.IsTrackingViewState);
            if (Bands.Count > 0)
                this.rows.Band = Bands[0];
			for (int i = 0, n = passin.Rows.Count; i<n; i++ ) { 
				// Each new row is added before CopyFrom runs, so Rows[i] refers to the row that
				// was just appended.
				Rows.Add(new UltraGridRow(this.IsTrackingViewState), true, false);
				Rows[i].CopyFrom(passin.Rows[i]); 
			}

			this.selectedCells = new SelectedCellsCollection();
			for (int i = 0, n = passin.SelectedCells.Count; i<n; i++ )
			{
				// The next two walks find how deep the selected cell's row is nested, then record
				// each ancestor's index from the root down. For example, a cell in child row 3 of
				// root row 1 gives indexes {1, 3}.
				int depth = 1;
				UltraGridCell arootcell = passin.SelectedCells[i];
				UltraGridRow arootrow = arootcell.Row;
				while(arootrow.ParentRow != null)
				{
					arootrow = arootrow.ParentRow;
					depth++;
				}
				int[] indexes = new int[depth];
                arootrow = arootcell.Row;
				indexes[--depth] = arootrow.Index;
				while(arootrow.ParentRow != null)
				{
					arootrow = arootrow.ParentRow;
					indexes[--depth] = arootrow.Index;
				}
				// Follows the same index path through the copied rows, so the selection points at
				// this layout's rows and not at the source layout's rows.
				RowsCollection rlist = this.Rows;
				for(int y=0; y < indexes.Length; y++)
				{
					arootrow = rlist[indexes[y]];
					rlist = arootrow.Rows;
				}
				// The column position is taken from the source selection's own index lookup, so
				// the copied cell sits in the same column.
				this.SelectedCells.Add(arootrow.Cells[passin.SelectedCells.index(arootcell)]);
			}
			
			this.selectedColumns = new SelectedColsCollection();
			for (int i = 0, n = passin.SelectedColumns.Count; i<n; i++ ) 
				this.SelectedColumns.Add(this.Bands[passin.SelectedColumns[i].Band.Index].Columns[passin.SelectedColumns[i].Index]);
			
			this.selectedRows = new SelectedRowsCollection();
			
			// This uses the same root-to-leaf index path as the selected cells above, but applied
			// to whole rows.
			for (int i = 0, n = passin.SelectedRows.Count; i<n; i++ ) {
				int depth = 1;
				UltraGridRow arootrow = passin.SelectedRows[i];
				
				while(arootrow.ParentRow != null)
				{
					arootrow = arootrow.ParentRow;
					depth++;
				}
				
				int[] indexes = new int[depth];
				arootrow = passin.SelectedRows[i];
				indexes[--depth] = arootrow.Index;
				
				while(arootrow.ParentRow != null)
				{
					arootrow = arootrow.ParentRow;
					indexes[--depth] = arootrow.Index;
				}
				
				RowsCollection rlist = this.Rows;
				
				for(int y=0; y < indexes.Length; y++)
				{
					arootrow = rlist[indexes[y]];
					rlist = arootrow.Rows;
				}
				this.SelectedRows.Add(arootrow);
			}

			// Only one of ActiveCell and ActiveRow is restored, because setting either property
			// clears the other.
			if(passin.ActiveCell != null)
			{	
				int depth = 1;
				UltraGridRow arootrow = passin.ActiveCell.Row;
				
				while(arootrow.ParentRow != null)
				{
					arootrow = arootrow.ParentRow;
					depth++;
				}
				
				int[] indexes = new int[depth];
				arootrow = passin.ActiveCell.Row;
				indexes[--depth] = arootrow.Index;
				while(arootrow.ParentRow != null)
				{
					arootrow = arootrow.ParentRow;
					indexes[--depth] = arootrow.Index;
				}
				
				RowsCollection rlist = this.Rows;
				for(int y=0; y < indexes.Length; y++)
				{
					arootrow = rlist[indexes[y]];
					rlist = arootrow.Rows;
				}
				this.ActiveCell = arootrow.Cells[passin.ActiveCell.Column.Index];
			}
			else if(passin.ActiveRow != null)
			{	
				int depth = 1;
				UltraGridRow arootrow = passin.ActiveRow;
				
				while(arootrow.ParentRow != null)
				{
					arootrow = arootrow.ParentRow;
					depth++;
				}
				
				int[] indexes = new int[depth];
				arootrow = passin.ActiveRow;
				indexes[--depth] = arootrow.Index;
				while(arootrow.ParentRow != null)
				{
					arootrow = arootrow.ParentRow;
					indexes[--depth] = arootrow.Index;
				}
				
				RowsCollection rlist = this.Rows;
				for(int y=0; y < indexes.Length; y++)
				{
					arootrow = rlist[indexes[y]];
					rlist = arootrow.Rows;
				}
				this.ActiveRow = arootrow;
			}
			return this;
		}
		#endregion //[[Copy/clone/reset]]
		#region [[ActiveRow/Cell serialize/restore]]

		/// <summary>
		/// Tries to restore active element of grid using its serialized string 
		/// </summary>
		internal void RestoreActiveRow()
		{
			if(serActiveRowString.Length > 0)
			{
				// Substring(1) drops the first character of the saved path before splitting on
				// "_". Each remaining segment is a row index at the next nesting level, read from
				// the top down.
				string[] indexes = serActiveRowString.Substring(1).Split(new char[]{'_'});
				// int.Parse throws on a non-numeric segment, and the indexer gets an out-of-range
				// index when the rows have shrunk since the save.
				UltraGridRow ar = Rows[int.Parse(indexes[0])];
                // Stops early when a row has no children, so a path deeper than the current rows
                // resolves to the deepest row that still exists.
                for (int z = 1; z < indexes.Length && ar != null; z++)
                {
					if(ar.Rows == null || ar.Rows.Count <= 0)
						break;
                    ar = ar.Rows[int.Parse(indexes[z])];
                }
				if(ar != null)
				{
					ActiveRow = ar;
				}
			}
		}

		internal void RestoreActiveCell()
		{
			if(serActiveCellString.Length > 0)
			{
				string[] indexes = serActiveCellString.Substring(1).Split(new char[]{'_'});
				UltraGridRow ar = Rows[int.Parse(indexes[0])];
				// The last segment is the cell index, so the row walk stops one segment early. For
				// example, a path with segments 2, 0 and 5 selects child row 0 of root row 2, then
				// cell 5.
				for(int z = 1; z < indexes.Length-1 && ar != null; z++){
					if(ar.Rows == null || ar.Rows.Count <= 0)
						break;
					ar = ar.Rows[int.Parse(indexes[z])];
				}
				if(ar != null)
				{
					ActiveCell = ar.Cells[int.Parse(indexes[indexes.Length-1])];
				}
			}
		}

		private string serActiveRowString = "";
		private string serActiveCellString = "";

		internal bool IsMiddleLevelBrowser()
		{
			if (Browser == BrowserTarget.IE5 || Browser == BrowserTarget.Net6)
				return true;
			return false;
		}
		#endregion //[[ActiveRow/Cell serialize/restore]]
        #region [[IStateManager]]

        /// <summary>
        /// Indicates wheather track viewstate process is on/off.
        /// </summary>
        internal bool IsTrackingViewState {
            get { return isTrackingViewState; }
            set { isTrackingViewState = value; }
        }

        /// <summary>
        /// Represents a collection of name-value pairs for managing view state.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual StateBag ViewState {
            get {
                if (_viewState == null) {
                    _viewState = new StateBag(false);
                    if (IsTrackingViewState) {
                        ((IStateManager)_viewState).TrackViewState();
                    }
                }
                return _viewState;
            }
        }
        bool IStateManager.IsTrackingViewState {
            get {
                return IsTrackingViewState;
            }
        }
        void IStateManager.LoadViewState(object savedState) {
            object[] vs = null;
            if (savedState == null) {
                return;
            }
            vs = (object[])savedState;
            // This length must equal the 26 slots written by SaveViewState. Adding a saved member
            // means changing both methods together.
            if (vs.Length != 26)
                throw new ArgumentException("Invalid ViewState");
            
			if (vs[0] != null)
			    ((IStateManager)ViewState).LoadViewState(vs[0]);
			if (vs[1] != null)
                ((IStateManager)FrameStyle).LoadViewState(vs[1]);
            // Reading the style through its property creates it when it is missing, so a saved
            // style always has a target to load into.
            if (vs[2] != null)
                ((IStateManager)RowAlternateStyleDefault).LoadViewState(vs[2]);
            if (vs[3] != null)
                ((IStateManager)EditCellStyleDefault).LoadViewState(vs[3]);
            if (vs[4] != null)
                ((IStateManager)FooterStyleDefault).LoadViewState(vs[4]);
            if (vs[5] != null)
                ((IStateManager)HeaderStyleDefault).LoadViewState(vs[5]);
            if (vs[6] != null)
                ((IStateManager)RowSelectorStyleDefault).LoadViewState(vs[6]);
            if (vs[7] != null)
                ((IStateManager)SelectedHeaderStyleDefault).LoadViewState(vs[7]);
            if (vs[8] != null)
                ((IStateManager)RowStyleDefault).LoadViewState(vs[8]);
            if (vs[9] != null)
                ((IStateManager)GroupByRowStyleDefault).LoadViewState(vs[9]);
            if (vs[10] != null)
                ((IStateManager)SelectedGroupByRowStyleDefault).LoadViewState(vs[10]);
            if (vs[11] != null)
                ((IStateManager)SelectedRowStyleDefault).LoadViewState(vs[11]);
            if (vs[12] != null)
                ((IStateManager)RowExpAreaStyleDefault).LoadViewState(vs[12]);
			if (vs[13] != null)
                ((IStateManager)SelectedRows).LoadViewState(vs[13]);
			if (vs[14] != null)
                ((IStateManager)SelectedCells).LoadViewState(vs[14]);
			if (vs[15] != null)
                ((IStateManager)SelectedColumns).LoadViewState(vs[15]);
			if (vs[16] != null)
				((IStateManager)this.GroupByBox).LoadViewState(vs[16]);
			if (vs[17] != null)
				((IStateManager)this.AddNewBox).LoadViewState(vs[17]);
			if (vs[18] != null)
				((IStateManager)this.ActivationObject).LoadViewState(vs[18]);
            if (vs[19] != null)
				((IStateManager)this.Pager).LoadViewState(vs[19]);
            // Bands load before Rows so the rows can find their bands when they are restored.
            if (vs[20] != null) 
                ((IStateManager)Bands).LoadViewState(vs[20]);
            if (vs[21] != null)
                ((IStateManager)Rows).LoadViewState(vs[21]);
            if (vs[22] != null)
                ((IStateManager)this.ImageUrls).LoadViewState(vs[22]);
            if (vs[23] != null)
                ((IStateManager)this.ClientSideEvents).LoadViewState(vs[23]);
            if (vs[24] != null)
                ((IStateManager)this.Strings).LoadViewState(vs[24]);
            if (vs[25] != null) {
                ((IStateManager)this.FormulaErrorStyleDefault).LoadViewState(vs[25]);				
            }
            //Restores the serialized positions of the active cell and row.
            if (ViewState["serActiveCellString"] != null)
            {
                serActiveCellString = (string)ViewState["serActiveCellString"];
            }
            if (ViewState["serActiveRowString"] != null)
            {
                serActiveRowString = (string)ViewState["serActiveRowString"];
            }
        }

        object IStateManager.SaveViewState() {
            // The slot count and slot order must match LoadViewState exactly, which rejects any
            // array whose length is not 26.
            object[] vsRetval = new object[26];
			// Encodes the active cell as the row's level path from GetRowLevel(true), then "_",
			// then the column index. RestoreActiveCell reads the last "_" segment as the cell
			// index and the segments before it as row indexes.
			if(this.ActiveCell!=null && this.ActiveCell.Row != null && this.ActiveCell.Column != null)
				ViewState["serActiveCellString"] 
                    = GridRendererBase.concat(new StringBuilder(), ActiveCell.Row.GetRowLevel(true), "_", ActiveCell.Column.Index.ToString());
			else 
				ViewState["serActiveCellString"] = null;

			// ActiveRow falls back to the active cell's row, so when a cell is active both strings
			// are written and describe the same row.
			if(this.ActiveRow != null)
				ViewState["serActiveRowString"]  =  ActiveRow.GetRowLevel(true);
			else
				ViewState["serActiveRowString"]  =  null;
            // Slot 0 must be saved after the two serActive entries are written above, or they
            // would not travel with this postback.
            if (ViewState != null)
                vsRetval[0] = ((IStateManager)ViewState).SaveViewState();
			if (HasFrameStyle)
                vsRetval[1] = ((IStateManager)FrameStyle).SaveViewState();
			if (HasRowAlternateStyleDefault)
                vsRetval[2] = ((IStateManager)RowAlternateStyleDefault).SaveViewState();
			if (HasEditCellStyleDefault)
                vsRetval[3] = ((IStateManager)EditCellStyleDefault).SaveViewState();
			if (HasFooterStyleDefault)
                vsRetval[4] = ((IStateManager)FooterStyleDefault).SaveViewState();
			if (HasHeaderStyleDefault)
                vsRetval[5] = ((IStateManager)HeaderStyleDefault).SaveViewState();
			if (HasRowSelectorStyleDefault)
                vsRetval[6] = ((IStateManager)RowSelectorStyleDefault).SaveViewState();
			if (HasSelectedHeaderStyleDefault)
                vsRetval[7] = ((IStateManager)SelectedHeaderStyleDefault).SaveViewState();
			if (HasRowStyleDefault)
                vsRetval[8] = ((IStateManager)RowStyleDefault).SaveViewState();
			if (HasGroupByRowStyleDefault)
                vsRetval[9] = ((IStateManager)GroupByRowStyleDefault).SaveViewState();
			if (HasSelectedGroupByRowStyleDefault)
                vsRetval[10] = ((IStateManager)SelectedGroupByRowStyleDefault).SaveViewState();
			if (HasSelectedRowStyleDefault)
                vsRetval[11] = ((IStateManager)SelectedRowStyleDefault).SaveViewState();
			if (HasRowExpAreaStyleDefault)
                vsRetval[12] = ((IStateManager)RowExpAreaStyleDefault).SaveViewState();
            if (SelectedRows.Count > 0)
                vsRetval[13] = ((IStateManager)SelectedRows).SaveViewState();
			if (SelectedCells.Count > 0)
                vsRetval[14] = ((IStateManager)SelectedCells).SaveViewState();
			if (SelectedColumns.Count > 0)
                vsRetval[15] = ((IStateManager)SelectedColumns).SaveViewState();
			if (this.GroupByBox != null)
				vsRetval[16] = ((IStateManager)this.GroupByBox).SaveViewState();
			if (HasAddNewBox)
				vsRetval[17] = ((IStateManager)this.AddNewBox).SaveViewState();
			if (HasActivationObject)
				vsRetval[18] = ((IStateManager)this.ActivationObject).SaveViewState();
			if (this.Pager != null)
				vsRetval[19] = ((IStateManager)this.Pager).SaveViewState();
			if (this.Bands.Count > 0) 
				vsRetval[20] = ((IStateManager)Bands).SaveViewState();
            // Rows are left out of view state when rows load on demand through Xml. Slot 21 is
            // also skipped when there are no rows.
            if (this.LoadOnDemand != LoadOnDemand.Xml && Rows.Count > 0)
                vsRetval[21] = ((IStateManager)Rows).SaveViewState();
			if (HasImageUrls)
				 vsRetval[22] = ((IStateManager)this.ImageUrls).SaveViewState();
			if (HasClientSideEvents)
				 vsRetval[23] = ((IStateManager)this.ClientSideEvents).SaveViewState();
			if (HasStrings)
				vsRetval[24] = ((IStateManager)this.Strings).SaveViewState();
            if (this.HasFormulaErrorStyleDefault) {
                vsRetval[25] = ((IStateManager)FormulaErrorStyleDefault).SaveViewState();
            }

            // Returns null when every slot is empty, so an untouched layout adds nothing to the
            // page's view state.
            foreach (object vso in vsRetval) {
                if (vso != null)
                    return vsRetval;
            }
			return null;
        }

        void IStateManager.TrackViewState() {
            IsTrackingViewState = true;
            if (_viewState != null)
                ((IStateManager)_viewState).TrackViewState();

            if (HasFrameStyle)
                ((IStateManager)FrameStyle).TrackViewState();
            if (HasRowAlternateStyleDefault)
                ((IStateManager)RowAlternateStyleDefault).TrackViewState();
            if (HasEditCellStyleDefault)
                ((IStateManager)EditCellStyleDefault).TrackViewState();
            if (HasFooterStyleDefault)
                ((IStateManager)FooterStyleDefault).TrackViewState();
            if (HasHeaderStyleDefault)
                ((IStateManager)HeaderStyleDefault).TrackViewState();
            if (HasRowSelectorStyleDefault)
                ((IStateManager)RowSelectorStyleDefault).TrackViewState();
            if (HasSelectedHeaderStyleDefault)
                ((IStateManager)SelectedHeaderStyleDefault).TrackViewState();
            if (HasRowStyleDefault)
                ((IStateManager)RowStyleDefault).TrackViewState();
            if (HasGroupByRowStyleDefault)
                ((IStateManager)GroupByRowStyleDefault).TrackViewState();
            if (HasSelectedGroupByRowStyleDefault)
                ((IStateManager)SelectedGroupByRowStyleDefault).TrackViewState();
            if (HasSelectedRowStyleDefault)
                ((IStateManager)SelectedRowStyleDefault).TrackViewState();
            if (HasRowExpAreaStyleDefault)
                ((IStateManager)RowExpAreaStyleDefault).TrackViewState();
            if (SelectedRows != null)
                ((IStateManager)SelectedRows).TrackViewState();            
            if (SelectedCells != null)
                ((IStateManager)SelectedCells).TrackViewState();
            if (SelectedColumns != null)
                ((IStateManager)SelectedColumns).TrackViewState();
            if (this.GroupByBox != null)
                ((IStateManager)this.GroupByBox).TrackViewState();
            if (HasAddNewBox)
                ((IStateManager)this.AddNewBox).TrackViewState();
            if (HasActivationObject)
                ((IStateManager)this.ActivationObject).TrackViewState();
            if (this.Pager != null)
                ((IStateManager)this.Pager).TrackViewState();
            if (Bands != null)
                ((IStateManager)Bands).TrackViewState();
            if (Rows != null)
                ((IStateManager)Rows).TrackViewState();
            if (HasImageUrls)
                ((IStateManager)this.ImageUrls).TrackViewState();
            if (HasClientSideEvents)
                ((IStateManager)this.ClientSideEvents).TrackViewState();
            if (HasStrings)
                ((IStateManager)this.Strings).TrackViewState();

            if (this.HasFormulaErrorStyleDefault) {
                ((IStateManager)FormulaErrorStyleDefault).TrackViewState();
			}
		}
		#endregion //[[IStateManager]]

		System.Xml.XmlDocument Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization.FilterDocument
		{
			get
			{
				return null;
			}
		}
		private System.Xml.XmlDocument filterDoc = null;

		#region [[Calc]]
		internal GridReference CalcReference
		{
			get
			{
				if(this.calcReference == null)
					this.calcReference = new GridReference(this);
				return this.calcReference;
			}
		}
		private GridReference calcReference = null;

		internal bool HasCalcReference
		{
			get{return this.calcReference != null;}
		}

		internal void RecreateCalcReference()
		{
			// Unregisters only if notifications are not already suspended, then resumes the same
			// way, so a suspension already in place is left alone.
			bool wasSuspended = this.CalcManagerNotificationsSuspended;
			if(!wasSuspended)
				this.Grid.UnRegisterFromCalcManager();

			this.calcReference = null;
			foreach(UltraGridBand band in this.Bands)
				band.ResetCalcReference();

			if(!wasSuspended)
				this.ResumeCalcManagerNotifications();
		}

		internal Infragistics.WebUI.CalcEngine.IUltraCalcManager CalcManager
		{
			get
			{
				if(this.grid == null)
					return null;
				return this.grid.CalcManager;
			}
		}

		private int calcManagerNotificationsSuspended_Counter = 0;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal bool allBandRefsInvalid = false;

		internal void SuspendCalcManagerNotifications()
		{
			bool wasSuspended = this.CalcManagerNotificationsSuspended;
			this.calcManagerNotificationsSuspended_Counter++;
			// Only the first suspension unregisters from the calc manager. Nested calls just
			// increase the counter.
			if(!wasSuspended && this.Grid != null)
				this.Grid.UnRegisterFromCalcManager();
		}

		internal void ResumeCalcManagerNotifications()
		{
			// When there is nothing to resume, the call does nothing, so extra Resume calls cannot
			// make the counter negative.
			if(this.CalcManagerNotificationsSuspended)
			{
				this.calcManagerNotificationsSuspended_Counter--;
				for(int i = 0, n = this.Grid != null ? this.Grid.Bands.Count : 0; i < n; i++)
				{
					UltraGridBand band = this.grid.Bands[i];
					// A band that had a key before but now has none marks every band reference as
					// invalid.
					if(band.lastKey != null && band.lastKey.Length != 0)
					{
						string key = band.Key;
						if(key == null || key.Length == 0)
							this.allBandRefsInvalid = true;
					}
				}
				if(!this.CalcManagerNotificationsSuspended && this.Grid != null)
					this.grid.RegisterWithCalcManager();
			}
		}

		internal bool CalcManagerNotificationsSuspended
		{
			// Counts as suspended while the counter is above zero.
			get{return this.calcManagerNotificationsSuspended_Counter > 0;}
		}

		internal void RehookWithCalcManager(Infragistics.WebUI.CalcEngine.IUltraCalcManager oldCalcManager)
		{
			// The counter is raised around the re-add and lowered in finally, so notifications
			// stay suspended even when re-adding throws.
			this.calcManagerNotificationsSuspended_Counter++;
			try
			{
				BandsCollection bandsToRehook = this.bands;
				if(bandsToRehook == null)
					return;

				foreach(UltraGridBand band in bandsToRehook)
				{
					if(band == null)
						continue;
					foreach(UltraGridColumn column in band.Columns)
					{
						if(column == null)
							continue;
						column.FormulaHolder.ReAddReferenceToCalcNetwork(oldCalcManager);
						if(column.HasFooter)
						{
							ColumnFooter footer = column.Footer;
							footer.FormulaHolder.ReAddReferenceToCalcNetwork(oldCalcManager);
						}
					}
				}
			}
			finally
			{
				this.calcManagerNotificationsSuspended_Counter--;
			}
		}

		/// <summary>
		/// Indicates the style used to format cells whose formula produced an error.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraWebGrid_P_FormulaErrorStyleDefault"), 
		 PersistenceMode(PersistenceMode.InnerProperty), DefaultValue((string)null), 
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)), 
		 NotifyParentProperty(true) ]
		public GridItemStyle FormulaErrorStyleDefault
		{
			get
			{
				if(this.formulaErrorStyle == null)
					this.formulaErrorStyle = new GridItemStyle(IsTrackingViewState);
				return this.formulaErrorStyle;
			}
			set
			{
				this.formulaErrorStyle = value;
			}
		}
		private GridItemStyle formulaErrorStyle = null;
		private GridItemStyle formulaErrorStyleMerged = null;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFormulaErrorStyleDefault
		{
			get{return this.formulaErrorStyle != null;}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridItemStyle FormulaErrorStyleDefaultResolved
		{
			get
			{
				return this.FormulaErrorStyleDefault;
			}
		}
		#endregion //[[Calc]]

        #region [[Group By Column Registry]]
        /// <summary>
        /// Registry of the group-by columns and how often each is used.
        /// It is filled from the current rows on first access.
        /// </summary>
        internal System.Collections.IDictionary GroupByColumnRegistry {
			get {
                if (groupByColumns == null) {
                    // Ordered by GroupByColumnComparer, so lower band indexes come first and,
                    // within a band, SortedColumns order applies. The values are use counts.
                    groupByColumns = new SortedList(new GroupByColumnComparer());
                    PrePopulateGroupByColumns(this.Rows, 0);
				}
				return groupByColumns;
			}
		}
        
        /// <summary>
        /// Looks up rows collection recursively for GroupByRow instances 
        /// and lists them to the registry.
        /// </summary>
        /// <param name="rows">row collection to search through</param>
        /// <param name="i">Row index to check</param>
        private void PrePopulateGroupByColumns(RowsCollection rows, int i) {
			// Recurses once per nesting level and loops over the sibling rows.
			for (; i < rows.Count; i++) {
				if (rows[i] is GroupByRow) {
					GroupByRow gbr = rows[i] as GroupByRow;
					UltraGridColumn uColumn = gbr.Column;
					if (null != uColumn && ! groupByColumns.Contains(uColumn))
					    RegisterGroupByColumn(uColumn);
				}
				// Child rows are scanned before the next sibling, so the registry is filled in
				// depth-first order.
				if (rows[i].HasChildRows)
					PrePopulateGroupByColumns(rows[i].Rows, 0);
			}
		}

        /// <summary>
        /// Find next group-by column in order and gets instance if one is there or null
        /// if current argument is last.
        /// </summary>
        /// <param name="currentGroupByColumn">current column in GroupByColumnRegistry</param>
        /// <returns>instance of UltraGridColumn or null</returns>
        internal UltraGridColumn NextGroupByColumn(UltraGridColumn currentGroupByColumn) {
            // IndexOfKey returns -1 for an unknown column, which gives index 0. The lower bound of
            // 1 then returns null in that case.
            int index = groupByColumns.IndexOfKey(currentGroupByColumn) + 1;
            if (1 <= index && index < groupByColumns.Count)
                return (UltraGridColumn)groupByColumns.GetKeyList()[index];
            return null;
        }

        /// <summary>
        /// Find first existing index, order taken care of in the indexer.
        /// </summary>
        /// <param name="currentBand">Band to look for group columns</param>
        /// <returns>first-grouped column matching currentBand</returns>
        internal UltraGridColumn FirstGroupByColumn(UltraGridBand currentBand) {
            UltraGridColumn first = null;
            int min = Int32.MaxValue;

            SortedList sl = this.GroupByColumnRegistry as SortedList;
            foreach (UltraGridColumn col in currentBand.Columns) {
                int i = sl.IndexOfKey(col);
                if (-1 != i && i < min) {
                    min = i;
                    first = col;
                }
            }
            return first;
        }

        /// <summary>
        /// Find last existing index, order taken care of in the indexer.
        /// </summary>
        /// <param name="currentBand">Band to look for group columns</param>
        /// <returns>last-grouped column matching currentBand</returns>
        internal UltraGridColumn LastGroupByColumn(UltraGridBand currentBand) {
            UltraGridColumn last = null;
            int max = Int32.MinValue;

            SortedList sl = this.GroupByColumnRegistry as SortedList;
            foreach (UltraGridColumn col in currentBand.Columns) {
                int i = sl.IndexOfKey(col);
                if (-1 != i && i > max) {
                    max = i;
                    last = col;
                }
            }
            return last;
        }

        /// <summary>
        /// Find prev existing index, order taken care of in the indexer.
        /// </summary>
        /// <param name="currentGroupByColumn">current column in GroupByColumnRegistry</param>
        /// <returns>instance of UltraGridColumn or null</returns>
        internal UltraGridColumn PrevGroupByColumn(UltraGridColumn currentGroupByColumn) {
            // For an unknown column the index becomes -2, so the check returns null.
            int index = groupByColumns.IndexOfKey(currentGroupByColumn) - 1;
            if (index >= 0)
                return (UltraGridColumn)groupByColumns.GetKeyList()[index];
            return null;
        }

        /// <summary>
        /// Tells whether the column is registered as a group-by column.
        /// </summary>
        /// <param name="groupedColumn">column to test for existence</param>
        /// <returns>"Is column being registered"</returns>
        internal bool IsGroupKnown(UltraGridColumn groupedColumn) {
			return this.GroupByColumnRegistry.Contains(groupedColumn);
		}

		internal void RegisterGroupByColumn(UltraGridColumn groupedColumn) {
			System.Collections.IDictionary registry = this.GroupByColumnRegistry;
			object current = registry[groupedColumn];
			// Each registration adds one to the column's use count. For example, two group rows
			// for the same column store 2.
			registry[groupedColumn] = (null == current) ? 1 : 1 + (int) current;
		}

		internal void UnRegisterGroupByColumn(UltraGridColumn ungroupedColumn) {
			System.Collections.IDictionary registry = this.GroupByColumnRegistry;
			object current = registry[ungroupedColumn];
			if (null != current) {
				int i = (int) current - 1;
				// The column is removed when its count reaches zero, so only columns still in use
				// stay registered.
				if (0 < i)
					registry[ungroupedColumn] = i;
				else
					registry.Remove(ungroupedColumn);
			}
        }

        /// <summary>
        /// Orders the group-by columns.
        /// 
        /// Rules of collation are:
        ///     .. I) Columns of a band with a smaller index come first
        ///     .. II) Within a band, order as in SortedColumnsCollection
        /// </summary>
        private class GroupByColumnComparer : System.Collections.IComparer {
            /// <summary>
            /// Compares two columns.
            /// </summary>
            /// <param name="x">null or instance of UltraGridColumn</param>
            /// <param name="y">null or instance of UltraGridColumn</param>
            /// <returns>"-1, 0, 1"</returns>
            public int Compare(object x, object y) {
                UltraGridColumn left = x as UltraGridColumn;
                UltraGridColumn right = y as UltraGridColumn;

                // Equal references, including two nulls, compare as equal. A single null throws on
                // the Band access below.
                if (left == right)
                    return 0;

                UltraGridBand leftB = left.Band;
                UltraGridBand rightB = right.Band;
                if (rightB == leftB) {
                    SortedColsCollection scc = rightB.SortedColumns;
                    return scc.IndexOf(left).CompareTo(scc.IndexOf(right));
                }

                // Columns in different bands are ordered by band index. When indexes tie across
                // different bands, left comes first.
                return (rightB.Index >= leftB.Index) ? -1 : 1;
            }
        }
        #endregion //[[Group By Column Registry]]
	}
}
