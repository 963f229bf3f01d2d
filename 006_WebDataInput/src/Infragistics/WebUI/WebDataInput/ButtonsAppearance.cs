using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.WebUI.Shared;


using System;

namespace Infragistics.WebUI.WebDataInput
{
	#region ButtonsAppearance


	/// <summary>
	/// Button appearance configurations of the <see cref="Infragistics.WebUI.WebDataInput.WebTextEdit"/> control.
	/// </summary>
	public class ButtonsAppearance : IStateManager
	{
		/// <summary>
		/// Single-letter keys into this object's own bag; changing one makes previously saved state
		/// load under the wrong property.
		/// </summary>
		private const string CustomButtonImageUrlID = "A";
		private const string CustomButtonHoverImageUrlID = "B";
		private const string CustomButtonPressedImageUrlID = "C";
		private const string CustomButtonDisabledImageUrlID = "D";
		private const string CustomButtonDefaultTriangleImagesID = "E";
		private const string DisplayID = "F";
		private const string CustomButtonTooltipID = "H";
		private const string StretchedImagesID = "G";

		private Style buttonStyle;

		private Style buttonHoverStyle;

		private Style buttonPressedStyle;

		private Style buttonDisabledStyle;
		
		WebTextEdit owner;

		StateBag viewState;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="trackViewState"></param>
		internal ButtonsAppearance(WebTextEdit owner, bool trackViewState)
		{
			this.owner = owner;
			// When the owner is already tracking, tracking starts at once so that changes made
			// from now on get saved.
			if ( trackViewState )
			{
				((IStateManager)this).TrackViewState();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private WebTextEdit Owner
		{
			get
			{
				return owner;
			}
		}

		#region CustomButtonImageUrl

		/// <summary>
		/// Gets or sets the path to the image to use for the button's normal state.
		/// </summary>
		/// <value>
		/// <para>
		/// A zero-length string indicates that the <see cref="Infragistics.WebUI.WebDataInput.WebTextEdit"/> is to use its own default path.
		/// </para>
		/// <para>
		/// The default value is a zero-length string.
		/// </para>
		/// </value>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_ButtonsAppearance_CustomButtonImageUrl")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CustomButtonImageUrl
		{
			get
			{
				object obj = ViewState[CustomButtonImageUrlID];
				// Null, a non-string or an empty string all read as "", so callers can just test
				// Length.
				return obj is String && ((String)obj).Length > 0 ? (string)obj : "";
			}
			set
			{
				ViewState[CustomButtonImageUrlID] = value;
			}
		}
		#endregion CustomButtonImageUrl

		#region CustomButtonHoverImageUrl

		/// <summary>
		/// Gets or sets the URL used to override the hover image hovering over the button.
		/// </summary>
		/// <value>
		/// <para>
		/// A zero-length string indicates that the WebTextEdit is to use its own default path.
		/// </para>
		/// <para>
		/// The default value is a zero-length string.
		/// </para>
		/// </value>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_ButtonsAppearance_CustomButtonHoverImageUrl")]
		[DefaultValue("")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CustomButtonHoverImageUrl
		{
			get
			{
				object obj = ViewState[CustomButtonHoverImageUrlID];
				return obj is String && ((String)obj).Length > 0 ? (string)obj : "";
			}
			set
			{
				ViewState[CustomButtonHoverImageUrlID] = value;
			}
		}
		#endregion CustomButtonHoverImageUrl

		#region CustomButtonPressedImageUrl

		/// <summary>
		/// Gets or sets the URL used to override the pressed image shown when the button is being actively clicked.
		/// </summary>
		/// <value>
		/// <para>
		/// A zero-length string indicates that the WebTextEdit is to use its own default path.
		/// </para>
		/// <para>
		/// The default value is a zero-length string.
		/// </para>
		/// </value>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_ButtonsAppearance_CustomButtonPressedImageUrl")]
		[DefaultValue("")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CustomButtonPressedImageUrl
		{
			get
			{
				object obj = ViewState[CustomButtonPressedImageUrlID];
				return obj is String && ((String)obj).Length > 0 ? (string)obj : "";
			}
			set
			{
				ViewState[CustomButtonPressedImageUrlID] = value;
			}
		}
		#endregion CustomButtonPressedImageUrl

		#region CustomButtonDisabledImageUrl

		/// <summary>
		/// Gets or sets URL used to override the disabled image.
		/// </summary>
		/// <value>
		/// <para>
		/// A zero-length string indicates that the WebTextEdit is to use its own default path.
		/// </para>
		/// <para>
		/// The default value is a zero-length string.
		/// </para>
		/// </value>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_ButtonsAppearance_CustomButtonDisabledImageUrl")]
		[DefaultValue("")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CustomButtonDisabledImageUrl
		{
			get
			{
				object obj = ViewState[CustomButtonDisabledImageUrlID];
				return obj is String && ((String)obj).Length > 0 ? (string)obj : "";
			}
			set
			{
				ViewState[CustomButtonDisabledImageUrlID] = value;
			}
		}
		#endregion CustomButtonDisabledImageUrl

		#region CustomButtonTooltip

		/// <summary>
		/// Gets or sets the tooltip to shown for the spinner buttons.
		/// </summary>
		/// <value>
		/// <para>
		/// A zero-length string indicates that the WebTextEdit is to use its own default tooltip.
		/// </para>
		/// <para>
		/// The default value is a zero-length string.
		/// </para>
		/// </value>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_ButtonsAppearance_CustomButtonTooltip")]
		[DefaultValue("")]
		public string CustomButtonTooltip
		{
			get
			{
				object obj = ViewState[CustomButtonTooltipID];
				return obj is String && ((String)obj).Length > 0 ? (String)obj : "";
			}
			set
			{
				ViewState[CustomButtonTooltipID] = value;
			}
		}
		#endregion CustomButtonTooltip

		#region ButtonStyle

		/// <summary>
		/// Gets the style information used to display the button when it is in the normal state.
		/// </summary>
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_ButtonsAppearance_ButtonStyle")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Style ButtonStyle
		{
			get
			{
				if ( buttonStyle == null )
				{
					buttonStyle = CreateStyle();
				}
				return buttonStyle;
			}
		}

		/// <summary>
		/// Returns true if the ButtonStyle property should be serialized to the ASPX file.
		/// </summary>
		/// <returns>True if any nested properties have a non-default value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeButtonStyle()
		{
			// Uses the field and not the property, so checking does not create the style.
			return Style.HasData(buttonStyle);
		}

		/// <summary>
		/// Resets the ButtonStyle property of this object to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetButtonStyle()
		{
			if ( buttonStyle != null )
			{
				buttonStyle.Reset();
				UpdateDesigner();
			}
		}
		#endregion ButtonStyle

		#region ButtonHoverStyle

		/// <summary>
		/// Gets the style information used to display the spin buttons when the mouse is hovering over them.
		/// </summary>
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_ButtonsAppearance_ButtonHoverStyle")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Style ButtonHoverStyle
		{
			get
			{
				if ( buttonHoverStyle == null )
				{
					buttonHoverStyle = CreateStyle();
				}
				return buttonHoverStyle;
			}
		}

		/// <summary>
		/// Returns true if the ButtonHoverStyle property should be serialized to the ASPX file.
		/// </summary>
		/// <returns>True if any nested properties have a non-default value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeButtonHoverStyle()
		{
			return Style.HasData(buttonHoverStyle);
		}

		/// <summary>
		/// Resets the ButtonHoverStyle property of this object to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetButtonHoverStyle()
		{
			if ( buttonHoverStyle != null )
			{
				buttonHoverStyle.Reset();
				UpdateDesigner();
			}
		}
		#endregion ButtonHoverStyle

		#region ButtonPressedStyle

		/// <summary>
		/// Gets the style information used to for the spin buttons when they are being clicked.
		/// </summary>
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_ButtonsAppearance_ButtonPressedStyle")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Style ButtonPressedStyle
		{
			get
			{
				if ( buttonPressedStyle == null )
				{
					buttonPressedStyle = CreateStyle();
				}
				return buttonPressedStyle;
			}
		}

		/// <summary>
		/// Returns true if the ButtonPressedStyle property should be serialized to the ASPX file.
		/// </summary>
		/// <returns>True if any nested properties have a non-default value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeButtonPressedStyle()
		{
			return Style.HasData(buttonPressedStyle);
		}

		/// <summary>
		/// Resets the ButtonPressedStyle property of this object to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetButtonPressedStyle()
		{
			if ( buttonPressedStyle != null )
			{
				buttonPressedStyle.Reset();
				UpdateDesigner();
			}
		}
		#endregion ButtonPressedStyle

		#region ButtonDisabledStyle

		/// <summary>
		/// Gets the style information used for the spin buttons when they are disabled.
		/// </summary>
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_ButtonsAppearance_ButtonDisabledStyle")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Style ButtonDisabledStyle
		{
			get
			{
				if ( buttonDisabledStyle == null )
				{
					buttonDisabledStyle = CreateStyle();
				}
				return buttonDisabledStyle;
			}
		}

		/// <summary>
		/// Returns true if the ButtonDisabledStyle property should be serialized to the ASPX file.
		/// </summary>
		/// <returns>True if any nested properties have a non-default value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeButtonDisabledStyle()
		{
			return Style.HasData(buttonDisabledStyle);
		}

		/// <summary>
		/// Resets the ButtonDisabledStyle property of this object to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetButtonDisabledStyle()
		{
			if ( buttonDisabledStyle != null )
			{
				buttonDisabledStyle.Reset();
				UpdateDesigner();
			}
		}
		#endregion ButtonDisabledStyle

		#region StretchedImages

		/// <summary>
		/// Gets or sets a value indicating whether images should be stretched to fit the 
		/// entire increment or decrement button or rendered at their actual size.
		/// </summary>
		/// <value>
		/// <para>
		/// False indicates that images should be rendered at their actual size.
		/// </para>
		/// <para>
		/// True indicates that images should be stretched to fit the entire increment or decrement button.
		/// </para>
		/// <para>
		/// The default value is false.
		/// </para>
		/// </value>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedDescription("LD_ButtonsAppearance_StretchedImages")]
		public bool StretchedImages
		{
			get
			{
				object obj = ViewState[StretchedImagesID];
				return obj is bool && (bool)obj;
			}
			set
			{
				ViewState[StretchedImagesID] = value;
			}
		}
		#endregion StretchedImages

		#region CustomButtonDefaultTriangleImages

		/// <summary>
		/// Gets or sets a value that indicates which groups of built-in images to use for the spinner buttons.
		/// </summary>
		/// <value>
		/// <para>
		/// The default vaue is <b>Normal1</b>.
		/// </para>
		/// </value>
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultTriangleImages.Normal1)]
		[LocalizedDescription("LD_ButtonsAppearance_CustomButtonDefaultTriangleImages")]
		public DefaultTriangleImages CustomButtonDefaultTriangleImages
		{
			get
			{
				object obj = ViewState[CustomButtonDefaultTriangleImagesID];
				if ( obj is DefaultTriangleImages )
				{
					return (DefaultTriangleImages)obj;
				}
				else
				{
					return DefaultTriangleImages.Normal1;
				}
			}
			set
			{
				ViewState[CustomButtonDefaultTriangleImagesID] = value;
			}
		}
		#endregion CustomButtonDefaultTriangleImages

		#region CustomButtonDisplay


		/// <summary>
		/// Gets or sets a value that determines how the spinner buttons are displayed.
		/// </summary>
		/// <value>
		/// <para>
		/// The default value is <b>ButtonDisplay.None</b>.
		/// </para>
		/// </value>
		[NotifyParentProperty(true)]
		[DefaultValue(ButtonDisplay.None)]
		[LocalizedDescription("LD_ButtonsAppearance_CustomButtonDisplay")]
		public ButtonDisplay CustomButtonDisplay
		{
			get
			{
				object obj = ViewState[DisplayID];
				if ( obj is ButtonDisplay )
				{
					return (ButtonDisplay)obj;
				}
				else
				{
					return ButtonDisplay.None;
				}
			}
			set
			{
				ViewState[DisplayID] = value;
			}
		}
		#endregion CustomButtonDisplay

		/// <summary>
		/// Notifies the owner's designer that "ButtonsAppearance" changed; the style resets call it
		/// only when a style already exists.
		/// </summary>
		internal void UpdateDesigner()
		{
			Style.UpdateDesigner(owner, "ButtonsAppearance");
		}

		/// <summary>
		/// A new style tracks view state only if this object already does, and reports changes to
		/// the owner's designer under "ButtonsAppearance".
		/// </summary>
		private Style CreateStyle()
		{
			Style s = new Style(isTrackingViewState);
			s.SetDesignerOwner(owner, "ButtonsAppearance");
			return s;
		}

		/// <summary>
		/// Returns a localized text if any sub-properties of this object have non-default values.
		/// </summary>
		/// <returns>A non-empty string if any property has a non-default value; otherwise an empty string.</returns>
		public override string ToString()
		{
			string result = string.Empty;
			if ( this.HasData() )
				try
				{
					// A missing resource leaves the result empty instead of throwing from
					// ToString.
					result = SR.GetString("ToString_HasData");
				}
				catch ( System.Resources.MissingManifestResourceException )
				{
				}
			return result;
		}

		internal bool HasData()
		{
			// Style fields are passed as they stand, so a style that was never created does not
			// count and is not created by this check. The disabled style is checked with the
			// one-argument overload, unlike the other three.
			return CustomButtonImageUrl.Length > 0 ||
				CustomButtonHoverImageUrl.Length > 0 ||
				CustomButtonPressedImageUrl.Length > 0 ||
				CustomButtonDisabledImageUrl.Length > 0 ||
				CustomButtonDefaultTriangleImages != DefaultTriangleImages.Normal1 ||
				CustomButtonDisplay != ButtonDisplay.None ||
				CustomButtonTooltip.Length > 0 ||
				StretchedImages != false ||
				Style.HasData( buttonStyle, true ) ||
				Style.HasData( buttonHoverStyle, true ) ||
				Style.HasData( buttonPressedStyle, true ) ||
				Style.HasData( buttonDisabledStyle );
		}

		/// <summary>
		/// Resets all set properties to their default values.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// The Reset method resets all ButtonsAppearance properties to their default values.
		/// </p>
		/// </remarks>
		public void Reset()
		{
			// Clear the wrapped viewstate since it gets recreated on demand
			if ( viewState != null )
				viewState.Clear();

			if ( buttonStyle != null )
			{
				buttonStyle.Reset( true );
			}

			if ( buttonHoverStyle != null )
			{
				buttonHoverStyle.Reset( true );
			}

			if ( buttonPressedStyle != null )
			{
				buttonPressedStyle.Reset( true );
			}

			if ( buttonDisabledStyle != null )
			{
				buttonDisabledStyle.Reset( true );
			}
		}

		/// <summary>
		/// the viewstate
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal StateBag ViewState
		{
			get
			{
				// Created on first use and made to track if this object already is, so values set
				// after tracking begins are saved.
				if ( viewState == null )
				{
					viewState = new StateBag( false );
					if ( isTrackingViewState )
					{
						((IStateManager)viewState).TrackViewState();
					}
				}

				return viewState;
			}
		}


		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return isTrackingViewState;
			}
		}

		/// <summary>
		/// Must mirror SaveViewState: a non-array is the bare saved bag, and an array holds the
		/// bag, then the normal, hover, pressed and disabled styles. Null or missing slots are
		/// skipped, and styles are created only when they have saved data.
		/// </summary>
		void System.Web.UI.IStateManager.LoadViewState(object savedState)
		{
			if ( !(savedState is object[]) )
			{
				if ( savedState != null )
				{
					((IStateManager)ViewState).LoadViewState(savedState);
				}
				return;
			}

			object[] values = (object[])savedState;
			object obj;
			int i = 0;
						
			if ( values.Length > i && (obj = values[i]) != null )
			{
				((IStateManager)ViewState).LoadViewState(obj);
			}
			++i;
			
			if ( values.Length > i && (obj = values[i]) != null )
			{
				((IStateManager)ButtonStyle).LoadViewState(obj);
			}
			++i;
			
			if ( values.Length > i && (obj = values[i]) != null )
			{
				((IStateManager)ButtonHoverStyle).LoadViewState(obj);
			}
			++i;
			
			if ( values.Length > i && (obj = values[i]) != null )
			{
				((IStateManager)ButtonPressedStyle).LoadViewState(obj);
			}
			++i;
			
			if ( values.Length > i && (obj = values[i]) != null )
			{
				((IStateManager)ButtonDisabledStyle).LoadViewState(obj);
			}
		}
		
		object System.Web.UI.IStateManager.SaveViewState()
		{
			// Only the first five slots are filled; the rest remain null and are trimmed below.
			int countOfSetItems = 12;
			object[] state = new object[countOfSetItems];
			int i = 0;
			
			state[i++] = viewState == null ? null : ((IStateManager)viewState).SaveViewState();

			state[i++] = buttonStyle == null ? null : ((IStateManager)buttonStyle).SaveViewState();

			state[i++] = buttonHoverStyle == null ? null : ((IStateManager)buttonHoverStyle).SaveViewState();

			state[i++] = buttonPressedStyle == null ? null : ((IStateManager)buttonPressedStyle).SaveViewState();

			state[i++] = buttonDisabledStyle == null ? null : ((IStateManager)buttonDisabledStyle).SaveViewState();

			while ( --i >= 0 && state[i] == null );
			// When only slot 0 holds data, or nothing does, the bag's state is returned bare, or
			// null, and not wrapped in an array. Otherwise the array is cut after its last
			// non-null slot; for example, the bag plus a hover style gives a 3-element array whose
			// middle item is null.
			if ( i > 0 )
			{
				object[] copy = new object[ ++i ];
				while ( --i >= 0 )
				{
					copy[i] = state[i];
				}
								
				return copy;
			}
			else
			{
				return state[0];
			}			
		}
		
		/// <summary>
		/// Starts tracking on the bag and the styles that exist; anything created later picks up
		/// tracking from isTrackingViewState.
		/// </summary>
		void System.Web.UI.IStateManager.TrackViewState()
		{
			isTrackingViewState = true;

			if ( viewState != null )
			{
				((IStateManager)viewState).TrackViewState();
			}

			if ( buttonStyle != null )
			{
				((IStateManager)buttonStyle).TrackViewState();
			}

			if ( buttonHoverStyle != null )
			{
				((IStateManager)buttonHoverStyle).TrackViewState();
			}

			if ( buttonPressedStyle != null )
			{
				((IStateManager)buttonPressedStyle).TrackViewState();
			}

			if ( buttonDisabledStyle != null )
			{
				((IStateManager)buttonDisabledStyle).TrackViewState();
			}
		}
		
		private bool isTrackingViewState = false;
	}
	#endregion ButtonsAppearance
}
