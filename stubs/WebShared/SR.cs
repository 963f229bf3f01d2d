// Stand-in for the string resources of the maker's shared web library (Infragistics.WebUI.Shared):
// the messages the web controls throw with, in Strings.resx.
using System;
using System.Resources;

namespace Infragistics.WebUI.Shared
{
	public sealed class SR
	{
		private static readonly ResourceManager resources = new ResourceManager("Infragistics.WebUI.Shared.Strings", typeof(SR).Assembly);

		private SR()
		{
		}

		/// <summary>
		/// The resource of the name; the name itself when there is none.
		/// </summary>
		public static string GetString(string name)
		{
			string result = resources.GetString(name);
			return result == null ? name : result;
		}
	}
}
