using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;
using Xunit;

namespace GarreLix.Tests
{
   // The shell's node model (008 TreeNodeBase, DispatchedOperation) under Mono: a node's child sets are made
   // when it is first expanded, a set reads its items into nodes made by its owner on pages of PageSize, a
   // reset empties the read sets (handing them back for reload) and the reload reads them again. The node model's
   // hooks are static and ShellPathResolveTests sets them too, so the two classes run one at a time.
   [Collection("data context")]
   public class NodeModelTests
   {
      class Tag : INodeItem
      {
	 public Tag(string title) { Title = title; }
	 public string Title { get; private set; }
	 public object Source { get { return null; } }
	 public List<WeakReference> Views { get; } = new List<WeakReference>();
      }

      static int reads;

      static IEnumerable<DataNode> Sets(TreeNodeBase node)
      {
	 var folders = new DispatchedOperation(NodeKind.Folder, NodeKind.Folder, node.Title);
	 folders.PageSize = 2;
	 folders.Loader = set => { reads++; return new object[] { new Tag("a"), new Tag("b"), new Tag("c") }; };
	 return new DataNode[] { folders };
      }

      [Fact]
      public void ExpandingANodeReadsItsSetIntoPagedChildNodes()
      {
	 var old = TreeNodeBase.NodeSetSource;
	 TreeNodeBase.NodeSetSource = Sets;
	 try
	 {
	    var root = new TestNode(new ParentKey(null, NodeKind.Root, new Tag("root")));
	    Assert.False(root.IsPopulated);
	    Assert.Empty(root.Nodes);

	    root.IsExpanded = true;
	    var folders = root.Nodes.OfType<DispatchedOperation>().Single();
	    Assert.Same(root, folders.Owner);
	    Assert.False(folders.IsPopulated);

	    folders.IsExpanded = true;
	    Assert.True(folders.IsPopulated);
	    Assert.Equal(new[] { "a", "b", "c" }, folders.Items.Select(d => d.Title).ToArray());
	    Assert.Equal(2, folders.Entries.Count);
	    Assert.Equal(2, folders.Entries[0].Items.Count);
	    Assert.True(folders.Pages[0].IsCurrent);
	    Assert.All(folders.Items, d => Assert.Same(root, d.ParentNode));
	    Assert.All(folders.Items, d => Assert.Equal(NodeKind.Folder, d.Kind));
	    Assert.Same(folders, folders.Items[0].ParentKey.Parent);
	    Assert.Equal(new TreeNodeBase[] { root, folders.Items[2] }, folders.Items[2].Lineage.ToArray());
	 }
	 finally
	 {
	    TreeNodeBase.NodeSetSource = old;
	 }
      }

      [Fact]
      public void AResetHandsTheReadSetsBackAndAReloadReadsThemAgain()
      {
	 var old = TreeNodeBase.NodeSetSource;
	 TreeNodeBase.NodeSetSource = Sets;
	 try
	 {
	    var root = new TestNode(new ParentKey(null, NodeKind.Root, new Tag("root")));
	    root.EnsureLoaded();
	    var folders = root.Nodes.OfType<DispatchedOperation>().Single();
	    folders.Populate(null);
	    int before = reads;

	    var stack = new Stack<DataNode>();
	    root.Reset(false, stack);
	    Assert.False(folders.IsPopulated);
	    Assert.Empty(folders.Items);
	    Assert.Same(folders, stack.Pop());

	    folders.Reload();
	    Assert.Equal(before + 1, reads);
	    Assert.Equal(3, folders.Items.Count);
	 }
	 finally
	 {
	    TreeNodeBase.NodeSetSource = old;
	 }
      }

      [Fact]
      public void ParentKeysAreEqualForOneParentKindAndItem()
      {
	 var set = new DispatchedOperation();
	 var tag = new Tag("x");
	 Assert.Equal(new ParentKey(set, NodeKind.Folder, tag), new ParentKey(set, NodeKind.Folder, tag));
	 Assert.Equal(new ParentKey(set, NodeKind.Folder, tag).GetHashCode(), new ParentKey(set, NodeKind.Folder, tag).GetHashCode());
	 Assert.NotEqual(new ParentKey(set, NodeKind.Folder, tag), new ParentKey(set, NodeKind.File, tag));
	 Assert.NotEqual(new ParentKey(set, NodeKind.Folder, tag), new ParentKey(new DispatchedOperation(), NodeKind.Folder, tag));
      }

      [Fact]
      public void ANodeIsAViewOfItsItemUntilDisposed()
      {
	 var tag = new Tag("t");
	 var node = new TestNode(new ParentKey(null, NodeKind.File, tag));
	 Assert.Same(node, tag.Views.Single().Target);
	 node.Dispose();
	 Assert.Empty(tag.Views);
      }
   }
}
