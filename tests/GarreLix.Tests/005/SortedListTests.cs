using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   // The pages register their properties with PresentationCore metadata, so these run on Windows only.
   [Collection("data context")]
   public class SortedListTests
   {
      // A link page sorted by its path column lists its ordinary (not hidden, not pinned) records.
      [WpfFact]
      public void TheSortedLinkPageKeepsItsOrdinaryRecords()
      {
	 FileSystemSyncView.IsInitialized = false;
	 var page = new ShellItemGroup { SortColumn = 1 };
	 var b = new LinkChangeRecord(new DomainRecordAlt { FileSysId = "b" });
	 var a = new LinkChangeRecord(new DomainRecordAlt { FileSysId = "a" });
	 page.Items.Add(b);
	 page.Items.Add(a);

	 Assert.Equal(new[] { a, b }, page.GetSortedItems(true));
      }
   }
}
