#region Using

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.WebCombo;

#endregion // Using

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// Events exposed for client side scripting. Write a client-side event to specify what script to run when these events are fired.
	/// </summary>
	public class ClientSideEvents : IStateManager
	{

        #region Constants
                /// <summary>
                /// The editor is named by string so the runtime assembly does not need to load the
                /// design assembly; the name must match the Design constant's assembly exactly.
                /// </summary>
                private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, "
                                + AssemblyRef.Design;
        #endregion // Constants

                #region Methods (Public)

                /// <summary>
                /// Initializes a new instance of the <see cref="ClientSideEvents"/> class.
                /// </summary>
                public ClientSideEvents()
                {
                }

                /// <summary>
                /// Returns a string representation of the ClientSideEvents
                /// </summary>
                public override string ToString()
                {
                        // Returns an empty string so the property grid shows a blank entry for
                        // this expandable object, never its type name.
                        return "";
                }

                #endregion // Methods (Public)

		#region Properties

		/// <summary>
		/// Fired after WebCombo Javascript is initialized.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object in javascript from which you can then access any piece of information accessible from javascript.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId")]
		[LocalizedDescription("LD_ClientSideEvents_P_InitializeCombo")]
		public string InitializeCombo
		{
			// Each event reads its script from view state by its own name; a missing entry reads
			// as an empty string, which matches DefaultValue("") so nothing gets serialized.
			get
			{
				object ret = this.ViewState[ "InitializeCombo" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				// Writing through ViewState after tracking has started marks the entry dirty, so
				// it is saved and sent back on postback.
				this.ViewState[ "InitializeCombo" ] = value;
			}
		}	
		
		/// <summary>
		/// Fired when the dropdown is about to be opened.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object in javascript from which you can then access any piece of information accessible from javascript.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor,typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId")]
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeDropDown")]
		public string BeforeDropDown
		{
			get
			{
				object ret = this.ViewState[ "BeforeDropDown" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				this.ViewState[ "BeforeDropDown" ] = value;
			}
		}

		/// <summary>
		/// Fired after the dropdown is shown.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object in javascript from which you can then access any piece of information accessible from javascript.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId")]
		[LocalizedDescription("LD_ClientSideEvents_P_AfterDropDown")]
		public string AfterDropDown
		{
			get
			{
				object ret = this.ViewState[ "AfterDropDown" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				this.ViewState[ "AfterDropDown" ] = value;
			}
		}


		/// <summary>
		/// Fired before the dropdown is closed.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object in javascript from which you can then access any piece of information accessible from javascript.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId")]
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeCloseUp")]
		public string BeforeCloseUp
		{
			get
			{
				object ret = this.ViewState[ "BeforeCloseUp" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				this.ViewState[ "BeforeCloseUp" ] = value;
			}
		}
		
		/// <summary>
		/// Fired after the dropdown is closed.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object in javascript from which you can then access any piece of information accessible from javascript.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId")]
		[LocalizedDescription("LD_ClientSideEvents_P_AfterCloseUp")]
		public string AfterCloseUp
		{
			get
			{
				object ret = this.ViewState[ "AfterCloseUp" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				this.ViewState[ "AfterCloseUp" ] = value;
			}
		}
		
		
		/// <summary>
		/// Fired before a select state is changed.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object in javascript from which you can then access any piece of information accessible from javascript.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId")]
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeSelectChange")]
		public string BeforeSelectChange
		{
			get
			{
				object ret = this.ViewState[ "BeforeSelectChange" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				this.ViewState[ "BeforeSelectChange" ] = value;
			}
		}

		/// <summary>
		/// Fired after a selection state has been changed either from the Combo or from Grid events.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object in javascript from which you can then access any piece of information accessible from javascript.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor,typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId")]
		[LocalizedDescription("LD_ClientSideEvents_P_AfterSelectChange")]
		public string AfterSelectChange
		{
			get
			{
				object ret = this.ViewState[ "AfterSelectChange" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				this.ViewState[ "AfterSelectChange" ] = value;
			}
		}

		/// <summary>
		/// Fired after a key is pressed down with focus in the Edit element.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object and key being pressed as parameters.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId,newValue,keyCode")]	
		[LocalizedDescription("LD_ClientSideEvents_P_EditKeyDown")]
		public string EditKeyDown
		{
			get
			{
				// Handlers for this event get three arguments (webComboId, newValue, keyCode),
				// unlike most events here, which get only webComboId.
				object ret = this.ViewState[ "EditKeyDown" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				this.ViewState[ "EditKeyDown" ] = value;
			}
		}	
			
		/// <summary>
		/// Fired after a key is released with focus in the Edit element.
		/// </summary>
		/// <remarks>
		/// This event handler is passed the WebCombo object and key which was pressed as parameters.
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("webComboId,newValue,keyCode")]	
		[LocalizedDescription("LD_ClientSideEvents_P_EditKeyUp")]
		public string EditKeyUp
		{
			get
			{
				object ret = this.ViewState[ "EditKeyUp" ];
				if ( ret == null )
				{
					return "";
				}
				return(string)ret;
			}

			set
			{
				this.ViewState[ "EditKeyUp" ] = value;
			}
		}	
		#endregion
		
		#region IStateManager, ViewState

		/// <summary>
		/// Gets a dictionary of state information that allows you to save and restore the view state of a server control across multiple requests for the same page. 
		/// </summary>
		/// <value><see cref="T:System.Web.UI.StateBag"/>A <see cref="T:System.Web.UI.StateBag"/> that contains the view state of the control.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				// The bag is created lazily, so a ClientSideEvents with no events set adds nothing
				// to view state. When it is created after TrackViewState has already run, it has
				// to start tracking at once, or later changes would not be saved.
				if (this._viewState == null)
				{
					// The false argument makes key lookups case-sensitive, so "InitializeCombo"
					// and "initializecombo" would be separate entries.
					this._viewState = new StateBag(false);
					if (this._isTrackingViewState)
					{
						((IStateManager)this._viewState).TrackViewState();
					}
				}
				return this._viewState;
			}
		}		
		
		private bool _isTrackingViewState = false;
		private StateBag _viewState = null;

		#region  IStateManager Members
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this._isTrackingViewState;
			}
		}


		void IStateManager.LoadViewState(object savedState)
		{
			// A null saved state means nothing was stored, so the bag is not created just to load
			// nothing.
			if (savedState != null)
			{
				((IStateManager)this.ViewState).LoadViewState(savedState);
			}
		}

		object IStateManager.SaveViewState()
		{
			// Returns null when no bag was ever created, which keeps the page's view state empty
			// for untouched events.
			if (this._viewState != null)
			{
				return ((IStateManager)this._viewState).SaveViewState();
			}
			return null;
		}

		void IStateManager.TrackViewState()
		{
			// The flag is set before the bag is checked, so a bag created later will also start
			// tracking.
			this._isTrackingViewState = true;
			if (this._viewState != null)
			{
				((IStateManager)this._viewState).TrackViewState();
			}
		}

		#endregion

		#endregion
	}
}
