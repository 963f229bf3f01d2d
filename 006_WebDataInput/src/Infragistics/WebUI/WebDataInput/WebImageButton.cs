using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebDataInput
{
	/// <summary>
	/// The image button control. Its rounded corners keep their settings in the button's own
	/// view state bag, so they are saved and loaded with the button.
	/// </summary>
	[Designer(AssemblyRef.ImageButtonDesigner)]
	public class WebImageButton : WebControl
	{
		internal StateBag GetBag()
		{
			return ViewState;
		}

		/// <summary>
		/// At design time, tells the button's designer that the property changed.
		/// </summary>
		internal void UpdateDesigner(string propertyName)
		{
			Infragistics.WebUI.WebDataInput.Style.UpdateDesigner(this, propertyName);
		}
	}
}
