using System;
using System.IO;
using System.Linq;
using System.Windows;
using Galrilix.Network.Emails;
using GarreLix.Tests.UIControls;
using Pop3Downloader.ViewModels;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 014's mail pages and pending mails. Windows only: the pager is a WPF dependency object, and the account needs an
   /// Application and (in a domain of its own) the program's configuration, as in SettingsKeyTests.
   /// </summary>
   public class PendingMailTests
   {
      [WpfFact]
      public void MorePerPageAfterLoadingShowsTheNewPagesWithTheSelectedOne()
      {
	 var pager = new MailPager();
	 pager.SetMails(Enumerable.Range(0, 25).Select(i => new PopMessage { Date = new DateTime(2026, 1, 1).AddDays(i) }));

	 pager.MailsPerPage = 10;

	 Assert.Equal(pager.AllPages, pager.VisiblePages);
	 Assert.Equal(new[] { 10, 10, 5 }, pager.VisiblePages.Select(p => p.Mails.Count));
	 Assert.Contains(pager.SelectedPage, pager.VisiblePages);
      }

      [WpfFact]
      public void AnInboxWithoutPendingFilesLeavesTheActionOff()
      {
	 string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	 Directory.CreateDirectory(Path.Combine(dir, "acct", "Inbox"));
	 try
	 {
	    Assert.Equal("no pager, action off", CheckRoundTests.RunInDomain<Pending>("Pop3Downloader.exe.config", pending => pending.Run(dir)));
	 }
	 finally
	 {
	    Directory.Delete(dir, true);
	 }
      }

      public class Pending : MarshalByRefObject
      {
	 public string Run(string root)
	 {
	    return CheckRoundTests.OnSta(() =>
	    {
	       new Application();
	       var mailbox = new MailboxViewModel(null) { RootStorePath = root };
	       var account = new MailAccountViewModel { Settings = mailbox, MailboxDir = "acct" };

	       account.InboxState = 1;
	       GC.KeepAlive(mailbox); // the account holds its settings weakly

	       return (account.PendingSession == null ? "no pager" : "pager") + ", action " + (account.ApplyActionCommand.CanExecute(null) ? "on" : "off");
	    });
	 }
      }
   }
}
