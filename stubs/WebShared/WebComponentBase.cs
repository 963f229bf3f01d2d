// Stand-in for WebComponentBase of the maker's shared web library (Infragistics.WebUI.Shared):
// the base of sub-objects (such as client-side event lists) that keep their values in a view
// state bag and take part in the owning control's view state.
using System;
using System.Web.UI;

namespace Infragistics.WebUI.Shared
{
	public class WebComponentBase : IStateManager
	{
		private StateBag viewState;
		private bool isTrackingViewState;

		/// <summary>
		/// Created on first use; a bag created after tracking began tracks too.
		/// </summary>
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

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState != null)
				((IStateManager)this.ViewState).LoadViewState(savedState);
		}

		object IStateManager.SaveViewState()
		{
			return this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
		}
	}
}
