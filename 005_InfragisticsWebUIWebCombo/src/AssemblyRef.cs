/*
 * Holds assembly names as compile-time constants, so that attribute arguments can use them, since
 * attribute arguments must be constant expressions; for example, ClientSideEvents joins Design
 * onto an editor type name.
 */
using System;

namespace Infragistics.WebUI.WebCombo
{
	internal class AssemblyRef
	{
		public const string DesignerAssembly = "Infragistics.WebUI.WebCombo.v5.1.Design, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		public const string Design = "Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		#region Used by Serialization Codedom
		
		/// <summary>
		/// Assembly-qualified type name: the type name, then the same assembly identity as Design,
		/// repeated literally.
		/// </summary>
		public const string StyleEditor = "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.1, Version=5.1.20051.37, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		#endregion Used by Serialization Codedom
		
		#region Used by Resource String Generation
		public const string AssemblyFileName = "Infragistics.WebUI.WebCombo.v5.1";
		public const string BaseResourceName = "Infragistics.WebUI.WebCombo.Strings"; 
		#endregion Used by Resource String Generation
	}
}
