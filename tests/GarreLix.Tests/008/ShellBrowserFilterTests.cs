using System;
using System.IO;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// ShellBrowser, as 012's EmailFileBrowser opens it (ROOTDIR, USERLEVEL0ITEMS, DBSQLWHR
   /// FileExt == ".eml"), lists only the matching files of the chosen folder. Without the shell's database (as here:
   /// no SQL Server) the window lists what ShellFolderItem.Load gives for its properties, with the filter
   /// ShellFileFilter makes of DBSQLWHR; the filter language's nodes are WPF dependency objects, so this runs on
   /// Windows only. The file filter root types its fields by the sync view's switch, which the data-context tests
   /// set: they run one at a time. With the shell's database, the window hosts the shell's strip, whose list shows
   /// a folder's File set: DBSQLWHR filters it through DispatchedOperation.FileFilter (the providers' files here).
   /// </summary>
   [Collection("data context")]
   public class ShellBrowserFilterTests : ShellNodeTests
   {
      public ShellBrowserFilterTests() : base("q2filter-") { }

      [WpfFact]
      public void OnlyTheFilesThatDbSqlWhrSelectsAreListed()
      {
	 FileSystemSyncView.ResourceAssembly = typeof(QueryParser).Assembly;
	 FileSystemSyncView.IsInitialized = false;
	 string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	 Directory.CreateDirectory(Path.Combine(root, "Sent"));
	 File.WriteAllText(Path.Combine(root, "1.eml"), "");
	 File.WriteAllText(Path.Combine(root, "index.dat"), "");
	 File.WriteAllText(Path.Combine(root, "Sent", "2.eml"), "");
	 File.WriteAllText(Path.Combine(root, "Sent", "2.txt"), "");
	 try
	 {
	    // As EmailFileBrowser sets the window up for ROOTDIR root and the alternative folder "\Sent".
	    var specs = new[] {
	       new ShellCommandSpec(ShellOperation.stringval, null),
	       new ShellCommandSpec(ShellOperation.connectionstringId, new ShellPathArgs(new[] { root, root.TrimEnd('\\') + Path.DirectorySeparatorChar + "Sent" })),
	    };

	    var listed = ShellFolderItem.Load(root, specs, true, ShellFileFilter.Of("FileExt == \".eml\""));
	    Assert.Equal(new[] { "1.eml" }, listed[0].Files.Select(f => f.Name));
	    Assert.Equal(new[] { "2.eml" }, listed[0].Folders.Single().Files.Select(f => f.Name));
	    Assert.Equal(new[] { "2.eml" }, listed[1].Files.Select(f => f.Name));

	    // No text: every file; a text the language does not read: none.
	    Assert.Null(ShellFileFilter.Of(null));
	    Assert.Equal(2, ShellFolderItem.Load(root, specs, false, ShellFileFilter.Of("")).First().Files.Count);
	    Assert.Empty(ShellFolderItem.Load(root, specs, false, ShellFileFilter.Of("Unknown == 1")).First().Files);
	 }
	 finally
	 {
	    Directory.Delete(root, true);
	 }
      }

      // The strip's list: the File set of a folder node (a VShellNode, as the strip shows), read by the providers over
      // a drive of the test's own, lists only the files whose records pass the test ShellBrowser hands on.
      [WpfFact]
      public void TheShellsFileSetListsOnlyTheFilesThatDbSqlWhrSelects()
      {
	 FileSystemSyncView.ResourceAssembly = typeof(QueryParser).Assembly;
	 FileSystemSyncView.IsInitialized = false;
	 Directory.CreateDirectory(Path.Combine(root, "mail"));
	 File.WriteAllText(Path.Combine(root, "mail", "1.eml"), "");
	 File.WriteAllText(Path.Combine(root, "mail", "2.txt"), "");
	 DispatchedOperation.FileFilter = ShellFileFilter.Of("FileExt == \".eml\"");
	 try
	 {
	    DriveEntry drive = StartProviders();
	    var disk = new VShellNode(null, null, new ParentKey(null, NodeKind.Root, ProviderNodeSets.TagOf(null, new FileSystemTypeRecord { Key = drive.DriveId, Value = "disk" })));
	    var mail = Set(Set(disk, NodeKind.Normal_Folder).Items.Single(), NodeKind.Folder).Items.Single(d => d.Title == "mail");
	    Assert.Equal(new[] { "1.eml" }, Set(mail, NodeKind.File).Items.Select(d => ((VShellNode)d).Name));
	 }
	 finally
	 {
	    DispatchedOperation.FileFilter = null;
	 }
      }
   }
}
