/*
 * Serves files from the entry assembly's folder over HttpListener, choosing the Content-Type from
 * a built-in extension table or, failing that, the registry. GET and POST both end in
 * HandleResponse, which maps the URL path to a file and calls SendData. POST form fields are
 * decoded into PostParams first. If a POST targets the same URL as the last HTML page served,
 * SendData re-renders that page through HtmlParser, looking up field values in PostParams, instead
 * of streaming the file unchanged.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using GarreLix.Html.Parsers;
using Microsoft.Win32;
using System.Web;

namespace GarreLix.Documents.Mime
{
 public class SimpleWebServer
{
	/// <summary>
	/// Keys are lowercase because HandleResponse lowercases the extension before lookup; text types
	/// get a UTF-8 charset appended when used.
	/// </summary>
	Dictionary<string, string> extensions = new Dictionary<string, string> {
		{ ".htm", "text/html" },
		{ ".html", "text/html" },
		{ ".xml", "text/xml" },
		{ ".txt", "text/plain" },
		{ ".css", "text/css" },
		{ ".js", "text/javascript" },
		{ ".png", "image/png" },
		{ ".gif", "image/gif" },
		{ ".jpg", "image/jpg" },
		{ ".jpeg","image/jpeg" },
		{ ".zip", "application/zip" },
	};


	/// <summary>
	/// Created on first access; HandlePost fills it and SendData's parser callback reads it, so
	/// values persist until the next POST clears them.
	/// </summary>
	public Dictionary<string, string> PostParams
	{
		get
		{
			if (_postParams == null)
				_postParams = new Dictionary<string, string>();
			return _postParams;
		}
	}

	Dictionary<string, string> _postParams = null;

	/// <summary>
	/// Holds the path of the last HTML file served; HandleResponse compares against it to decide
	/// whether a POST re-renders that page.
	/// </summary>
	string CurrentGetUrl;

	public void HandleRequest(HttpListenerContext ctx)
	{
	  HttpListenerRequest req = ctx.Request;
	  HttpListenerResponse resp = ctx.Response;

	  if (req.HttpMethod == "GET")
		HandleGet(ctx);
	  else if (req.HttpMethod == "POST")
	  {
		  HandlePost(ctx);
	  }
	  else
	  {
		resp.StatusCode = 500;
	  }
	}

	string _installPath = null;

	internal string InstallPath
	{
		get
		{
			if (_installPath == null)
			{
				string str = Assembly.GetEntryAssembly().CodeBase.Substring("file:///".Length);
				int n = str.LastIndexOf('/');
				_installPath = str.Substring(0, n).Replace("/", @"\");
			}
			return _installPath;
		}
	}

	void HandleGet(HttpListenerContext ctx)
	{
		HttpListenerRequest req = ctx.Request;
		HttpListenerResponse resp = ctx.Response;

		string rel_url = req.RawUrl;
		string parameters = "";
		// Only the path before '?' is mapped to a file; the query text is split off.
		if (rel_url.IndexOf('?') != -1)
		{
			parameters = rel_url.Substring(rel_url.IndexOf('?') + 1);
			rel_url = rel_url.Substring(0, rel_url.IndexOf('?'));
		}

		HandleResponse(ctx, rel_url);
	}

	void HandleResponse(HttpListenerContext ctx, string rel_url)
	{
		HttpListenerRequest req = ctx.Request;
		HttpListenerResponse resp = ctx.Response;
		string path = InstallPath + rel_url.Replace('/', Path.DirectorySeparatorChar);
		if (!File.Exists(path))
			resp.StatusCode = 404;
		else
		{
			// The extension runs from the last dot to the end, e.g. "/Page.HTML" gives ".HTML",
			// lowercased to ".html".
			string ext = rel_url.LastIndexOf('.') == -1 ? "" : rel_url.Substring(rel_url.LastIndexOf('.'));
			if (ext != "")
			{
				ext = ext.Substring(ext.LastIndexOf('.')).ToLower();
				string content_type;
				bool found = false;
				if (extensions.TryGetValue(ext, out content_type))
				{
					if (content_type.StartsWith("text/"))
						content_type += "; charset=utf-8";
					resp.ContentType = content_type;
					// Passes true only when this URL equals the last HTML page served; SendData
					// still streams the raw file for GET.
					SendData(ctx, path, CurrentGetUrl == rel_url);
					if (content_type.StartsWith("text/html"))
						CurrentGetUrl = rel_url;
					found = true;
				}
				else
				{
					RegistryKey key = null;
					// Unknown extensions fall back to the "Content Type" value under
					// HKEY_CLASSES_ROOT; this path neither adds a charset nor updates
					// CurrentGetUrl.
					key = Registry.ClassesRoot.OpenSubKey(ext);
					if (key != null)
					{
						if ((key.GetValue("Content Type") != null))
						{
							resp.ContentType = key.GetValue("Content Type") as string;
							SendData(ctx, path, CurrentGetUrl == rel_url);
							found = true;
						}
						key.Close();
					}
				}
				if (!found)
					resp.StatusCode = 404;
			}
			else
				resp.StatusCode = 404;
		}
	}

	void SendData(HttpListenerContext ctx, string filepath, bool restoreParams)
	{
		HttpListenerRequest req = ctx.Request;
		HttpListenerResponse resp = ctx.Response;
		if (!restoreParams || req.HttpMethod == "GET")
		{
			using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				byte[] buffer = new byte[1024];
				long length = fs.Length;
				resp.ContentEncoding = Encoding.UTF8;
				resp.ContentLength64 = length;
				resp.StatusCode = 200;
				long bytes_sent = 0;
				while (bytes_sent < length)
				{
					// Sends in chunks of at most 1024 bytes, e.g. 2500 bytes go as 1024, 1024 and
					// 452.
					int size = (length - bytes_sent) > 1024 ? 1024 : (int)(length - bytes_sent);
					fs.Read(buffer, 0, size);
					resp.OutputStream.Write(buffer, 0, size);
					bytes_sent += size;
				}
				fs.Close();
				resp.OutputStream.Close();
			}
		}
		else
		{
			// Byte-order-mark detection is on, so the detected encoding, not always UTF-8, is used
			// to encode the re-rendered page.
			StreamReader reader = new StreamReader(filepath, Encoding.UTF8, true);
			string str = reader.ReadToEnd();
			Encoding encoding = reader.CurrentEncoding;
			reader.Close();
			// Posted names resolve to their values; unknown names resolve to an empty string.
			HtmlParser.QueryParamValue =
				(str_) => PostParams.ContainsKey(str_) ? PostParams[str_] : "";
			HtmlParser parser = new HtmlParser();
			HtmlNodeCollection nodes = parser.Parse(str);
			str = "";
			// Each parsed node's HTML is rejoined with CRLF, so the output length can differ from
			// the file's.
			foreach (HtmlNode_ node in nodes)
				str += node.HTML + "\r\n";
			MemoryStream strm = new MemoryStream(encoding.GetBytes(str));
			strm.Position = 0;
			byte[] buffer = new byte[1024];
			long length = strm.Length;
			resp.ContentEncoding = encoding;
			resp.ContentLength64 = length;
			resp.StatusCode = 200;
			long bytes_sent = 0;
			while (bytes_sent < length)
			{
				int size = (length - bytes_sent) > 1024 ? 1024 : (int)(length - bytes_sent);
				strm.Read(buffer, 0, size);
				resp.OutputStream.Write(buffer, 0, size);

				for (int i=0;i<size;i++)
					System.Diagnostics.Debug.Write((char)buffer[i]);

				bytes_sent += size;
			}
			resp.OutputStream.Flush();
			resp.OutputStream.Close();
		}
	}

	void HandlePost(HttpListenerContext ctx)
	{
		HttpListenerRequest req = ctx.Request;
		HttpListenerResponse resp = ctx.Response;

		// Clears fields from any earlier POST so only this request's values are used.
		PostParams.Clear();
		string line;
		string str = "";
		using (StreamReader strm = new StreamReader(req.InputStream, Encoding.UTF8))
		{
			line = strm.ReadLine();
			while (line != null)
			{
				// Body lines are trimmed and concatenated without separators before splitting.
				str += line.Trim();
				line = strm.ReadLine();
			}

			string[] parms = str.Split('&');
			foreach (string parm in parms)
			{
				// Pairs without '=' are skipped; duplicate names keep the last value, e.g.
				// "a=1&b=x%20y&c" gives a="1", b="x y".
				if (parm.IndexOf('=') == -1)
					continue;
				string name = System.Web.HttpUtility.UrlDecode(parm.Substring(0, parm.IndexOf('=')));
				string value = System.Web.HttpUtility.UrlDecode(parm.Substring(parm.IndexOf('=') + 1));
				PostParams[name] = value;
			}
			strm.Close();
		}

		string rel_url = req.RawUrl;
		HandleResponse(ctx, rel_url);
	}
}
}
