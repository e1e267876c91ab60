using System;
using System.IO;
using System.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Controls;
using GarreLix.FileSystem.VShell.Dialogs;
using GarreLix.Tests.UIControls;
using Xunit;
using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;
using TreeItem = GarreLix.FileSystem.VShell.Models.TreeItem;

namespace GarreLix.Tests
{
   public class ShellSourceTests
   {
      // The audio host plays an item's source (__1583061360) and, when a stream ends, walks the item's set
      // (__919310546._2132967262) on to the next item whose source is a stream; the plug-ins control reads a
      // folder's source as the path context of the folder.
      [Fact]
      public void AFileIsTheStreamAtItsPathAndTheNextOneIsFoundInItsSet()
      {
	 string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	 Directory.CreateDirectory(root);
	 File.WriteAllText(Path.Combine(root, "a.mp3"), "");
	 File.WriteAllText(Path.Combine(root, "b.mp3"), "");
	 try
	 {
	    var folder = new TreeItem { Name = "music", FullName = root, Kind = ElementKind.FolderSet };
	    var files = (FileNode)folder.Containers[0];
	    files.BeginLoad(null);
	    TreeItem next = files.Entries[0].__919310546._2132967262[1];
	    Assert.Equal(Path.Combine(root, "b.mp3"), Assert.IsAssignableFrom<FileSourceNode>(next.__1583061360).__1393520307);
	    Assert.False(folder.__1583061360 is FileSourceNode);
	    Assert.False(files.__1583061360 is FileSourceNode);
	    Assert.Equal(root, ((PathContext)folder.__1583061360)._935924381);
	 }
	 finally
	 {
	    Directory.Delete(root, true);
	 }
      }

      // The two views load the markup their kept generated code names, and its Connect finds their elements.
      [WpfFact]
      public void TheInfoDialogAndTheBackupStoresControlLoadTheirMarkup()
      {
	 Exception error = null;
	 var thread = new Thread(() =>
	 {
	    try
	    {
	       var dialog = new InfoDisplayDialog(new System.Windows.Controls.Border()) { Message = "done" };
	       Assert.IsType<System.Windows.Controls.Button>(dialog.FindName("CloseButton"));
	       Assert.IsType<System.Windows.Controls.Grid>(new BackupStoresControl().FindName("ItemsGrid"));
	    }
	    catch (Exception e) { error = e; }
	 });
	 thread.SetApartmentState(ApartmentState.STA);
	 thread.Start();
	 thread.Join();
	 Assert.Null(error);
      }
   }
}
