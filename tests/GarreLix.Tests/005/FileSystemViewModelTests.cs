using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   // The folder entry view model over a FileRecord25 row (before the hub is initialized). It is a WPF
   // dependency object registered with PresentationCore metadata, so these run on Windows only.
   [Collection("data context")]
   public class FileSystemViewModelTests
   {
      // Releasing the record (Source = null) clears the values the model showed from it.
      [WpfFact]
      public void ReleasingTheRecordClearsItsValues()
      {
	 FileSystemSyncView.IsInitialized = false;
	 var model = new FileSystemViewModel(new FileRecord25 { Name = "a" });
	 Assert.Equal("a", model.Name);

	 model.Source = null;
	 Assert.Null(model.Source);
	 Assert.Null(model.Name);
      }

      // A child whose cached parent model has released its record finds its parent again by key
      // (none here) instead of reading the released record.
      [WpfFact]
      public void ParentAfterTheParentReleasedItsRecord()
      {
	 FileSystemSyncView.IsInitialized = false;
	 var parent = new FileSystemViewModel(new FileRecord25 { Name = "p" });
	 var child = new FileSystemViewModel(new FileRecord25 { Name = "c" });
	 child.Parent = parent;

	 parent.Source = null;
	 Assert.Null(child.Parent);
      }
   }
}
