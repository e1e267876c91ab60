using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using Xunit;
using EntityKind = GarreLix.FileSystem.UI.FileSystemVShellDB.__259562463;

namespace GarreLix.Tests
{
   // A folder of the test's own watched by the data providers (DataProviderStore.SetWatching on a view's
   // files set): a file created in it is seen by the folder's watcher, whose handler makes its entry,
   // adds it to the entry store and to the folder's files, and hands it to the set's node; a file the
   // providers scanned is found in the entry store when it is deleted. The folder is reached as in
   // FolderScanTests: a drive of the test's own, with the platform's separator.
   [Collection("data context")]
   public class FolderWatchTests : ProviderFolderTests
   {
      public FolderWatchTests() : base("p21watch-")
      {
         Directory.CreateDirectory(Path.Combine(root, "a"));
         File.WriteAllText(Path.Combine(root, "a", "old.txt"), "old");
      }

      static ChangeSourceContext WaitForEntry(Folder folder, string name, string extension)
      {
         for (int i = 0; i < 200; i++)
         {
            ChangeSourceContext entry = FileSystemVShellDataContext.EntryStore.Files.ToList()
               .FirstOrDefault(d => d.Folder == folder && d.Name == name && d.Extension == extension && !d.IsDeleted);
            if (entry != null)
               return entry;
            Thread.Sleep(50);
         }
         return null;
      }

      // The providers started, the folder "a" read through them (its files scanned) and a view of its files
      // whose watcher runs; the caller stops it with SetWatching(files, false, false).
      Folder WatchedFolder(out EntitySet files, out EntityNode filesNode)
      {
         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         DriveEntry drive = new DriveEntry { id = Guid.NewGuid().ToString(), RootPath = root, PathSeparator = Path.DirectorySeparatorChar.ToString(), _420817314 = true };
         AnnounceLoaded(drive);
         FileSystemVShellDataContext.EntryStore.DriveEntries.Add(drive);
         bool readOnly = false;
         Folder a = DataContext.ResolveFolder(null, Path.Combine(root, "a"), ref readOnly);
         AnnounceLoaded(a);
         Assert.Equal(new[] { "old.txt" }, FilesOf(a).Select(f => f.Name + f.Extension));

         // The folder's view (its node holds the folder) and the view's files set, of file nodes.
         EntitySet folderView = new EntitySet(null, new GarreLix.FileSystem.VShell.DataProviders.FolderNode(a), EntityKind.Folder, EntityKind.Folder);
         filesNode = new EntityNode();
         files = new EntitySet(folderView, filesNode, EntityKind.Files, EntityKind.Value38);
         DataProviderStore.SetWatching(files, false, true);
         // Mono's watcher starts watching the folder a moment after it is enabled.
         Thread.Sleep(500);
         return a;
      }

      [Fact]
      public void FileCreatedInWatchedFolderReachesEntryStore()
      {
         EntitySet files;
         EntityNode filesNode;
         Folder a = WatchedFolder(out files, out filesNode);
         try
         {
            // Mono's watcher may hand on the Changed event of a file written in place before its Created
            // event (the handlers take the first event of a path only): the file is written beside the
            // folder and moved in, which the watcher reports as created alone.
            File.WriteAllText(Path.Combine(root, "new.txt"), "hello");
            File.Move(Path.Combine(root, "new.txt"), Path.Combine(root, "a", "new.txt"));

            ChangeSourceContext entry = WaitForEntry(a, "new", ".txt");
            Assert.NotNull(entry);
            Assert.Equal(5L, entry.Size);
            Assert.True(entry.IsTransient);
            Assert.Equal(ChangeKind.Added, entry.Change);
            Assert.False(string.IsNullOrEmpty(entry.FileId));
            Assert.Equal(Path.Combine(root, "a", "new.txt").Replace('\\', '/'), ItemPathExtensions.Path(entry).Replace('\\', '/'));
            // The folder's files and the view's node take it too.
            for (int i = 0; i < 100 && !filesNode.Items.Contains(entry); i++)
               Thread.Sleep(50);
            Assert.Contains(entry, FilesOf(a));
            Assert.Contains(entry, filesNode.Items);
         }
         finally
         {
            DataProviderStore.SetWatching(files, false, false);
         }
      }

      // A file the providers scanned (the watcher did not make its entry) is found in the entry store when
      // it is deleted: its entry is marked Removed and deleted.
      [Fact]
      public void ScannedFileDeletedIsMarkedRemoved()
      {
         EntitySet files;
         EntityNode filesNode;
         ChangeSourceContext old = FilesOf(WatchedFolder(out files, out filesNode)).Single();
         try
         {
            File.Delete(Path.Combine(root, "a", "old.txt"));
            for (int i = 0; i < 200 && !old.IsDeleted; i++)
               Thread.Sleep(50);
            Assert.True(old.IsDeleted);
            Assert.Equal(ChangeKind.Removed, old.Change);
         }
         finally
         {
            DataProviderStore.SetWatching(files, false, false);
         }
      }
   }
}
