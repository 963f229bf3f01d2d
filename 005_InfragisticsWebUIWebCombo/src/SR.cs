using System;
using System.ComponentModel;
using System.Resources;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// The combo's string resources (Strings.resx). A name without a resource is returned as it
	/// is, so design-time descriptions show their key.
	/// </summary>
	internal sealed class SR
	{
		private static readonly ResourceManager resources = new ResourceManager(AssemblyRef.BaseResourceName, typeof(SR).Assembly);

		private SR()
		{
		}

		public static string GetString(string name)
		{
			string result = resources.GetString(name);
			return result == null ? name : result;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool loaded = false;

		public LocalizedDescriptionAttribute(string key) : base(key)
		{
		}

		public override string Description
		{
			get
			{
				// The key passed in is replaced by its text on the first read.
				if (!loaded)
				{
					loaded = true;
					DescriptionValue = SR.GetString(base.Description);
				}
				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string key) : base(key)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			return SR.GetString(value);
		}
	}
}
