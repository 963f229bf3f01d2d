using System;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebDataInput
{
	/// <summary>
	/// The text edit control: the owner of the spin buttons and the custom button appearance,
	/// whose designer hears of their changes.
	/// </summary>
	[Designer(AssemblyRef.Designer)]
	public class WebTextEdit : WebControl
	{
	}
}
