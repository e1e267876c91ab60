using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using GarreLix.Documents.Mime;
using Xunit;

namespace GarreLix.Tests
{
   // SimpleWebServer answers the requests of an HttpListener its caller owns; here one on 127.0.0.1 at a free port,
   // serving pages written to a temporary folder (set as the server's install folder).
   // HtmlParser.QueryParamValue is static: tests that set it share this collection so that they do not run at once.
   [Collection("HtmlParser.QueryParamValue")]
   public class SimpleWebServerTests : IDisposable
   {
      readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      readonly HttpListener listener = new HttpListener();
      readonly SimpleWebServer server = new SimpleWebServer();
      readonly string prefix;

      public SimpleWebServerTests()
      {
	 Directory.CreateDirectory(dir);
	 File.WriteAllText(Path.Combine(dir, "form.html"), "<html><body><form method=\"post\"><input type=\"text\" name=\"user\" value=\"\"></form></body></html>");
	 File.WriteAllText(Path.Combine(dir, "style.css"), "body { color: red; }");
	 File.WriteAllText(Path.Combine(dir, "data.unknownext"), "x");
	 typeof(SimpleWebServer).GetField("_installPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(server, dir);

	 var probe = new TcpListener(IPAddress.Loopback, 0);
	 probe.Start();
	 int port = ((IPEndPoint)probe.LocalEndpoint).Port;
	 probe.Stop();
	 prefix = "http://127.0.0.1:" + port + "/";
	 listener.Prefixes.Add(prefix);
	 listener.Start();
	 Task.Run(() =>
	 {
	    while (true)
	    {
	       HttpListenerContext ctx;
	       try { ctx = listener.GetContext(); } catch { return; }
	       try { server.HandleRequest(ctx); } catch (Exception e) { ctx.Response.StatusCode = 599; ctx.Response.StatusDescription = e.GetType().Name; }
	       ctx.Response.Close();
	    }
	 });
      }

      public void Dispose()
      {
	 listener.Close();
	 Directory.Delete(dir, true);
      }

      (int status, string type, string body) Send(string method, string path, string form = null)
      {
	 var req = (HttpWebRequest)WebRequest.Create(prefix + path);
	 req.Method = method;
	 req.KeepAlive = false;
	 if (form != null)
	 {
	    byte[] data = Encoding.UTF8.GetBytes(form);
	    req.ContentType = "application/x-www-form-urlencoded";
	    using (var s = req.GetRequestStream())
	       s.Write(data, 0, data.Length);
	 }
	 HttpWebResponse resp;
	 try { resp = (HttpWebResponse)req.GetResponse(); }
	 catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
	 using (resp)
	 using (var reader = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
	    return ((int)resp.StatusCode, resp.ContentType, reader.ReadToEnd());
      }

      [Fact]
      public void GetAnswersTheFileWithTheContentTypeOfItsTable()
      {
	 var r = Send("GET", "style.css?v=2");
	 Assert.Equal(200, r.status);
	 Assert.Equal("text/css; charset=utf-8", r.type);
	 Assert.Equal("body { color: red; }", r.body);
      }

      [Fact]
      public void PostOfTheShownFormAnswersThePageWithThePostedValuesPutBack()
      {
	 var shown = Send("GET", "form.html");
	 Assert.Equal(200, shown.status);
	 Assert.Contains("value=\"\"", shown.body);

	 var posted = Send("POST", "form.html", "user=Ann+Lee");
	 Assert.Equal(200, posted.status);
	 Assert.StartsWith("text/html", posted.type);
	 Assert.Contains("value=\"Ann Lee\"", posted.body);
      }

      [Fact]
      public void OtherMethodsMissingFilesAndUnknownExtensionsAreRefused()
      {
	 Assert.Equal(500, Send("PUT", "form.html", "a=b").status);
	 Assert.Equal(404, Send("GET", "missing.html").status);
	 // Not in the table: looked up in Registry.ClassesRoot, which is empty under Mono.
	 Assert.Equal(404, Send("GET", "data.unknownext").status);
      }
   }
}
