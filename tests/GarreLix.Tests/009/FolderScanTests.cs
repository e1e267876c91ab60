using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using Xunit;

namespace GarreLix.Tests
{
   // A folder tree of the test's own read by the providers: DataContext.ResolveFolder walks a path from
   // its drive's root folder (VShellNodeSynchronizer) and makes a folder record per level, the folder
   // provider (FileEntryDataProvider) lists each folder's files. The machine's drives use "\" (Windows
   // paths), so the tree's drive is one of the test's own with the platform's separator.
   [Collection("data context")]
   public class FolderScanTests : ProviderFolderTests
   {
      public FolderScanTests() : base("p21scan-")
      {
         Directory.CreateDirectory(Path.Combine(root, "a", "b"));
         File.WriteAllText(Path.Combine(root, "a", "one.txt"), "abc");
         File.WriteAllText(Path.Combine(root, "a", "b", "two.dat"), "12345");
         File.WriteAllText(Path.Combine(root, "a", "b", "three"), "");
      }

      [Fact]
      public void FolderTreeGivesFolderAndFileRecords()
      {
         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         try
         {
            DriveEntry drive = new DriveEntry { id = Guid.NewGuid().ToString(), RootPath = root, PathSeparator = "/", _420817314 = true };
            // The data context announces the drive and the folders as loaded; the providers' bindings take them.
            AnnounceLoaded(drive);
            FileSystemVShellDataContext.EntryStore.DriveEntries.Add(drive);

            bool readOnly = false;
            Folder b = DataContext.ResolveFolder(null, root + "/a/b", ref readOnly);
            Folder a = b.ContainingFolder;
            Folder top = a.ContainingFolder;
            Assert.Equal("b", ((EntryDetails)b).Name);
            Assert.Equal("a", ((EntryDetails)a).Name);
            Assert.Equal("", ((EntryDetails)top).Name);
            Assert.Null(top.ContainingFolder);
            Assert.Same(drive, top.Drive);
            Assert.Equal(root + "/a/b", VirtualFolderExtensions.Path(b));
            // The same path resolves to the same records.
            Assert.Same(b, DataContext.ResolveFolder(null, root + "/a/b", ref readOnly));

            AnnounceLoaded(a, b);
            ChangeSourceContext one = FilesOf(a).Single();
            Assert.Equal(new[] { "one.txt:3" }, FilesOf(a).Select(f => f.Name + f.Extension + ":" + f.Size));
            Assert.Equal(new[] { "three:0", "two.dat:5" }, FilesOf(b).Select(f => f.Name + f.Extension + ":" + f.Size).OrderBy(f => f));
            Assert.Equal(3, ((EntryDetails)a).TotalSize);
            Assert.Equal(5, ((EntryDetails)b).TotalSize);
            Assert.Equal(root + "/a/one.txt", ItemPathExtensions.Path(one).Replace('\\', '/'));
         }
         finally
         {
            DataProviderStore.SaveConfig(false);
         }
      }

      [Fact]
      public void RefreshOfAFolderDeletedOnDiskReportsItGone()
      {
         string path = Path.Combine(root, "gone");
         Directory.CreateDirectory(path);
         Folder folder = new Folder();
         DataContext.FillFileEntry(folder, new DirectoryInfo(path));
         Assert.True(((EntryDetails)folder).Exists == true);

         Directory.Delete(path);
         Assert.True(DataContext.RefreshFileEntry(folder, new DirectoryInfo(path)));
         Assert.False(((EntryDetails)folder).Exists == true);
      }
   }
}
