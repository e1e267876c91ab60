using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using Galrilix.Network.Emails.ViewModels;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 012's stored accounts: a mailboxes document read back (LoadSettings and OpenConfig go through LoadConfig) that
   /// holds a well-known site with its provider's SMTP host before an account of the user's own. The site has no
   /// folders (EnsureFolders), so its SMTP settings are not an account's yet; the whole document loads, and the own
   /// account comes back with its folders and sends with its settings. Windows only: MailAccount needs an Application,
   /// the view model the program's endpoint "HTTP" (see CheckRoundTests).
   /// </summary>
   public class StoredAccountTests
   {
      [WpfFact]
      public void MailboxesWithAWellKnownSiteReloadTheAccountsWithTheirFolders()
      {
         string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
         Directory.CreateDirectory(Path.Combine(dir, "acct"));
         try
         {
            Assert.Equal("Own: Inbox Sent, sends; Provider: no folders", CheckRoundTests.RunInDomain<Reload>("MailAggregator.exe.config", reload => reload.Run(dir)));
         }
         finally
         {
            Directory.Delete(dir, true);
         }
      }

      public class Reload : MarshalByRefObject
      {
         public string Run(string root)
         {
            return CheckRoundTests.OnSta(() =>
            {
               new Application();
               var mailbox = new MailboxViewModel(null) { RootStorePath = root };
               var doc = new XmlDocument();
               doc.LoadXml("<mailboxes>"
                  + "<mailbox name='Provider' wellknownsite='true' receivable='true'><smtp host='smtp.provider.example' /></mailbox>"
                  + "<mailbox name='Own' user_name='me' mailbox_dir='acct' receivable='true'><smtp host='smtp.own.example' /></mailbox>"
                  + "</mailboxes>");
               typeof(MailboxViewModel).GetMethod("LoadConfig", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mailbox, new object[] { doc, false });
               return string.Join("; ", mailbox.Items.Where(a => !a.CanEdit).Select(a => a.Title + ": "
                  + (a.Folders.Count == 0 ? "no folders" : string.Join(" ", a.Folders.Select(f => f.Key).OrderBy(k => k)))
                  + (a.OutgoingSettings != null ? ", sends" : "")));
            });
         }
      }
   }
}
