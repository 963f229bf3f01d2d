/*
 * Holds the grid's image settings. Each public property stores a file name or path in a lazily
 * created StateBag and falls back to a built-in file name when nothing is stored. The internal
 * Resolved properties turn each setting into a URL through LocalImgPath. Setters convert
 * backslashes to forward slashes and, when the owning grid is sited in design mode, notify the
 * designer. The IStateManager members let the owner track, save and load these values across
 * postbacks, while CopyFrom and Clone duplicate every setting into another instance.
 */
namespace Infragistics.WebUI.UltraWebGrid {
    using System;
    using System.Web;
    using System.Web.UI;
    using Infragistics.WebUI.Shared.Util;
    using Infragistics.WebUI.Design;
    using System.ComponentModel;

    
    public class ImageUrls : IStateManager {
        /// <summary>
        /// Owning grid, assigned elsewhere. It is used for URL resolution and design-time
        /// notifications; while it is null, setters raise nothing.
        /// </summary>
        internal UltraWebGrid grid = null;

        #region Constant Defaults

		#region Directory
		/// <summary>
		/// Default directory. It already ends with a slash, so the ImageDirectory getter needs no
		/// normalizing.
		/// </summary>
		internal const string imageDirectoryDefault = "/ig_common/Images/";
		#endregion

		#region Images
		internal const string IMG_blankImage = "ig_tblBlank.gif";
		internal const string IMG_fixedHeaderOffImage = "ig_tblFixedOff.gif";
		internal const string IMG_fixedHeaderOnImage = "ig_tblFixedOn.gif";
		internal const string IMG_groupByImage = "ig_tblGroupBy.gif";
		internal const string IMG_collapseImage = "ig_tblMinus.gif";
		internal const string IMG_newRowImage = "ig_tblNewrow.gif";
		internal const string IMG_groupDownArrow = "ig_tblPimgDn.gif";
		internal const string IMG_groupUpArrow = "ig_tblPimgUp.gif";
		internal const string IMG_expandImage = "ig_tblPlus.gif";
		internal const string IMG_sortAscending = "ig_tblSortAsc.gif";
		internal const string IMG_sortDescending = "ig_tblSortDesc.gif";
		internal const string IMG_currentRowImage = "ig_tblTri.gif";
		internal const string IMG_currentEditRowImage = "ig_tblTriEdit.gif";
		internal const string IMG_unGroupByImage = "ig_tblUnGroupBy.gif";
		#endregion

		#region Images
		/// <summary>
		/// Fallback file names returned by the getters and passed to LocalImgPath. The blank image
		/// also serves as the default for the row label blank and grid corner images.
		/// </summary>
		internal const string blankImageDefault = "ig_tblBlank.gif";		
		internal const string fixedHeaderOffImageDefault = "ig_tblFixedOff.gif";
		internal const string fixedHeaderOnImageDefault = "ig_tblFixedOn.gif";
		internal const string groupByImageDefault = "ig_tblGroupBy.gif";
		internal const string collapseImageDefault = "ig_tblMinus.gif";
		internal const string newRowImageDefault = "ig_tblNewrow.gif";
		internal const string groupDownArrowDefault = "ig_tblPimgDn.gif";
		internal const string groupUpArrowDefault = "ig_tblPimgUp.gif";
		internal const string expandImageDefault = "ig_tblPlus.gif";
		internal const string sortAscendingDefault ="ig_tblSortAsc.gif";
		internal const string sortDescendingDefault = "ig_tblSortDesc.gif";
		internal const string currentRowImageDefault = "ig_tblTri.gif";
		internal const string currentEditRowImageDefault = "ig_tblTriEdit.gif";
		internal const string unGroupByImageDefault = "ig_tblUnGroupBy.gif";
		#endregion

		#endregion

	    /// <summary>
	    /// Starts with no grid and no state bag, so every getter returns its default until a value
	    /// is set or loaded.
	    /// </summary>
	    public ImageUrls()
	    {
	    }
        	
