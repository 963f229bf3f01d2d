using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Resources;
using System.Runtime.Serialization;

namespace ILOG.Views.Windows.Forms
{
	// this class gives the right naming to our items in the toolbox:
	// the name contains the string "(Winform)".
	[Serializable]
	internal class WinToolboxItem : ToolboxItem
	{
    
		static readonly string suffix = "(Winform)";
    
		public WinToolboxItem()
		{
			UpdateDisplayName();
		}

		public WinToolboxItem(Type type) : base(type)
		{
			UpdateDisplayName();
		}

		private WinToolboxItem(SerializationInfo info, StreamingContext context) 
		{
			// Deserialize restores the stored display name, which already holds the suffix, so it
			// is not appended again here.
			Deserialize(info, context);
		}
    
		private void UpdateDisplayName()
		{
			// The suffix is appended to whatever name the base class has set, marking these items
			// as Windows Forms items in the toolbox.
			DisplayName = DisplayName + " " + suffix;
		}
	}
}
