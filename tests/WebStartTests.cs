using System;
using System.Collections;
using System.Configuration.Install;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>A copy of Web/ installed by 007's Installer (driven as installutil drives it) and served by the web host.</summary>
	public class InstalledSite : IDisposable
	{
		public const string Url = "http://localhost:8093/PM/default.aspx";
		readonly Process host;

		public InstalledSite()
		{
			string site = NewSite();
			WebStartTests.Install(site, "pmweb");
			host = Process.Start(new ProcessStartInfo("mono", "WebHost.exe \"" + site + "\" 8093 /PM") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
			// Polls up to 100 times, 300 ms apart (about 30 s), until the host answers; it stops
			// at the first successful download.
			for (int i = 0; i < 100; i++)
				try { new WebClient().DownloadString(Url); break; } catch (WebException) { System.Threading.Thread.Sleep(300); }
		}

		/// <summary>A fresh folder with the web application: default.aspx, Web.config, DateBase/ and bin/.</summary>
		public static string NewSite()
		{
			string here = AppDomain.CurrentDomain.BaseDirectory;
			// The trailing slash lets every later path be built by plain concatenation, as in site
			// + "DateBase".
			string site = Path.Combine(Path.GetTempPath(), "pmsite-" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(site + "DateBase");
			Directory.CreateDirectory(site + "bin");
			foreach (string file in Directory.GetFiles(Path.Combine(here, "DateBase")))
				File.Copy(file, site + "DateBase/" + Path.GetFileName(file));
			foreach (string file in new[] { "default.aspx", "Web.config" })
				File.Copy(Path.Combine(here, "Web", file), site + file);
			foreach (string file in new[] { "PMWeb.dll", "zenvirix.DA.dll", "zenvirix.Common.Data.dll" })
				File.Copy(Path.Combine(here, file), site + "bin/" + file);
			return site;
		}

		public void Dispose()
		{
			host.Kill();
		}
	}

	public class WebStartTests : IClassFixture<InstalledSite>
	{
		/// <summary>
		/// The returned state is what Uninstall needs later to undo this install.
		/// </summary>
		public static Hashtable Install(string target, string database)
		{
			var installer = new PMSetup.Installer { Context = new InstallContext() };
			var parameters = installer.Context.Parameters;
			parameters["database"] = database; parameters["server"] = "127.0.0.1"; parameters["username"] = "pm"; parameters["password"] = "pm";
			parameters["target"] = target; parameters["des"] = target; parameters["webdir"] = @"C:\Inetpub\wwwroot\PM\";
			var state = new Hashtable();
			installer.Install(state);
			return state;
		}

		static object Scalar(string database, string sql)
		{
			using (var cn = new SqlConnection("Data Source=127.0.0.1;Initial Catalog=" + database + ";User ID=pm;Password=pm"))
			{
				cn.Open();
				return new SqlCommand(sql, cn).ExecuteScalar();
			}
		}

		[Fact]
		public void InstallConfiguresTheSiteAndMakesTheDatabaseAndUninstallTakesBothAway()
		{
			string site = InstalledSite.NewSite();
			Hashtable state = Install(site, "pmsetup");
			string shortcut = site + "智通工程项目管理系统.url";
			Assert.Contains("value=\"Data Source=127.0.0.1;Initial Catalog=pmsetup;User ID=pm;Password=pm\"", File.ReadAllText(site + "Web.config"));
			Assert.Equal("admin", Scalar("pmsetup", "select \"LoginID\" from mrbaseinf"));
			Assert.Contains("URL=http://localhost/PM/default.aspx", File.ReadAllLines(shortcut));

			// Pooled connections opened by Scalar would otherwise stay attached to pmsetup while
			// Uninstall removes it.
			SqlConnection.ClearAllPools();
			new PMSetup.Installer { Context = new InstallContext() }.Uninstall(state);
			Assert.False(File.Exists(shortcut));
			// count(*) comes back as a 64-bit value, so the expected value must be 0L to compare
			// equal to the boxed result.
			Assert.Equal(0L, Scalar("master", "select count(*) from pg_database where datname = 'pmsetup'"));
		}

		[Fact]
		public void WebConfigWithoutTheConnectionStringStopsTheInstall()
		{
			string site = InstalledSite.NewSite();
			File.WriteAllText(site + "Web.config", "<configuration><appSettings /></configuration>");
			// The install must fail before the shortcut is written.
			Assert.Throws<InstallException>(() => Install(site, "pmnoconfig"));
			Assert.False(File.Exists(site + "智通工程项目管理系统.url"));
		}

		[Fact]
		public void LoginPageShowsTheFormAndAnswersEachPassword()
		{
			var client = new WebClient { Encoding = Encoding.UTF8 };
			string form = client.DownloadString(InstalledSite.Url);
			Assert.Contains("name=\"LoginId\"", form);
			Assert.Equal("成功登录", Post(form, "admin"));
			Assert.Equal("密码错误", Post(form, "wrong"));
		}

		static string Post(string form, string password)
		{
			var fields = new System.Collections.Specialized.NameValueCollection();
			// Hidden fields from the rendered form are posted back with the login. The pattern
			// only matches when type, name, id and value appear in that order.
			foreach (Match hidden in Regex.Matches(form, "type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
				fields[hidden.Groups[1].Value] = hidden.Groups[2].Value;
			fields["LoginId"] = "admin"; fields["Password"] = password; fields["LoginButton"] = "登录";
			string page = Encoding.UTF8.GetString(new WebClient().UploadValues(InstalledSite.Url, fields));
			// Gives an empty string when the page has no Message span.
			return Regex.Match(page, "<span id=\"Message\">([^<]*)</span>").Groups[1].Value;
		}
	}
}