	    /// <summary>
	    /// Returns an empty string rather than the type name.
	    /// </summary>
	    public override string  ToString()
	    {
		    return "";
	    }

		#region Directory
		/// <summary>
		/// Returns or sets an url which points to the directory 
		/// that contains all of the image used by the grid.
		/// </summary>
		[
		NotifyParentProperty(true),
        DefaultValue(imageDirectoryDefault),
        LocalizedDescription("LD_ImageUrls_P_ImageDirectory"),
	    Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) )
		]
		public string ImageDirectory {
			get {
				// A stored value, even an empty one, is returned as is; only a missing entry
				// yields the default.
				object stored = ViewState[ "ImageDirectory" ];
				if (stored != null) {
					return (string)stored;
				}
				return imageDirectoryDefault;
			}
			set {
				// A null value is ignored and leaves any earlier directory in place.
				string str =  value;
				
				//Adding the slash at the end is a convenience so that it doesn't 
				//have to be remembered when using this property.
				if(str == null)
					return;

				//Change windoze slashes to web slashes
				str = str.Replace('\\', '/');

				// Appends a trailing slash so file names can be concatenated directly. For
				// example, "images\grid" becomes "images/grid/". An empty string is stored
				// unchanged, with no slash added.
				if( str != null &&
					str.Length > 0 &&
					!(str.EndsWith("/")) )
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder();

					str = GridRendererBase.concat(builder, new string[] { str, "/" });
				}

				ViewState[ "ImageDirectory" ] = str;

				// The design-time notification happens only when the grid is sited in design mode;
				// at run time the change just lands in view state.
				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}

			}
		}
		#endregion 
		
		#region Collapse Image
		/// <summary>
		/// Returns or sets the image used to draw a collapsed row
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_CollapseImage"),
		Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.collapseImageDefault)
		]
		public string CollapseImage 
		{
			get 
			{
				// As with every image getter, a stored value is returned even if empty, and the
				// default applies only when the key is absent.
				object stored = ViewState[ "CollapseImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.collapseImageDefault;
			}
			set 
			{
				string img = value;

				//Change all \ to / so that the rendered html
				//gets web style slashes.
				img = img.Replace('\\', '/');

				// Stored under its own key, so only images that were set add entries to the saved
				// state.
				ViewState[ "CollapseImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		/// <summary>
		/// Maps a configured image to a URL. Values starting with /, ./, ../ or ~ are treated as
		/// paths and passed to ResolveUrl with the grid, bypassing ImageDirectory. Otherwise a null
		/// or empty value is swapped for the default file name and appended to the resolved
		/// directory. For example, "ig_tblPlus.gif" with the default directory yields that
		/// directory's resolved form followed by ig_tblPlus.gif.
		/// </summary>
		private string LocalImgPath(string img, string defImg)
		{
			if(img != null && (img.StartsWith("/") || img.StartsWith("./") || img.StartsWith("../") || (img.StartsWith("~")))) return Infragistics.WebUI.Shared.Util.ClientScript.ResolveUrl(img, grid);
			// An empty string set through a property therefore renders the default image, while
			// the public getter still reports the empty string.
			if ( img == null || img == "")
			{
				img = defImg;
			}
			if ( this.ImageDirectory == null )
			{
				this.ImageDirectory = "";
			}
			// The plain concatenation depends on the directory ending with a slash, which the
			// ImageDirectory setter ensures for the non-empty values it stores.
			return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(ImageDirectory, grid) + img;
		}

		internal string CollapseImageResolved
		{
			get 
			{
				// Used when rendering. Unlike CollapseImage it is never empty, since empty
				// settings fall back to the default file.
				return LocalImgPath(CollapseImage, collapseImageDefault);				
			}
		}
		#endregion

		#region Expand Image
		/// <summary>
		/// Returns or sets the image used to draw an expanded row
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_ExpandImage"),
        Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.expandImageDefault)
		]
		public string ExpandImage 
		{
			get 
			{
				object stored = ViewState[ "ExpandImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.expandImageDefault;
			}
			set 
			{
				// Same normalization as the other image setters: only slashes change, and all
				// other characters and their case are kept.
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "ExpandImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string ExpandImageResolved
		{
			get 
			{
				// Passing the expand default keeps a blank ExpandImage from resolving to a
				// directory URL with no file name.
				return LocalImgPath(ExpandImage, expandImageDefault);				
			}
		}
		#endregion

		#region Current Row Image
		/// <summary>
		/// Returns or sets the image used to indicate the current row.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_CurrentRowImage"),
        Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
        DefaultValue(ImageUrls.currentRowImageDefault)
		]
		public string CurrentRowImage
		{
			get
			{
				// When unset, the getter returns ig_tblTri.gif.
				object stored = ViewState[ "CurrentRowImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.currentRowImageDefault;
			}
			set
			{
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "CurrentRowImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string CurrentRowImageResolved
		{
			get 
			{
				return LocalImgPath(CurrentRowImage, ImageUrls.currentRowImageDefault);				
			}
		}
		#endregion

		#region Current Edit Row Image
		/// <summary>
        /// Returns or sets the image used to indicate the current edit row when a new row is being added.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_CurrentEditRowImage"),
		Editor( typeof(FilePathUIEditor),
			    typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.currentEditRowImageDefault)
		]
		public string CurrentEditRowImage
		{
			get
			{
				object stored = ViewState[ "CurrentEditRowImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.currentEditRowImageDefault;
			}
			set
			{
				string img = value;
				img = img.Replace('\\', '/');
				// Stored independently of CurrentRowImage, so the two indicators can differ.
				ViewState[ "CurrentEditRowImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		/// <summary>
		/// Resolved with its own default, ig_tblTriEdit.gif, when the setting is empty.
		/// </summary>
		internal string CurrentEditRowImageResolved
		{
			get 
			{
				return LocalImgPath(CurrentEditRowImage, ImageUrls.currentEditRowImageDefault);				
			}
		}
		#endregion


		#region New Row Image
		/// <summary>
		/// Returns or sets the image used to draw a new row
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_NewRowImage"),
        Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.newRowImageDefault)
		]
		public string NewRowImage 
		{
			get 
			{
				object stored = ViewState[ "NewRowImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.newRowImageDefault;
			}
			set 
			{
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "NewRowImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string NewRowImageResolved
		{
			get 
			{
				// Resolves like the others. A rooted value such as "/img/new.gif" goes through
				// ResolveUrl instead of being joined to ImageDirectory.
				return LocalImgPath(NewRowImage, newRowImageDefault);				
			}
		}
		#endregion

		#region Group By Image
		/// <summary>
		/// Returns or sets the image used to indicate a GroupBy row.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_GroupByImage"),
        Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.groupByImageDefault)
		]
		public string GroupByImage
		{
			get
			{
				object stored = ViewState[ "GroupByImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.groupByImageDefault;
			}
			set
			{
				string img = value;
				img = img.Replace('\\', '/');
				// GroupByImage and UnGroupByImage use separate keys and separate defaults,
				// ig_tblGroupBy.gif and ig_tblUnGroupBy.gif.
				ViewState[ "GroupByImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string GroupByImageResolved
		{
			get 
			{
				return LocalImgPath(GroupByImage, ImageUrls.groupByImageDefault);
			}
		}
		#endregion 

		#region UnGroup By Image
		/// <summary>
		/// Returns or sets the image used to indicate column header can be used to group rows.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_UnGroupByImage"),
        Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.unGroupByImageDefault)
		]
		public string UnGroupByImage
		{
			get
			{
				object stored = ViewState[ "UnGroupByImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.unGroupByImageDefault;
			}
			set
			{
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "UnGroupByImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		/// <summary>
		/// An empty UnGroupByImage resolves to ig_tblUnGroupBy.gif under ImageDirectory, not to the
		/// group-by image.
		/// </summary>
		internal string UnGroupByImageResolved
		{
			get 
			{
				return LocalImgPath(UnGroupByImage, ImageUrls.unGroupByImageDefault);
			}
		}
		#endregion 

		#region Group By Arrows
		/// <summary>
		/// Returns or sets the image used to indicate sort direction in group by row
		/// </summary>
		[
		NotifyParentProperty(true),
		Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		LocalizedDescription("LD_ImageUrls_P_GroupDownArrow"),
		DefaultValue(ImageUrls.groupDownArrowDefault)
		]
		public string GroupDownArrow
		{
			get
			{
				object stored = ViewState[ "GroupDownArrow" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.groupDownArrowDefault;
			}
			set
			{
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "GroupDownArrow" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string GroupDownArrowResolved
		{
			get 
			{
				// A value such as "~/images/down.gif" starts with ~, so it is resolved by
				// ResolveUrl against the grid rather than prefixed with ImageDirectory.
				return LocalImgPath(GroupDownArrow, ImageUrls.groupDownArrowDefault);
			}
		}

		/// <summary>
		/// Returns or sets the image used to indicate sort direction in group by row
		/// </summary>
		[
		NotifyParentProperty(true),
		Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		LocalizedDescription("LD_ImageUrls_P_GroupUpArrow"),
		DefaultValue(ImageUrls.groupUpArrowDefault)
		]
		public string GroupUpArrow
		{
			get
			{
				object stored = ViewState[ "GroupUpArrow" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.groupUpArrowDefault;
			}
			set
			{
				string img = value;
				img = img.Replace('\\', '/');
				// Stored under GroupUpArrow. GroupDownArrow is independent, so a grid can override
				// just one direction.
				ViewState[ "GroupUpArrow" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string GroupUpArrowResolved
		{
			get 
			{
				return LocalImgPath(GroupUpArrow, ImageUrls.groupUpArrowDefault);
			}
		}
		#endregion

		#region Sort Arrows
		/// <summary>
		/// Returns or sets an image used to show sort direction on a column header.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_SortAscending"),
		Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
        DefaultValue(ImageUrls.sortAscendingDefault)
		]
		public string SortAscending 
		{
			get 
			{
				object stored = ViewState[ "SortAscending" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.sortAscendingDefault;
			}
			set 
			{
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "SortAscending" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string SortAscendingResolved
		{
			get 
			{
				// The two sort images resolve independently: an empty SortDescending does not
				// borrow the ascending image but falls back to ig_tblSortDesc.gif.
				return LocalImgPath(SortAscending, ImageUrls.sortAscendingDefault);				
			}
		}

		/// <summary>
		/// Returns or sets an image used to show sort direction on a column header.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_SortDescending"),
        Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.sortDescendingDefault)
		]
		public string SortDescending 
		{
			get 
			{
				object stored = ViewState[ "SortDescending" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.sortDescendingDefault;
			}
			set 
			{
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "SortDescending" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string SortDescendingResolved
		{
			get 
			{
				return LocalImgPath(SortDescending, ImageUrls.sortDescendingDefault);				
			}
		}
		#endregion

		#region Blank Image
		/// <summary>
		/// Returns or sets an image used for expander column spacing, missing expander buttons, 
		/// and missing span element borders.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_BlankImage"),
		Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
        DefaultValue(ImageUrls.blankImageDefault)
		]
		public string BlankImage
		{
			get 
			{
				object stored = ViewState[ "BlankImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.blankImageDefault;
			}
			set 
			{
				string img = value;
				img = img.Replace('\\', '/');
				// Changing BlankImage affects only BlankImageResolved; RowLabelBlankImage and
				// GridCornerImage keep their own keys.
				ViewState[ "BlankImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string BlankImageResolved
		{
			get 
			{
				return LocalImgPath(BlankImage, ImageUrls.blankImageDefault);				
			}
		}

		/// <summary>
		/// Returns or sets an image used to skip some areas in a row label. Usually
		/// this is used in conjunction with the RowLabelBorderStyle to remove some
		/// borders.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_RowLabelBlankImage"),
		Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.blankImageDefault)
		]
		public string RowLabelBlankImage
		{
			get 
			{
				object stored = ViewState[ "RowLabelBlankImage" ];
				if (stored != null) 
				{
					return (string)stored;
				} 
				// With no stored value it returns the same ig_tblBlank.gif as BlankImage.
				return ImageUrls.blankImageDefault;
			}
			set 
			{
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "RowLabelBlankImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string RowLabelBlankImageResolved
		{
			get 
			{
				return LocalImgPath(RowLabelBlankImage, ImageUrls.blankImageDefault);				
			}
		}

		/// <summary>
		/// Returns or sets an image used to fill up the upper-left corner where the row labels and column headers intersect.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_GridCornerImage"),
        Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.blankImageDefault)
		]
		public string GridCornerImage 
		{
			get 
			{
				object stored = ViewState[ "GridCornerImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.blankImageDefault;
			}
			set 
			{
				string img = value;
				// Backslashes become forward slashes before storage; for example, "img\corner.gif"
				// becomes "img/corner.gif".
				img = img.Replace('\\', '/');
				ViewState[ "GridCornerImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string GridCornerImageResolved
		{
			get 
			{
				return LocalImgPath(GridCornerImage, ImageUrls.blankImageDefault);				
			}
		}
		#endregion 
        
		#region FixedHeader Images
		/// <summary>
		/// Returns or sets the image used to display fixed header off image icon.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_FixedHeaderOffImage"),
        Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.fixedHeaderOffImageDefault)
		]
		public string FixedHeaderOffImage
		{
			get
			{
				object stored = ViewState[ "FixedHeaderOffImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.fixedHeaderOffImageDefault;
			}
			set
			{
				string img = value;
				img = img.Replace('\\', '/');
				// The off and on images are stored under separate keys, each with its own default.
				ViewState[ "FixedHeaderOffImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string FixedHeaderOffImageResolved
		{
			get 
			{
				return LocalImgPath(FixedHeaderOffImage, ImageUrls.fixedHeaderOffImageDefault);				
			}
		}

		/// <summary>
		/// Returns or sets the image used to display fixed header on image icon.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_ImageUrls_P_FixedHeaderOnImage"),
		Editor( typeof(FilePathUIEditor),
                typeof(System.Drawing.Design.UITypeEditor) ),
		DefaultValue(ImageUrls.fixedHeaderOnImageDefault)
		]
		public string FixedHeaderOnImage
		{
			get
			{
				object stored = ViewState[ "FixedHeaderOnImage" ];
				if (stored != null) 
				{
					return (string)stored;
				}
				return ImageUrls.fixedHeaderOnImageDefault;
			}
			set
			{
				string img = value;
				img = img.Replace('\\', '/');
				ViewState[ "FixedHeaderOnImage" ] = img;

				if ( null != grid && null != grid.Site && grid.Site.DesignMode )
				{
					RaiseComponentChanged();
				}
			}
		}

		internal string FixedHeaderOnImageResolved
		{
			get 
			{
				// Resolution mirrors every other image: rooted or ~ paths go through ResolveUrl,
				// and anything else is joined to ImageDirectory.
				return LocalImgPath(FixedHeaderOnImage, ImageUrls.fixedHeaderOnImageDefault);				
			}
		}
		#endregion 

        /// <summary>
        /// Only called after the caller has confirmed that grid is sited in design mode.
        /// </summary>
        private void RaiseComponentChanged()
        {
            grid.RaiseComponentChanged();
        }

        #region Clone and ViewState
        /// <summary>
        /// Drops the whole state bag, so every property reverts to its default. The next ViewState
        /// access creates a fresh bag, which tracks immediately if tracking was already on.
        /// </summary>
        public void Reset()
        {
            _viewState = null;
        }

        /// <summary>
        /// The new instance has no grid, so copying into it raises no design-time notifications.
        /// </summary>
        public ImageUrls Clone()
        {
            ImageUrls imgUrl = new ImageUrls();
            // CopyFrom fills the new instance's own bag through its setters, so later changes to
            // either instance do not affect the other.
            imgUrl.CopyFrom(this);
            return imgUrl;
        }

        /// <summary>
        /// Copies effective values through the public setters. Defaults read from passin therefore
        /// become explicit entries in this bag, and the setters reapply slash handling and
        /// design-time notification. Returns this; copying from itself does nothing.
        /// </summary>
        public ImageUrls CopyFrom(ImageUrls passin)
        {
            if (passin == this)
                return this;

            // Copies all seventeen public settings, ImageDirectory among them, so relative file
            // names resolve against the same directory in both instances.
            CollapseImage = passin.CollapseImage;
            ExpandImage = passin.ExpandImage;
            ImageDirectory = passin.ImageDirectory;
            NewRowImage = passin.NewRowImage;
            CurrentRowImage = passin.CurrentRowImage;
            CurrentEditRowImage = passin.CurrentEditRowImage;
            GroupByImage = passin.GroupByImage;
            UnGroupByImage = passin.UnGroupByImage;
            GroupDownArrow = passin.GroupDownArrow;
            GroupUpArrow = passin.GroupUpArrow;
            SortAscending = passin.SortAscending;
            SortDescending = passin.SortDescending;
            BlankImage = passin.BlankImage;
            RowLabelBlankImage = passin.RowLabelBlankImage;
            GridCornerImage = passin.GridCornerImage;
            FixedHeaderOffImage = passin.FixedHeaderOffImage;
            FixedHeaderOnImage = passin.FixedHeaderOnImage;

            return this;
        }


        /// <summary>
        /// Set by TrackViewState and checked when the bag is created later, so a bag made after
        /// tracking began still records changes.
        /// </summary>
        private bool _isTrackingViewState;

        private StateBag _viewState;

        /// <summary>
        /// Hidden from designer serialization and the property grid, so designers persist the image
        /// properties rather than the bag.
        /// </summary>
        [
        System.ComponentModel.DesignerSerializationVisibility(
        System.ComponentModel.DesignerSerializationVisibility.Hidden
        ),
        Browsable(false)
        ]
        protected StateBag ViewState
        {
            get
            {
                if (_viewState == null)
                {
                    // Created on first access, with case-sensitive keys.
                    _viewState = new StateBag(false);

                    // Without this step, values set after tracking began but before the bag
                    // existed would not be marked dirty and would be left out of the saved state.
                    if (_isTrackingViewState)
                        ((IStateManager)_viewState).TrackViewState();
                }

                return _viewState;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            // Reports the flag even before a bag exists.
            get { return _isTrackingViewState; }
        }

        /// <summary>
        /// Going through the property creates the bag if needed, so loading works on a fresh
        /// instance.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            ((IStateManager)this.ViewState).LoadViewState(savedState);
        }

        object IStateManager.SaveViewState()
        {
            // Returns null when no property was ever touched, leaving nothing to persist.
            if (_viewState != null)
                return ((IStateManager)_viewState).SaveViewState();

            return null;
        }
        void IStateManager.TrackViewState()
        {
            // The flag is set first, so a bag created later also starts tracking.
            _isTrackingViewState = true;

            // If the bag does not exist yet, the ViewState getter starts tracking when it creates
            // one.
            if (_viewState != null)
                ((IStateManager)_viewState).TrackViewState();
        }
        #endregion
    }
}
