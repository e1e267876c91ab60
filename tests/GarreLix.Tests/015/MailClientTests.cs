using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Extra.Mail;
using Galrilix.Network.Emails;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 015's POP3 client against the loopback dovecot that .ci/run starts (POP3_TEST_* variables: host, port,
   /// user, password and the user's maildir, where the tests drop their messages).
   /// </summary>
   public class MailClientTests : IDisposable
   {
      static string Env(string name) => Environment.GetEnvironmentVariable(name)
         ?? throw new InvalidOperationException(name + " is not set: the POP3 tests need the server that .ci/run starts.");

      readonly string maildir = Env("POP3_TEST_MAILDIR");
      readonly string store = Path.Combine(Path.GetTempPath(), "pop3test-" + Guid.NewGuid().ToString("N"));

      public MailClientTests()
      {
	 foreach (var sub in new[] { "new", "cur" })
	    foreach (var file in Directory.GetFiles(Path.Combine(maildir, sub)))
	       File.Delete(file);
      }

      public void Dispose()
      {
	 if (Directory.Exists(store)) Directory.Delete(store, true);
      }

      void Drop(string name, string subject)
      {
	 File.WriteAllText(Path.Combine(maildir, "new", name + ".test"),
	    "From: Ann <ann@example.com>\r\nTo: bob@example.com\r\nSubject: " + subject + "\r\n"
	    + "Date: Tue, 1 Dec 2026 10:00:00 +0000\r\n\r\nLine one\r\n.starts with a dot\r\n");
      }

      MailClient NewClient(string password = null, int? port = null) => new MailClient(Env("POP3_TEST_HOST"), port ?? int.Parse(Env("POP3_TEST_PORT")))
      {
	 UserName = Env("POP3_TEST_USER"),
	 Password = password ?? Env("POP3_TEST_PASSWORD"),
	 StoragePath = store,
      };

      /// <summary>Runs a list or command and waits for its end, which the client reports through Error.</summary>
      static FailureEventArgs Run(MailClient client, Action start)
      {
	 FailureEventArgs result = null;
	 var done = new ManualResetEventSlim();
	 EventHandler<FailureEventArgs> handler = (s, e) => { result = e; done.Set(); };
	 client.Error += handler;
	 start();
	 Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the client did not finish");
	 client.Error -= handler;
	 return result;
      }

      [Fact]
      public void FetchListDownloadsMissingMessagesAsUidFilesThenOnlyListsThem()
      {
	 Drop("a", "first");
	 Drop("b", "second");
	 using (var client = NewClient())
	 {
	    var downloaded = new ConcurrentQueue<PopMessage>();
	    var cached = new ConcurrentQueue<string>();
	    var fractions = new ConcurrentQueue<double>();
	    var busy = new ConcurrentQueue<bool>();
	    ListEventArgs listed = null;
	    client.BusyCallback = running => busy.Enqueue(running);
	    client.ListLoaded += (s, e) => listed = e;
	    client.MessageDownloaded += (s, e) => downloaded.Enqueue(e.Message);
	    client.MessageCached += (s, e) => cached.Enqueue(e.Uid);
	    client.Progress += (s, e) => fractions.Enqueue(e.Fraction);

	    var first = Run(client, client.FetchListAsync);

	    Assert.False(first.HasException, first.Exception?.ToString());
	    Assert.Equal(2, listed.Count);
	    Assert.Equal(new[] { "first", "second" }, downloaded.Select(m => m.Subject).OrderBy(s => s));
	    foreach (var message in downloaded)
	    {
	       var text = File.ReadAllText(Path.Combine(store, "Inbox", message.Uid + ".eml"));
	       Assert.Equal(message.Uid, message.MessageId); // the file 012's reader opens (Inbox\MessageId.eml)
	       Assert.Contains("Subject: " + message.Subject + "\r\n", text);
	       Assert.EndsWith("Line one\r\n.starts with a dot\r\n", text);
	       Assert.Equal("ann@example.com", message.From.Address);
	    }
	    Assert.Equal(1.0, fractions.Max());
	    Assert.Equal(new[] { true, false }, busy); // shown busy while downloading, and no longer after

	    var second = Run(client, client.FetchListAsync);

	    Assert.False(second.HasException);
	    Assert.Equal(2, downloaded.Count);
	    Assert.Equal(downloaded.Select(m => m.Uid).OrderBy(u => u), cached.OrderBy(u => u));
	 }
      }

      [Fact]
      public void DeleteRemovesOnServerLocallyOrBothByScope()
      {
	 Drop("a", "server");
	 Drop("b", "local");
	 Drop("c", "both");
	 var messages = new ConcurrentDictionary<string, PopMessage>();
	 using (var client = NewClient())
	 {
	    client.MessageDownloaded += (s, e) => messages[e.Message.Subject] = e.Message;
	    Assert.False(Run(client, client.FetchListAsync).HasException);
	    foreach (var m in messages.Values) m.IsBusy = true;

	    foreach (var scope in new[] { FolderScope.Server, FolderScope.Local, FolderScope.All })
	    {
	       var message = messages[scope == FolderScope.Server ? "server" : scope == FolderScope.Local ? "local" : "both"];
	       var result = Run(client, () => client.RunCommandAsync(MailOperation.Delete, scope, new[] { message }));
	       Assert.False(result.HasException, result.Exception?.ToString());
	    }
	    Assert.Equal(new[] { "server" }, messages.Values.Where(m => File.Exists(Path.Combine(store, "Inbox", m.Uid + ".eml"))).Select(m => m.Subject));
	    client.Disconnect();
	 }

	 using (var client = NewClient())
	 {
	    ListEventArgs listed = null;
	    var downloaded = new ConcurrentQueue<string>();
	    client.ListLoaded += (s, e) => listed = e;
	    client.MessageDownloaded += (s, e) => downloaded.Enqueue(e.Message.Subject);
	    Assert.False(Run(client, client.FetchListAsync).HasException);
	    Assert.Equal(1, listed.Count);
	    Assert.Equal(new[] { "local" }, downloaded);
	 }
      }

      [Fact]
      public void WrongPasswordOrNoServerEndsInTheErrorEvent()
      {
	 using (var client = NewClient(password: "wrong"))
	 {
	    var result = Run(client, client.FetchListAsync);
	    Assert.IsType<MailOperationException>(result.Exception);
	    Assert.False(client.IsConnected);
	 }

	 var listener = new TcpListener(IPAddress.Parse(Env("POP3_TEST_HOST")), 0);
	 listener.Start();
	 int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
	 listener.Stop();
	 using (var client = NewClient(port: closedPort))
	 {
	    var result = Run(client, client.FetchListAsync);
	    Assert.IsAssignableFrom<SocketException>(result.Exception);
	 }
      }

      [Fact]
      public void ParseMessageReadsHeadersAndFallsBackForUndisclosedRecipients()
      {
	 var message = MailClient.ParseMessage(
	    "From: Ann <ann@example.com>\r\nTo: undisclosed-recipients:;\r\nCc: carl@example.com, dora@example.com\r\n"
	    + "X-Original-To: bob@example.com\r\nDelivered-To: other@example.com\r\n"
	    + "Date: Tue, 1 Dec 2026 10:00:00 +0100\r\nSubject: =?UTF-8?B?R3LDvMOfZQ==?=\r\n\r\nTo: not@header.example\r\n");

	 Assert.Equal("ann@example.com", message.From.Address);
	 Assert.Equal("*bob@example.com", message.ToText);
	 Assert.Equal("carl@example.com; dora@example.com", message.CcText);
	 Assert.Equal(new DateTimeOffset(2026, 12, 1, 10, 0, 0, TimeSpan.FromHours(1)).LocalDateTime, message.Date);
	 Assert.Equal("Grüße", message.Subject);

	 var plain = MailClient.ParseMessage("To: Bob <bob@example.com>\r\nDelivered-To: other@example.com\r\n\r\n");
	 Assert.Equal("bob@example.com", plain.To.Single().Address);
      }
   }
}
