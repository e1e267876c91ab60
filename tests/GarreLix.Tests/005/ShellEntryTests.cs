using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   // The mail view's entry cursor (ShellDatabaseView.FileIdSource) over mail records (006's FileRecord30) in memory. The
   // cursor's static set-up makes a filter root, a WPF node registered with PresentationCore metadata, so this runs on
   // Windows only. The hub is static; the test that sets it runs one at a time with the other context tests.
   [Collection("data context")]
   public class ShellEntryTests
   {
      // With the hub initialized and no shared filter, an entry is still found by its id on a queryable source.
      [WpfFact]
      public void AnEntryIsFoundByIdOnAQueryableSource()
      {
	 var record = new FileRecord30 { Label = "a" };
	 var cursor = new ShellDatabaseView.FileIdSource<FileRecord30>(null) { Source = new[] { new FileRecord30 { Label = "b" }, record }.AsQueryable() };
	 FileSystemSyncView.IsInitialized = true;
	 try
	 {
	    Assert.Same(record, cursor.ResolveEntry("a"));
	 }
	 finally
	 {
	    FileSystemSyncView.IsInitialized = false;
	 }
      }
   }
}
