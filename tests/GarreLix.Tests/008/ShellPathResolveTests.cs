using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.Tests.UIControls;
using Xunit;
using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;

namespace GarreLix.Tests
{
   // The shell's node model is fed from the data providers (ProviderNodeSets, which the hub sets
   // as TreeNodeBase.NodeSetSource and DispatchedOperation.TagSource), and VirtualShellManager resolves a text path
   // to a node. The disk is a drive of the test's own over a temporary folder tree (a/one.txt, a/b/two.dat), read
   // by the providers' folder scan; the shell's disks set is the file-system record of that drive.
   [Collection("data context")]
   public class ShellPathResolveTests : ShellNodeTests
   {
      static readonly string sep = Path.DirectorySeparatorChar.ToString();

      public ShellPathResolveTests() : base("p1shell-")
      {
	 Directory.CreateDirectory(Path.Combine(root, "a", "b"));
	 File.WriteAllText(Path.Combine(root, "a", "one.txt"), "abc");
	 File.WriteAllText(Path.Combine(root, "a", "b", "two.dat"), "12345");
      }

      // Under Mono: a disk node (kind Root) over the file-system record of a drive holds the drive's root folder as a
      // normal folder; a folder holds its folders and its files, read by the providers.
      [Fact]
      public void TheProvidersFeedADisksFoldersAndFiles()
      {
	 DriveEntry drive = StartProviders();
	 INodeItem diskTag = ProviderNodeSets.TagOf(null, new FileSystemTypeRecord { Key = drive.DriveId, Value = "disk" });
	 Assert.Equal(root, diskTag.Title);
	 Assert.Null(ProviderNodeSets.TagOf(null, new FileSystemTypeRecord { Key = "no drive", Value = "x" }));

	 TreeNodeBase top = Set(new TestNode(new ParentKey(null, NodeKind.Root, diskTag)), NodeKind.Normal_Folder).Items.Single();
	 Assert.Same(drive, ((Folder)((FilePathTag)top.Item).PathSource).Drive);
	 TreeNodeBase a = Set(top, NodeKind.Folder).Items.Single();
	 Assert.Equal("a", a.Title);
	 Assert.Empty(Set(top, NodeKind.File).Items);
	 Assert.Equal(new[] { "b" }, Set(a, NodeKind.Folder).Items.Select(d => d.Title));
	 FileNode one = (FileNode)Set(a, NodeKind.File).Items.Single().Item;
	 Assert.Equal("one.txt", one.BaseName + one.Extension);
      }

      // A link of an entry to a folder (a FolderLink row among the entry's Permissions; the tests don't reference
      // LINQ to SQL's EntitySet, so it is added by name).
      static void Link(FolderEntry2 entry, NoteRecord link)
      {
	 object links = typeof(FolderEntry2).GetProperty("Permissions").GetValue(entry);
	 links.GetType().GetMethod("Add").Invoke(links, new object[] { link });
      }

      // Under Mono: a root of a category item is the folder its entry's link names at its path, keyed by the link's
      // id; a link at no drive's path gives no root.
      [Fact]
      public void ALinksRootIsTheFolderAtItsPath()
      {
	 StartProviders();
	 var tag = (FilePathTag)ProviderNodeSets.TagOf(null, new NoteRecord { LinkId = "l1", DomainPath = Path.Combine(root, "a") });
	 Assert.Equal(new[] { "a", "l1", Path.Combine(root, "a") }, new[] { tag.Title, tag.SourceId, FilePathProvider.Path((Folder)tag.PathSource) });
	 Assert.Null(ProviderNodeSets.TagOf(null, new NoteRecord { LinkId = "l2", DomainPath = Path.Combine(Path.GetTempPath(), "no drive") }));
      }

