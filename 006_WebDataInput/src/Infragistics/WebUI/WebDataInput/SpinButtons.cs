using System;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebDataInput
{
	/// <summary>
	/// Settings object whose every property lives in a private StateBag, so values set after
	/// tracking starts are marked dirty and round-trip through the owner's view state. Unset
	/// properties report their defaults without storing anything.
	/// </summary>
	public class SpinButtons: IStateManager
	{
		private WebTextEdit owner = null;
		/// <summary>
		/// The single-letter IDs are the StateBag keys written into view state; renaming or reusing
		/// one breaks loading of state saved under the old key.
		/// </summary>
		private const string LowerButtonImageUrlID		= "A";
		private const string LowerButtonHoverImageUrlID	= "B";
		private const string LowerButtonPressedImageUrlID = "C";
		private const string LowerButtonDisabledImageUrlID = "D";
		private const string UpperButtonImageUrlID		= "E";
		private const string UpperButtonHoverImageUrlID	= "F";
		private const string UpperButtonPressedImageUrlID = "G";
		private const string UpperButtonDisabledImageUrlID = "H";
		private const string DefaultTriangleImagesID	= "K";
		private const string DisplayID					= "L";
		private const string WidthID					= "M";
		private const string DeltaID					= "N";
		private const string SpinOnArrowKeysID			= "O";
		private const string DelayID					= "P";
		private const string SpeedUpRateID				= "R";
		private const string SpinOnReadOnlyID			= "S";
		private const string LowerButtonTooltipID		= "T";
		private const string UpperButtonTooltipID		= "U";
		private const string SpinOnlyOneFieldID			= "W";
		private const string EnsureFocusID				= "X";
		/// <summary>
		/// Default repeat delay in milliseconds; Delay's getter, its DefaultValue attribute and
		/// HasData all compare against this one constant, so change it here only.
		/// </summary>
		private const int DefDelay						= 200;


		private System.Web.UI.StateBag viewState;
		private bool isTrackingViewState = false;

		/// <summary>
		/// When the owner is already tracking, tracking starts at once so later property sets are
		/// recorded as changes and survive the postback.
		/// </summary>
		internal SpinButtons( WebTextEdit owner, bool trackViewState )
		{
			this.owner = owner;
			if ( trackViewState )
				((IStateManager)this).TrackViewState();
		}

		/// <summary>
		/// returns the Owner of these spin buttons
		/// </summary>
		[ System.ComponentModel.DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden) ]
		[ Browsable(false) ]
		private WebTextEdit Owner
		{
			get
			{
				return this.owner;
			}
		}

		#region LowerButtonImageUrl Property
		/// <summary>
		/// Gets or Sets the normal image url that specifies the image for the lower spin button.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_LowerButtonImageUrl")]
		[ DefaultValue("") ]
		[ Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty(true) ]
		public string LowerButtonImageUrl
		{
			get
			{
				object o = this.ViewState[ LowerButtonImageUrlID ];
				// A stored null or empty string is reported as "", so callers can test Length
				// without a null check and HasData treats an empty string as unset.
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ LowerButtonImageUrlID ] = value;
			}
		}

		#endregion LowerButtonImageUrl Property

		#region LowerButtonHoverImageUrl Property
		/// <summary>
		/// Gets or Sets the hover image url that specifies the image for the lower spin button hover appearance.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_LowerButtonHoverImageUrl")]
		[ DefaultValue("") ]
		[ Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty(true) ]
		public string LowerButtonHoverImageUrl
		{
			get
			{
				object o = this.ViewState[ LowerButtonHoverImageUrlID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ LowerButtonHoverImageUrlID ] = value;
			}
		}

		#endregion LowerButtonHoverImageUrl Property

		#region LowerButtonPressedImageUrl Property
		/// <summary>
		/// Gets or Sets the pressed image url that specifies the image for the lower spin button active appearance.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_LowerButtonPressedImageUrl")]
		[ DefaultValue("") ]
		[ Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty(true) ]
		public string LowerButtonPressedImageUrl
		{
			get
			{
				object o = this.ViewState[ LowerButtonPressedImageUrlID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ LowerButtonPressedImageUrlID ] = value;
			}
		}

		#endregion LowerButtonPressedImageUrl Property

		#region LowerButtonDisabledImageUrl Property
		/// <summary>
		/// Gets or Sets the image url that specifies the image for the disabled lower spin button.
		/// </summary>
		[LocalizedDescription("LD_SpinButtons_LowerButtonDisabledImageUrl")]
		[ DefaultValue("") ]
		[ Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty(true) ]
		public string LowerButtonDisabledImageUrl
		{
			get
			{
				object o = this.ViewState[ LowerButtonDisabledImageUrlID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ LowerButtonDisabledImageUrlID ] = value;
			}
		}

		#endregion LowerButtonDisabledImageUrl Property

		#region UpperButtonImageUrl Property
		/// <summary>
		/// Gets or Sets the normal image url that specifies the image for the upper spin button.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_UpperButtonImageUrl")]
		[ DefaultValue("") ]
		[ Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty(true) ]
		public string UpperButtonImageUrl
		{
			get
			{
				object o = this.ViewState[ UpperButtonImageUrlID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ UpperButtonImageUrlID ] = value;
			}
		}

		#endregion UpperButtonImageUrl Property

		#region UpperButtonHoverImageUrl Property
		/// <summary>
		/// Gets or Sets the hover image url that specifies the image for the upper spin button hover appearance.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_UpperButtonHoverImageUrl")]
		[ DefaultValue("") ]
		[ Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty(true) ]
		public string UpperButtonHoverImageUrl
		{
			get
			{
				object o = this.ViewState[ UpperButtonHoverImageUrlID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ UpperButtonHoverImageUrlID ] = value;
			}
		}

		#endregion UpperButtonHoverImageUrl Property

		#region UpperButtonPressedImageUrl Property 
		/// <summary>
		/// Gets or Sets the pressed image url that specifies the image for the upper spin button active appearance.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_UpperButtonPressedImageUrl")]
		[ DefaultValue("") ]
		[ Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty(true) ]
		public string UpperButtonPressedImageUrl
		{
			get
			{
				object o = this.ViewState[ UpperButtonPressedImageUrlID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ UpperButtonPressedImageUrlID ] = value;
			}
		}

		#endregion UpperButtonPressedImageUrl Property

		#region UpperButtonDisabledImageUrl Property
		/// <summary>
		/// Gets or Sets the image url that specifies the image for the disabled upper spin button.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_UpperButtonDisabledImageUrl")]
		[ DefaultValue("") ]
		[ Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty(true) ]
		public string UpperButtonDisabledImageUrl
		{
			get
			{
				object o = this.ViewState[ UpperButtonDisabledImageUrlID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;

				return "";
			}

			set
			{
				this.ViewState[ UpperButtonDisabledImageUrlID ] = value;
			}
		}

		#endregion UpperButtonDisabledImageUrl Property

		#region LowerButtonTooltip Property
		/// <summary>
		/// Gets or Sets the tooltip text for the lower spin button.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_LowerButtonTooltip")]
		[ DefaultValue("") ]
		[ NotifyParentProperty(true) ]
		public string LowerButtonTooltip
		{
			get
			{
				object o = this.ViewState[ LowerButtonTooltipID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ LowerButtonTooltipID ] = value;
			}
		}

		#endregion LowerButtonTooltip Property

		#region UpperButtonTooltip Property
		/// <summary>
		/// Gets or Sets the tooltip text for the upper spin button.
		/// </summary>

		[ LocalizedDescription("LD_SpinButtons_UpperButtonTooltip")]
		[ DefaultValue("") ]
		[ NotifyParentProperty(true) ]
		public string UpperButtonTooltip
		{
			get
			{
				object o = this.ViewState[ UpperButtonTooltipID ];
				if ( o != null && o is string && ((string)o).Length > 0 )
					return (string)o;
				return "";
			}

			set
			{
				this.ViewState[ UpperButtonTooltipID ] = value;
			}
		}

		#endregion UpperButtonTooltip Property

		#region DefaultTriangleImages Property
		/// <summary>
		/// Gets or Sets a value that specifies the small triangle images that are used when no lower, upper, pressed and disabled button images are specified.
		/// </summary>
		[DefaultValue( Infragistics.WebUI.WebDataInput.DefaultTriangleImages.Normal )]
		[ LocalizedDescription("LD_SpinButtons_DefaultTriangleImages")]
		[ NotifyParentProperty(true) ]
		public DefaultTriangleImages DefaultTriangleImages
		{
			get
			{
				object o = this.ViewState[ DefaultTriangleImagesID ];

				// The type test covers both an absent key and a value of another type; either
				// yields Normal.
				if ( o is DefaultTriangleImages )
					return (DefaultTriangleImages)o;
				
				return DefaultTriangleImages.Normal;
			}

			set
			{
				this.ViewState[ DefaultTriangleImagesID ] = value;
			}
		}

		#endregion DefaultTriangleImages Property

		#region Display Property
		/// <summary>
		/// Gets or Sets a value that specifies whether the spin buttons are always, never or on-demand displayed.
		/// </summary>
		[ DefaultValue(ButtonDisplay.None) ]
		[ LocalizedDescription("LD_SpinButtons_Display")]
		[ NotifyParentProperty(true) ]
		public ButtonDisplay Display
		{
			get
			{
				object o = this.ViewState[ DisplayID];

				if ( o is ButtonDisplay )
					return (ButtonDisplay)o;
			
				return ButtonDisplay.None;
			}

			set
			{
				this.ViewState[ DisplayID ] = value;
			}
		}

		#endregion Display Property

		#region Delay Property
		/// <summary>
		/// Gets or Sets a value specifying the delay, in milliseconds, before successive spin actions are executed when a button is held.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_Delay")]
		[ DefaultValue(DefDelay) ]
		[ NotifyParentProperty(true) ]
		public int Delay
		{
			get
			{
				object o = this.ViewState[ DelayID ];

				// Only a boxed int counts; anything else falls back to DefDelay (200).
				if ( o is int )
					return (int)o;
			
				return DefDelay;
			}

			set
			{
				this.ViewState[ DelayID ] = value;
			}
		}

		#endregion Delay Property

		#region Delta Property
		/// <summary>
		/// Gets or Sets a value specifying the amount to spin for each spin action.
		/// </summary>
		[ DefaultValue(1d) ]
		[ LocalizedDescription("LD_SpinButtons_Delta")]
		[ NotifyParentProperty(true) ]
		public double Delta
		{
			get
			{
				object o = this.ViewState[ DeltaID ];

				// The value must be stored as a double; a boxed int here would fail the type test
				// and read back as 1.
				if ( o is double )
					return (double)o;
			
				return 1;
			}

			set
			{
				this.ViewState[ DeltaID ] = value;
			}
		}

		#endregion Delta Property

		#region SpeedUpRate Property
		/// <summary>
		/// Gets or Sets a value that specifies how fast the first few spin actions are performed, this rate is measured in terms of lines. 1 is normal rate. 2 is twice as fast. 3 is 3 times as fast.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_SpeedUpRate")]
		[ DefaultValue(3) ]
		[ NotifyParentProperty(true) ]
		public int SpeedUpRate
		{
			get
			{
				object o = this.ViewState[ SpeedUpRateID ];

				if ( o is int )
					return (int)o;
			
				// The default of 3 must match the DefaultValue attribute and the HasData
				// comparison, or a default value would count as set.
				return 3;
			}

			set
			{
				// Out-of-range values are clamped rather than rejected: 10 is stored as 6 and -5
				// as -3, so the getter only returns values from -3 to 6, or the default 3.
				if ( value < -3 )
					value = -3;
				else if ( value > 6 )
					value = 6;

				this.ViewState[ SpeedUpRateID ] = value;
			}
		}

		#endregion SpeedUpRate Property

		#region SpinOnArrowKeys Property
		/// <summary>
		/// Gets or Sets a value that specifies whether the spin action is performed when the Up/Down arrow keys are pressed.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_SpinOnArrowKeys")]
		[ DefaultValue(true) ]
		[ NotifyParentProperty(true) ]
		public bool SpinOnArrowKeys
		{
			get
			{
				object o = this.ViewState[ SpinOnArrowKeysID ];

				if ( o is bool )
					return (bool)o;
			
				return true;
			}

			set
			{
				this.ViewState[ SpinOnArrowKeysID ] = value;
			}
		}

		#endregion SpinOnArrowKeys Property

		#region SpinOnReadOnly Property
		/// <summary>
		/// Gets or Sets a value that specifies whether the spin action is enabled even in read-only mode.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_SpinOnReadOnly")]
		[ DefaultValue(false) ]
		[ NotifyParentProperty(true) ]
		public bool SpinOnReadOnly
		{
			get
			{
				object o = this.ViewState[ SpinOnReadOnlyID ];

				if ( o is bool )
					return (bool)o;
			
				return false;
			}

			set
			{
				this.ViewState[ SpinOnReadOnlyID ] = value;
			}
		}

		#endregion SpinOnReadOnly Property

		#region SpinOnlyOneField Property
		/// <summary>
		/// Gets or Sets a value that specifies whether the spin action only affects one date/time field.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_SpinOnlyOneField")]
		[ DefaultValue(false) ]
		[ NotifyParentProperty(true) ]
		public bool SpinOnlyOneField
		{
			get
			{
				object o = this.ViewState[ SpinOnlyOneFieldID ];

				if ( o is bool )
					return (bool)o;
			
				return false;
			}

			set
			{
				this.ViewState[ SpinOnlyOneFieldID ] = value;
			}
		}

		#endregion SpinOnlyOneField Property

		#region EnsureFocus Property

		/// <summary>
		/// Gets or Sets a value that specifies whether the spin action sets the focus to the control.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_EnsureFocus")]
		[ DefaultValue(false) ]
		[ NotifyParentProperty(true) ]
		public bool EnsureFocus
		{
			get
			{
				object o = this.ViewState[ EnsureFocusID ];

				if ( o is bool )
					return (bool)o;
			
				return false;
			}

			set
			{
				this.ViewState[ EnsureFocusID ] = value;
			}
		}

		#endregion EnsureFocus Property

		#region Width Property
		/// <summary>
		/// Gets or Sets a value specifying the width of the spin buttons in pixels.
		/// </summary>
		[ LocalizedDescription("LD_SpinButtons_Width")]
		[ DefaultValue(typeof(Unit), "") ]
		[ NotifyParentProperty(true) ]
		public Unit Width
		{
			get
			{
				object o = this.ViewState[ WidthID ];

				if ( o is Unit )
					return (Unit)o;
			
				// Unit.Empty means no width is set; HasData tests it through IsEmpty.
				return Unit.Empty;
			}

			set
			{
				this.ViewState[ WidthID ] = value;
			}
		}

		
		#endregion Width Property

		#region ToString

		/// <summary>
		/// Returns a string representation.
		/// </summary>
		public override string ToString() 
		{
			string str ;
	        
			// With nothing set, an empty string is returned, so the designer shows no summary for
			// an untouched object.
			if ( this.HasData() )
			{
				try 
				{
					str = SR.GetString( "ToString_HasData" );
				}
				catch ( System.Resources.MissingManifestResourceException ) 
				{
					str = String.Empty;
				}
			}
			else
			{
				str = String.Empty;
			}

			return str;
		}



		#endregion ToString

		#region HasData

		/// <summary>
		/// Returns true if any properties are set.
		/// </summary>
		internal bool HasData()
		{
			if ( this.LowerButtonImageUrl.Length > 0 ||
				this.LowerButtonHoverImageUrl.Length > 0 ||
				this.LowerButtonPressedImageUrl.Length > 0 || 
				this.LowerButtonDisabledImageUrl.Length > 0 ||
				this.UpperButtonImageUrl.Length > 0 ||
				this.UpperButtonHoverImageUrl.Length > 0 ||
				this.UpperButtonPressedImageUrl.Length > 0 ||
				this.UpperButtonDisabledImageUrl.Length > 0 ||
				this.UpperButtonTooltip.Length > 0 ||
				this.LowerButtonTooltip.Length > 0 ||
				this.Delay != DefDelay ||
				this.Delta != 1 ||
				this.SpeedUpRate != 3 ||
				this.SpinOnArrowKeys != true ||
				this.SpinOnReadOnly != false ||
				this.SpinOnlyOneField != false ||
				this.EnsureFocus != false ||
				!this.Width.IsEmpty ||
				this.DefaultTriangleImages != DefaultTriangleImages.Normal ||
				this.Display != ButtonDisplay.None )
					return true;

			return false;
		}

		#endregion HasData

		#region Reset

		/// <summary>
		/// Clears the current state
		/// </summary>
		public void Reset()
		{
			// With no bag created yet nothing has been stored, so there is nothing to clear, and
			// no bag is created just to be emptied.
			if ( this.viewState == null )
				return;

			this.viewState.Clear();
		}
		
		#endregion Reset

		#region ViewState
		/// <summary>
		/// Gets the current view state for the control.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden) ]
		[ Browsable(false) ]
		internal StateBag ViewState
		{
			get
			{
				if(this.viewState == null)
				{
					// The bag is created lazily on first access, so an untouched object stores
					// nothing and SaveViewState returns null for it.
					this.viewState = new StateBag( false );

					// This is necessary in case view state tracking is already on.
					// Can happen id some this setting values after view state is
					// already tracked (ie. after page LoadViewState)
					if ( this.isTrackingViewState )
						((IStateManager)this.viewState).TrackViewState();
                }
				return this.viewState;
			}
		}

		#endregion ViewState

		#region IStateManager Members

		#region IsTrackingViewState
			
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this.isTrackingViewState;
			}
		}
		#endregion IsTrackingViewState

		#region LoadViewState


		void IStateManager.LoadViewState( object savedState )
		{
            // A null saved state leaves the bag as it is and does not force it to be created.
            if ( savedState != null )
			{
				// The property is used, not the field, so the bag is created on demand and picks
				// up tracking if it is already on.
				IStateManager stateManager = this.ViewState;

				stateManager.LoadViewState( savedState );
			}
		}
		#endregion LoadViewState

		#region SaveViewState



		object IStateManager.SaveViewState()
		{
            // With no bag ever created there is nothing to save, and null tells the owner no state
            // needs to be written.
            if ( this.viewState != null )
			{
				IStateManager stateManager = this.viewState;

				return stateManager.SaveViewState();
			}

			return null;
		}
		#endregion SaveViewState

		#region TrackViewState


		void IStateManager.TrackViewState()
		{
			// The flag is set before the bag exists so that a bag created later through ViewState
			// starts tracking at once.
			this.isTrackingViewState = true;

            if ( this.viewState != null )
			{
				IStateManager stateManager = this.viewState;

				stateManager.TrackViewState();
			}
		}
		#endregion TrackViewState

		#endregion

	}
}
