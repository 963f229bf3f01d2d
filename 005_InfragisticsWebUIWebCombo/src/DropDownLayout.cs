/*
 * Exposes the layout settings of the combo's drop-down grid as one object whose properties hold no
 * values of their own. Each property forwards both get and set to the RenderProps instance given
 * at construction. The two drop-down size properties go to that object directly, and every other
 * property goes to its grid's DisplayLayout. Because nothing is cached here, a change made through
 * this object and one made directly on the grid layout are the same change, and a read always
 * shows the layout's current value. The attributes only steer how designers show, edit and persist
 * each value.
 */
namespace Infragistics.WebUI.WebCombo
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Layout settings of the drop-down grid.
	/// </summary>
	public class DropDownLayout
	{
		/// <summary>
		/// The one piece of state; every property reads and writes through it, and it is assigned
		/// only in the constructor, so it refers to the same RenderProps for the object's whole
		/// life.
		/// </summary>
		private RenderProps rp;

		/// <summary>
		/// Internal, so only code in this assembly can create a layout and tie it to a RenderProps.
		/// No null check is made, so a null argument only fails later, with a
		/// NullReferenceException on the first property access.
		/// </summary>
		internal DropDownLayout( RenderProps rp )
		{
			// After this, any property other than the two drop-down sizes also needs rp.grid to be
			// non-null when it is used, since those properties dereference it.
			this.rp = rp;
		}

		#region Properties

		
		/// <summary>
		/// Gets/Sets the DropdownWidth
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_DropDownWidth")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.Unit), "325px")]
		[System.ComponentModel.NotifyParentProperty(true)]
		public System.Web.UI.WebControls.Unit DropdownWidth
		{
			// Unlike most properties below, the width lives on RenderProps itself rather than on
			// the grid layout, so reading it does not touch rp.grid.
			get
			{
				return this.rp.DropdownWidth;
			}
			set
			{
				// No check is made here, so a zero, negative or empty Unit is handed to
				// RenderProps exactly as given.
				this.rp.DropdownWidth = value;
			}
		}

		/// <summary>
		/// Gets/Sets the DropdownHeight
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_DropDownHeight")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.Unit), "130px")]
		[System.ComponentModel.NotifyParentProperty(true)]
		public System.Web.UI.WebControls.Unit DropdownHeight
		{
			// Same pattern as the width: stored on RenderProps, with a designer default of 130
			// pixels that is parsed from its string form by the Unit type converter.
			get
			{
				return this.rp.DropdownHeight;
			}
			set
			{
				// Passed through unchanged; any limit on height is left to whatever RenderProps
				// does with the value.
				this.rp.DropdownHeight = value;
			}
		}
		
		/// <summary>
		/// Gets/Sets the AllowColSizing
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_AllowColSizing")]
		[LocalizedCategory("LC_Behavior")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.AllowSizing.Fixed)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.AllowSizing AllowColSizing
		{
			// Column sizing maps to the layout's AllowColSizingDefault, so the value acts as the
			// grid-wide default rather than a per-column setting.
			get
			{
				return this.rp.grid.DisplayLayout.AllowColSizingDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.AllowColSizingDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the AllowRowSizing
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_AllowRowSizing")]
		[LocalizedCategory("LC_Behavior")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.AllowSizing.Fixed)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.AllowSizing AllowRowSizing
		{
			// AllowRowSizing reads and writes the same RowSizingDefault as the RowSizing property
			// further down, so a value set through either one is what both report.
			get
			{
				return this.rp.grid.DisplayLayout.RowSizingDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.RowSizingDefault = value;
			}
		}

		
		/// <summary>
		/// Gets/Sets the AllowSorting
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_AllowSorting")]
		[LocalizedCategory("LC_Behavior")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.AllowSorting.No)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.AllowSorting AllowSorting
		{
			// Maps to AllowSortingDefault; the designer treats No as the default and persists only
			// other values.
			get
			{
				return this.rp.grid.DisplayLayout.AllowSortingDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.AllowSortingDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the AutoGenerateColumns
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_AutoGenerateColumns")]
		[LocalizedCategory("LC_Behavior")]
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public bool AutoGenerateColumns
		{
			// With DefaultValue(true), a designer persists this property only when it is set to
			// false.
			get
			{
				return this.rp.grid.DisplayLayout.AutoGenerateColumns;
			}
			set
			{
				this.rp.grid.DisplayLayout.AutoGenerateColumns = value;
			}
		}

		/// <summary>
		/// Gets/Sets the HeaderClickAction
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_HeaderClickAction")]
		[LocalizedCategory("LC_Behavior")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.AllowSorting.No)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.HeaderClickAction HeaderClickAction
		{
			// Forwards to HeaderClickActionDefault on the grid layout; the value is stored as
			// given.
			get
			{
				return this.rp.grid.DisplayLayout.HeaderClickActionDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.HeaderClickActionDefault = value;
			}
		}

		
		
		/// <summary>
		/// Gets/Sets the BorderCollapse
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_BorderCollapse")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.BorderCollapse.Collapse)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.BorderCollapse BorderCollapse
		{
			// Forwards to BorderCollapseDefault; Collapse is the value a designer treats as
			// unchanged.
			get
			{
				return this.rp.grid.DisplayLayout.BorderCollapseDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.BorderCollapseDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the CellPadding
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_CellPadding")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public int CellPadding
		{
			// A plain int passed straight to CellPaddingDefault with no range check, so a negative
			// number is stored as is; zero is the designer default.
			get
			{
				return this.rp.grid.DisplayLayout.CellPaddingDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.CellPaddingDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the CellSpacing
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_CellSpacing")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public int CellSpacing
		{
			// Same as CellPadding, forwarding to CellSpacingDefault with no range check.
			get
			{
				return this.rp.grid.DisplayLayout.CellSpacingDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.CellSpacingDefault = value;
			}
		}

		/// <summary>
		/// Sets/Returns the ColFootersVisibleDefault
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_ColFootersVisible")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(typeof(Infragistics.WebUI.UltraWebGrid.ShowMarginInfo), "No")]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.ShowMarginInfo ColFootersVisible 
		{
			// The default is written as the string "No" plus the enum type, so the designer
			// converts it through the enum's type converter instead of using an enum literal.
			get
			{
				return this.rp.grid.DisplayLayout.ColFootersVisibleDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.ColFootersVisibleDefault = value;
			}
		}

		/// <summary>
		/// Sets/Returns the ColHeadersVisibleDefault
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_ColHeadersVisible")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.ShowMarginInfo.Yes)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.ShowMarginInfo ColHeadersVisible
		{
			// Forwards to ColHeadersVisibleDefault; Yes is the designer default, so headers are
			// shown unless this is changed.
			get
			{
				return this.rp.grid.DisplayLayout.ColHeadersVisibleDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.ColHeadersVisibleDefault = value;
			}
		}

		/// <summary>
		/// Sets/Returns the ColWidthDefault
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_ColWidthDefault")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.Unit), "100px")]
		[System.ComponentModel.NotifyParentProperty(true)]
		public System.Web.UI.WebControls.Unit ColWidthDefault
		{
			// Sets the width a column gets when none is given for it; "100px" is parsed into a
			// Unit of 100 pixels for the designer default.
			get
			{
				return this.rp.grid.DisplayLayout.ColWidthDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.ColWidthDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the FooterStyle
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_FooterStyle")]
		[LocalizedCategory("LC_Styles")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]						
		public Infragistics.WebUI.UltraWebGrid.GridItemStyle FooterStyle
		{
			// A style object rather than a simple value; InnerProperty persistence writes it as a
			// nested element inside the control's markup instead of as an attribute.
			get
			{
				return this.rp.grid.DisplayLayout.FooterStyleDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.FooterStyleDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the FrameStyle
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_FrameStyle")]
		[LocalizedCategory("LC_Styles")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.ComponentModel.NotifyParentProperty(true)]				
		public Infragistics.WebUI.UltraWebGrid.GridItemStyle FrameStyle
		{
			// Unlike the other styles, this maps to FrameStyle rather than a name ending in
			// Default. ExpandableObjectConverter lets a property grid open its sub-properties, and
			// Content serialization saves those sub-properties rather than the object itself.
			get
			{
				return this.rp.grid.DisplayLayout.FrameStyle;
			}
			set
			{
				this.rp.grid.DisplayLayout.FrameStyle = value;
			}
		}


		/// <summary>
		/// Sets/Returns the GridLinesDefault
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_GridLines")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.UltraGridLines.Both)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.UltraGridLines GridLines
		{
			// Forwards to GridLinesDefault; Both is the designer default.
			get
			{
				return this.rp.grid.DisplayLayout.GridLinesDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.GridLinesDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the HeaderStyle
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_HeaderStyle")]
		[LocalizedCategory("LC_Styles")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		
		[System.ComponentModel.NotifyParentProperty(true)]				
		public Infragistics.WebUI.UltraWebGrid.GridItemStyle HeaderStyle
		{
			// Style for column headers, forwarded to HeaderStyleDefault and persisted as a nested
			// element like the other styles.
			get
			{
				return this.rp.grid.DisplayLayout.HeaderStyleDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.HeaderStyleDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the ImageUrls
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_ImageUrls")]
		[LocalizedCategory("LC_Appearance")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.ComponentModel.NotifyParentProperty(true)]						
		public Infragistics.WebUI.UltraWebGrid.ImageUrls ImageUrls
		{
			// A collection of image paths exposed as an expandable object; Content serialization
			// means its members are saved individually, not the ImageUrls object as a whole.
			get
			{
				return this.rp.grid.DisplayLayout.ImageUrls;
			}
			set
			{
				this.rp.grid.DisplayLayout.ImageUrls = value;
			}
		}

		/// <summary>
		/// Gets/Sets the JavaScriptFileName
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileName")]
		[LocalizedCategory("LC_Behavior")]
		[System.ComponentModel.DefaultValue( "/ig_common/20051/Scripts/ig_WebGrid.js" )]
		[System.ComponentModel.Editor( typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor) )]
		[System.ComponentModel.NotifyParentProperty(true)]				
		public string JavaScriptFileName
		{
			// The UrlEditor gives designers a URL picker for this path; the value is a plain
			// string passed through to the grid layout without any check.
			get
			{
				return this.rp.grid.DisplayLayout.JavaScriptFileName;
			}
			set
			{
				this.rp.grid.DisplayLayout.JavaScriptFileName = value;
			}
		}

		/// <summary>
		/// Gets/Sets the RowAlternateStyle
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_RowAlternateStyle")]
		[LocalizedCategory("LC_Styles")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]				
		public Infragistics.WebUI.UltraWebGrid.GridItemStyle RowAlternateStyle
		{
			// Style used for alternating rows, forwarded to RowAlternateStyleDefault.
			get
			{
				return this.rp.grid.DisplayLayout.RowAlternateStyleDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.RowAlternateStyleDefault = value;
			}
		}

		/// <summary>
		/// Sets/Returns the RowHeightDefault
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_RowHeightDefault")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
		[System.ComponentModel.NotifyParentProperty(true)]
		public System.Web.UI.WebControls.Unit RowHeightDefault
		{
			// Forwards to RowHeightDefault; the designer default is parsed from a string by the
			// Unit type converter.
			get
			{
				return this.rp.grid.DisplayLayout.RowHeightDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.RowHeightDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the RowSelectors
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_RowSelectors")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.RowSelectors.Yes)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.RowSelectors RowSelectors
		{
			// Forwards to RowSelectorsDefault; Yes is the designer default, so row selectors show
			// unless this is changed.
			get
			{
				return this.rp.grid.DisplayLayout.RowSelectorsDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.RowSelectorsDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the RowSelectorStyle
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_RowSelectorStyle")]
		[LocalizedCategory("LC_Styles")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]				
		public Infragistics.WebUI.UltraWebGrid.GridItemStyle RowSelectorStyle
		{
			// Style applied to the row selector cells, forwarded to RowSelectorStyleDefault.
			get
			{
				return this.rp.grid.DisplayLayout.RowSelectorStyleDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.RowSelectorStyleDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the RowSizing
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_RowSizing")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.AllowSizing.Fixed)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.AllowSizing RowSizing
		{
			// Backed by RowSizingDefault, the same layout member as AllowRowSizing above, so the
			// two properties cannot hold different values.
			get
			{
				return this.rp.grid.DisplayLayout.RowSizingDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.RowSizingDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the RowStyle
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_RowStyle")]
		[LocalizedCategory("LC_Styles")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		
		[System.ComponentModel.NotifyParentProperty(true)]				
		public Infragistics.WebUI.UltraWebGrid.GridItemStyle RowStyle
		{
			// Base style for data rows, forwarded to RowStyleDefault and persisted as a nested
			// element.
			get
			{
				return this.rp.grid.DisplayLayout.RowStyleDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.RowStyleDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the SelectedRowStyle
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_SelectedRowStyle")]
		[LocalizedCategory("LC_Styles")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]						
		public Infragistics.WebUI.UltraWebGrid.GridItemStyle SelectedRowStyle
		{
			// Style for the selected row, forwarded to SelectedRowStyleDefault.
			get
			{
				return this.rp.grid.DisplayLayout.SelectedRowStyleDefault;
			}
			set
			{
				this.rp.grid.DisplayLayout.SelectedRowStyleDefault = value;
			}
		}

		/// <summary>
		/// Gets/Sets the StationaryMargins
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_StationaryMargins")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.StationaryMargins.No)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.StationaryMargins StationaryMargins
		{
			// Maps to StationaryMargins on the layout directly, not to a member ending in Default;
			// No is the designer default.
			get
			{
				return this.rp.grid.DisplayLayout.StationaryMargins;
			}
			set
			{
				this.rp.grid.DisplayLayout.StationaryMargins = value;
			}
		}

		/// <summary>
		/// Gets/Sets the TableLayout
		/// </summary>
		[LocalizedDescription("LD_DropDownLayout_P_TableLayout")]
		[LocalizedCategory("LC_Appearance")]
		[System.ComponentModel.DefaultValue(Infragistics.WebUI.UltraWebGrid.TableLayout.Auto)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.TableLayout TableLayout
		{
			// Maps to TableLayout on the layout directly; Auto is the designer default.
			get
			{
				return this.rp.grid.DisplayLayout.TableLayout;
			}
			set
			{
				this.rp.grid.DisplayLayout.TableLayout = value;
			}
		}

		#endregion

		#region ToString

		/// <summary>
		/// Overriden. Returns an empty string
		/// </summary>
		/// <returns>Empty String</returns>
		public override string ToString()
		{
			// Returning an empty string replaces the type name that Object.ToString would give, so
			// anything that formats this object as text shows nothing for it.
			return "";
		}

		#endregion

	}
}
