// Stand-in for IIS: serves one ASP.NET application folder on 127.0.0.1 under Mono, where Debian's xsp4
// does not start. System.Web.Hosting.ApplicationHost makes the application's domain; an HttpWorkerRequest
// over HttpListener hands each request (GET, POST, cookies, redirects, static files) to ASP.NET.
// Usage: mono WebHost.exe <physical folder> [port (8080)] [virtual dir (/)]
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
	public class Program
	{
		public static void Main(string[] args)
		{
			string physical = Path.GetFullPath(args[0]).TrimEnd('/') + "/";
			int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
			string vdir = args.Length > 2 ? args[2] : "/";
			// ApplicationHost loads the host type from the application's bin folder.
			string bin = Path.Combine(physical, "bin");
			Directory.CreateDirectory(bin);
			string self = typeof(Program).Assembly.Location;
			File.Copy(self, Path.Combine(bin, Path.GetFileName(self)), true);
			Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), vdir, physical);
			host.Serve("http://127.0.0.1:" + port + "/", vdir, physical);
		}
	}

	public class Host : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void Serve(string prefix, string vdir, string physical)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Prefixes.Add(prefix.Replace("127.0.0.1", "localhost"));
			listener.Start();
			Console.WriteLine("Serving " + physical + " at " + prefix.TrimEnd('/') + vdir);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					HttpRuntime.ProcessRequest(new WorkerRequest(context, vdir, physical));
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					context.Response.Abort();
				}
			}
		}
	}

	public class WorkerRequest : HttpWorkerRequest
	{
		private readonly HttpListenerContext context;
		private readonly string vdir;
		private readonly string physical;
		private readonly byte[] body;
		private readonly MemoryStream output = new MemoryStream();

		public WorkerRequest(HttpListenerContext context, string vdir, string physical)
		{
			this.context = context;
			this.vdir = vdir;
			this.physical = physical;
			MemoryStream input = new MemoryStream();
			context.Request.InputStream.CopyTo(input);
			body = input.ToArray();
		}

		public override string GetUriPath() { return context.Request.Url.AbsolutePath; }
		public override string GetQueryString() { return context.Request.Url.Query.TrimStart('?'); }
		public override string GetRawUrl() { return context.Request.RawUrl; }
		public override string GetHttpVerbName() { return context.Request.HttpMethod; }
		public override string GetHttpVersion() { return "HTTP/" + context.Request.ProtocolVersion; }
		public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
		public override int GetRemotePort() { return context.Request.RemoteEndPoint.Port; }
		public override string GetLocalAddress() { return context.Request.LocalEndPoint.Address.ToString(); }
		public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }
		public override string GetServerName() { return context.Request.Url.Host; }
		public override string GetAppPath() { return vdir; }
		public override string GetAppPathTranslated() { return physical; }
		public override string GetFilePath() { return GetUriPath(); }
		/// <summary>
		/// Path info is always empty, so a URL such as /page.aspx/extra is mapped as one whole file
		/// path instead of being split as IIS does.
		/// </summary>
		public override string GetPathInfo() { return ""; }

		public override string GetFilePathTranslated()
		{
			return MapPath(GetFilePath());
		}

		public override string MapPath(string virtualPath)
		{
			string rest = virtualPath.StartsWith(vdir) ? virtualPath.Substring(vdir.Length) : virtualPath;
			return Path.Combine(physical, rest.TrimStart('/'));
		}

		public override string GetKnownRequestHeader(int index)
		{
			return context.Request.Headers[GetKnownRequestHeaderName(index)];
		}

		public override string GetUnknownRequestHeader(string name)
		{
			return context.Request.Headers[name];
		}

		public override string[][] GetUnknownRequestHeaders()
		{
			NameValueCollection headers = context.Request.Headers;
			int count = 0;
			string[][] all = new string[headers.Count][];
			foreach (string name in headers.AllKeys)
				if (GetKnownRequestHeaderIndex(name) < 0)
					all[count++] = new string[] { name, headers[name] };
			Array.Resize(ref all, count);
			return all;
		}

		public override string GetServerVariable(string name)
		{
			// Only SERVER_SOFTWARE has a value; every other server variable comes back empty,
			// unlike IIS.
			return name == "SERVER_SOFTWARE" ? "WebHost" : "";
		}

		public override byte[] GetPreloadedEntityBody() { return body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

		public override void SendStatus(int statusCode, string statusDescription)
		{
			context.Response.StatusCode = statusCode;
			context.Response.StatusDescription = statusDescription;
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
		}

		public override void SendUnknownResponseHeader(string name, string value)
		{
			// The Content-Length that ASP.NET sends is dropped; EndOfRequest sets it from the
			// length of the buffered output instead.
			if (name == "Content-Length")
				return;
			if (name == "Set-Cookie")
				context.Response.Headers.Add(name, value);
			else
				context.Response.Headers[name] = value;
		}

		public override void SendResponseFromMemory(byte[] data, int length)
		{
			output.Write(data, 0, length);
		}

		public override void SendResponseFromFile(string filename, long offset, long length)
		{
			using (FileStream file = File.OpenRead(filename))
			{
				byte[] data = new byte[length];
				file.Seek(offset, SeekOrigin.Begin);
				file.Read(data, 0, (int)length);
				output.Write(data, 0, data.Length);
			}
		}

		public override void SendResponseFromFile(IntPtr handle, long offset, long length)
		{
			// Sending a response from a file handle is not supported here, unlike IIS.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Nothing reaches the client before EndOfRequest, so a flush does not stream partial
		/// output as it would under IIS.
		/// </summary>
		public override void FlushResponse(bool finalFlush)
		{
		}

		public override void EndOfRequest()
		{
			context.Response.ContentLength64 = output.Length;
			output.WriteTo(context.Response.OutputStream);
			context.Response.OutputStream.Close();
		}
	}
}
