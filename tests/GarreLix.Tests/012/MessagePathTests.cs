using System;
using System.IO;
using System.Linq;
using System.Threading;
using Galrilix.Network.Emails;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 012's reader opens Inbox\MessageId.eml (MailAccount.OpenMessage). A message that 015's client downloads is saved
   /// under its POP3 UID, one the folder scan reads (MailboxFolder.LoadMessagesAsync) gets its file name as FileId:
   /// MessageId must name that file in both cases. The download runs against the loopback dovecot that .ci/run starts
   /// (POP3_TEST_* variables), in MailClientTests' collection since both use its one mailbox.
   /// </summary>
   [Collection("POP3 mailbox")]
   public class MessagePathTests : IDisposable
   {
      static string Env(string name) => Environment.GetEnvironmentVariable(name)
         ?? throw new InvalidOperationException(name + " is not set: the POP3 tests need the server that .ci/run starts.");

      readonly string store = Path.Combine(Path.GetTempPath(), "msgpath-" + Guid.NewGuid().ToString("N"));

      public void Dispose()
      {
         if (Directory.Exists(store)) Directory.Delete(store, true);
      }

      [Fact]
      public void DownloadedAndScannedMessagesNameTheirEmlFile()
      {
         string maildir = Env("POP3_TEST_MAILDIR");
         foreach (var sub in new[] { "new", "cur" })
            foreach (var file in Directory.GetFiles(Path.Combine(maildir, sub)))
               File.Delete(file);
         File.WriteAllText(Path.Combine(maildir, "new", "m.test"),
            "From: ann@example.com\r\nTo: bob@example.com\r\nSubject: path\r\n\r\nBody\r\n");

         PopMessage downloaded = null;
         using (var client = new MailClient(Env("POP3_TEST_HOST"), int.Parse(Env("POP3_TEST_PORT")))
            { UserName = Env("POP3_TEST_USER"), Password = Env("POP3_TEST_PASSWORD"), StoragePath = store })
         {
            var done = new ManualResetEventSlim();
            client.MessageDownloaded += (s, e) => downloaded = e.Message;
            client.Error += (s, e) => done.Set();
            client.FetchListAsync();
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the client did not finish");
         }
         string inbox = Path.Combine(store, "Inbox");
         string saved = Directory.GetFiles(inbox, "*.eml").Single();
         Assert.Equal(saved, Path.Combine(inbox, downloaded.MessageId + ".eml"));

         // What the scan does with the file: its header block parsed, its name without .eml as FileId.
         PopMessage scanned = MailClient.ParseMessage(File.ReadAllText(saved).Split(new[] { "\r\n\r\n" }, 2, StringSplitOptions.None)[0] + "\r\n\r\n.\r\n");
         scanned.FileId = Path.GetFileNameWithoutExtension(saved);
         Assert.Equal(saved, Path.Combine(inbox, scanned.MessageId + ".eml"));
      }
   }
}
