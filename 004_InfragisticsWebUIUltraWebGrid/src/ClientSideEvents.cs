namespace Infragistics.WebUI.UltraWebGrid
{
	using Infragistics.WebUI.Design;
	using System.ComponentModel;
	using System;
	using System.ComponentModel.Design;
    using System.Drawing.Design;
	using System.Web;
	using System.Web.UI;
	using Infragistics.WebUI.Shared;

	/// <summary>
	/// Container object for all client side event handlers for the igtbl 
	/// UI control.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// This container object organizes the complexity of having multiple scripting
	/// events over monolithic properties.
	/// </p>
	/// </remarks>
	public class ClientSideEvents : WebComponentBase
	{
		#region Design Time Attribute Types

		/// <summary>
		/// The editor type is named by an assembly-qualified string instead of typeof. This keeps
		/// the design assembly out of the runtime reference list and loads it only when a designer
		/// asks for the editor.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		#endregion // Design Time Attribute Types

        #region AfterRowUpdateHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the page event AfterRowUpdate event occurs.
        /// </summary>
        [Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
        [SwitchToDesignView(true)]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowUpdateHandler")]
        public String AfterRowUpdateHandler
        {
            // The same get/set pattern repeats for every handler below, and only the view state
            // key and the designer metadata differ.
            get
            {
                // Handler names live in view state rather than in a field, so they survive
                // postbacks. The key string is what is persisted, so renaming a key drops names
                // saved under the old one. Each key must also stay unique across these properties,
                // or two handlers would share one value.
                object var = this.ViewState["AfterRowUpdate"];

                // A missing entry reads back as null, not as the empty string declared in
                // DefaultValue. Callers that emit script must treat null and "" alike as "no
                // handler".
                if (var != null)
                    return (String)var;

                return null;
            }

            set
            {
                // Storing null removes the name for this event, and the getter then returns null.
                // The value is kept as given; it is not checked against any script function.
                this.ViewState["AfterRowUpdate"] = value;
            }
        }
		#endregion // AfterRowUpdateHandler

        #region BeforeRowUpdateHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the page event BeforeRowUpdate event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowUpdateHandler")]
        public String BeforeRowUpdateHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowUpdate"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowUpdate"] = value;
			}
		}
		#endregion // BeforeRowUpdateHandler

        #region XmlHTTPResponseHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the page event XmlHTTPResponse event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId, gridResponse")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_XmlHTTPResponse")]
        public String XmlHTTPResponseHandler
		{
			get
			{
				// The designer arguments for this event add gridResponse to the usual grid and row
				// identifiers.
				object var = this.ViewState["XmlHTTPResponse"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["XmlHTTPResponse"] = value;
			}
		}
		#endregion // XmlHTTPResponseHandler

        #region AfterCellUpdateHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the Cell is updated after an end-user edits its value.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterCellUpdateHandler")]
        public String AfterCellUpdateHandler
		{
			get
			{
				object var = this.ViewState["AfterCellUpdate"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterCellUpdate"] = value;
			}
		}
		#endregion // AfterCellUpdateHandler

        #region AfterColumnMoveHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterColumnMove event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, columnId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterColumnMove")]
        public String AfterColumnMoveHandler
		{
			get
			{
				object var = this.ViewState["AfterColumnMove"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterColumnMove"] = value;
			}
		}
		#endregion // AfterColumnMoveHandler

        #region AfterColumnSizeChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterColumnSizeChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, columnId, width")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterColumnSizeChangeHandler")]
        public String AfterColumnSizeChangeHandler
		{
			get
			{
				object var = this.ViewState["AfterColumnSizeChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterColumnSizeChange"] = value;
			}
		}
		#endregion // AfterColumnSizeChangeHandler

        #region AfterEnterEditModeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterEnterEditMode event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterEnterEditModeHandler")]
        public String AfterEnterEditModeHandler
		{
			get
			{
				object var = this.ViewState["AfterEnterEditMode"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterEnterEditMode"] = value;
			}
		}
		#endregion // AfterEnterEditModeHandler

        #region AfterExitEditModeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterExitEditMode event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterExitEditModeHandler")]
        public String AfterExitEditModeHandler
		{
			get
			{
				object var = this.ViewState["AfterExitEditMode"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterExitEditMode"] = value;
			}
		}
		#endregion // AfterExitEditModeHandler

        #region AfterRowActivateHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterRowActivate event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowActivateHandler")]
        public String AfterRowActivateHandler
		{
			get
			{
				object var = this.ViewState["AfterRowActivate"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterRowActivate"] = value;
			}
		}
		#endregion // AfterRowActivateHandler

        #region AfterRowCollapsedHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterRowCollapsed event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowCollapsedHandler")]
        public String AfterRowCollapsedHandler
		{
			get
			{
				object var = this.ViewState["AfterRowCollapsed"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterRowCollapsed"] = value;
			}
		}
		#endregion // AfterRowCollapsedHandler

        #region AfterRowDeletedHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterRowDeleted event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowDeletedHandler")]
        public String AfterRowDeletedHandler
		{
			get
			{
				object var = this.ViewState["AfterRowDeleted"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterRowDeleted"] = value;
			}
		}
		#endregion // AfterRowDeletedHandler

        #region AfterRowTemplateCloseHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterRowTemplateClose event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments("gridName, rowId, bSaveChanges")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateClose")]
        public String AfterRowTemplateCloseHandler
		{
			get
			{
				object var = this.ViewState["AfterRowTemplateClose"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterRowTemplateClose"] = value;
			}
		}
		#endregion // AfterRowTemplateCloseHandler

        #region AfterRowTemplateOpenHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterRowTemplateOpen event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateOpen")]
        public String AfterRowTemplateOpenHandler
		{
			get
			{
				object var = this.ViewState["AfterRowTemplateOpen"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterRowTemplateOpen"] = value;
			}
		}
		#endregion // AfterRowTemplateOpenHandler

        #region AfterRowExpandedHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterRowExpanded event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowExpandedHandler")]
        public String AfterRowExpandedHandler
		{
			get
			{
				object var = this.ViewState["AfterRowExpanded"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterRowExpanded"] = value;
			}
		}
		#endregion // AfterRowExpandedHandler

        #region AfterRowInsertHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterRowInsert event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowInsertHandler")]
        public String AfterRowInsertHandler
		{
			get
			{
				object var = this.ViewState["AfterRowInsert"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterRowInsert"] = value;
			}
		}
		#endregion // AfterRowInsertHandler

        #region AfterRowSizeChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterRowSizeChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId, height")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterRowSizeChangeHandler")]
        public String AfterRowSizeChangeHandler
		{
			get
			{
				object var = this.ViewState["AfterRowSizeChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterRowSizeChange"] = value;
			}
		}
		#endregion // AfterRowSizeChangeHandler

        #region AfterSelectChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterSelectChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, id")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterSelectChangeHandler")]
        public String AfterSelectChangeHandler
		{
			get
			{
				object var = this.ViewState["AfterSelectChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterSelectChange"] = value;
			}
		}
		#endregion // AfterSelectChangeHandler

        #region AfterSortColumnHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the AfterSortColumn event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, columnId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_AfterSortColumnHandler")]
        public String AfterSortColumnHandler
		{
			get
			{
				object var = this.ViewState["AfterSortColumn"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["AfterSortColumn"] = value;
			}
		}
		#endregion // AfterSortColumnHandler

        #region BeforeCellChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeCellChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeCellChangeHandler")]
        public String BeforeCellChangeHandler
		{
			get
			{
				object var = this.ViewState["BeforeCellChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeCellChange"] = value;
			}
		}
		#endregion // BeforeCellChangeHandler

        #region BeforeCellUpdateHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeCellUpdate event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId, value")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeCellUpdateHandler")]
        public String BeforeCellUpdateHandler
		{
			get
			{
				object var = this.ViewState["BeforeCellUpdate"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeCellUpdate"] = value;
			}
		}
		#endregion // BeforeCellUpdateHandler

        #region BeforeColumnMoveHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeColumnMove event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, columnId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnMove")]
        public String BeforeColumnMoveHandler
		{
			get
			{
				object var = this.ViewState["BeforeColumnMove"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeColumnMove"] = value;
			}
		}
		#endregion // BeforeColumnMoveHandler

        #region BeforeColumnSizeChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeColumnSizeChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, columnId, width")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnSizeChangeHandler")]
        public String BeforeColumnSizeChangeHandler
		{
			get
			{
				object var = this.ViewState["BeforeColumnSizeChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeColumnSizeChange"] = value;
			}
		}
		#endregion // BeforeColumnSizeChangeHandler

        #region BeforeEnterEditModeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeEnterEditMode event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeEnterEditModeHandler")]
        public String BeforeEnterEditModeHandler
		{
			get
			{
				object var = this.ViewState["BeforeEnterEditMode"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeEnterEditMode"] = value;
			}
		}
		#endregion // BeforeEnterEditModeHandler

        #region BeforeExitEditModeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeExitEditMode event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeExitEditModeHandler")]
        public String BeforeExitEditModeHandler
		{
			get
			{
				object var = this.ViewState["BeforeExitEditMode"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeExitEditMode"] = value;
			}
		}
		#endregion // BeforeExitEditModeHandler

        #region BeforeRowActivateHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeRowActivate event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowActivateHandler")]
        public String BeforeRowActivateHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowActivate"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowActivate"] = value;
			}
		}
		#endregion // BeforeRowActivateHandler

        #region BeforeRowCollapsedHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeRowCollapsed event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowCollapsedHandler")]
        public String BeforeRowCollapsedHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowCollapsed"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowCollapsed"] = value;
			}
		}
		#endregion // BeforeRowCollapsedHandler

        #region BeforeRowDeletedHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeRowDeleted event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowDeletedHandler")]
        public String BeforeRowDeletedHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowDeleted"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowDeleted"] = value;
			}
		}
		#endregion // BeforeRowDeletedHandler

        #region BeforeRowTemplateCloseHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeRowTemplateClose event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments("gridName, rowId, bSaveChanges")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateClose")]
        public String BeforeRowTemplateCloseHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowTemplateClose"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowTemplateClose"] = value;
			}
		}
		#endregion // BeforeRowTemplateCloseHandler

        #region BeforeRowTemplateOpenHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeRowTemplateOpen event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId, templateId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateOpen")]
        public String BeforeRowTemplateOpenHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowTemplateOpen"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowTemplateOpen"] = value;
			}
		}
		#endregion // BeforeRowTemplateOpenHandler

        #region BeforeRowExpandedHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeRowExpanded event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowExpandedHandler")]
        public String BeforeRowExpandedHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowExpanded"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowExpanded"] = value;
			}
		}
		#endregion // BeforeRowExpandedHandler

        #region BeforeRowInsertHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeRowInsert event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowInsertHandler")]
        public String BeforeRowInsertHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowInsert"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowInsert"] = value;
			}
		}
		#endregion // BeforeRowInsertHandler

        #region BeforeRowSizeChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeRowSizeChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeRowSizeChangeHandler")]
        public String BeforeRowSizeChangeHandler
		{
			get
			{
				object var = this.ViewState["BeforeRowSizeChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeRowSizeChange"] = value;
			}
		}
		#endregion // BeforeRowSizeChangeHandler

        #region BeforeSelectChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeSelectChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, id")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeSelectChangeHandler")]
        public String BeforeSelectChangeHandler
		{
			get
			{
				object var = this.ViewState["BeforeSelectChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["BeforeSelectChange"] = value;
			}
		}
		#endregion // BeforeSelectChangeHandler

        #region BeforeSortColumnHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the BeforeSortColumn event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, columnId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_BeforeSortColumnHandler")]
        public String BeforeSortColumnHandler
		{
			get
			{
				// This property reads and writes its own view state key, so CopyFrom and round
				// trips stay consistent as long as both accessors keep the same string.
				object var = this.ViewState["eforeSortColumn"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				// The setter must use the same key as the getter above, or a set value would never
				// be read back.
				this.ViewState["eforeSortColumn"] = value;
			}
		}
		#endregion // BeforeSortColumnHandler

        #region ClickCellButtonHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the ClickCellButton event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_ClickCellButtonHandler")]
        public String ClickCellButtonHandler
		{
			get
			{
				object var = this.ViewState["ClickCellButton"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["ClickCellButton"] = value;
			}
		}
		#endregion // ClickCellButtonHandler

        #region CellChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the CellChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_CellChangeHandler")]
        public String CellChangeHandler
		{
			get
			{
				object var = this.ViewState["CellChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["CellChange"] = value;
			}
		}
		#endregion // CellChangeHandler

        #region CellClickHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the CellClick event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId, button")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_CellClickHandler")]
        public String CellClickHandler
		{
			get
			{
				object var = this.ViewState["CellClick"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["CellClick"] = value;
			}
		}
		#endregion // CellClickHandler

        #region ColumnDragHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the ColumnDrag event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, columnId, insertBeforeColumnId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_ColumnDragHandler")]
        public String ColumnDragHandler
		{
			get
			{
				object var = this.ViewState["ColumnDrag"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["ColumnDrag"] = value;
			}
		}
		#endregion // ColumnDragHandler

        #region ColumnHeaderClickHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the ColumnHeaderClick event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, columnId, button")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_ColumnHeaderClickHandler")]
        public String ColumnHeaderClickHandler
		{
			get
			{
				object var = this.ViewState["ColumnHeaderClick"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["ColumnHeaderClick"] = value;
			}
		}
		#endregion // ColumnHeaderClickHandler

        #region DblClickHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the DblClick event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_DblClickHandler")]
        public String DblClickHandler
		{
			get
			{
				object var = this.ViewState["DblClick"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["DblClick"] = value;
			}
		}
		#endregion // DblClickHandler

        #region EditKeyDownHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the EditKeyDown event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId, key")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_EditKeyDownHandler")]
        public String EditKeyDownHandler
		{
			get
			{
				object var = this.ViewState["EditKeyDown"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["EditKeyDown"] = value;
			}
		}
		#endregion // EditKeyDownHandler

        #region EditKeyUpHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the EditKeyUp event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId, key")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_EditKeyUpHandler")]
        public String EditKeyUpHandler
		{
			get
			{
				object var = this.ViewState["EditKeyUp"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["EditKeyUp"] = value;
			}
		}
		#endregion // EditKeyUpHandler

        #region GridCornerImageClickHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the GridCornerImageClick event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_GridCornerImageClickHandler")]
        public String GridCornerImageClickHandler
		{
			get
			{
				object var = this.ViewState["GridCornerImageClick"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["GridCornerImageClick"] = value;
			}
		}
		#endregion // GridCornerImageClickHandler

        #region InitializeLayoutHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the InitializeLayout event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_InitializeLayoutHandler")]
        public String InitializeLayoutHandler
		{
			get
			{
				object var = this.ViewState["InitializeLayout"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["InitializeLayout"] = value;
			}
		}
		#endregion // InitializeLayoutHandler

        #region InitializeRowHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the InitializeRow event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_InitializeRowHandler")]
        public String InitializeRowHandler
		{
			get
			{
				object var = this.ViewState["InitializeRow"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["InitializeRow"] = value;
			}
		}
		#endregion // InitializeRowHandler

        #region KeyDownHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the KeyDown event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId, key")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_KeyDownHandler")]
        public String KeyDownHandler
		{
			get
			{
				object var = this.ViewState["KeyDown"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["KeyDown"] = value;
			}
		}
		#endregion // KeyDownHandler

        #region KeyUpHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the KeyUp event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, cellId, key")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_KeyUpHandler")]
        public String KeyUpHandler
		{
			get
			{
				object var = this.ViewState["KeyUp"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["KeyUp"] = value;
			}
		}
		#endregion // KeyUpHandler

        #region MouseDownHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the MouseDown event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, id, button")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_MouseDownHandler")]
        public String MouseDownHandler
		{
			get
			{
				object var = this.ViewState["MouseDown"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["MouseDown"] = value;
			}
		}
		#endregion // MouseDownHandler

        #region MouseOverHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the MouseOver event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, id, objectType")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_MouseOverHandler")]
        public String MouseOverHandler
		{
			get
			{
				object var = this.ViewState["MouseOver"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["MouseOver"] = value;
			}
		}
		#endregion // MouseOverHandler

        #region MouseOutHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the MouseOut event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, id, objectType")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_MouseOutHandler")]
        public String MouseOutHandler
		{
			get
			{
				object var = this.ViewState["MouseOut"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["MouseOut"] = value;
			}
		}
		#endregion // MouseOutHandler

        #region MouseUpHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the MouseUp event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, id, button")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_MouseUpHandler")]
        public String MouseUpHandler
		{
			get
			{
				object var = this.ViewState["MouseUp"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["MouseUp"] = value;
			}
		}
		#endregion // MouseUpHandler

        #region RowSelectorClickHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the RowSelectorClick event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, rowId, button")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_RowSelectorClickHandler")]
        public String RowSelectorClickHandler
		{
			get
			{
				object var = this.ViewState["RowSelectorClick"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["RowSelectorClick"] = value;
			}
		}
		#endregion // RowSelectorClickHandler

        #region TemplateUpdateCellsHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the TemplateUpdateCells event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, controlId, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateCellsHandler")]
        public String TemplateUpdateCellsHandler
		{
			get
			{
				// The two template update events use separate keys, even though their argument
				// lists overlap in controlId and cellId.
				object var = this.ViewState["TemplateUpdateCells"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["TemplateUpdateCells"] = value;
			}
		}
		#endregion // TemplateUpdateCellsHandler

        #region TemplateUpdateControlsHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the TemplateUpdateControls event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, controlId, cellId, value")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateControlsHandler")]
        public String TemplateUpdateControlsHandler
		{
			get
			{
				object var = this.ViewState["TemplateUpdateControls"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["TemplateUpdateControls"] = value;
			}
		}
		#endregion // TemplateUpdateControlsHandler

        #region ValueListSelChangeHandler

        /// <summary>
        /// Gets or sets the name of the client-side Javascript function to 
        /// call when the ValueListSelChange event occurs.
        /// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("gridName, selectId, cellId")]
		[SwitchToDesignView(true)]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientSideEvents_P_ValueListSelChangeHandler")]
        public String ValueListSelChangeHandler
		{
			get
			{
				object var = this.ViewState["ValueListSelChange"];

				if (var != null)
					return (String)var;

				return null;
			}

			set
			{
				this.ViewState["ValueListSelChange"] = value;
			}
		}
		#endregion // ValueListSelChangeHandler

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
		public override String ToString()
		{
            // Returns an empty string rather than the type name wherever the object is shown as
            // text.
            return "";
		}

        /// <summary>
        /// Copies the properties of the specified ClientSideEvents instance to this instance.
        /// </summary>
		public ClientSideEvents CopyFrom( ClientSideEvents passin )
		{
			// Copying an instance onto itself returns early, so no setter runs and nothing is
			// written to view state. The argument must not be null, because the first read below
			// would throw.
			if ( passin == this )
				return this;

            // Each handler name goes through its public setter, so it lands under this instance's
            // own view state key. A null or unset source handler copies as null and overwrites any
            // name already set here.
            this.AfterCellUpdateHandler = passin.AfterCellUpdateHandler;
            this.AfterColumnMoveHandler = passin.AfterColumnMoveHandler;
            this.AfterColumnSizeChangeHandler = passin.AfterColumnSizeChangeHandler;
            this.AfterEnterEditModeHandler = passin.AfterEnterEditModeHandler;
            this.AfterExitEditModeHandler = passin.AfterExitEditModeHandler;
            this.AfterRowActivateHandler = passin.AfterRowActivateHandler;
            this.AfterRowCollapsedHandler = passin.AfterRowCollapsedHandler;
            this.AfterRowDeletedHandler = passin.AfterRowDeletedHandler;
            this.AfterRowTemplateCloseHandler = passin.AfterRowTemplateCloseHandler;
            this.AfterRowTemplateOpenHandler = passin.AfterRowTemplateOpenHandler;
            this.AfterRowExpandedHandler = passin.AfterRowExpandedHandler;
            this.AfterRowInsertHandler = passin.AfterRowInsertHandler;
            this.AfterRowSizeChangeHandler = passin.AfterRowSizeChangeHandler;
            this.AfterSelectChangeHandler = passin.AfterSelectChangeHandler;
            this.AfterSortColumnHandler = passin.AfterSortColumnHandler;
            this.BeforeCellChangeHandler = passin.BeforeCellChangeHandler;
            this.BeforeCellUpdateHandler = passin.BeforeCellUpdateHandler;
            this.BeforeColumnMoveHandler = passin.BeforeColumnMoveHandler;
            this.BeforeColumnSizeChangeHandler = passin.BeforeColumnSizeChangeHandler;
            this.BeforeEnterEditModeHandler = passin.BeforeEnterEditModeHandler;
            this.BeforeExitEditModeHandler = passin.BeforeExitEditModeHandler;
            this.BeforeRowActivateHandler = passin.BeforeRowActivateHandler;
            this.BeforeRowCollapsedHandler = passin.BeforeRowCollapsedHandler;
            this.BeforeRowDeletedHandler = passin.BeforeRowDeletedHandler;
            this.BeforeRowTemplateCloseHandler = passin.BeforeRowTemplateCloseHandler;
            this.BeforeRowTemplateOpenHandler = passin.BeforeRowTemplateOpenHandler;
            this.BeforeRowExpandedHandler = passin.BeforeRowExpandedHandler;
            this.BeforeRowInsertHandler = passin.BeforeRowInsertHandler;
            this.BeforeRowSizeChangeHandler = passin.BeforeRowSizeChangeHandler;
            this.BeforeSelectChangeHandler = passin.BeforeSelectChangeHandler;
            // Both sides of this copy go through the same BeforeSortColumnHandler property, so the
            // name moves across whatever key that property uses.
            this.BeforeSortColumnHandler = passin.BeforeSortColumnHandler;
            this.DblClickHandler = passin.DblClickHandler;
            this.EditKeyDownHandler = passin.EditKeyDownHandler;
            this.EditKeyUpHandler = passin.EditKeyUpHandler;
            this.GridCornerImageClickHandler = passin.GridCornerImageClickHandler;
            this.CellChangeHandler = passin.CellChangeHandler;
            this.CellClickHandler = passin.CellClickHandler;
            this.ClickCellButtonHandler = passin.ClickCellButtonHandler;
            this.ColumnDragHandler = passin.ColumnDragHandler;
            this.ColumnHeaderClickHandler = passin.ColumnHeaderClickHandler;
            this.InitializeLayoutHandler = passin.InitializeLayoutHandler;
            this.InitializeRowHandler = passin.InitializeRowHandler;
            this.KeyDownHandler = passin.KeyDownHandler;
            this.KeyUpHandler = passin.KeyUpHandler;
            this.MouseDownHandler = passin.MouseDownHandler;
            this.MouseOverHandler = passin.MouseOverHandler;
            this.MouseOutHandler = passin.MouseOutHandler;
            this.MouseUpHandler = passin.MouseUpHandler;
            this.RowSelectorClickHandler = passin.RowSelectorClickHandler;
            this.TemplateUpdateCellsHandler = passin.TemplateUpdateCellsHandler;
            this.TemplateUpdateControlsHandler = passin.TemplateUpdateControlsHandler;
            this.ValueListSelChangeHandler = passin.ValueListSelChangeHandler;
            // These three are copied last, but each assignment is independent, so the order of the
            // copy lines does not matter.
            this.AfterRowUpdateHandler = passin.AfterRowUpdateHandler;
            this.BeforeRowUpdateHandler = passin.BeforeRowUpdateHandler;
            this.XmlHTTPResponseHandler = passin.XmlHTTPResponseHandler;
			// Returns this instance so the call can be chained or used as an expression.
			return this;
		}

	}
}
