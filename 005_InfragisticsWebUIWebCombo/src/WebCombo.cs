using System;
using System.Text;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Util.Serialization;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebCombo
{
    /// <summary>
	/// This is a server control that renders an editable drop down combo box that contains a list of values retrieved from a database.  
	/// The user can expand the drop down and select a desired value that is to be sent back to the server for use in another operation.
	/// </summary>
    [ToolboxData("<{0}:WebCombo runat=server></{0}:WebCombo>")]
    [ToolboxBitmap(typeof(WebCombo))]
    [Designer("Infragistics.WebUI.WebCombo.Design.WebComboDesigner, Infragistics.WebUI.WebCombo.v5.1.Design, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[UltraLicense("UltraWebGrid")]
	[System.ComponentModel.LicenseProvider( typeof(Infragistics.WebUI.Shared.UltraLicenseProvider))]
	[Infragistics.WebUI.Design.IntellisenseTargetNamespace("http://schemas.vendor.example/ASPNET/WebControls/WebCombo")]
    [DefaultProperty("DropDownLayout")]
	[DefaultEvent("SelectedRowChanged")]
    public class WebCombo : WebControl, IPostBackDataHandler, IPostBackEventHandler, INamingContainer, Infragistics.WebUI.Shared.IUltraLicensedComponent, Infragistics.WebUI.Shared.IProvidesEmbeddableEditor, IGetClientSideEvents, ICanDropDown, IProvideDesignTimeHtml, ISupportPresetSerialization, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant
	{
		#region Private Instance Members

		private XmlDocument filterDoc = null;

		internal RenderProps rp = null;
		internal String prompt = "";
		private DropDownLayout _layout = null;
		private Infragistics.WebUI.Shared.UltraLicense license = null;
        private string _value = "";
		private ComboRendererBase renderer = null;

        #endregion //Private Instance Members

		#region Preset Serialization

		/// <summary>
		/// The preset mask is read once from an embedded resource and cached. A missing resource
		/// returns null without caching, and a load failure is swallowed, leaving the cache null so
		/// the next call tries again.
		/// </summary>
		XmlDocument ISupportPresetSerialization.FilterDocument
		{
			get
			{
				if (filterDoc != null)
					return filterDoc;

				XmlDocument doc = null;
				Stream stream = null;
				XmlTextReader reader = null;
				try
				{
					stream = typeof(WebCombo).Assembly.GetManifestResourceStream("Infragistics.WebUI.WebCombo.WebComboPresetMask.xml");
					if (stream == null)
						return null;
					reader = new XmlTextReader(stream);
					// Clearing the resolver stops the reader from fetching external entities or
					// DTDs referenced by the mask document.
					reader.XmlResolver = null;
					doc = new XmlDocument();
					doc.Load(reader);
					filterDoc = doc;
				}
				catch (Exception)
				{
				}
				finally
				{
					if (reader != null)
						reader.Close();
					reader = null;
					if (stream != null)
						stream.Close();
					stream = null;
				}
				return filterDoc;
			}
		}

		/// <summary>
		/// Saves the preset settings of the control to the specified file.
		/// </summary>
		public void SavePreset(string filePath, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset((ISupportPresetSerialization)this, filePath, name, desc, presetType);
		}

		/// <summary>
		/// Saves the preset settings of the control to the specified writer.
		/// </summary>
		public void SavePreset(TextWriter xtw, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset((ISupportPresetSerialization)this, xtw, name, desc, presetType);
		}

		/// <summary>
		/// Saves the preset settings of the control to the specified stream.
		/// </summary>
		public void SavePreset(Stream stream, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset((ISupportPresetSerialization)this, stream, name, desc, presetType);
		}

		/// <summary>
		/// Loads preset settings from the specified file.
		/// </summary>
		public void LoadPreset(string filePath, bool reset)
		{
			Serializer.LoadPreset((ISupportPresetSerialization)this, filePath, reset);
		}

		/// <summary>
		/// Loads preset settings from the specified stream.
		/// </summary>
		public void LoadPreset(Stream xtw, bool reset)
		{
			Serializer.LoadPreset((ISupportPresetSerialization)this, xtw, reset);
		}

		/// <summary>
		/// Loads preset settings from the specified reader.
		/// </summary>
		public void LoadPreset(TextReader xtw, bool reset)
		{
			Serializer.LoadPreset((ISupportPresetSerialization)this, xtw, reset);
		}

		#endregion Preset Serialization

        #region Constructor

        /// <summary>
		/// Constructor for the WebCombo Class
		/// </summary>
		public WebCombo() : base() 
		{
			// initialize RenderProps
			rp = new RenderProps();

			// initialize DropDownLayout
			_layout = new DropDownLayout(rp);

			license = System.ComponentModel.LicenseManager.Validate(typeof(WebCombo), this) as Infragistics.WebUI.Shared.UltraLicense;
		}

		#endregion //Constructor

		#region Properties

		#region Standard Properties

        /// <summary>
        /// Returns or sets the object used to apply styles to the web control.
        /// </summary>
        protected override System.Web.UI.WebControls.Style CreateControlStyle()
        {
            // The control's style is the one kept in RenderProps, so Width, Height and colors set
            // on the control and on rp.Style are the same object.
            return rp.Style;
        }

		public override void Dispose()
		{
            // The license is released once and the field cleared so a second Dispose does not
            // dispose it again.
            if (license != null)
            {
                license.Dispose();
                license = null;
            }
			base.Dispose ();
		}

		Infragistics.WebUI.Shared.UltraLicense Infragistics.WebUI.Shared.IUltraLicensedComponent.License
		{
			get
			{
				return this.license;
			}
		}
	
		/// <summary>
		/// Provides access to a &quot;virtual&quot; about box that displays version information in the Visual Studio property panel.
		/// </summary>
		[LocalizedCategory("LC_Design")]
		[LocalizedDescription("LD_WebCombo_P_Aboutgetreturn")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ParenthesizePropertyName(true)]
		[Editor("Infragistics.WebUI.Shared.AboutDialogEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public object About 
		{ 
			get 
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the complete version number for this control.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Version 
		{ 
			get 
			{
				object version = ViewState["Version"];
				return version == null ? null : (string)version;
			} 
			set
			{
				ViewState["Version"] = value;
			} 
		}

		object IGetClientSideEvents.GetClientSideEvents()
		{
			if (this.rp == null)
				return null;
			
			return this.rp.ClientSideEvents;
		}
		
		string IGetClientSideEvents.GetClientSideControlName()
		{
			return this.ID;
		}

		#endregion Standard Properties

		#region SelectedRow and SelectedIndex

		/// <summary>
		/// Returns the <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow"/> currently displayed in the main body of the control.  This
		/// property is read only.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_SelectedRow")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Infragistics.WebUI.UltraWebGrid.UltraGridRow SelectedRow
		{
			get 
			{
				return rp.SelectedRow;
			}
			set 
			{
				rp.SelectedRow = value;
				// Child controls must exist before the inner grid is touched; rp.grid is only
				// created in CreateChildControls.
				this.EnsureChildControls();
				rp.grid.DisplayLayout.SelectedRows.Clear();
				rp.grid.DisplayLayout.SelectedRows.Add(value);

				// now test and see if there is a row and cell both SelectedRow and SelectedCell
				if (this.SelectedCell != null)
				{
					DisplayValue = this.SelectedCell.Text;
				}
			}
		}

		/// <summary>
		/// Returns the index of the <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow"/> currently displayed in the main body of the control. This
		/// property is read only.
		/// </summary>
		[DefaultValue(-1)]
		[LocalizedDescription("LD_WebCombo_P_SelectedIndex")]
		[LocalizedCategory("LC_Data")]
		public int SelectedIndex
		{

			get 
			{
				return rp.SelectedIndex;
			}
			set 
			{
				rp.SelectedIndex = value;
				this.EnsureChildControls();
				// Rows[value] is read before any check, so -1 or an index past the end goes
				// straight to the grid's indexer; DisplayValue is cleared before the row test so a
				// missing row leaves no stale text.
				UltraGridRow row = rp.grid.Rows[value];
				rp.SelectedRow = row;

				rp.grid.DisplayLayout.SelectedRows.Clear();
				this.DisplayValue = null;
				if (row != null)
				{
					rp.grid.DisplayLayout.SelectedRows.Add(row);

					// now test and see if there is a row and cell both SelectedRow and SelectedCell
					if (this.SelectedCell != null)
					{
						DisplayValue = this.SelectedCell.Text;
					}
				}
			}
		}
		#endregion SelectedRow and SelectedIndex

		#region SelectedCell

		// SelectedCell
		/// <summary>
		/// Returns the <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridCell"/> corresponding to the column specified in the <see cref="DataTextField"/> property in the current
		/// <see cref="SelectedRow"/>.  This property is read only.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_SelectedCell")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Infragistics.WebUI.UltraWebGrid.UltraGridCell SelectedCell
		{
			get 
			{
				UltraGridCell cell = null;
				UltraGridRow row = rp.SelectedRow;
				if (row == null)
					return null;
				// With no DataTextField the first cell stands in as the text cell. FromKey may
				// yield null when the key names no column.
				if (rp.DataTextField != null && rp.DataTextField.Length > 0)
				{
					cell = row.Cells.FromKey(rp.DataTextField);
				}
				else
				{
					cell = row.Cells[0];
				}
				return cell;
			}
		}

		#endregion SelectedCell

		#region ComboTypeAhead

		/// <summary>
		/// Returns or sets a value indicating if automatic text completion is enabled.  The allowable values can be found
		/// in the enumeration <see cref="TypeAhead"/>.  The default is Extended.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_ComboTypeAhead")]
		[DefaultValue(TypeAhead.Extended)]
		[LocalizedCategory("LC_Behavior")]
		public TypeAhead ComboTypeAhead
		{
			get 
			{
				return rp.ComboTypeAhead;
			}
			set 
			{
				rp.ComboTypeAhead = value;
			}
		}
		#endregion ComboTypeAhead

		#region Editable

		/// <summary>
		/// A boolean flag that indicates if the user can enter text into the text display area of the WebCombo.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_Editable")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		public bool Editable
		{
			get { return rp.Editable; }
			set
			{
				rp.Editable = value;
			}
		}
		#endregion Editable

		#region SelForeColor

		/// <summary>
		/// Returns or sets the text foreground color for the main text display area when the text is selected.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_SelForeColor")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(typeof(Color), "White")]
		public Color SelForeColor
		{
			get { return rp.SelForeColor; }
			set
			{
				rp.SelForeColor = value;
			}
		}
		#endregion SelForeColor

		#region SelBackColor

		/// <summary>
		/// Returns or sets the text background color for the main text display when the text is selected.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_SelBackColor")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(typeof(Color), "DarkBlue")]
		public Color SelBackColor
		{
			get { return rp.SelBackColor; }
			set 
			{
				rp.SelBackColor = value;
			}
		}
		#endregion SelBackColor

		#region CompactRendering

		/// <summary>
		/// Returns or sets a value indicating whether the dropdown grid is rendered in compact form.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_CompactRendering")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		public bool CompactRendering
		{
			get { return rp.CompactRendering; }
			set
			{
				this.EnsureChildControls();
				rp.grid.DisplayLayout.CompactRendering = value;
				rp.CompactRendering = value;
			}
		}
		#endregion CompactRendering

		#region DropImages

		#region DropImage1
		/// <summary>
		/// The image used for one of the combo expansion expand button images
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DropImage1")]
		[LocalizedCategory("LC_Images")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(UITypeEditor))]
		[DefaultValue("/ig_common/images/ig_cmboDown1.bmp")]
		public string DropImage1
		{
			get { return rp.DropImage1; }
			set 
			{
				rp.DropImage1 = value;
			}
		}
		#endregion DropImage1

		#region DropImage2
		/// <summary>
		/// The image used for one of the combo expansion expand button images
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DropImage2")]
		[LocalizedCategory("LC_Images")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(UITypeEditor))]
		[DefaultValue("/ig_common/images/ig_cmboDown2.bmp")]
		public string DropImage2
		{
			get { return rp.DropImage2; }
			set 
			{
				rp.DropImage2 = value;
			}
		}
		#endregion DropImage2

		#region DropImageXP1

		/// <summary>
		/// The image used for one of the combo expansion expand button images
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DropImageXP1")]
		[LocalizedCategory("LC_Images")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(UITypeEditor))]
		[DefaultValue("/ig_common/images/ig_cmboDownXP1.bmp")]
		public string DropImageXP1
		{
			get { return rp.DropImageXP1; }
			set 
			{
				rp.DropImageXP1 = value;
			}
		}
		#endregion DropImageXP1

		#region DropImageXP2
		/// <summary>
		/// The image used for one of the combo expansion expand button images.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DropImageXP2")]
		[LocalizedCategory("LC_Images")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(UITypeEditor))]
		[DefaultValue("/ig_common/images/ig_cmboDownXP2.bmp")]
		public string DropImageXP2
		{
			get { return rp.DropImageXP2; }
			set 
			{
				rp.DropImageXP2 = value;
			}
		}
		#endregion DropImageXP2
		#endregion DropImages

        #region JavaScript

        #region JavaScriptFileName
		/// <summary>
		/// Gets or sets the URL that locates the resource "ig_webcombo.js"  This resource contains the client side code that enables the drop down. 
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_JavaScriptFileName")]
		[LocalizedCategory("LC_JavaScript")]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(WebCombo.JavaScriptFileNameDefault)]
		public string JavaScriptFileName
		{
			get { return rp.JavaScriptFileName; }
			set
			{
				rp.JavaScriptFileName = value;
			}
		}
		#endregion JavaScriptFileName

		#region JavaScriptFileNameCommon
		/// <summary>
		/// Gets or sets the URL that locates the resource "ig_shared.js". This URL is used by all web controls of the suite to share
		/// code for purposes such as finding the size and location of elements on a page.
		/// </summary>
        [LocalizedDescription("LD_WebCombo_P_JavaScriptFileNameCommon")]
		[LocalizedCategory("LC_JavaScript")]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(WebCombo.JavaScriptFileNameCommonDefault)]
		public string JavaScriptFileNameCommon
		{
			get { return rp.JavaScriptFileNameCommon; }
			set 
			{
				rp.JavaScriptFileNameCommon = value;
			}
		}
		#endregion JavaScriptFileNameCommon

		internal const string JavaScriptFileNameDefault = "/ig_common/20051/scripts/ig_webcombo3_1.js";
		internal const string JavaScriptFileNameCommonDefault = "/ig_common/20051/Scripts/ig_shared.js";
		internal const string JS_FileNameDef = "ig_webcombo3_1.js";

        #endregion JavaScript

        #region ExpandEffects
        /// <summary>
        /// Defines a set of properties dealing with how the drop down list is displayed.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_WebCombo_P_ExpandEffects")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		public ExpandEffects ExpandEffects
		{
			get
			{
				return rp.ExpandEffects;
			}
			set
			{
				rp.ExpandEffects = value;
			}
		}

		#endregion ExpandEffects

		#region Rows
		/// <summary>
		/// Returns the rows contained in the <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridBand"/>.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_Rows")]
		[LocalizedCategory("LC_Data")]
        [Editor(typeof(Infragistics.WebUI.UltraWebGrid.RowsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public RowsCollection Rows
		{
			get 
			{
				this.EnsureChildControls();
				return rp.grid.Rows;
			}
		}
		#endregion Rows

		#region ClientSideEvents

        /// <summary>
        /// Contains the client-side event handlers of the <see cref="WebCombo"/>.
        /// </summary>
        [LocalizedDescription("LD_WebCombo_P_ClientSideEvents")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
        public ClientSideEvents ClientSideEvents
        {
            get { return rp.ClientSideEvents; }
            set
            {
                rp.ClientSideEvents = value;
            }
        }
        #endregion ClientSideEvents

        #region Columns

        /// <summary>
		/// Returns the columns contained in the <see cref="UltraGridBand"/>.
		/// </summary>
        [LocalizedDescription("LD_WebCombo_P_Columns")]
		[LocalizedCategory("LC_Data")]
        [Editor(typeof(Infragistics.WebUI.UltraWebGrid.ColumnsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public ColumnsCollection Columns
		{
			get 
			{
				this.EnsureChildControls();
				return rp.grid.Bands[0].Columns;
			} 
		}

		#endregion Columns

		#region DropDownLayout
		/// <summary>
		/// Points to the DropDownLayout sub-object that defines some display properties pertaining to the dropdown area.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DropDownLayout")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DropDownLayout DropDownLayout
		{
			get
			{
				this.EnsureChildControls();
				return _layout;
			}
		}
		#endregion DropDownLayout

		#endregion Properties

		#region Methods

		#region ProvidesEmbeddableProperty methods

		string IProvidesEmbeddableEditor.EditorID
		{
			get { return this.ID; }
		}

		string IProvidesEmbeddableEditor.EditorClientID
		{
			get 
			{
				string sID = this.UniqueID;
				sID = sID.Replace(":", "");
				sID = sID.Replace("_", "x");
				return sID;
			}
		}

		/// <summary>
		/// The value column wins over the text column, and the first column is the fallback when
		/// neither is set. A null result means editing of any type is allowed.
		/// </summary>
		private string GetDataType()
		{
			UltraGridColumn col = null;
			if (this.DataValueField != null && this.DataValueField.Length > 0)
			{
				col = rp.grid.Columns.FromKey(this.DataValueField);
			}
			else if (this.DataTextField != null && this.DataTextField.Length > 0)
			{
				col = rp.grid.Columns.FromKey(this.DataTextField);
			}
			else
			{
				col = rp.grid.Columns[0];
			}
			if (col != null)
				return col.DataType;
			return null;
		}

        bool IProvidesEmbeddableEditor.CanEditType(System.Type type)
        {
			string dt = this.GetDataType();
			// When no column data type is known every type is accepted; otherwise only an exact
			// type match is.
			if (dt != null && dt.Length > 0)
			{
				if (type == System.Type.GetType(dt))
					return true;
				return false;
			}
			return true;
        }

        bool IProvidesEmbeddableEditor.CanRenderType(System.Type type)
        {
			return ((IProvidesEmbeddableEditor)this).CanEditType(type);
        }

        string IProvidesEmbeddableEditor.RenderValue(object value)
		{
			
			System.Type type = System.Type.GetType(this.GetDataType());
			if (!System.ComponentModel.TypeDescriptor.GetConverter(type).CanConvertTo(value.GetType()))
			{
				return String.Empty;
			}
			object outV = System.ComponentModel.TypeDescriptor.GetConverter(type).ConvertTo(value, type);
			if (outV != null && ((IProvidesEmbeddableEditor)this).CanRenderType(outV.GetType()))
			{
				Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid = rp.grid;
				string texField = this.DataTextField;
				string valField = this.DataValueField;
				// A non-null but empty DataValueField still takes the first branch, so the text
				// column is used only when the value field is null.
				UltraGridColumn valcol = null;
				if (valField != null)
					valcol = grid.Bands[0].Columns.FromKey(valField);
				else if (texField != null)
					valcol = grid.Bands[0].Columns.FromKey(texField);
				if (valcol == null)
					valcol = grid.Bands[0].Columns[0];

				for (int i = 0; i < grid.Rows.Count; i++)
				{
					try
					{
						// The first row whose value cell equals the converted value supplies the
						// text; null is returned when no row matches.
						if (outV != null && outV.Equals(grid.Rows[i].GetCellValue(valcol)))
						{
							UltraGridColumn tcol = grid.Bands[0].Columns.FromKey(texField);
							return grid.Rows[i].GetCellText(tcol);
						}
					}
					catch(Exception ex)
					{
						// Any failure while reading a row, such as a text key that names no
						// column, is reported as a configuration error and the original exception
						// is dropped.
						throw new Exception("WebCombo DisplayTextField or DataValueField is not correctly configured.  Check WebCombo ValueList settings.");
					}
					
				}
			}
			return null;
        }

		#endregion ProvidesEmbeddableProperty methods

		#region Overriden WebControl Methods

		#region SelectedRowChanged

		/// <summary>
		/// Event fires when the main body of the control is updated with a new <see cref="UltraGridRow"/>.
		/// </summary>
		public event SelectedRowChangedEventHandler SelectedRowChanged;


		#endregion SelectedRowChanged

		#region GridEventHandlers

		/// <summary>
		/// Delegate called when a row is initialzed on the client.
		/// </summary>
		/// <param name="sender">The object that raised the event</param>
		/// <param name="e">A System.EventArgs encapsualting the information for the available for the event.</param>
		[LocalizedDescription("LD_WebCombo_E_InitializeRow")]
		[LocalizedCategory("LC_Initialization")]
		public event InitializeRowEventHandler InitializeRow;

		/// <summary>
		/// Delegate called when the footer area is initialised on the client.
		/// </summary>
		/// <param name="sender">The object that raised the event</param>
		/// <param name="e">A System.EventArgs encapsualting the information for the available for the event.</param>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_WebCombo_E_InitializeFooter")]
		public event InitializeFooterEventHandler InitializeFooter;


		/// <summary>
		/// Delegate called when a layout (one ore more rows) are initialized in the clien.
		/// </summary>
		/// <param name="sender">The object that raised the event</param>
		/// <param name="e">A System.EventArgs encapsualting the information for the available for the event.</param>
		[LocalizedDescription("LD_WebCombo_E_InitializeLayout")]
		[LocalizedCategory("LC_Initialization")]
		public event InitializeLayoutEventHandler InitializeLayout;

		/// <summary>
		/// This event handler is called when the grid raised the InitializeRow event on the
		/// server and not when weare on the client.
		/// </summary>
		/// <param name="sender">The object that raised the event</param>
		/// <param name="e">A System.EventArgs encapsualting the information for the available for the event.</param>
		internal void GridInitializeRowHandler(object sender, RowEventArgs rowEventArgs)
		{
			if (this.InitializeRow != null)
				this.InitializeRow(this, rowEventArgs);
		}


		/// <summary>
		/// This event handler is called when the grid raised the InitializeFooter event on the
		/// server and not when weare on the client.
		/// </summary>
		/// <param name="sender">The object that raised the event</param>
		/// <param name="e">A System.EventArgs encapsualting the information for the available for the event.</param>
		internal void GridInitializeFooterHandler(object sender, FooterEventArgs footerEventArgs)
		{
			if (this.InitializeFooter != null)
				this.InitializeFooter(this, footerEventArgs);
		}


		/// <summary>
		/// This event handler is called when the grid raised the InitializeLayout event on the
		/// server and not when weare on the client.
		/// </summary>
		/// <param name="sender">The object that raised the event</param>
		/// <param name="e">A System.EventArgs encapsualting the information for the available for the event.</param>
		internal void GridInitializeLayoutHandler(object sender, LayoutEventArgs layoutEventArgs)
		{
			if (this.InitializeLayout != null)
				this.InitializeLayout(this, layoutEventArgs);
		}
		#endregion GridEventHandlers

		#region IPostBackEventHandler Methods
		/// <summary>
		/// Invoked when a form is submitted.  Handles events raised from the client.
		/// </summary>
		/// <param name="eventArgument">String containing event information.</param>
		public void RaisePostBackEvent(String eventArgument)
		{
            // The argument is expected as exactly two parts joined by the 0x02 character: an
            // action name and a row index. Any other shape is ignored silently.
            string[] splitdata = eventArgument.Split('\x02');
            if (splitdata == null)
                return;
            if (splitdata.Length != 2)
                return;
            string action = splitdata[0];
            if (action == "AfterSelChange")
            {
				UltraGridRow row = null;
                int selIndex = System.Convert.ToInt32(splitdata[1]);
                if (selIndex != -1)
                {
                    row = rp.grid.Rows[selIndex];
                    this.SelectedRow = row;
                    this.SelectedIndex = row.Index;
                    rp.grid.DisplayLayout.SelectedRows.Clear();
                    rp.grid.DisplayLayout.SelectedRows.Add(row);
                }

            }
		}

		#endregion IPostBackEventHandler Methods

		#region IPostBackDataHandler Methods

		/// <summary>
		/// Populates the postback data, if any, and returns a flag indicating if data has changed.
		/// </summary>
		/// <param name="postDataKey"></param>
		/// <param name="values"></param>
		public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection values)
		{
			// The field name is derived from UniqueID the same way as in OnPreRender and
			// EditorClientID: colons removed, underscores turned into 'x'. For example
			// "Form1:Combo_1" becomes "Form1Combox1". All three must stay in step or the posted
			// value is not found.
			rp.Name = this.UniqueID;
            rp.Name = rp.Name.Replace(":", "");
            rp.Name = rp.Name.Replace("_", "x");
			_value = values[rp.Name];
			// A missing or empty posted value reports no change, so RaisePostDataChangedEvent is
			// not called and _value is not split.
			if (_value != null && _value.Length > 0)
				return true;
			return false;

		}

		/// <summary>
		/// Raises a change event if the posted data is different from last post.
		/// </summary>
		public virtual void RaisePostDataChangedEvent()
		{
            int index;
            String postedText;
            UltraGridRow row = null;
        
            // The posted value has two accepted shapes: one part is plain text to match against
            // the text column, four parts separated by 0x02 carry an action, a row index and the
            // text in the fourth part. Any other count throws.
            string[] arr = new string[] {""},postedParts = _value.Split('\x02');
            if (postedParts.Length == 1)
            {
                postedText = postedParts[0];
                arr[0] = "Select";
                int textColumnIndex = 0;
                if (this.DataTextField != null)
                    textColumnIndex = this.Columns.FromKey(this.DataTextField).Index;
                foreach (UltraGridRow grow in this.Rows)
                {
                    if (grow.Cells[textColumnIndex].Text == postedText)
                    {
                        row = grow;
                        break;
                    }
                }
            }
            else if (postedParts.Length == 4)
            {
				arr[0] = postedParts[0];
                index = System.Convert.ToInt32(postedParts[1]);
                postedText = postedParts[3];
                row = rp.grid.Rows[index];
                
            }
            else
            {
				throw new Exception(Infragistics.WebUI.Shared.SR.GetString("LE_V2_Exception_1"));
            }

			// The row found by index is kept only when no text column is configured, the column is
			// absent, or the row's text still matches the posted text; otherwise the text is
			// looked up instead, so a stale index cannot select a row whose text differs.
			if (row != null && (this.rp.DataTextField == null || this.rp.DataTextField.Length == 0 || row.Band.Columns.FromKey(this.rp.DataTextField) == null || row.GetCellText(row.Band.Columns.FromKey(this.rp.DataTextField)) == postedText))
            {
                this.SelectedRow = row;
                this.SelectedIndex = row.Index;
                rp.grid.DisplayLayout.SelectedRows.Clear();
                rp.grid.DisplayLayout.SelectedRows.Add(row);
            }
			else if (this.rp.DataTextField != null && this.rp.DataTextField.Length >= 0)
			{
				UltraGridCell cell = this.FindByText(postedText);
				if (cell != null)
				{
					this.SelectedRow = cell.Row;
					this.SelectedIndex = cell.Row.Index;
				}
				else
				{
					this.SelectedRow = null;
					this.SelectedIndex = -1;
				}
			}
			
			// With one row or none, the posted text does not replace the displayed value.
			if (this.Rows.Count > 1)
				this.rp.DisplayValue = postedText;

			UltraGridCell mycell = this.SelectedCell;

			// cell is not necessary for this event, and may be null in which case does not cause problems
            if (arr[0] == "Select")
            {
                this.OnSelectedRowChanged(row, mycell);
            }

		}

		/// <summary>
		/// Raises the SelectedRowChanged event.
		/// </summary>
		/// <param name="row">The row that is selected</param>
		public virtual void OnSelectedRowChanged(UltraGridRow row, UltraGridCell cell)
		{
			if (SelectedRowChanged != null)
				SelectedRowChanged(this, new SelectedRowChangedEventArgs(row, cell));
		}

		#endregion IPostBackDataHandler Methods

		#region DataBind and Grid Specific Methods

		/// <summary>
		/// Binds the data source to the server control and all its child controls.
		/// </summary>
		public override void DataBind()
		{
            // The grid must exist before binding; the view state is tracked before DataBind so
            // bound changes are saved, and ChildControlsCreated is set so the grid is not rebuilt
            // afterwards, which would drop the bound rows.
            this.EnsureChildControls();
			base.OnDataBinding(EventArgs.Empty);

			this.TrackViewState();

			if (this.DataSource != null)
			{
				rp.grid.DataBind();
				AddPrompt();
			}
			
			
			this.ChildControlsCreated = true;
		}

		/// <summary>
		/// Adds a header row to the gird based on the ValueList.Prompt properties.
		/// </summary>
		internal void AddPrompt()
		{
			if (rp == null)
				return;
			if (rp.grid == null)
				return;
			// An empty prompt is taken from the parent grid column's value list only when this
			// combo carries the ParentWebGridId and ParentColumnIndex attributes set for a column
			// editor.
			if (prompt.Length == 0)
			{
				String parentGridId = this.Attributes["ParentWebGridId"];
				String parentBandIndex = this.Attributes["ParentBandIndex"];
				String parentColumnIndex = this.Attributes["ParentColumnIndex"];
				if (parentGridId == null || parentColumnIndex == null)
					return;  // combo control was not created by a column, it was not dynamically created
				// If parsing fails the indexes stay -1 and are passed to the band and column
				// lookups as they are.
				int bandIndex = -1;
				int colIndex = -1;
				try
				{
					bandIndex = int.Parse(parentBandIndex);
					colIndex = int.Parse(parentColumnIndex);
				}
				catch (System.ArgumentNullException)
				{ 
				}
				catch (System.FormatException)
				{ 
				}
				catch (System.OverflowException)
				{ 
				}
				Infragistics.WebUI.UltraWebGrid.UltraWebGrid ultraGrid = GetGridById(parentGridId);
				if (ultraGrid == null || ultraGrid.Bands[bandIndex] == null || ultraGrid.Bands[bandIndex].Columns[colIndex] == null || !ultraGrid.Bands[bandIndex].Columns[colIndex].HasValueList ||
					ultraGrid.Bands[bandIndex].Columns[colIndex].ValueList.Prompt == null || ultraGrid.Bands[bandIndex].Columns[colIndex].ValueList.Prompt.Length == 0)
					return;
				prompt = ultraGrid.Bands[bandIndex].Columns[colIndex].ValueList.Prompt;
			}
			int index = 0;
			if (this.DataTextField != null && rp.grid.Columns.FromKey(this.DataTextField) != null)
			{
				index = rp.grid.Columns.FromKey(this.DataTextField).Index;
			}
			// The prompt row is inserted at the top only when the first row does not already hold
			// the prompt text, so repeated binds do not stack prompt rows.
			if (rp.grid.Rows.Count == 0 || rp.grid.Rows[0].Cells[index].Value == null || rp.grid.Rows[0].Cells[index].Value.ToString() != prompt)
			{
				UltraGridRow rowPrompt = new UltraGridRow();

				for (int i = 0; i < rp.grid.Columns.Count; i++)
					rowPrompt.Cells.Add(new UltraGridCell());

				rowPrompt.Cells[index].Value = prompt;
				rp.grid.Rows.Insert(0, rowPrompt);
			}
		}

		internal Infragistics.WebUI.UltraWebGrid.UltraWebGrid GetGridById(String id)
		{
			Control ctl = Page.FindControl(id);
			if (ctl is Infragistics.WebUI.UltraWebGrid.UltraWebGrid)
				return (Infragistics.WebUI.UltraWebGrid.UltraWebGrid)ctl;
			return null;
		}

		/// <summary>
		/// Gets or sets a string that represents the specific table in a multi table data source to bind to.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DataMember")]
		[LocalizedCategory("LC_Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Windows.Forms.Design.DLL", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string DataMember
		{
			get { this.EnsureChildControls(); return ((BaseDataList)rp.grid).DataMember; }
			set
			{
				this.EnsureChildControls(); 
				((BaseDataList)rp.grid).DataMember = value;
				rp.grid.Bands[0].BaseTableName = value;
			}
		}


		/// <summary>
		/// Gets or sets the data source that dataList binds to, and populates the List with.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DataSource")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(null)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get { this.EnsureChildControls();  return ((BaseDataList)rp.grid).DataSource; }
			set { this.EnsureChildControls();  ((BaseDataList)rp.grid).DataSource = value;}
		}


		/// <summary>
		/// Gets or sets the value displayed in the main body of the control.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DisplayValue")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(null)]
		public string DisplayValue
		{
			get 
			{
				return rp.DisplayValue;
			}
			set 
			{
				rp.DisplayValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the value stored in the DataValueField of the current selected row.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DataValue")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(null)]
		[Browsable(false)]
		public object DataValue
		{
			get 
			{
				return rp.DataValue;
			}
			set 
			{
				rp.DataValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the field of the data source that provides the text of the list items.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DataTextField")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(null)]
		[Editor(typeof(ColumnsListEditor), typeof(UITypeEditor))]
		public string DataTextField
		{
			get 
			{
				return rp.DataTextField;
			}
			set	
			{
				rp.DataTextField = value;
			}
		}


		/// <summary>
		/// Gets or sets the field of the data source that provides the value of the list items.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_DataValueField")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(null)]
		[Editor(typeof(ColumnsListEditor), typeof(UITypeEditor))]
		public string DataValueField
		{
			get 
			{
				return rp.DataValueField;
			}
			set	
			{
				rp.DataValueField = value; 
			}
		}

		/// <summary>
		/// Finds a particular <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridCell"/> contained in the underlying <see cref="Infragistics.WebUI.UltraWebGrid.UltraWebGrid"/>.
		/// </summary>
		/// <param name="text">The text associated with the UltraGridCell being searched for.</param>
		/// <returns>Returns the corresponding cell if one exists; otherwise, null is returned.</returns>
		public UltraGridCell FindByText(string text)
		{
			UltraGridColumn column = null;
			if (this.DataTextField != null)
			{
				column = rp.grid.Columns.FromKey(this.DataTextField);
			}
			else
			{
				column = rp.grid.Columns[0];
			}
			if (column != null)
			{
				UltraGridCell cell = column.Find(text, false, true);
				return cell;
			}
			return null;
		}

		/// <summary>
		/// Finds a particular <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridCell"/> contained in the underlying <see cref="Infragistics.WebUI.UltraWebGrid.UltraWebGrid"/>.
		/// </summary>
		/// <param name="text">The text associated with the UltraGridCell being searched for.</param>
		/// <returns>Returns the corresponding cell if one exists; otherwise, null is returned.</returns>
		public UltraGridCell FindByValue(string text)
		{
			UltraGridColumn column = null;
			if (this.DataValueField != null)
			{
				column = rp.grid.Columns.FromKey(this.DataValueField);
			}
			else
			{
				column = rp.grid.Columns[0];
			}
			if (column != null)
			{
				UltraGridCell cell = column.Find(text, false, true);
				return cell;
			}
			return null;
		}
		#endregion //DataBind and Grid Specific Methods

		#region CreateChildControls

		/// <summary>
		/// Creates child controls.  Not used by WebCombo.
		/// </summary>
		protected override void CreateChildControls() 
		{
			// The grid is created fresh here and all its defaults are set before any data is
			// bound; DropDownCombo marks it as the list of a combo.
			rp.grid = new Infragistics.WebUI.UltraWebGrid.UltraWebGrid("_Grid");

			// set two properties that are relevant for this grid
			// first and most importantly the DropDownCombo property

			rp.grid.DropDownCombo = true;


			this.Controls.Add(rp.grid);

			// set this value so that the grid will pull the css files from the same source as the combo

			rp.grid.JavaScriptFileNameCommon = rp.JavaScriptFileNameCommon;
            rp.grid.DisplayLayout.ViewType = Infragistics.WebUI.UltraWebGrid.ViewType.Hierarchical;
            rp.grid.DisplayLayout.SelectTypeRowDefault = SelectType.Single;
            rp.grid.DisplayLayout.RowSelectorsDefault = RowSelectors.No;
            rp.grid.DisplayLayout.HeaderStyleDefault.BackColor = System.Drawing.Color.LightGray;
            rp.grid.DisplayLayout.SelectedRowStyleDefault.ForeColor = System.Drawing.Color.White;
            rp.grid.DisplayLayout.SelectedRowStyleDefault.BackColor = System.Drawing.Color.DarkBlue;
            rp.grid.DisplayLayout.CellClickActionDefault = Infragistics.WebUI.UltraWebGrid.CellClickAction.RowSelect;
            rp.grid.DisplayLayout.FrameStyle.Cursor = Infragistics.WebUI.Shared.Cursors.Hand;
            rp.grid.DisplayLayout.FrameStyle.BackColor = System.Drawing.Color.Silver;
            rp.grid.DisplayLayout.FrameStyle.BorderStyle = System.Web.UI.WebControls.BorderStyle.Ridge;
            rp.grid.DisplayLayout.FrameStyle.BorderWidth = Unit.Pixel(2);
            rp.grid.DisplayLayout.RowHeightDefault = new System.Web.UI.WebControls.Unit("20px");
            rp.grid.DisplayLayout.RowStyleDefault.BackColor = System.Drawing.Color.White;

            // add client events
            rp.grid.DisplayLayout.ClientSideEvents.MouseOverHandler = "igcmbo_gridmouseover";
            rp.grid.DisplayLayout.ClientSideEvents.MouseUpHandler = "igcmbo_gridmouseup";
            rp.grid.DisplayLayout.ClientSideEvents.KeyDownHandler = "igcmbo_gridkeydown";
			rp.grid.DisplayLayout.ClientSideEvents.AfterRowActivateHandler = "igcmbo_gridrowactivate";
            rp.grid.Font.Name = "Verdana";
            rp.grid.Font.Size = new System.Web.UI.WebControls.FontUnit("10pt");
            rp.grid.DisplayLayout.BorderCollapseDefault = Infragistics.WebUI.UltraWebGrid.BorderCollapse.Separate;
            rp.grid.DisplayLayout.CellSpacingDefault = 0;
            rp.grid.DisplayLayout.RowStyleDefault.BorderColor = System.Drawing.Color.Gray;
            rp.grid.DisplayLayout.RowStyleDefault.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
            rp.grid.DisplayLayout.RowStyleDefault.BorderWidth = new System.Web.UI.WebControls.Unit("1px");
            rp.grid.DisplayLayout.RowStyleDefault.BorderDetails.WidthLeft = new System.Web.UI.WebControls.Unit("0px");
            rp.grid.DisplayLayout.RowStyleDefault.BorderDetails.WidthTop = new System.Web.UI.WebControls.Unit("0px");
            rp.grid.DisplayLayout.HeaderStyleDefault.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
            rp.grid.DisplayLayout.HeaderStyleDefault.BorderDetails.ColorLeft = System.Drawing.Color.White;
            rp.grid.DisplayLayout.HeaderStyleDefault.BorderDetails.ColorTop = System.Drawing.Color.White;
            rp.grid.DisplayLayout.HeaderStyleDefault.BorderDetails.WidthLeft = new System.Web.UI.WebControls.Unit("1px");
            rp.grid.DisplayLayout.HeaderStyleDefault.BorderDetails.WidthTop = new System.Web.UI.WebControls.Unit("1px");
            rp.grid.Width = new System.Web.UI.WebControls.Unit("100%");
            rp.grid.Height = new System.Web.UI.WebControls.Unit("100%");

            // initialize events on server-side
            rp.grid.InitializeRow += new InitializeRowEventHandler(GridInitializeRowHandler);
			rp.grid.InitializeFooter += new InitializeFooterEventHandler(GridInitializeFooterHandler);
			rp.grid.InitializeLayout += new InitializeLayoutEventHandler(GridInitializeLayoutHandler);
		}

        #region HideDropDowns

        /// <summary>
        /// Specifies whether the dropdown image or images should be visible in the WebCombo.
        /// </summary>
        [LocalizedDescription("LD_WebCombo_P_HideDropDowns")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(true)]
        public bool HideDropDowns
        {
            get { return rp.HideDropDowns; }
            set { rp.HideDropDowns = value; }
        }

        #endregion //HideDropDowns
        #endregion //CreateChildControls

        #region UltraCalc integration
        /// <summary>
        /// Delgates the call to the underlying UltraWebGrid
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        Infragistics.WebUI.CalcEngine.ReferenceNode Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.GetDesignerReferences(Infragistics.WebUI.CalcEngine.IFormulaProvider provider)
        {
            this.EnsureChildControls();
            return ((Infragistics.WebUI.CalcEngine.IUltraCalcParticipant) this.rp.grid).GetDesignerReferences(provider);
        }

        /// <summary>
        /// Delegates the call to the underlying UltraWebGrid
        /// </summary>
        void Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.RecreateReference()
        {
            this.EnsureChildControls();
            ((Infragistics.WebUI.CalcEngine.IUltraCalcParticipant)this.rp.grid).RecreateReference();
        }

        /// <summary>
        /// Delegates the call to the underlying UltraWebGrid
        /// </summary>
        Infragistics.WebUI.CalcEngine.IUltraCalcManager Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.CalcManager
        {
            get
            {
                this.EnsureChildControls();
                return ((Infragistics.WebUI.CalcEngine.IUltraCalcParticipant)this.rp.grid).CalcManager;
            }
            set
            {
                this.EnsureChildControls();
                ((Infragistics.WebUI.CalcEngine.IUltraCalcParticipant)this.rp.grid).CalcManager = value;
            }
        }

        /// <summary>
        /// Delegates the call to the underlying UltraWebGrid
        /// </summary>
        Infragistics.WebUI.CalcEngine.IUltraCalcReference Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.RootReference
        {
            get
            {
                this.EnsureChildControls();
                return ((Infragistics.WebUI.CalcEngine.IUltraCalcParticipant)this.rp.grid).RootReference;
            }
        }

        /// <summary>
        /// Delegates the call to the underlying UltraWebGrid
        /// </summary>
        bool Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.SuppressCalcSettings
        {
            get
            {
                this.EnsureChildControls();
                return ((Infragistics.WebUI.CalcEngine.IUltraCalcParticipant)this.rp.grid).SuppressCalcSettings;
            }
        }

        #endregion UltraCalc integration

        /// <summary>
		/// Gets or sets a value indicating whether to show the dropdown button in design-time.
		/// </summary>
        bool ICanDropDown.DropDownVisible
        {
            get
            {
                return this.rp._showDesignTimeDropDown;
            }
            set
            {
                this.rp._showDesignTimeDropDown = value;
            }
        }


        string IProvideDesignTimeHtml.GetDesignTimeHtml()
        {
            // Design-time HTML binds the data and renders the DHTML form straight to a string
            // without going through the page lifecycle.
            RenderDHTMLCombo comb = new RenderDHTMLCombo(rp);
            rp.combo = this;
            this.EnsureChildControls();
            this.DataBind();
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            HtmlTextWriter output = new HtmlTextWriter(new System.IO.StringWriter(stb));
            comb.Render(output);
            return stb.ToString();
        }


		/// <summary>
		/// Generates the required client-side attributes when rendering the control.
		/// </summary>
		/// <param name="writer">An instance of HtmlTextWriter used to collect attributes required for rendering</param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
		}


        /// <summary>
        /// Pre Rendering method
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(System.EventArgs e)
        {
            // Defaults apply only the first time, when no Version is in view state; after that the
            // stored values stand, and setting Version prevents applying them again.
            if (this.Version == null)
			{
				this.Version = "3.00";

				// set up some default styles

            	if (rp.Style.Width.IsEmpty)
                {
                    rp.Style.Width = Unit.Pixel(200);
                    this.Width = rp.Style.Width;
                }
				if (rp.Style.Height.IsEmpty)
				{
					rp.Style.Height = Unit.Pixel(22);
					this.Height = rp.Style.Height;
				}

				// default style of dropdown
				if (this.DropDownLayout.DropdownWidth.IsEmpty)
					this.DropDownLayout.DropdownWidth = Unit.Pixel(325);
				if (this.DropDownLayout.DropdownHeight.IsEmpty)
					this.DropDownLayout.DropdownHeight = Unit.Pixel(130);
	
				if (rp.Style.BorderStyle == System.Web.UI.WebControls.BorderStyle.NotSet)
					rp.Style.BorderStyle = System.Web.UI.WebControls.BorderStyle.Inset;
				if (rp.Style.BorderWidth.IsEmpty)
					rp.Style.BorderWidth = Unit.Pixel(2);
				if (rp.Style.BackColor.IsEmpty)
					rp.Style.BackColor = System.Drawing.Color.White;
				if (rp.Style.ForeColor.IsEmpty)
					rp.Style.ForeColor = System.Drawing.Color.Black;
				// Absolute positioning is added only when neither upper- nor lower-case position
				// key is already present.
				if (this.Attributes.CssStyle["POSITION"] == null || this.Attributes.CssStyle["POSITION"].Length == 0)
				{
					if (this.Attributes.CssStyle["position"] == null || this.Attributes.CssStyle["position"].Length == 0)
						this.Attributes.CssStyle["POSITION"] = "absolute";
				}
			}
			rp.grid.JavaScriptFileNameCommon = rp.JavaScriptFileNameCommon;
			// Add Band and Column if they don't exist
			if (rp.grid.Bands.Count == 0)
				rp.grid.Bands.Add(new UltraGridBand());
			if (rp.grid.Bands[0].Columns.Count == 0)
			{
				rp.grid.Bands[0].Columns.Add(new UltraGridColumn());
				rp.grid.Bands[0].Columns[0].IsBound = true;
			}
		
			string valList = Attributes["ValueList"];

			if (valList != null)
			{
				String[] tags = new String[] {this.DataTextField, this.DataValueField};
				rp.grid.DisplayLayout.Tag = tags;
			}
			// figure out what kind of renderer to use
			if (renderer == null)
			{
				renderer = getRenderer();
			}
			rp.combo = this;
            rp.Name = this.UniqueID;
            rp.Name = rp.Name.Replace(":", "");
            rp.Name = rp.Name.Replace("_", "x");
			rp.UniqueID = this.UniqueID;
			if (this.SelectedRowChanged != null)
				rp.SelectedRowChangedEvent = true;
			else
				rp.SelectedRowChangedEvent = false;
			// Registering for postback makes LoadPostData run on every postback even when no field
			// with this name posts.
			this.Page.RegisterRequiresPostBack(this);
			this.Page.GetPostBackEventReference(this);
			
			Infragistics.WebUI.Shared.Util.ClientScript.RegisterCommonScriptResource(this.Page, rp.JavaScriptFileNameCommon);

            Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(JavaScriptFileNameDefault, string.Empty, rp.JavaScriptFileName, JS_FileNameDef, this, "IGWebComboJS");

			String jScript = renderer.RenderSpecificJavaScript();
			this.Page.RegisterClientScriptBlock(rp.Name + "JavaScript", jScript);
		
			base.OnPreRender (e);
        }

		/// <summary>
		/// Render this control to the output parameter specified.
		/// </summary>
		/// <param name="output"> The HTML writer to write out to </param>
		protected override void Render( HtmlTextWriter output )
		{
			this.EnsureChildControls(); // This ensures that grid controls are created
			rp.combo = this;
			if (renderer == null)
			{
				renderer = getRenderer();
			}
			
			// The renderer itself takes care of rendering the servers side grid.
			renderer.Render(output);
		}

		private ComboRendererBase getRenderer()
		{
            // In the designer the DHTML renderer is always used; outside it, version 5 or later of
            // the IE and Netscape browser names get DHTML and every other browser gets the
            // down-level renderer.
            if (this.Page != null && this.Page.Site != null && this.Page.Site.DesignMode) 
                return new RenderDHTMLCombo(rp);

			// determine what kind of browser request is coming in
			string browser = this.Page.Request.Browser.Browser;
			int major = this.Page.Request.Browser.MajorVersion;  // major version
			// use this ugly logic to see if you can use DHTML or draw images
			if (browser == "IE"){
				if (major >= 5)
				{
					renderer = new RenderDHTMLCombo(rp);
				}
				else
				{
					renderer = new RenderDownLevelCombo(rp);
                }
			} else if (browser == "Netscape"){
				if(major >= 5)
				{
					renderer = new RenderDHTMLCombo(rp);
				}
				else
				{
					renderer = new RenderDownLevelCombo(rp);
				}
			}else{
				renderer = new RenderDownLevelCombo(rp);
			}

			return renderer;			
		}

        #region ViewState

        /// <summary>
        /// Loads the previously saved state.
        /// </summary>
        /// <param name="savedState">An object that represents the control state to be restored.</param>
        protected override void LoadViewState(object savedState)
        {

            object stateProps = null;
            object[] savedParts = null;

			if (savedState != null)
			{
				
				savedParts = (object[])savedState;
				// The saved state must be the two-element array built by SaveViewState: base state
				// first, RenderProps state second.
				if (savedParts.Length != 2)
				{
					throw new ArgumentException(SR.GetString("LE_V2_Exception_0"));
				}
				stateProps = savedParts[0];
			}

            base.LoadViewState(stateProps);
            if (savedParts != null && savedParts[1] != null)
			{
				((IStateManager)rp).LoadViewState(savedParts[1]);
			}
        }


        /// <summary>
        /// Saves any state that was modified after the TrackViewState method was invoked, and returns ViewState 
        /// </summary>
        /// <returns>An object that represents the current state of the view</returns>
        protected override object SaveViewState()
        {
            object stateProps = base.SaveViewState();
			object stateRP = null;
             
			if (this.rp != null)
			{
				stateRP = ((IStateManager)this.rp).SaveViewState();
			}

			// Null is returned when neither part changed, which keeps the page's view state
			// smaller.
			if (stateProps != null || stateRP != null)
             {
                 object[] parts = new object[2];
                 parts[0] = stateProps;
				parts[1] = stateRP;
				 return parts;
             }
             return null;
        }

        /// <summary>
        /// Causes the server control to track changes to its view state so that they can be stored in the StateBag object for the server control.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();

            // RenderProps holds most settings, so it must track changes together with the control
            // or its edits would not be saved.
            if (this.rp != null)
            {
                ((IStateManager)rp).TrackViewState();
            }
        }
        #endregion ViewState
		#endregion Overriden WebControl Methods

		#endregion Methods
	}
}
