using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   // The views register their properties with PresentationCore metadata, so these run on Windows only.
   [Collection("data context")]
   public class ListPagingTests
   {
      // A key is made from its own filter, not joined to the summary an earlier key left.
      [WpfFact]
      public void AKeyHoldsOnlyItsOwnFilter()
      {
	 var view = new FileListView9();
	 FileListView9.FilterSummary = "FileID == a";
	 Assert.Equal("", view.GetKeyFor(null));
	 Assert.Equal("", view.GetKeyFor(null));

	 var audio = new AudioColumns();
	 AudioColumns.Title17 = "FileID == a";
	 Assert.Equal("", audio.GetKeyFor(null));
      }

      // The link view's field list, read after BuildTree made its six nodes.
      [WpfFact]
      public void TheLinkViewListsItsFieldsAfterBuildingItsTree()
      {
	 var view = new DataSourceView();
	 view.BuildTree();
	 Assert.Equal(new[] { "AddDate", "ContentUrl", "LinkTitle", "NameOfFile", "FileSize", "FileExt", "CreateTime", "LastWrite" },
		      view.Slots.Select(f => f.ColumnName));
      }

      // A reset keeps the item added to a page for the reload, not the one a page load brought in (the reload reads it again).
      [WpfFact]
      public void AResetKeepsOnlyTheAddedItems()
      {
	 FileSystemSyncView.IsInitialized = false;
	 var pager = new DocumentPager();
	 var page = new FileGroup2();
	 var loaded = new DocumentPager.FileItem2(new FolderEntry5()) { page = page };
	 var added = new DocumentPager.FileItem2(new FolderEntry5());
	 page.Items.Add(loaded);
	 page.Items.Add(added);
	 pager.Groups.Add(page);

	 pager.ResetPages();
	 Assert.Equal(new[] { added }, pager.GetCachedItems());
      }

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
