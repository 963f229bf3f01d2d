using System;
using System.Text;
using System.Xml;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;

using System.Security;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.Util.Serialization;

using Infragistics.WebUI.CalcEngine;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// This control provides many advanced features such as expandable multiple level grouping, in-cell editing, unbound columns, load on demand, 
	/// multiple types of cell and row selection, column moving, up to 16.7 million customized different appearances, client and server side 
	/// sorting, summaries and client scripting.
	/// </summary>
	
	[DefaultEvent("InitializeLayout")]															// default event
	[System.ComponentModel.DefaultProperty("DisplayLayout")]									// default property
	[LicenseProvider(typeof(Infragistics.WebUI.Shared.UltraLicenseProvider))]					// license provider
	[UltraLicenseAttribute("UltraWebGrid")]														// license attirbute
	[Designer("Infragistics.WebUI.UltraWebGrid.Design.UltraGridDesigner,Infragistics.WebUI.UltraWebGrid.v5.1.Design, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]	// designer serialization provider
	[ValidationProperty("ValidationProperty")]
	[ToolboxData("<{0}:UltraWebGrid runat=server></{0}:UltraWebGrid>")]							// default code
	[Infragistics.WebUI.Design.IntellisenseTargetNamespace("http://schemas.example/ASPNET/WebControls/UltraWebGrid")]

	// Class which represents a server control side peer of the grid.
	public partial class UltraWebGrid: BaseDataList, IPostBackDataHandler, IPostBackEventHandler, IUltraLicensedComponent, INamingContainer, IGetClientSideEvents, IPlugInConsumer, IProvideDesignTimeHtml, ICanEditNavBar, ISupportPresetSerialization, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant, IResolveStyles
    {
		private XmlDocument filterDoc = null;
		/// <summary>
		/// Loads the preset mask once from the embedded XML resource and caches it in filterDoc.
		/// Later calls return the cached document without reading the resource again.
		/// </summary>
		XmlDocument ISupportPresetSerialization.FilterDocument	{
			get
			{
				if(filterDoc != null)
					return filterDoc;

				XmlDocument ret = null;
				Stream maskStreamIn = null;
				XmlTextReader tr = null;

				// Any failure while reading or parsing is swallowed, so filterDoc stays null. The
				// next call then tries to load the resource again.
				try
				{
					maskStreamIn = typeof(UltraWebGrid).Assembly.GetManifestResourceStream("Infragistics.WebUI.UltraWebGrid.UltraWebGridPresetMask.xml");

					// A missing resource returns null without caching, but the finally block still
					// runs and closes nothing, since both locals are null.
					if(maskStreamIn == null)
						return null;

					tr = new XmlTextReader(maskStreamIn);

					if(tr != null)
					{
						ret = new XmlDocument();
						ret.Load(tr);
					}

					// The cache is assigned only after Load succeeds, so a document that fails to
					// parse is never stored.
					filterDoc = ret;
				}
				catch(Exception)
				{
				}
				finally
				{
					// The reader is closed before the stream it wraps. The stream is then closed
					// explicitly as well, because closing the reader does not guarantee that here.
					if(tr != null)
						tr.Close();

					tr = null;

					if(maskStreamIn != null)
						maskStreamIn.Close();

					maskStreamIn = null;
				}

				return filterDoc;
			}
		}

		public void SavePreset(string filePath, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset(this, filePath, name, desc, presetType);
		}

		public void SavePreset(TextWriter xtw, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset(this, xtw, name, desc, presetType);
		}

		public void SavePreset(Stream stream, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset(this, stream, name, desc, presetType);
		}

		public void LoadPreset(string filePath, bool reset)
		{
			Serializer.LoadPreset(this, filePath, reset);
		}

		public void LoadPreset(Stream xtw, bool reset)
		{
			Serializer.LoadPreset(this, xtw, reset);
		}

		public void LoadPreset(TextReader xtw, bool reset)
		{
			Serializer.LoadPreset(this, xtw, reset);
		}

		public override ControlCollection Controls 
		{
			get
			{
				return base.Controls;
			}
		}

		/// <summary>
		/// Packs three values into one 64-bit key. Bits 48-63 hold objectType, bits 32-47 hold
		/// operationType and bits 0-31 hold index. For example, objectType 2, operationType 1 and
		/// index 5 give 0x0002000100000005. Each field keeps its full width, so the fields never
		/// overlap.
		/// </summary>
		internal static ulong CreateCollectionChangeTriplet(ushort operationType, uint index, ushort objectType)
		{
			return ((ulong)objectType << 48) | ((ulong)operationType << 32) | index;
		}

		/// <summary>
		/// Reverses CreateCollectionChangeTriplet by masking bits 32-47 and shifting them down. For
		/// 0x0002000100000005 this returns 1.
		/// </summary>
		internal static ushort GetOperationTypeFromCollectionChangeTriplet(ulong triplet)
		{
			return (ushort)((0x0000FFFF00000000UL & triplet) >> 32);
		}

		/// <summary>
		/// Keeps only the low 32 bits. For 0x0002000100000005 this returns 5.
		/// </summary>
		internal static uint GetIndexFromCollectionChangeTriplet(ulong triplet)
		{
			return (uint)(0x00000000FFFFFFFFUL & triplet);
		}

		internal static ushort GetObjectTypeFromCollectionChangeTriplet(ulong triplet)
		{
			// Masks the top 16 bits and shifts them down 48 places. For 0x0002000100000005 this
			// returns 2.
			return (ushort)((0xFFFF000000000000UL & triplet) >> 48);
		}

		internal HtmlForm OriginalForm
		{
			get { return _originalForm; }
			set { _originalForm = value; }
		}

		internal Control OriginalParent
		{
			get { return _originalParent; }
			set { _originalParent = value; }
		}

		private ArrayList addedRowsLevels = new ArrayList();
		private ArrayList deletedRowsLevels = new ArrayList();
		internal Infragistics.WebUI.UltraWebGrid.UltraGridLayout lo;									// grid layout
		internal Infragistics.WebUI.UltraWebGrid.UltraGridLayout designLayout = null;	// grid layout for design time

		private bool isDisposing;
		internal SelectedRowsCollection oldSelRows;
		internal SelectedCellsCollection oldSelCells;
		internal SelectedColsCollection oldSelCols;
		private DBBinding dataBinding;

		private ActiveCellChangeEventHandler activeCellChangeHandler;
		private ActiveRowChangeEventHandler activeRowChangeHandler;
		private AddRowEventHandler addRowHandler;
		private AddRowBatchEventHandler addRowBatchHandler;
		private ClickCellButtonEventHandler clickCellButtonHandler;
		private ClickEventHandler clickHandler;
		private CollapseRowEventHandler collapseRowHandler;
		private ColumnMoveEventHandler columnMoveHandler;
		private ColumnSizeChangeEventHandler columnSizeChangeHandler;
		private ClickEventHandler dblClickHandler;
		private DeleteRowEventHandler deleteRowHandler;
		private DeleteRowBatchEventHandler deleteRowBatchHandler;
		private ExpandRowEventHandler expandRowHandler;
		private GroupColumnEventHandler groupColumnHandler;
		private InitializeBandEventHandler initializeBandHandler;
		private InitializeDataSourceEventHandler initializeDataSourceHandler;
		private XmlHTTPRequestEventHandler xmlHttpRequestHandler;
		private InitializeFooterEventHandler initializeFooterHandler;
		private InitializeLayoutEventHandler initializeLayoutHandler;
		private InitializeRowEventHandler initializeRowHandler;
		private InitializeGroupByRowEventHandler initializeGroupByRowHandler;
		private PageIndexChangedEventHandler pageIndexChangedHandler;
		private RowSizeChangeEventHandler rowSizeChangeHandler;
		private SelectedCellsChangeEventHandler selectedCellsChangeHandler;
		private SelectedColumnsChangeEventHandler selectedColumnsChangeHandler;
		private SelectedRowsChangeEventHandler selectedRowsChangeHandler;
		private SortColumnEventHandler sortColumnHandler;
		private UnGroupColumnEventHandler unGroupColumnHandler;
		private UpdateGridEventHandler updateGridHandler;
		private UpdateCellEventHandler updateCellHandler;
		private UpdateCellBatchEventHandler updateCellBatchHandler;
		private UpdateRowEventHandler updateRowHandler;
		private UpdateRowBatchEventHandler updateRowBatchHandler;
		private DemandLoadEventHandler demandLoadHandler;
		private System.EventHandler gridEventHandler;
		private TemplatedColumnRestoredEventHandler templatedColumnRestoredHandler;

		// Allows a layout to be serialized and rebuilt without a grid instance.
		//
		internal RowsCollection tempRows = null;
		internal BandsCollection tempBands = null;

		private string[] rowPath = null;



		internal bool enableClientSideSorting = false;

		/// <summary>
		/// Used internally to expand latest inserted row.
		/// </summary>
		internal bool addNewIncl = false;
		public System.Web.UI.Design.TemplatedControlDesigner gridDesigner = null;
		internal bool bInitialized = false;															// holds if control has bean initialized
		internal bool needPerformGroupRows = false;													// holds does grow grid after PostBack happened
		internal bool bCreateChildrenAllowed = true;												// holds if CreateChildControls() was called
		internal int expandingRow = -1;															// needed for script
		private int validatorNumber = -1;

		private object tempValidationProperty = null;

		internal ArrayList invalidChangedCellPairs = new ArrayList();
		// Used to keep cell reference, when user presse search for the cell.
		//
		internal UltraGridCell lastSearchedCell = null;
		// Used to keep looking string, when grid key down event fired.
		// use it to press find next.
		//
		internal string lookingString = null;

		// Used to keep looking direction , when grid key down event fired.
		// use it to press find next.
		//
		internal bool backwardSearch = false;

		// Used to keep exact search flag, when grid key down event fired.
		// use it to press find next.
		//
		internal bool findExact = false;

		// Used for Page Navigation.
		private System.ComponentModel.IComponent	navBar	=	null;

		// Resolves style properties at runtime.
		private StyleResolver						resolver				=	null;

		// Pluggable renderers support.
		internal RendererConsumerBase mRendererConsumer = null;

		private HtmlForm _originalForm = null;
		private Control _originalParent = null;

		private XmlHTTPResponse	clientResponse = new XmlHTTPResponse();

		/// <summary>
		/// Response object used to make Xml messages in the case of making client callbacks.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public XmlHTTPResponse ClientResponse
		{
			get{return clientResponse;}
		}

		/// <summary>
		/// Property is needed to return 'Boolean' object to detect
		/// if validation should be done for current control or not.
		/// If returned object has false or no value then
		/// control will be validated.
		/// If return value is Boolean(true)
		/// then control will not be validated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public object ValidationProperty
		{
			// The page reads this property once per validator attached to the grid. Each read
			// moves validatorNumber on to the next validator whose ControlToValidate is this
			// grid's ID, so consecutive reads serve consecutive validators.
			get 
			{
				// While a single validator's Validate call is running, this field holds the
				// changed cell value being checked. Returning it here lets the validator see that
				// cell's value instead of restarting the search.
				if(this.tempValidationProperty != null)
					return this.tempValidationProperty;

				// Stop at first control to that is attached with validator.
				//
				if(this.Page.Validators.Count>0)
				{
					// When the counter runs past the last validator it wraps to 0. This marks a
					// new validation pass, so the invalid cells collected on the previous pass are
					// discarded.
					++this.validatorNumber;
					if(this.validatorNumber >= this.Page.Validators.Count)
					{
						this.validatorNumber = 0;					
						// Clear from previous post.
						//
						this.invalidChangedCellPairs.Clear();
					}

					// Skips validators that are not BaseValidator instances or that target another
					// control. If none remain, validatorNumber ends equal to Count and no cell is
					// checked.
					while(this.validatorNumber < this.Page.Validators.Count && 
						(!(this.Page.Validators[this.validatorNumber] is BaseValidator) || 
						((BaseValidator)this.Page.Validators[this.validatorNumber]).ControlToValidate != this.ID))
						++this.validatorNumber;

					if(this.validatorNumber < this.Page.Validators.Count)
					{
						ChangedCellPair invalidCellPair =null;

						//This will cause validation on all cells that belong to
						//the current band and hosting the current control's value to be validated
						for(int i=0;i<this.Bands.Count;i++)
						{
							for(int j=0;j<this.Bands[i].Columns.Count;j++)
							{
								UltraGridCell cell =null,tmpCell;
								// Only validators named in a column's Validators list, matched by
								// validator ID, are run against that column's changed cells.
								for(int k =0;  this.Bands[i].Columns[j].HasValidators &&
									k<this.Bands[i].Columns[j].Validators.Count;k++)
								{
									if(((ValidatorItem)this.Bands[i].Columns[j].Validators[k]
										).Value == ((Control)(BaseValidator)this.Page.Validators[
										this.validatorNumber]).ID)
									{
										ChangedCellPair tmpChangedCellPair;
										// GetChangedPostBackValue is called with the previously
										// returned cell, so the loop walks every changed value of
										// the column in turn. It stops when null is returned.
										while((tmpChangedCellPair =
												this.GetChangedPostBackValue											
												(this.Bands[i].Columns[j],
												cell))	!= null)
										{
											tmpCell = tmpChangedCellPair.Cell;

											// Must be set before Validate, because the validator
											// reads ValidationProperty again and gets this value
											// back through the early return above.
											this.tempValidationProperty = tmpChangedCellPair.ChangedValue;
											((BaseValidator)this.Page.Validators[this.validatorNumber]).Validate();
										
											// Failed cells are kept in invalidChangedCellPairs for
											// the rest of the pass. invalidCellPair also remembers
											// the last failing cell, which decides the value
											// returned for the band.
											if(!this.Page.Validators[this.validatorNumber].IsValid)
											{
												this.invalidChangedCellPairs.Add(tmpChangedCellPair);
												invalidCellPair = tmpChangedCellPair;
											}
											else if(this.Page.Validators[this.validatorNumber] is RequiredFieldValidator)
											{
												invalidCellPair = tmpChangedCellPair;
											}

											cell = tmpCell;
										}

									
									}
								}
							}
							// Reset the Validation property in case it is set above.
							this.tempValidationProperty = null;
							// Returns as soon as a band yields a matching pair, so later bands are
							// not examined on this read.
							if(invalidCellPair != null)
								return invalidCellPair.ChangedValue;
						}
					
							
					}
				}

				// When nothing matched and the current validator is a RequiredFieldValidator,
				// returns Boolean true. Per the summary above, true means the control is not
				// validated.
				if(this.Page.Validators != null && this.Page.Validators.Count>0
					&& this.validatorNumber < this.Page.Validators.Count
					&& this.Page.Validators[this.validatorNumber]!=null)
				{
					if(this.Page.Validators[this.validatorNumber] is RequiredFieldValidator)
					{
						return true;
					}
				}

				return null; 
			}
		}

		private BrowserLevel browser = BrowserLevel.Auto;
		private bool dropDownCombo = false;

		private StringBuilder renderedPostJavaScript = null;

		internal string sqlWhere = null;
		internal string sortOrder = null;


		#region Load on demand informations

		/// <summary>
		/// Load-on-demand bookkeeping. rowToExpand is a path of row indexes, and serverRowsLength
		/// stays -1 until a server row count is known.
		/// </summary>
		internal int[] rowToExpand = null;
		internal int serverRowsLength = -1;
		internal int rowToStart= 0; 
		internal int indexToStart= 0; 

		#endregion

		// Internal information about row selections and rows state.
		internal bool selRowsChanged		= false;
		internal bool selColsChanged		= false;
		internal bool selCellsChanged	= false;
		internal bool gridUpdated		= false;

		private bool needDataBind = false;

		/// <summary>
		/// Used to identify the XmlHttp request
		/// </summary>
		private bool isXmlHttpRequest = false;

		/// <summary>
		/// Gets or sets a flag to identify the XmlHttp request.
		/// </summary>
		[DefaultValue(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ] 
		[Browsable(false)]
		public bool IsXmlHttpRequest
		{
			get {return isXmlHttpRequest;}
			set {isXmlHttpRequest=value;}
		}

		private GridRendererBase renderer = null;
		private bool firstTimeInit = true;
		private Infragistics.WebUI.Shared.UltraLicense license = null;

		#region Constructor(s) and initialization method.

		/// <summary>
		/// Constructor
		/// </summary>
		public UltraWebGrid()
		{
			this.dataBinding = new DBBinding(this);
			this.PreRender += new EventHandler(this.PreRenderGrid);
			this.Init += new EventHandler(Control_Init);
			this.Load += new EventHandler(Control_Load);

#pragma warning disable 0618
			// Validates the license for every instance. The id constructor chains to this one, so
			// it validates once here and once more itself.
			this.license = System.ComponentModel.LicenseManager.Validate(typeof(Infragistics.WebUI.UltraWebGrid.UltraWebGrid), this) as Infragistics.WebUI.Shared.UltraLicense;
#pragma warning restore 0618

		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="id">Id of the grid.</param>
		public UltraWebGrid(string id):this()
		{
			this.ID = id;

#pragma warning disable 0618
			this.license = System.ComponentModel.LicenseManager.Validate(typeof(Infragistics.WebUI.UltraWebGrid.UltraWebGrid), this) as Infragistics.WebUI.Shared.UltraLicense;
#pragma warning restore 0618

			// Only the id constructor calls Initialize directly. The parameterless path relies on
			// Control_Init, and the bInitialized guard makes the second call a no-op.
			this.Initialize();
		}
		internal void Initialize()
		{
			// Initialize runs at most once per instance, so later changes to the ID do not rename
			// the layout.
			if(this.bInitialized)
				return;

			// This condition is needed for the cases that UltraWebGrid gets serialized
			// and then deserialized (e.g. control state).
			if(this.lo == null)
			{
				this.lo = new Infragistics.WebUI.UltraWebGrid.UltraGridLayout();
				this.resolver =  new StyleResolver(this.lo);
			}


			// The layout name is derived from UniqueID with ':' removed and '_' replaced by 'x'.
			// For example, "ctl0:Grid_1" becomes "ctl0Gridx1".
			this.lo.Name = this.UniqueID;

			this.lo.Name = this.lo.Name.Replace(":","");
			this.lo.Name = this.lo.Name.Replace("_","x");

			// This is here so layout can be serialized and rebuilt
			// without its ultragrid owner.
			//
			if(this.tempBands != null)
				this.lo.setBands(this.tempBands);

			if(this.tempRows != null)
				this.lo.Rows = this.tempRows;

			// Child objects get their back-reference to the layout, because they may have been
			// built without one.
			this.lo.Bands.lo = lo;

			if(this.lo.HasAddNewBox)
				this.lo.AddNewBox.lo = lo;

			if(this.lo.GroupByBox != null)
				this.lo.GroupByBox.lo = lo;

			// The layout always ends with at least one band. Code such as Columns and Rows.Band
			// indexes Bands[0] without checking.
			if(this.lo.Bands.Count == 0)
			{
				UltraGridBand ugb = new UltraGridBand();
				this.lo.Bands.Add(ugb);			
				this.lo.Rows.Band = ugb;
			}
		
			// Initialize bands
			//
			foreach(UltraGridBand ugb in this.lo.Bands)
			{
				ugb.Layout = this.lo;
				ugb.Columns.setBand(ugb);
				foreach(UltraGridColumn ugc in ugb.Columns)
					ugc.setPrimaryCollection(ugb.Columns);
			}

			this.lo.Grid = this;

			int temp = this.lo.Rows.Count;

			// Root rows always belong to the first band, whether that band was just created or
			// already existed.
			this.lo.Rows.Band = this.lo.Bands[0];

			// Pluggable renderers support at design time
			this.mRendererConsumer = new Infragistics.WebUI.UltraWebGrid.RendererConsumerBase();

			this.bInitialized = true;
		}



		#endregion
		
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);

			#region CalcManager
			// Registers with a calculation manager only if one was assigned before Init.
			// Control_Load also looks one up later.
			if (this.calcManager != null)
			{
				this.RegisterWithCalcManager();		
			}
			#endregion
		}

		private void Control_Init(object sender, EventArgs e)
		{
			Initialize();
		
			// The count is read once, so bands added during a column OnInit call are not
			// initialized in this loop.
			for(int i = 0, count = this.Bands.Count; i < count; ++i)
			{
				this.Bands[i].Columns.OnInit();
			}
		}

		private void Control_Load(object sender, EventArgs e)
		{
			// Xml load on demand requires an InitializeDataSource handler. Without one, loading
			// fails at once with an exception rather than later with empty child rows.
			if(this.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && !this.InitializeDataSourceHandled())
				throw new Exception(SR.GetString("LD_UltraGridLayout_LoadOnDemand_Xml_Settings"));

			this.FindCalcManagerAndRegisterWithIt();

			// Binds automatically only on the first request and only when no rows were declared.
			// Postbacks rebuild rows from state instead.
			if (!Page.IsPostBack && this.Rows.Count == 0)
			{
				// Forced Data Binding on Load
				bool forceDataBinding	= this.OnInitializeDataSource();

				if(!forceDataBinding)
					this.DataBind();
			}
		}

		#region IGetClientSideEvents interface

		object IGetClientSideEvents.GetClientSideEvents()
		{
			if(this.lo == null)
			{
				return null;
			}
			return this.lo.ClientSideEvents;
		}

		string IGetClientSideEvents.GetClientSideControlName()
		{
			return ID;
		}
		#endregion IGetClientSideEvents interface

		//LD_UltraWebGrid_P_DisplayLayout
		/// <summary>
		/// Description of layout and formatting of the entire grid, bands, columns, etc.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ] 
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true) ] 
		public UltraGridLayout DisplayLayout 
		{
			get{ return this.lo;}
			set
			{
				// Assigning a layout makes this grid its owner and replaces the resolver, so
				// styles are resolved from the new layout. A null value throws here.
				this.lo = value;
				lo.Grid = this;
				this.resolver = new StyleResolver(this.lo);
			} 
		}

		/// <summary>
		/// Override CssClass - This is only needed when migrating a V2 grid.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public override string CssClass
		{
			// The getter reads the layout without a null check, unlike the setter, so it needs a
			// layout to exist.
			get{ return this.lo.FrameStyle.CssClass;}
			set
			{
				if (this.lo != null)
					this.lo.FrameStyle.CssClass = value; 
			}
		}

		/// <summary>
		/// Is filtered on design time - it is not being used for Ultragrid.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			public override bool Enabled
		{
			// Always reports enabled and ignores assignment, so the base class never renders a
			// disabled state.
			get{return true;}
			set{}
		}

		/// <summary>
		/// Is filtered on design time - it is not being used for Ultragrid.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			public override string ToolTip
		{
			get{return "";}
			set{}
		}

		/// <summary>
		/// Is filtered on design time - it is not being used for Ultragrid.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			public override string AccessKey
		{
			get{return "";}
			set{}
		}

		/// <summary>
		/// Is filtered on design time - it is not being used for Ultragrid.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			public override string DataKeyField
		{
			get{return "";}
			set{}
		}

		//LD_UltraWebGrid_P_Browser
		/// <summary>
		/// Specifies the browser functionality to generate the grid HTML for.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_P_Browser")]
		[DefaultValue(typeof(BrowserLevel), "Auto") ]
		[NotifyParentProperty(true) ] 
		public BrowserLevel Browser 
		{
			get{ return this.browser;}
			set
			{
				// Any level other than Xml turns off features that need the Xml client. Xml load
				// on demand is reset to NotSet, and client-side column moving falls back to server
				// moving on the layout and on each band.
				if(value != BrowserLevel.Xml)
				{	
					if (this.DisplayLayout != null)
					{
						if (this.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml)
							this.DisplayLayout.LoadOnDemand = LoadOnDemand.NotSet;

						if(this.DisplayLayout.AllowColumnMovingDefault == AllowColumnMoving.OnClient)
							this.DisplayLayout.AllowColumnMovingDefault = AllowColumnMoving.OnServer;

						for(int i = 0; i < this.Bands.Count; ++i)
						{
							if(this.Bands[i].AllowColumnMoving == AllowColumnMoving.OnClient)
								this.Bands[i].AllowColumnMoving = AllowColumnMoving.OnServer;
						}
					}
				}
				// The new level is stored after the layout is adjusted, and the adjustment is not
				// undone when switching back to Xml.
				this.browser = value;
			} 
		}

		//LD_UltraWebGrid_P_BackColor
		/// <summary>
		/// The color of the UltraGrid
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_BackColor")]
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(PersistenceMode.InnerProperty),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true) ] 
		public override System.Drawing.Color BackColor 
		{
			get{ return this.lo.FrameStyle.BackColor;}
			set
			{ 
				this.lo.FrameStyle.BackColor = value;

				// RaiseComponentChanged method will say that document is modified(only for the grid).
				if (Site!=null && Site.DesignMode)
				{
					// Design-time only: marks the hosting document as modified so the designer
					// persists the new value.
					RaiseComponentChanged();
				}
			} 
		}

		//LD_UltraWebGrid_P_BorderColor
		/// <summary>
		/// The border color of the UltraGrid.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_BorderColor")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true) ] 
		public override System.Drawing.Color BorderColor 
		{
			get{ return this.lo.FrameStyle.BorderColor;}
			set
			{ 
				this.lo.FrameStyle.BorderColor = value;

				// RaiseComponentChanged method will say that document is modified(only for the grid).
				if (Site!=null && Site.DesignMode)
				{
					RaiseComponentChanged();
				}
			
			} 
		}

		//LD_UltraWebGrid_P_BorderStyle
		/// <summary>
		/// Specified the border style for the UltraGrid.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_BorderStyle")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true) ] 
		public override System.Web.UI.WebControls.BorderStyle BorderStyle 
		{
			get{ return this.lo.FrameStyle.BorderStyle;}
			set
			{ 
				this.lo.FrameStyle.BorderStyle = value;
				
				// RaiseComponentChanged method will say that document is modified(only for the grid).
				RaiseComponentChanged();
			} 
		}

		//LD_UltraWebGrid_P_BorderWidth
		/// <summary>
		/// Specified the border width for the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_BorderWidth")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true) ] 
		public override System.Web.UI.WebControls.Unit BorderWidth 
		{
			get{ return this.lo.FrameStyle.BorderWidth;}
			set
			{ 
				this.lo.FrameStyle.BorderWidth = value;

				// RaiseComponentChanged method will say that document is modified(only for the grid).
				if (Site!=null && Site.DesignMode)
				{
					RaiseComponentChanged();
				}
			}
		}

		//LD_UltraWebGrid_P_Font
		/// <summary>
		/// Font properties of the default UltraGrid style.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_Font")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ] 
		[NotifyParentProperty(true) ] 
		public override System.Web.UI.WebControls.FontInfo Font 
		{
			get{ return this.lo.FrameStyle.Font;}
		}

		//LD_UltraWebGrid_P_ForeColor
		/// <summary>
		/// Foreground color of the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_ForeColor")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true) ] 
		public override System.Drawing.Color ForeColor 
		{
			get{ return this.lo.FrameStyle.ForeColor;}
			set
			{ 
				this.lo.FrameStyle.ForeColor = value;
				
				// RaiseComponentChanged method will say that document is modified(only for the grid).
				if (Site!=null && Site.DesignMode)
				{
					RaiseComponentChanged();
				}

			} 
		}


		//LD_UltraWebGrid_P_CellPadding
		/// <summary>
		/// Gets and sets the width of padding around columns in pixels.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_CellPadding")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(0)]
		[NotifyParentProperty(true) ] 
		public override int CellPadding 
		{
			get{ return this.lo.CellPaddingDefault;}
			set
			{ 
				this.lo.CellPaddingDefault = value;
				RaiseComponentChanged();
			} 
		}

		//LD_UltraWebGrid_P_CellSpacing
		/// <summary>
		/// Gets and sets the width of spacing between columns in pixels.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_CellSpacing")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(0)]
		[NotifyParentProperty(true) ] 
		public override int CellSpacing 
		{
			get{ return this.lo.CellSpacingDefault;}
			set
			{ 
				this.lo.CellSpacingDefault = value;

				RaiseComponentChanged();
			} 
		}

		//LD_UltraWebGrid_P_HorizontalAlign
		/// <summary>
		/// Specifies the default HTML element horizontal alignment to use for the grid. 
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_HorizontalAlign")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true) ] 
		[DefaultValue(System.Web.UI.WebControls.HorizontalAlign.NotSet)]
			[Browsable(false)]
			public override System.Web.UI.WebControls.HorizontalAlign HorizontalAlign 
		{
			get{ return this.lo.FrameStyle.HorizontalAlign;}
			set
			{ 
				this.lo.FrameStyle.HorizontalAlign = value;

				RaiseComponentChanged();
			} 
		}

		//LD_UltraWebGrid_P_UltraGridLines
		/// <summary>
		/// Gets or sets the default line style for the UltraGrid.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_UltraGridLines")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true) ] 
		[DefaultValue(UltraGridLines.Both)]
			[Browsable(false)]
			public UltraGridLines GridLines 
		{
			get{ return this.lo.GridLinesDefault;}
			set{ this.lo.GridLinesDefault = value;} 
		}

		//LD_UltraWebGrid_P_Rows
		/// <summary>
		/// Represents the default set of rows to use when the grid is in flat mode and it's data is set implicitly.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_Rows")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue("")] 
		public RowsCollection Rows
		{
			get
			{
				if(this.lo == null)
				{
					// Before a layout exists, rows go into a temporary collection that Initialize
					// later moves into the layout. Repeated reads return the same collection.
					if (this.tempRows == null)
						this.tempRows = new RowsCollection();

					return this.tempRows;
				}
				else
					return this.lo.Rows;
			}
		}

		//LD_UltraWebGrid_P_Columns
		/// <summary>
		/// Gets a ColumnsCollection for the UltraWebGrid. This collection is only used when the UltraWebGrid is in flat mode.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_Columns")]
		[Editor(typeof(ColumnsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[LocalizedCategory("LC_Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnsCollection Columns
		{
			// Flat mode uses the first band's columns. This requires a layout with at least one
			// band, which Initialize guarantees.
			get { return this.lo.Bands[0].Columns; }
		}

		//LD_UltraWebGrid_P_Bands
		/// <summary>
		/// Gets a BandsCollection. These bands are essentially top level grid-tables in your database
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_Bands")]
		[Editor(typeof(BandsEditor),typeof(System.Drawing.Design.UITypeEditor))] 
		[DefaultValue("")]
		[LocalizedCategory("LC_Data")]
		public BandsCollection Bands
		{
			get
			{
				if(this.lo == null)
				{
					// Same deferral as Rows: bands are held in tempBands until Initialize calls
					// setBands.
					if (this.tempBands == null)
						this.tempBands = new BandsCollection();
					return this.tempBands;
				}
				else
					return this.lo.Bands;
			}
		}

		//LD_UltraWebGrid_P_Height
		/// <summary>
		/// Height of the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_Height")]
		[LocalizedCategory("LC_Layout")]
		[NotifyParentProperty(true) ] 
		public override System.Web.UI.WebControls.Unit Height
		{
			get{ return this.lo.FrameStyle.Height;}
			set
			{
				// Assignments made before a layout exists are dropped without an error.
				if (this.lo != null)
					this.lo.FrameStyle.Height = value;

				if (Site!=null && Site.DesignMode)
				{
					RaiseComponentChanged();
				}
			}
		}

		//LD_UltraWebGrid_P_Width
		/// <summary>
		/// Width of the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_P_Width")]
		[LocalizedCategory("LC_Layout")]
		[NotifyParentProperty(true) ] 
		public override System.Web.UI.WebControls.Unit Width
		{
			get{ return this.lo.FrameStyle.Width;}
			set
			{
				if (this.lo != null)
					this.lo.FrameStyle.Width = value;

				if (Site!=null && Site.DesignMode)
				{
					RaiseComponentChanged();
				}
			}
		}

		/// <summary>
		/// Specifies if the drop down list editor for the combo box element will be in drop down mode or not. 
		/// If value is provided the value is used against the((Prefix)) renderer directlly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			[NotifyParentProperty(true)]
			[DefaultValue(false)]
			public bool DropDownCombo
		{
			get
			{
				return this.dropDownCombo;
			}
			set
			{
				this.dropDownCombo = value;
			}
		}


		// CLIENT SIDE SERIALIZATION SUPPORT
		/// <summary>
		/// Indication that we should renderer XML background client side information in the
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			[DefaultValue(false)]
			[NotifyParentProperty(true)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public StringBuilder RenderedPostJavaScript
		{
			get{ return this.renderedPostJavaScript;}
			set{ this.renderedPostJavaScript = value;}
		}




		//LD_UltraWebGrid_P_JavaScriptFileName
		/// <summary>
		/// Gets and sets default - relative path to the JavaScript file for the control. 
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileName")]
		[LocalizedCategory("LC_JavaScript")]
		[DefaultValue("/ig_common/20051/scripts/ig_WebGrid.js") ] 
		[NotifyParentProperty(true) ] 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string JavaScriptFileName
		{
			get {return this.lo.JavaScriptFileName;}
			set 
			{
				this.lo.JavaScriptFileName = value;

				if (Site!=null && Site.DesignMode)
				{
					RaiseComponentChanged();
				}
			}
		}

		#region Support for client side and post back

		internal string _value = "";
		internal System.Xml.XmlDocument _valueXml	=	null;
		private string _eventArguments ="";

		private bool bInsidePageChange = false;

		private Infragistics.WebUI.CalcEngine.IUltraCalcManager calcManager = null;   
		private Infragistics.WebUI.CalcEngine.IUltraCalcManager lastCalcManagerGridRegisteredTo = null;

		private object mTag = null;
		#endregion
	}
}
