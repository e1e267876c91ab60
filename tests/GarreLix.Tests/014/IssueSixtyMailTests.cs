using System;
using System.Linq;
using Galrilix.Network.Emails;
using GarreLix.Tests.UIControls;
using Pop3Downloader.ViewModels;
using Xunit;

namespace GarreLix.Tests.Part014
{
   /// <summary>
   /// 014's mail pages. Windows only: the pager is a WPF dependency object.
   /// </summary>
   public class IssueSixtyMailTests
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
   }
}
