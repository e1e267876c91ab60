using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Galrilix.Network.Emails;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 015's POP3 client against the loopback dovecot that .ci/run starts (see MailClientTests): a list fetch that
   /// downloads a message ends with the client shown as not busy.
   /// </summary>
   public class MailClientBusyTests : IDisposable
   {
      static string Env(string name) => Environment.GetEnvironmentVariable(name)
         ?? throw new InvalidOperationException(name + " is not set: the POP3 tests need the server that .ci/run starts.");

      readonly string maildir = Env("POP3_TEST_MAILDIR");
      readonly string store = Path.Combine(Path.GetTempPath(), "pop3test-" + Guid.NewGuid().ToString("N"));

      public MailClientBusyTests()
      {
	 foreach (var sub in new[] { "new", "cur" })
	    foreach (var file in Directory.GetFiles(Path.Combine(maildir, sub)))
	       File.Delete(file);
      }

      public void Dispose()
      {
	 if (Directory.Exists(store)) Directory.Delete(store, true);
      }

      [Fact]
      public void FetchThatDownloadsAMessageEndsNotBusy()
      {
	 File.WriteAllText(Path.Combine(maildir, "new", "a.test"),
	    "From: ann@example.com\r\nTo: bob@example.com\r\nSubject: one\r\n\r\nBody\r\n");
	 using (var client = new MailClient(Env("POP3_TEST_HOST"), int.Parse(Env("POP3_TEST_PORT")))
	 {
	    UserName = Env("POP3_TEST_USER"),
	    Password = Env("POP3_TEST_PASSWORD"),
	    StoragePath = store,
	 })
	 {
	    var busy = new ConcurrentQueue<bool>();
	    var done = new ManualResetEventSlim();
	    client.BusyCallback = running => busy.Enqueue(running);
	    client.Error += (s, e) => done.Set();

	    client.FetchListAsync();

	    Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the client did not finish");
	    Assert.Equal(new[] { true, false }, busy);
	 }
      }
   }
}
