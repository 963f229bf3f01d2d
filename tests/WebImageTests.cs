/*
 * Hosts a page in an ASP.NET application domain and checks that an image control over a tree table
 * renders its image and map and keeps its state across postbacks. TreeImage draws its inner table
 * into the image, passes clicks to the table and writes one map area for each row and each column,
 * with Clicks and Columns kept in view state. TreePage adds the Name column only on the first
 * request, so on postbacks the columns come from view state. PageHost.Create prepares the web root
 * and returns a host in the new domain, whose Get runs one request and returns the raw response.
 * The test posts each response's hidden fields back as the next request.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using ILOG.Views.Internal;
using ILOG.Views.Web.UI;
using ILOG.Views.Windows.Forms;
using Xunit;

namespace Tests
{
	// An image control over an inner tree table, as the web tree table is: the table is drawn
	// into the image, a click goes to the table, each row gets a map area titled with its node.
	public class TreeImage : ImageControl
	{
		public readonly ILOG.Views.Windows.Forms.TreeTable Inner;
		public TreeImage()
		{
			// AutoExpand is false, so child rows stay hidden until a click expands their parent.
			Inner = new ILOG.Views.Windows.Forms.TreeTable(false) { Size = new Size(300, 200), AutoExpand = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
			Inner.TreeModel = TreeTableTests.Model();
			Inner.CreateControl();
		}
		[ViewStateProperty]
		public int Clicks { get; set; }
		[ViewStateProperty(typeof(HtmlTextCollectionConverter), typeof(string))]
		public TableColumnCollection Columns { get { return Inner.Columns; } }
		protected override bool IsInteractive { get { return true; } }
		/// <summary>
		/// The image is taken fresh from the inner table each time its URL is generated.
		/// </summary>
		protected override void GenerateImageURL() { Image = Inner.ToImage(); base.GenerateImageURL(); }
		protected override void OnClick(ImageClickEventArgs e)
		{
			// Counted before the table handles the click, so the titles written in the same
			// response show the new count.
			Clicks++;
			Inner.OnImageClick(new Point(e.X, e.Y));
			base.OnClick(e);
		}
		protected override void RenderImageMapAreas(HtmlTextWriter writer)
		{
			for (int row = 0; row < Inner.RowCount; row++)
				AddToolTipMapArea(writer, Inner.GetCellBounds(row, 0), Inner.GetValueAt(row) + " " + Clicks, null);
			foreach (TableColumn column in Columns)
				AddToolTipMapArea(writer, Inner.GetColumnBounds(Columns.IndexOf(column)), column.HeaderText + column.Width, null);
		}
	}

	public class TreePage : Page
	{
		protected override void FrameworkInitialize()
		{
			base.FrameworkInitialize();
			var form = new HtmlForm { ID = "f" };
			Controls.Add(form);
			var tree = new TreeImage { ID = "tree" };
			form.Controls.Add(tree);
			// On a postback the columns come back from view state, so adding here too would
			// duplicate them.
			if (!IsPostBack)
				tree.Columns.Add(new TableColumn("Name", "Name") { Width = 120 });
		}
	}

	// Runs requests in an ASP.NET application domain rooted at a folder beside this assembly's
	// folder, with a link to it as bin; the page is served through a handler named in web.config.
	public class PageHost : MarshalByRefObject
	{
		class Request : SimpleWorkerRequest
		{
			readonly byte[] _body;
			public readonly MemoryStream Output = new MemoryStream();
			/// <summary>
			/// "tree.page" matches the handler path written into web.config.
			/// </summary>
			public Request(string query, string body) : base("tree.page", query, TextWriter.Null)
			{
				// A null body makes a GET; any body makes a POST with form content type and its
				// byte length.
				_body = body == null ? null : Encoding.ASCII.GetBytes(body);
			}
			public override string GetHttpVerbName() { return _body == null ? "GET" : "POST"; }
			public override byte[] GetPreloadedEntityBody() { return _body; }
			public override bool IsEntireEntityBodyIsPreloaded() { return true; }
			public override string GetKnownRequestHeader(int index)
			{
				if (_body != null && index == HeaderContentType) return "application/x-www-form-urlencoded";
				if (_body != null && index == HeaderContentLength) return _body.Length.ToString();
				return base.GetKnownRequestHeader(index);
			}
			public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
		}

		public byte[] Get(string query, string body)
		{
			var request = new Request(query, body);
			HttpRuntime.ProcessRequest(request);
			return request.Output.ToArray();
		}

		[System.Runtime.InteropServices.DllImport("libc")]
		static extern int symlink(string target, string link);

		public static PageHost Create()
		{
			// Trimming the trailing '/' makes GetDirectoryName return the parent of bin rather
			// than bin itself.
			string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
			string root = Path.Combine(Path.GetDirectoryName(bin), "webroot");
			Directory.CreateDirectory(root);
			File.WriteAllText(Path.Combine(root, "web.config"), "<configuration><system.web><httpHandlers>" +
				"<add verb=\"*\" path=\"tree.page\" type=\"Tests.TreePage, Tests\"/></httpHandlers></system.web></configuration>");
			// The link is made only once and is reused by later runs.
			if (!Directory.Exists(Path.Combine(root, "bin")))
				symlink(bin, Path.Combine(root, "bin"));
			// Creates the application domain and returns a proxy, so Get runs inside it.
			return (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", root);
		}
	}

	public class WebImageTests
	{
		static string Field(string html, string name)
		{
			// Gives an empty string when the page has no such hidden field.
			return Regex.Match(html, "name=\"" + name + "\" id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;
		}

		static string PostClick(PageHost host, string html, Point point)
		{
			// The click point travels as "x,y" with the comma escaped as %2C.
			string body = "__EVENTTARGET=tree&__EVENTARGUMENT=" + point.X + "%2C" + point.Y +
				// Uri.EscapeDataString: under Mono, HttpUtility in this (non-web) domain switches its configuration to the web one.
				"&__VIEWSTATE=" + Uri.EscapeDataString(Field(html, "__VIEWSTATE")) +
				"&__EVENTVALIDATION=" + Uri.EscapeDataString(Field(html, "__EVENTVALIDATION"));
			return Encoding.UTF8.GetString(host.Get("", body));
		}

		[Fact]
		public void PageRendersTheImageAndItsMapAndAClickExpandsARowAcrossPostbacks()
		{
			PageHost host = PageHost.Create();
			string html = Encoding.UTF8.GetString(host.Get("", null));
			// Group 1 is the image key that the next request fetches.
			Match img = Regex.Match(html, "<img [^>]*src=\"[^\"]*\\?ILOGImage=(\\w+)\"[^>]*usemap=\"#tree_map\"[^>]*onclick=\"[^\"]*__doPostBack");
			Assert.True(img.Success, html);
			Assert.Contains("<map name=\"tree_map\"", html);
			Assert.Contains("title=\"a 0\"", html);
			// The child "a1" is not rendered while its parent is collapsed.
			Assert.DoesNotContain("title=\"a1", html);
			byte[] png = host.Get("ILOGImage=" + img.Groups[1].Value, null);
			using (var image = new Bitmap(new MemoryStream(png)))
				Assert.Equal(new Size(300, 200), image.Size);

			// A click on the expand box of "a" (row 0: header row 17 px, row header 35 px).
			var probe = new ILOG.Views.Windows.Forms.TreeTable(false) { Size = new Size(300, 200), BorderStyle = System.Windows.Forms.BorderStyle.None };
			probe.TreeModel = TreeTableTests.Model();
			probe.Columns.Add(new TableColumn("Name", "Name") { Width = 120 });
			probe.CreateControl();
			Point box = TreeTableTests.ExpandBox(probe, 0, 0);
			html = PostClick(host, html, box);
			Assert.Contains("title=\"a 1\"", html);
			Assert.Contains("title=\"a1 1\"", html);
			Assert.Contains("title=\"Name120\"", html);
			// The second postback starts from the view state of the first: one more click, same columns.
			html = PostClick(host, html, new Point(box.X + 60, box.Y));
			Assert.Contains("title=\"a 2\"", html);
			Assert.Contains("title=\"Name120\"", html);
		}
	}
}
