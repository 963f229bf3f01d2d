using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Base of the grid objects that keep their settings in a view state bag and own named
	/// styles. A getter returns its default while the bag holds nothing for the key, and a style
	/// is created on first use, so unset values add nothing to the saved state.
	/// </summary>
	public abstract class StateObject : IStateManager
	{
		private StateBag viewState;
		private bool isTrackingViewState;
		private HybridDictionary styles;

		protected StateObject()
		{
		}

		/// <summary>
		/// With trackViewState, the bag and the styles track from their creation on.
		/// </summary>
		protected StateObject(bool trackViewState)
		{
			this.isTrackingViewState = trackViewState;
		}

		protected StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					this.viewState = new StateBag();
					if (this.isTrackingViewState)
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		internal bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		internal T Get<T>(string key, T defaultValue)
		{
			object o = this.ViewState[key];
			return o == null ? defaultValue : (T)o;
		}

		internal void Set(string key, object value)
		{
			this.ViewState[key] = value;
		}

		/// <summary>
		/// The named style, created (tracking like its owner) on first use.
		/// </summary>
		internal GridItemStyle GetStyle(string name)
		{
			if (this.styles == null)
				this.styles = new HybridDictionary();
			GridItemStyle style = (GridItemStyle)this.styles[name];
			if (style == null)
			{
				style = new GridItemStyle(this.isTrackingViewState);
				this.styles[name] = style;
			}
			return style;
		}

		internal void SetStyle(string name, GridItemStyle style)
		{
			if (this.styles == null)
				this.styles = new HybridDictionary();
			this.styles[name] = style;
		}

		internal bool HasStyle(string name)
		{
			return this.styles != null && this.styles[name] != null;
		}

		/// <summary>
		/// Drops every setting and style, so each getter returns its default again.
		/// </summary>
		internal void ClearState()
		{
			if (this.viewState != null)
				this.viewState.Clear();
			this.styles = null;
		}

		/// <summary>
		/// Copies every setting and style of source into this object.
		/// </summary>
		internal void CopyState(StateObject source)
		{
			if (source == this)
				return;
			if (source.viewState != null)
				foreach (string key in source.viewState.Keys)
					this.ViewState[key] = source.viewState[key];
			if (source.styles != null)
				foreach (DictionaryEntry entry in source.styles)
					this.GetStyle((string)entry.Key).CopyFrom((GridItemStyle)entry.Value);
		}

		protected virtual object SaveViewState()
		{
			object bag = this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState();
			Hashtable styleStates = null;
			if (this.styles != null)
			{
				foreach (DictionaryEntry entry in this.styles)
				{
					object state = ((IStateManager)entry.Value).SaveViewState();
					if (state == null)
						continue;
					if (styleStates == null)
						styleStates = new Hashtable();
					styleStates[entry.Key] = state;
				}
			}
			return bag == null && styleStates == null ? null : new Pair(bag, styleStates);
		}

		protected virtual void LoadViewState(object savedState)
		{
			Pair state = savedState as Pair;
			if (state == null)
				return;
			if (state.First != null)
				((IStateManager)this.ViewState).LoadViewState(state.First);
			if (state.Second != null)
				foreach (DictionaryEntry entry in (Hashtable)state.Second)
					((IStateManager)this.GetStyle((string)entry.Key)).LoadViewState(entry.Value);
		}

		protected virtual void TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
			if (this.styles != null)
				foreach (IStateManager style in this.styles.Values)
					style.TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}
	}
}
