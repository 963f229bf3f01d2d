// Stand-in for ClientScript of the maker's shared web library (Infragistics.WebUI.Shared.Util):
// resolves the image and script paths the web controls are given ("~/", absolute or relative)
// against the web application, and registers the script files a control needs on its page.
using System;
using System.Web;
using System.Web.UI;

namespace Infragistics.WebUI.Shared.Util
{
	public sealed class ClientScript
	{
		private const string CommonScriptKey = "IGSharedScript";

		private ClientScript()
		{
		}

		/// <summary>
		/// "~/x" becomes a path under the application's virtual directory; other paths are returned
		/// as given (absolute ones address the site, relative ones the page's folder).
		/// </summary>
		public static string ResolveUrl(string url, Control control)
		{
			if (url == null || !url.StartsWith("~"))
				return url;
			string appPath = HttpRuntime.AppDomainAppVirtualPath;
			if (appPath == null && control != null && control.Page != null && control.Page.Request != null)
				appPath = control.Page.Request.ApplicationPath;
			if (appPath == null)
				appPath = "/";
			string rest = url.Substring(1).TrimStart('/');
			return appPath.TrimEnd('/') + "/" + rest;
		}

		/// <summary>
		/// The resolved image directory, ending with "/" so that a file name can be appended.
		/// </summary>
		public static string ResolveImageDirectory(string directory, Control control)
		{
			string resolved = ResolveUrl(directory == null ? "" : directory, control);
			if (resolved.Length > 0 && !resolved.EndsWith("/"))
				resolved += "/";
			return resolved;
		}

		/// <summary>
		/// Registers the script shared by all the web controls once per page.
		/// </summary>
		public static void RegisterCommonScriptResource(Page page, string commonScriptFile)
		{
			if (page == null || commonScriptFile == null || commonScriptFile.Length == 0)
				return;
			if (!page.ClientScript.IsClientScriptIncludeRegistered(typeof(ClientScript), CommonScriptKey))
				page.ClientScript.RegisterClientScriptInclude(typeof(ClientScript), CommonScriptKey, ResolveUrl(commonScriptFile, page));
		}

		/// <summary>
		/// Registers a script include under the key. The control's own file name wins over the
		/// default path; a name ending with "/" is a folder that gets the default file name; a
		/// script directory, when given, replaces the folder of the file.
		/// </summary>
		public static void ResolveAndRegisterClientScriptInclude(string defaultPath, string scriptDirectory, string fileName, string defaultFileName, Control control, string key)
		{
			if (control == null || control.Page == null)
				return;
			string path = fileName == null || fileName.Length == 0 ? defaultPath : fileName;
			if (path.EndsWith("/"))
				path += defaultFileName;
			if (scriptDirectory != null && scriptDirectory.Length > 0)
				path = scriptDirectory.TrimEnd('/') + "/" + path.Substring(path.LastIndexOf('/') + 1);
			ClientScriptManager scripts = control.Page.ClientScript;
			if (!scripts.IsClientScriptIncludeRegistered(typeof(ClientScript), key))
				scripts.RegisterClientScriptInclude(typeof(ClientScript), key, ResolveUrl(path, control));
		}
	}
}
