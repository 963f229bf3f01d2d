using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using ILOG.Views.Internal;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
	public class LicenseTests
	{
		[LicenseProvider(typeof(ILOGWinFormsLicenseProvider))]
		class Licensed { }

		[Fact]
		public void ProvidersRefuseALicensedTypeOnAnEmptyStore()
		{
			// With no licenses stored, validation throws and IsValid is false.
			Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Licensed)));
			Assert.False(LicenseManager.IsValid(typeof(Licensed)));
			LicenseProvider web = new ILOGWebFormsLicenseProvider();
			// allowExceptions true makes GetLicense throw; with false, it returns null instead.
			Assert.Throws<LicenseException>(() => web.GetLicense(new LicenseContext(), typeof(Licensed), null, true));
			Assert.Null(web.GetLicense(new LicenseContext(), typeof(Licensed), null, false));
		}

		[Fact]
		public void KeyRejectsMalformedKeysAndAForgedCode()
		{
			// Every one of these texts must give FormatException, and none may give a different
			// exception.
			foreach (string text in new[] { null, "", "LICENSE site", "LICENSE site\nXXXX prod 1.0 NEVER C0DE",
				"LICENSE site\nSITE prod 1.0 1-Foo-2030 C0DE", "LICENSE site\nSITE prod 1.000 NEVER 0123456789ABCDEF" })
				Assert.Throws<FormatException>(() => new Key(text));
		}

		[Fact]
		public void OptionsSeparatedByPlusAreAllParsed()
		{
			MethodInfo parse = typeof(Key).GetMethod("ParseOptionsString", BindingFlags.NonPublic | BindingFlags.Static);
			object option = null;
			// The call runs on a background thread, so a parse that never returns fails the Join
			// instead of hanging the run.
			var run = new Thread(() => option = parse.Invoke(null, new object[] { "a+b=2" })) { IsBackground = true };
			run.Start();
			Assert.True(run.Join(5000), "ParseOptionsString does not return");
			Func<object, string, object> field = (o, n) => o.GetType().GetField(n).GetValue(o);
			// "a+b=2" becomes a linked list with the last option first: b = 2, then a.
			Assert.Equal("b", field(option, "name"));
			Assert.Equal(2, field(option, "value"));
			Assert.Equal("a", field(field(option, "next"), "name"));
		}

		[Fact]
		public void LicenseDatabaseOnTheRegistry()
		{
			var store = new LicenseDatabase(false);
			Assert.Empty(store.GetLicenses());
			// An empty product key under the licenses path is not a license.
			Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ILOG\Licenses\Unused").Close();
			try {
				Assert.Throws<ArgumentException>(() => store.RemoveLicense("NoSuchProduct", 1.0));
				Assert.Empty(store.GetLicenses());
				// Clear removes every subkey, including ones that are not licenses.
				store.Clear();
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ILOG\Licenses"))
					Assert.Empty(key.GetSubKeyNames());
			}
			finally {
				// The key may already be gone after Clear, so a missing key must not throw.
				Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\ILOG\Licenses\Unused", false);
			}
		}
	}
}
