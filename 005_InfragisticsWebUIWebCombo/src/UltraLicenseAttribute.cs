/*
 * Marks a class as a licensed component, passing its name to the base attribute and reporting one
 * fixed product entry through the overridden property.
 */
using System;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebCombo
{
	[AttributeUsage(AttributeTargets.Class)]		
	internal sealed class UltraLicenseAttribute : UltraLicenseAttributeBase
	{
		internal UltraLicenseAttribute( string componentName )
			: base ( componentName )
		{
		}

		/// <summary>
		/// Built once and shared by every instance; the getter returns this same array rather than
		/// a copy.
		/// </summary>
		private static UltraProductInfoBase[] products =
			new UltraProductInfoBase[] {
				new UltraProductInfo(
					"NetAdvantage",
					"Infragistics.NET.Advantage",
					"8412",
					new System.Guid("2353EDA0-6995-4113-807F-9EB2D7E31649"),
					true,
					ProductType.Regular,
					5,
					1
					)};
		public override UltraProductInfoBase[] LicensedWithProducts
		{
			get 
			{
				return UltraLicenseAttribute.products;
			}
		}
	}
}
