using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;


using Infragistics.WebUI.Shared;



namespace Infragistics.WebUI.WebDataInput
{
	/// <summary>
	/// This class encapsulates the rounded corners properties of the
	/// <see cref="Infragistics.WebUI.WebDataInput.WebImageButton"/>.
	/// </summary>
	public class ButtonRoundedCorners 
	{
		/// <summary>
		/// Keys into the owner's shared state bag; the "R" prefix plus a number lets ImageAt and
		/// Reset build keys as "R" + i, so the numbering must stay contiguous from 0.
		/// </summary>
		private const string ImageUrlID = "R0";
		private const string HoverImageUrlID = "R1";
		private const string FocusImageUrlID = "R2";
		private const string PressedImageUrlID = "R3";
		private const string DisabledImageUrlID = "R4";

		/// <summary>
		/// The checked-state keys R5 to R9 are reserved here for derived classes; with
		/// numberOfImages at 5, HasData looks only at R0 to R4 unless a subclass raises it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		protected const string CheckedImageUrlID = "R5";
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		protected const string CheckedHoverImageUrlID = "R6";
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		protected const string CheckedFocusImageUrlID = "R7";
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		protected const string CheckedPressedImageUrlID = "R8";
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		protected const string CheckedDisabledImageUrlID = "R9";

		/// <summary>
		/// Non-image keys start at R10 so the image keys R0 to R9 stay in one contiguous run.
		/// </summary>
		private const string RenderingTypeID = "R10";
		private const string MaxWidthID = "R11";
		private const string MaxHeightID = "R12";
		private const string WidthOfRightEdgeID = "R13";
		private const string HeightOfBottomEdgeID = "R14";

		/// <summary>
		/// Reset clears "R0" through "R14", so this must equal the highest key number plus one;
		/// adding a key such as R15 without raising it leaves that key alive after Reset.
		/// </summary>
		private const int NumOfProps = 15;

		/// <summary>
		/// The default maximum width.
		/// </summary>
		public const int DefMaxWidth = 180;

		/// <summary>
		/// The default maximum height.
		/// </summary>
		public const int DefMaxHeight = 30;

		private const int DefSizeOfEdges = 3;

		/// <summary>
		/// The owner <see cref="Infragistics.WebUI.WebDataInput.WebImageButton"/> 
		/// </summary>
		protected WebImageButton owner;
		/// <summary>
		/// The number of custom images that can be specified.
		/// </summary>
		protected int numberOfImages = 5;

		/// <summary>
		/// The owner may be null; ViewState and SetProp both check for that.
		/// </summary>
		internal ButtonRoundedCorners(WebImageButton owner)
		{
			this.owner = owner;
			numberOfImages = 5;
		}

		/// <summary>
		/// Values live in the owner's bag, not here, so they are saved and restored with the owner.
		/// Without an owner every read gets a fresh empty bag, so set values are lost and each
		/// getter falls back to its default.
		/// </summary>
		private StateBag ViewState
		{
			get
			{
				if ( owner != null )
				{
					return owner.GetBag();
				}
				return new StateBag();
			}
		}

		/// <summary>
		/// The type of rounded corners used during rendering. 
		/// </summary>
		[LocalizedDescription("LD_RoundedCorners_RenderingType")]
		[DefaultValue(ButtonRoundedCornersType.Auto)]
		[NotifyParentProperty(true)]		
		public ButtonRoundedCornersType RenderingType
		{
			get
			{
				// A missing entry or one of another type yields the default, so a stale or foreign
				// value never throws an invalid cast.
				if (ViewState[RenderingTypeID] is ButtonRoundedCornersType)
				{
					return (ButtonRoundedCornersType)ViewState[RenderingTypeID];
				}
				else
				{
					return ButtonRoundedCornersType.Auto;
				}
			}
			set
			{
				ViewState[RenderingTypeID] = value;
			}
		}

		/// <summary>
		/// The maximum width, in pixels, of the rendered button.
		/// </summary>
		[DefaultValue(DefMaxWidth)]
		[LocalizedDescription("LD_RoundedCorners_MaxWidth")]
		[NotifyParentProperty(true)]		
		public int MaxWidth
		{
			get
			{
				if (ViewState[MaxWidthID] is int)
				{
					return (int)ViewState[MaxWidthID];
				}
				else
				{
					return DefMaxWidth;
				}
			}
			set
			{
				ViewState[MaxWidthID] = value;
			}
		}

		/// <summary>
		/// The maximum height, in pixels, of the rendered button.
		/// </summary>
		[LocalizedDescription("LD_RoundedCorners_MaxHeight")]
		[DefaultValue(DefMaxHeight)]
		[NotifyParentProperty(true)]		
		public int MaxHeight
		{
			get
			{
				if (ViewState[MaxHeightID] is int)
				{
					return (int)ViewState[MaxHeightID];
				}
				else
				{
					return DefMaxHeight;
				}
			}
			set
			{
				ViewState[MaxHeightID] = value;
			}
		}

