/// <summary>
/// Holds constant strings: assembly-qualified names of designer and editor types, one assembly's
/// full name, and a resource base name.
/// </summary>
internal class AssemblyRef
{
	/// <summary>
	/// Strong-named lookups only resolve if every part of the name matches the built assembly
	/// exactly.
	/// </summary>
	public const string Designer = "Infragistics.WebUI.WebDataInput.Design.WebTextEditDesigner, Infragistics.WebUI.WebDataInput.v5.1.Design, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
	/// <summary>
	/// Holds an assembly name only, with no type part.
	/// </summary>
	public const string Design = "Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
	public const string StyleEditor = "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
	public const string BaseResourceName = "Infragistics.WebUI.WebDataInput.Strings";
	public const string ImageButtonDesigner = "Infragistics.WebUI.WebDataInput.Design.WebImageButtonDesigner, Infragistics.WebUI.WebDataInput.v5.1.Design, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
}
