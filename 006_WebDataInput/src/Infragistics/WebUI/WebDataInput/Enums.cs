namespace Infragistics.WebUI.WebDataInput
{
	/// <summary>
	/// The built-in sets of small triangle images of the spin and custom buttons, used when no
	/// button image is given.
	/// </summary>
	public enum DefaultTriangleImages
	{
		Normal,
		Normal1
	}

	/// <summary>
	/// When the buttons of the edit control are shown.
	/// </summary>
	public enum ButtonDisplay
	{
		/// <summary>
		/// Never.
		/// </summary>
		None,
		/// <summary>
		/// Always.
		/// </summary>
		Always,
		/// <summary>
		/// On demand: while the mouse is over the control or it has the focus.
		/// </summary>
		OnDemand
	}

	/// <summary>
	/// How the rounded corners of an image button are drawn.
	/// </summary>
	public enum ButtonRoundedCornersType
	{
		/// <summary>
		/// Chosen from the images and sizes given.
		/// </summary>
		Auto
	}
}
