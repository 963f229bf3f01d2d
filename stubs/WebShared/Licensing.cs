// Stand-in for the licence part of the maker's shared web library (Infragistics.WebUI.Shared):
// the licence provider named by the grid's LicenseProvider attribute, the licence it would hand
// out and the interface licensed controls expose it through. No licence key ships and none is
// made, so the provider refuses every request.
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
}
