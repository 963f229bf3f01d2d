using System;
using System.ComponentModel;
using System.Resources;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The grid's string resources (Strings.resx). A name without a resource is returned as it is,
	/// so design-time descriptions show their key.
	/// </summary>
	internal sealed class SR
	{
		private static readonly ResourceManager resources = new ResourceManager("Infragistics.WebUI.UltraWebGrid.Strings", typeof(SR).Assembly);

		private SR()
		{
		}

		public static string GetString(string name, params object[] args)
		{
			string result = resources.GetString(name);
			if (result == null)
				return name;
			return args != null && args.Length > 0 ? string.Format(result, args) : result;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool loaded;

		public LocalizedDescriptionAttribute(string key) : base(key)
		{
		}

		public override string Description
		{
			get
			{
				if (!this.loaded)
				{
					this.loaded = true;
					this.DescriptionValue = SR.GetString(base.Description);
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

	/// <summary>
	/// Names the licensed component; read by the licence provider.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class UltraLicenseAttribute : Attribute
	{
		private string componentName;

		internal UltraLicenseAttribute(string componentName)
		{
			this.componentName = componentName;
		}

		public string ComponentName
		{
			get { return this.componentName; }
		}
	}
}
