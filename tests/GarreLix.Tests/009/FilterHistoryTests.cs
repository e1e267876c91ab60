using System;
using System.IO;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using Xunit;
using EntityKind = GarreLix.FileSystem.UI.FileSystemVShellDB.__259562463;

namespace GarreLix.Tests
{
   // The saved filters of a folder's view (DataProviderStore's filter histories, kept in the histories
   // document FileSystemHistories.xdb): a filter saved for the view's set comes back in its history after
   // the default entry's place (most used first), and a removed one leaves it.
   [Collection("data context")]
   public class FilterHistoryTests : ProviderFolderTests
   {
      public FilterHistoryTests() : base("p21hist-")
      {
         Directory.CreateDirectory(Path.Combine(root, "a"));
      }

      [Fact]
      public void SavedFilterComesBackInTheFoldersHistoryUntilRemoved()
      {
         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         DriveEntry drive = new DriveEntry { id = Guid.NewGuid().ToString(), RootPath = root, PathSeparator = Path.DirectorySeparatorChar.ToString(), _420817314 = true };
         typeof(FileSystemVShellDataContext).GetMethod("RaiseContextEvent").Invoke(null, new object[] { ContextEventKind.Loaded, null, new object[] { drive }, "" });
         FileSystemVShellDataContext.EntryStore.DriveEntries.Add(drive);
         bool readOnly = false;
         Folder a = DataContext.ResolveFolder(null, Path.Combine(root, "a"), ref readOnly);
         EntitySet folderView = new EntitySet(null, new GarreLix.FileSystem.VShell.DataProviders.FolderNode(a), EntityKind.Folder, EntityKind.Folder);
         // Its members are of a kind without a filter root (a root is a WPF search node, which Mono can't load),
         // so the records' texts are kept unparsed.
         EntitySet files = new EntitySet(folderView, new EntityNode(), EntityKind.Files, EntityKind.Files);

         VShellNodeHolder saved = new VShellNodeHolder { Name = "big", FilterText = "Size > 3", UsedCount = 2, LastUsed = new DateTime(2026, 1, 2, 3, 4, 5) };
         DataProviderStore.SaveFilterHistory(files, saved);
         Assert.NotNull(saved.Id);

         VShellNodeHolder[] history = DataProviderStore.GetFilterHistory(files);
         Assert.Equal(2, history.Length);
         Assert.Equal(saved.Id, history[0].Id);
         Assert.Equal("big", history[0].Name);
         Assert.Equal("Size > 3", history[0].FilterText);
         Assert.Equal(2, history[0].UsedCount);
         Assert.Equal(saved.LastUsed, history[0].LastUsed);
         // The default entry: no filter.
         Assert.Null(history[1].FilterText);

         DataProviderStore.RemoveFilterHistory(files, history[0]);
         history = DataProviderStore.GetFilterHistory(files);
         Assert.Single(history);
         Assert.Null(history[0].FilterText);
      }
   }
}
