// Stand-in for the licence part of the maker's shared web library (Infragistics.WebUI.Shared):
// the licence provider named by the grid's LicenseProvider attribute, the licence it would hand
// out, the interface licensed controls expose it through, and the attribute base a control names
// its component and the products that license it with. No licence key ships and none is made, so
// the provider refuses every request.
using System;
using System.ComponentModel;

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// A control that holds the licence it was granted.
	/// </summary>
	public interface IUltraLicensedComponent
	{
		UltraLicense License { get; }
	}

	/// <summary>
	/// The licence a provider grants to a control; it carries the key it was granted for.
	/// </summary>
	public class UltraLicense : License
	{
		private string licenseKey;

		public UltraLicense(string licenseKey)
		{
			this.licenseKey = licenseKey;
		}

		public override string LicenseKey
		{
			get { return this.licenseKey; }
		}

		public override void Dispose()
		{
			this.licenseKey = null;
		}
	}

	/// <summary>
	/// Licence provider of the web controls. There is no licence store here and no key, so every
	/// request is refused: LicenseManager.Validate throws LicenseException.
	/// </summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
				throw new LicenseException(type, instance, "No licence is installed for " + type.FullName + ".");
			return null;
		}
	}

	/// <summary>
	/// Marks a licensed control with the component it is licensed as; a subclass lists the
	/// products that include the component.
	/// </summary>
	public abstract class UltraLicenseAttributeBase : Attribute
	{
		private string componentName;

		protected UltraLicenseAttributeBase(string componentName)
		{
			this.componentName = componentName;
		}

		public string ComponentName
		{
			get { return this.componentName; }
		}

		public abstract UltraProductInfoBase[] LicensedWithProducts { get; }
	}

	/// <summary>
	/// How a product is sold.
	/// </summary>
	public enum ProductType
	{
		Regular
	}

	public abstract class UltraProductInfoBase
	{
	}

	/// <summary>
	/// A product that licenses components: its name, its name in the licence store, its code and
	/// id, whether it is a suite of several components, how it is sold and its version.
	/// </summary>
	public class UltraProductInfo : UltraProductInfoBase
	{
		private string name;
		private string storeName;
		private string code;
		private Guid id;
		private bool isSuite;
		private ProductType type;
		private int majorVersion;
		private int minorVersion;

		public UltraProductInfo(string name, string storeName, string code, Guid id, bool isSuite, ProductType type, int majorVersion, int minorVersion)
		{
			this.name = name;
			this.storeName = storeName;
			this.code = code;
			this.id = id;
			this.isSuite = isSuite;
			this.type = type;
			this.majorVersion = majorVersion;
			this.minorVersion = minorVersion;
		}
	}
}