      // Under Mono: a read set follows a refresh of its records (API.UpdateSet's hooks, as LoadVirtualFolders
      // refreshes the category set): a record no longer found loses its node, also when the refresh handed its entry
      // in as a fresh record of its key (UpdateSet keeps a stale record's fresh entry unannounced), a new one gets one,
      // the others keep theirs. A category without a display name is named (TypeName, its node's title) by its name.
      [Fact]
      public void ARefreshedSetFollowsItsRecords()
      {
	 var set = new DispatchedOperation(NodeKind.Group, NodeKind.Group, "categories") { Owner = new TestNode(null) };
	 var gone = new __874940474 { __1583061360 = new EntryCategory { CategName = "B", CategoryId = "2" } };
	 set._2132967262.AddRange(new[] { new __874940474 { __1583061360 = new EntryCategory { CategName = "A", CategoryId = "1" } },
	    new __874940474 { __1583061360 = new EntryCategory { CategName = "B", CategoryId = "2" } } });
	 set.Populate(null);
	 TreeNodeBase kept = set.Items[0];
	 set.__977341206(gone);
	 set._251033870(new __874940474 { __1583061360 = new EntryCategory { CategName = "C" } });
	 Assert.Equal(new[] { "A", "C" }, set.Items.Select(d => d.Title));
	 Assert.Same(kept, set.Items[0]);
      }

      // Under Mono: a set its Loader fills, read again in place (DispatchedOperation.Update, as RefreshCategories reads
      // each category's items on LoadVirtualFolders; a category item's tag needs PresentationCore, so the records here
      // are categories): a record added since gets a node, one gone loses it, the one kept keeps its node.
      [Fact]
      public void ASetReadAgainFollowsItsLoader()
      {
	 var records = new List<object> { new EntryCategory { CategName = "A", CategoryId = "1" }, new EntryCategory { CategName = "B", CategoryId = "2" } };
	 var set = new DispatchedOperation(NodeKind.CategoryItems, NodeKind.CategoryItems, "items") { Owner = new TestNode(null), Loader = s => records.ToList() };
	 set.Populate(null);
	 TreeNodeBase kept = set.Items[0];
	 records.RemoveAt(1);
	 records.Add(new EntryCategory { CategName = "C", CategoryId = "3" });
	 set.Update();
	 Assert.Equal(new[] { "A", "C" }, set.Items.Select(d => d.Title));
	 Assert.Same(kept, set.Items[0]);
      }

