using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;

namespace Infragistics.WebUI.WebDataInput
{
	/// <summary>
	/// A style of a part of the edit controls (such as a button state). It keeps its settings in
	/// its own view state bag, and may name the control and property it belongs to, so that the
	/// designer hears of a reset.
	/// </summary>
	public class Style : System.Web.UI.WebControls.Style
	{
		private Control designerOwner;
		private string designerProperty;

		/// <summary>
		/// With trackViewState, changes from the start are saved with the view state.
		/// </summary>
		public Style(bool trackViewState)
		{
			if (trackViewState)
				((IStateManager)this).TrackViewState();
		}

		/// <summary>
		/// True when the style is not null and sets anything.
		/// </summary>
		internal static bool HasData(Style style)
		{
			return HasData(style, false);
		}

		/// <summary>
		/// As HasData(style); with ignoreCssClass, a style that sets only its CssClass counts as
		/// empty.
		/// </summary>
		internal static bool HasData(Style style, bool ignoreCssClass)
		{
			if (style == null)
				return false;
			foreach (string key in style.ViewState.Keys)
				if (!ignoreCssClass || key != "CssClass")
					return true;
			return false;
		}

		/// <summary>
		/// At design time, tells the designer of owner that its property changed.
		/// </summary>
		internal static void UpdateDesigner(Control owner, string propertyName)
		{
			if (owner == null || owner.Site == null || !owner.Site.DesignMode)
				return;
			IComponentChangeService changes = owner.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (changes != null)
				changes.OnComponentChanged(owner, TypeDescriptor.GetProperties(owner)[propertyName], null, null);
		}

		/// <summary>
		/// The control and property this style belongs to.
		/// </summary>
		internal void SetDesignerOwner(Control owner, string propertyName)
		{
			designerOwner = owner;
			designerProperty = propertyName;
		}

		/// <summary>
		/// Resets the style; with updateDesigner, the owner's designer is told.
		/// </summary>
		internal void Reset(bool updateDesigner)
		{
			Reset();
			if (updateDesigner)
				UpdateDesigner(designerOwner, designerProperty);
		}
	}
}
