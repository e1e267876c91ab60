using System.IO;
using System.Linq;
using Galrilix.Network.Emails;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 012's reader opens Inbox\MessageId.eml (MailAccount.OpenMessage). A message that 015's client downloads is saved
   /// under its POP3 UID, one the folder scan reads (MailboxFolder.LoadMessagesAsync) gets its file name as FileId:
   /// MessageId must name that file in both cases. Part of MailClientTests, whose server and mailbox it uses.
   /// </summary>
   public partial class MailClientTests
   {
      [Fact]
      public void DownloadedAndScannedMessagesNameTheirEmlFile()
      {
	 Drop("m", "path");
	 PopMessage downloaded = null;
	 using (var client = NewClient())
	 {
	    client.MessageDownloaded += (s, e) => downloaded = e.Message;
	    Run(client, client.FetchListAsync);
	 }
	 string inbox = Path.Combine(store, "Inbox");
	 string saved = Directory.GetFiles(inbox, "*.eml").Single();
	 Assert.Equal(saved, Path.Combine(inbox, downloaded.MessageId + ".eml"));

	 // What the scan does with the file: its header block parsed, its name without .eml as FileId.
	 PopMessage scanned = MailClient.ParseMessage(File.ReadAllText(saved).Split(new[] { "\r\n\r\n" }, 2, System.StringSplitOptions.None)[0] + "\r\n\r\n.\r\n");
	 scanned.FileId = Path.GetFileNameWithoutExtension(saved);
	 Assert.Equal(saved, Path.Combine(inbox, scanned.MessageId + ".eml"));
      }
   }
}