      // The job: VirtualShellManager loads fully (the hub's stores handed the drive's file-system
      // record, two folder roots, one on the drive with the providers' root id, a security system, and the category
      // Virtual_Folders with its item v1 over v2, which the providers' virtual-folder document nests, v1 linked to the
      // folders a/b and a; the other root sets empty, the hub's data context on the recording connection): it finds its
      // root node, builds its categories, finds a virtual folder's store by its id chain, and resolves text paths and
      // stored paths.
      [WpfFact]
      public void TheShellLoadsAndResolvesTextPaths()
      {
	 File.WriteAllText(root + "\\VirtualFolderSystem.vfs", "<virtual_folder_system><category name='Virtual_Folders'><folder id='v1'><folder id='v2'/></folder></category></virtual_folder_system>");
	 DriveEntry drive = StartProviders();
	 EmptyHub();
	 _1979174488._608999875.Source = new[] { new FileSystemTypeRecord { Key = drive.DriveId, Value = "disk" } };
	 _1979174488._1113136346.Source = new[] { new FolderRoot { EntryId = DataContext.RootId, MimeType = "home", Signature = root, FileName = sep },
	    new FolderRoot { EntryId = "other", MimeType = "another" } };
	 _1979174488._825940725.Source = new[] { new SecuritySystem { SecSysId = "s1", SecSysName = "system" } };
	 var category = new EntryCategory { CategoryId = "c1", CategName = "Virtual_Folders" };
	 var item = new FolderEntry2 { Name = "v1", Owner = "one", Comment = "One", Category3 = category };
	 new FolderEntry2 { Name = "v2", Owner = "two", Comment = "Two", Parent = item };
	 Link(item, new NoteRecord { LinkId = "l1", DomainPath = Path.Combine(root, "a", "b") });
	 Link(item, new NoteRecord { LinkId = "l2", DomainPath = Path.Combine(root, "a") });
	 _1979174488._1896272572.Source = new[] { category };
	 try
	 {
	    VirtualShellManager.Load();
	    Assert.True(VirtualShellManager.IsLoaded);
	    Assert.Equal(root, Assert.Single(VirtualShellManager.DisplayItems).Name);
	    Assert.Equal(NodeKind.Root, VirtualShellManager.RootNode.Kind);
	    Assert.Equal("home", VirtualShellManager.RootNode.Title);
	    Assert.Contains(drive, VirtualShellManager.VolumeEntries);
	    var folders = (DispatchedOperation)VirtualShellManager.RootNode.Nodes.Single();
	    folders.Populate(null);
	    Assert.Same(drive, ((Folder)((FilePathTag)folders.Items.Single().Item).PathSource).Drive);
	    ShellCategory virtualFolders = Assert.Single(VirtualShellManager.Categories);
	    Assert.Equal("Virtual_Folders", virtualFolders.Name);
	    Assert.Equal("One", Assert.Single(virtualFolders.Observers).DisplayName);
	    ChildResolveState chain = null;
	    VirtualShellManager.LoadChildrenByPath(virtualFolders, "v2", state => chain = state);
	    Assert.True(chain.Succeeded);
	    Assert.Equal("Two", chain.Store.DisplayName);

	    var found = new List<PathResolveState>();
	    VirtualShellManager.ResolvePath(Path.Combine(root, "a", "b", "two.dat"), true, found.Add, false);
	    VShellNode file = Assert.Single(found).last;
	    Assert.True(found[0].Succeeded);
	    Assert.Equal(NodeKind.File, file.Kind);
	    Assert.Equal("two.dat", file.Name);

	    VirtualShellManager.ResolvePath(Path.Combine(root, "a"), found.Add, false);
	    VShellNode a = found[1].last;
	    Assert.Equal("a", a.Name);
	    VirtualShellManager.ResolveRelativePath(new PathResolveState { last = a }, "b" + sep + "two.dat" + sep, true, found.Add, false);
	    Assert.True(found[2].Succeeded);
	    Assert.Same(file, found[2].last);

	    // A missing name fails on the deepest node found; a path on no store is not resolved at all.
	    VirtualShellManager.ResolvePath(Path.Combine(root, "a", "nope", "x"), found.Add, false);
	    Assert.False(found[3].Succeeded);
	    Assert.Same(a, found[3].last);
	    VirtualShellManager.ResolvePath(@"\\nohost\share\x", found.Add, false);
	    Assert.Equal(4, found.Count);

	    // A stored path on a virtual folder resolves from the root its SourceId picks among the folder's roots; a
	    // path below it that is missing fails, and one on no virtual folder gets no answer.
	    var answers = new List<string>();
	    Action<DataItem> failed = d => answers.Add("failed " + d.StorePath);
	    VirtualShellManager.ParseComplexPath(new DataItem { RootKindName = "VirtualFolder", RootEntry = "v1", RootSelect = "l2", StorePath = "b" }, (d, full, s) => answers.Add(full + "|" + s), failed, false);
	    VirtualShellManager.ParseComplexPath(new DataItem { RootKindName = "VirtualFolder", RootEntry = "v1", RootSelect = "l1", StorePath = "nope" }, (d, full, s) => answers.Add(full), failed, false);
	    VirtualShellManager.ParseComplexPath(new DataItem { RootKindName = "VirtualFolder", RootEntry = "none", StorePath = "b" }, (d, full, s) => answers.Add(full), failed, false);
	    Assert.Equal(new[] { Path.Combine(root, "a", "b") + "|" + sep, "failed nope" }, answers);
	 }
	 finally
	 {
	    VirtualShellManager.Shutdown();
	 }
      }
   }
}
