using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// The combo's settings and state, shared by the control, its drop-down layout and its
	/// renderers. The settings live in a view state bag and read as their defaults while unset;
	/// the client-side events and the control's style are saved and loaded with them. The grid,
	/// the control, the names and the selected row are set again on each request.
	/// </summary>
	internal class RenderProps : IStateManager
	{
		internal Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid = null;
		internal WebCombo combo = null;
		internal string Name = null;
		internal string UniqueID = null;
		internal bool _showDesignTimeDropDown = false;
		internal bool SelectedRowChangedEvent = false;

		private UltraGridLayout layout = null;
		private UltraGridRow selectedRow = null;
		private ExpandEffects expandEffects = new ExpandEffects();
		private ClientSideEvents clientSideEvents = new ClientSideEvents();
		private Style style = new Style();
		private StateBag viewState = new StateBag();
		private bool isTrackingViewState = false;

		internal RenderProps()
		{
		}

		/// <summary>
		/// The layout of the drop-down grid, which the renderers write: the grid's DisplayLayout,
		/// or the one given while there is no grid.
		/// </summary>
		internal UltraGridLayout Layout
		{
			get { return grid != null ? grid.DisplayLayout : layout; }
			set { layout = value; }
		}

		/// <summary>
		/// Selecting a row also takes its cell of the DataValueField column as the DataValue
		/// (null when the row or the cell is missing); without a DataValueField the DataValue is
		/// left as it is.
		/// </summary>
		internal UltraGridRow SelectedRow
		{
			get { return selectedRow; }
			set
			{
				selectedRow = value;
				if (DataValueField != null && DataValueField.Length > 0)
				{
					UltraGridCell cell = value == null ? null : value.Cells.FromKey(DataValueField);
					DataValue = cell == null ? null : cell.Value;
				}
			}
		}

		internal int SelectedIndex { get { return (int)Get("SelectedIndex", -1); } set { viewState["SelectedIndex"] = value; } }
		internal TypeAhead ComboTypeAhead { get { return (TypeAhead)Get("ComboTypeAhead", TypeAhead.Extended); } set { viewState["ComboTypeAhead"] = value; } }
		internal bool Editable { get { return (bool)Get("Editable", false); } set { viewState["Editable"] = value; } }
		internal bool CompactRendering { get { return (bool)Get("CompactRendering", true); } set { viewState["CompactRendering"] = value; } }
		internal bool HideDropDowns { get { return (bool)Get("HideDropDowns", true); } set { viewState["HideDropDowns"] = value; } }
		internal Color SelForeColor { get { return (Color)Get("SelForeColor", Color.White); } set { viewState["SelForeColor"] = value; } }
		internal Color SelBackColor { get { return (Color)Get("SelBackColor", Color.DarkBlue); } set { viewState["SelBackColor"] = value; } }
		internal string DropImage1 { get { return (string)Get("DropImage1", "/ig_common/images/ig_cmboDown1.bmp"); } set { viewState["DropImage1"] = value; } }
		internal string DropImage2 { get { return (string)Get("DropImage2", "/ig_common/images/ig_cmboDown2.bmp"); } set { viewState["DropImage2"] = value; } }
		internal string DropImageXP1 { get { return (string)Get("DropImageXP1", "/ig_common/images/ig_cmboDownXP1.bmp"); } set { viewState["DropImageXP1"] = value; } }
		internal string DropImageXP2 { get { return (string)Get("DropImageXP2", "/ig_common/images/ig_cmboDownXP2.bmp"); } set { viewState["DropImageXP2"] = value; } }
		internal string JavaScriptFileName { get { return (string)Get("JavaScriptFileName", WebCombo.JavaScriptFileNameDefault); } set { viewState["JavaScriptFileName"] = value; } }
		internal string JavaScriptFileNameCommon { get { return (string)Get("JavaScriptFileNameCommon", WebCombo.JavaScriptFileNameCommonDefault); } set { viewState["JavaScriptFileNameCommon"] = value; } }
		internal string ImageDirectory { get { return (string)Get("ImageDirectory", ""); } set { viewState["ImageDirectory"] = value; } }
		internal Unit DropdownWidth { get { return (Unit)Get("DropdownWidth", Unit.Empty); } set { viewState["DropdownWidth"] = value; } }
		internal Unit DropdownHeight { get { return (Unit)Get("DropdownHeight", Unit.Empty); } set { viewState["DropdownHeight"] = value; } }
		internal string DisplayValue { get { return (string)Get("DisplayValue", null); } set { viewState["DisplayValue"] = value; } }
		internal string DataTextField { get { return (string)Get("DataTextField", null); } set { viewState["DataTextField"] = value; } }
		internal string DataValueField { get { return (string)Get("DataValueField", null); } set { viewState["DataValueField"] = value; } }
		internal object DataValue { get { return viewState["DataValue"]; } set { viewState["DataValue"] = value; } }

		internal ExpandEffects ExpandEffects
		{
			get { return expandEffects; }
			set { expandEffects = value; }
		}

		internal ClientSideEvents ClientSideEvents
		{
			get { return clientSideEvents; }
			set
			{
				clientSideEvents = value;
				if (isTrackingViewState)
					((IStateManager)clientSideEvents).TrackViewState();
			}
		}

		/// <summary>
		/// The control's style (WebCombo.CreateControlStyle hands it out).
		/// </summary>
		internal Style Style
		{
			get { return style; }
		}

		private object Get(string key, object defaultValue)
		{
			object o = viewState[key];
			return o == null ? defaultValue : o;
		}

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		/// <summary>
		/// The saved state is the settings, the client-side events and the style, in that order;
		/// null when none of them changed.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] state = new object[] { ((IStateManager)viewState).SaveViewState(), ((IStateManager)clientSideEvents).SaveViewState(), ((IStateManager)style).SaveViewState() };
			if (state[0] == null && state[1] == null && state[2] == null)
				return null;
			return state;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			if (state[0] != null)
				((IStateManager)viewState).LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager)clientSideEvents).LoadViewState(state[1]);
			if (state[2] != null)
				((IStateManager)style).LoadViewState(state[2]);
		}

		void IStateManager.TrackViewState()
		{
			isTrackingViewState = true;
			((IStateManager)viewState).TrackViewState();
			((IStateManager)clientSideEvents).TrackViewState();
			((IStateManager)style).TrackViewState();
		}

		#endregion IStateManager
	}
}
