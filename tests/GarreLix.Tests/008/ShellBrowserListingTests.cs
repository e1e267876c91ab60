using System.IO;
using System.Linq;
using GarreLix.FileSystem.VShell;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// What ShellBrowser lists (the mail programs' file browser): the level-0 folders that the specs carry, under
   /// ROOTDIR, with their files, and the folders below them only when MAXLEVELS. The window itself is WPF; its
   /// listing is not.
   /// </summary>
   public class ShellBrowserListingTests
   {
      [Fact]
      public void Level0FoldersWithTheirFilesAndTheLevelsBelowOnlyWhenAsked()
      {
	 string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	 Directory.CreateDirectory(Path.Combine(root, "acc1", "Inbox", "Old"));
	 File.WriteAllText(Path.Combine(root, "top.txt"), "");
	 File.WriteAllText(Path.Combine(root, "acc1", "Inbox", "a.eml"), "");
	 File.WriteAllText(Path.Combine(root, "acc1", "Inbox", "Old", "b.eml"), "");
	 try
	 {
	    // As EmailFileBrowser builds them: a text item with no paths, then the root and the accounts' folders.
	    var specs = new[] {
	       new ShellCommandSpec(ShellOperation.stringval, null),
	       new ShellCommandSpec(ShellOperation.connectionstringId, new ShellPathArgs(new[] { root, "acc1", "gone" })),
	    };

	    var flat = ShellFolderItem.Load(root, specs, false);
	    Assert.Equal(new[] { Path.GetFileName(root), "acc1" }, flat.Select(i => i.Name));
	    Assert.Equal(new[] { "top.txt" }, flat[0].Files.Select(f => f.Name));
	    Assert.Empty(flat[1].Folders);

	    var deep = ShellFolderItem.Load(root, specs, true);
	    var inbox = deep[1].Folders.Single();
	    Assert.Equal("Inbox", inbox.Name);
	    Assert.Equal(new[] { "a.eml" }, inbox.Files.Select(f => f.Name));
	    Assert.Equal(Path.Combine(root, "acc1", "Inbox", "Old", "b.eml"), inbox.Folders.Single().Files.Single().FullPath);
	 }
	 finally
	 {
	    Directory.Delete(root, true);
	 }
      }

      // The records made for the listed files carry the disk's values under the file filter root's columns, and a
      // file filter keeps, at every level, only the files whose records pass it (ShellBrowser hands in the filter
      // that DBSQLWHR gives; here a test written by hand, since parsing needs PresentationCore).
      [Fact]
      public void FilesAreListedOnlyWhenTheirRecordsPassTheFilter()
      {
	 string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	 Directory.CreateDirectory(Path.Combine(root, "Inbox", "Old"));
	 File.WriteAllText(Path.Combine(root, "Inbox", "a.eml"), "Subject: a");
	 File.WriteAllText(Path.Combine(root, "Inbox", "notes.txt"), "");
	 File.WriteAllText(Path.Combine(root, "Inbox", "Old", "b.eml"), "");
	 File.WriteAllText(Path.Combine(root, "Inbox", "Old", "b.eml.bak"), "");
	 try
	 {
	    var record = ShellFolderItem.RecordOf(new FileInfo(Path.Combine(root, "Inbox", "a.eml")));
	    Assert.Equal("a.eml", record.__1325259344);
	    Assert.Equal(".eml", record.__1301504490);
	    Assert.Equal(10L, record.__446967716);
	    Assert.False(record.__1539410377.Value);
	    Assert.True(record._1278711427);

	    var specs = new[] { new ShellCommandSpec(ShellOperation.connectionstringId, new ShellPathArgs(new[] { "Inbox" })) };
	    var inbox = ShellFolderItem.Load(root, specs, true, r => r.__1301504490 == ".eml").Single();
	    Assert.Equal(new[] { "a.eml" }, inbox.Files.Select(f => f.Name));
	    Assert.Equal(new[] { "b.eml" }, inbox.Folders.Single().Files.Select(f => f.Name));
	    Assert.Equal(2, ShellFolderItem.Load(root, specs, false, null).Single().Files.Count);
	 }
	 finally
	 {
	    Directory.Delete(root, true);
	 }
      }
   }
}