		/// <summary>
		/// The width, in pixels, of the right edge of the image.
		/// </summary>
		[LocalizedDescription("LD_RoundedCorners_WidthOfRightEdge")]
		[NotifyParentProperty(true)]		
		[DefaultValue(DefSizeOfEdges)]
		public int WidthOfRightEdge
		{
			get
			{
				if (ViewState[WidthOfRightEdgeID] is int)
				{
					return (int)ViewState[WidthOfRightEdgeID];
				}
				else
				{
					return DefSizeOfEdges;
				}
			}
			set
			{
				ViewState[WidthOfRightEdgeID] = value;
			}
		}

		/// <summary>
		/// The height, in pixels, of the bottom edge of the image.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_RoundedCorners_HeightOfBottomEdge")]
		[DefaultValue(DefSizeOfEdges)]
		public int HeightOfBottomEdge
		{
			get
			{
				if (ViewState[HeightOfBottomEdgeID] is int)
				{
					return (int)ViewState[HeightOfBottomEdgeID];
				}
				else
				{
					return DefSizeOfEdges;
				}
			}
			set
			{
				ViewState[HeightOfBottomEdgeID] = value;
			}
		}


		/// <summary>
		/// The URL of the custom normal image. 
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_RoundedCorners_ImageUrl")]
		public string ImageUrl
		{
			get
			{
				return GetProp(ImageUrlID);
			}
			set
			{
				SetProp(ImageUrlID, value);
			}
		}

		/// <summary>
		/// The URL of the custom mouse hover image. 
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_RoundedCorners_HoverImageUrl")]
		[DefaultValue("")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string HoverImageUrl
		{
			get
			{
				return GetProp(HoverImageUrlID);
			}
			set
			{
				SetProp(HoverImageUrlID, value);
			}
		}
		
		/// <summary>
		/// The URL of the custom focused image. 
		/// </summary>
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_RoundedCorners_FocusImageUrl")]
		[DefaultValue("")]
		public string FocusImageUrl
		{
			get
			{
				return GetProp(FocusImageUrlID);
			}
			set
			{
				SetProp(FocusImageUrlID, value);
			}
		}


		/// <summary>
		/// The URL of the custom pressed image. 
		/// </summary>
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_RoundedCorners_PressedImageUrl")]
		[DefaultValue("")]
		public string PressedImageUrl
		{
			get
			{
				return GetProp(PressedImageUrlID);
			}
			set
			{
				SetProp(PressedImageUrlID, value);
			}
		}

	
	/// <summary>
		/// The URL of the custom disabled image. 
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_RoundedCorners_DisabledImageUrl")]
		[DefaultValue("")]
		[Editor(typeof(Infragistics.WebUI.Design.FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DisabledImageUrl
		{
			get
			{
				return GetProp(DisabledImageUrlID);
			}
			set
			{
				SetProp(DisabledImageUrlID, value);
			}
		}
	
		/// <summary>
		/// Reads by index, so i maps to key "R" + i; for example 0 gives the normal image and 4 the
		/// disabled one. Returns null when nothing is stored there.
		/// </summary>
		internal string ImageAt(int i)
		{
			return ViewState["R" + i] as string;
		}

		/// <summary>
		/// Gets the value of a string property.
		/// </summary>
		/// <param name="id">The property ID.</param>
		/// <returns>The value of the property. If no value has been set, returns the empty string.</returns>
		protected string GetProp(String id)
		{
			if( ViewState[id] is String )
			{
				return (String)ViewState[id];
			}
			else
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Sets the value of a property.
		/// </summary>
		/// <param name="id">The property ID.</param>
		/// <param name="val">The property value.</param>
		protected void SetProp(String id, String val)
		{
			ViewState[id] = val;
			if ( owner != null )
			{
				owner.UpdateDesigner("RoundedCorners");
			}
		}

		/// <summary>
		/// Returns the rendering type as a string.
		/// </summary>
		/// <returns>The name of the rendering type.</returns>
		public override string ToString()
		{
			return this.RenderingType.ToString();
		}

		/// <summary>
		/// True when any size or rendering setting differs from its default, or when any of the
		/// first numberOfImages image URLs is non-empty; an empty string counts the same as unset.
		/// </summary>
		internal bool HasData()
		{
			if ( MaxHeight != DefMaxHeight || MaxWidth != DefMaxWidth ||
				HeightOfBottomEdge != DefSizeOfEdges || WidthOfRightEdge != DefSizeOfEdges
				|| RenderingType != ButtonRoundedCornersType.Auto )
			{
				return true;
			}
			for ( int i = 0; i < numberOfImages; ++i )
			{
				string s = ImageAt(i);
				if ( s != null && s.Length > 0 )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Resets all set properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Removes keys from the owner's shared bag by rebuilt name, which is why the key
			// numbering and NumOfProps must agree.
			for ( int i = 0; i < NumOfProps; ++i )
			{
				ViewState.Remove("R" + i);
			}
		}
	}
}
