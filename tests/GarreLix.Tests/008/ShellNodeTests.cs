using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Models;
using PageItem = GarreLix.FileSystem.VShell.Models.PageItem;

namespace GarreLix.Tests
{
   // A plain node of the shell's model: its sets make their nodes through it, as the shell's nodes do.
   class TestNode : TreeNodeBase
   {
      public TestNode(ParentKey key) : base(key) { }
      public TestNode(TreeNodeBase source, PageItem page, ParentKey key) : base(source, page, key) { }
      public override TreeNodeBase CreateInstance() { return new TestNode(null); }
      public override TreeNodeBase CreateInstance(ParentKey key) { return new TestNode(key); }
      public override TreeNodeBase CreateInstance(TreeNodeBase source, PageItem page, ParentKey key) { return new TestNode(source, page, key); }
   }

   // The tests of the shell's node model fed from the data providers: the node model's hooks are set as the hub sets
   // them (SetUpHub) and put back afterwards; the providers' files are in the test's own folder.
   public abstract class ShellNodeTests : ProviderFolderTests
   {
      readonly Func<TreeNodeBase, IEnumerable<DataNode>> oldSets = TreeNodeBase.NodeSetSource;
      readonly Func<DataNode, object, INodeItem> oldTags = DispatchedOperation.TagSource;
      bool started;
      Action putBack;

      protected ShellNodeTests(string name) : base(name)
      {
         TreeNodeBase.NodeSetSource = ProviderNodeSets.SetsOf;
         DispatchedOperation.TagSource = ProviderNodeSets.TagOf;
      }

      public override void Dispose()
      {
         TreeNodeBase.NodeSetSource = oldSets;
         DispatchedOperation.TagSource = oldTags;
         if (started) DataProviderStore.SaveConfig(false);
         if (putBack != null) putBack();
         base.Dispose();
      }

      // The providers started and told of a drive over the test's folder (as the data context announces what it loads).
      protected DriveEntry StartProviders()
      {
         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         started = true;
         string id = Guid.NewGuid().ToString();
         DriveEntry drive = new DriveEntry { id = id, DriveId = id, RootPath = root, PathSeparator = Path.DirectorySeparatorChar.ToString(), _420817314 = true };
         AnnounceLoaded(drive);
         FileSystemVShellDataContext.EntryStore.DriveEntries.Add(drive);
         return drive;
      }

      // The node's child set of the kind, read.
      protected static DispatchedOperation Set(TreeNodeBase node, NodeKind kind)
      {
         node.EnsureLoaded();
         DispatchedOperation set = node.Nodes.OfType<DispatchedOperation>().Single(d => d.Kind == kind);
         set.Populate(null);
         return set;
      }

      // The hub's data context on the recording connection, its root stores empty (a test hands each the records it
      // needs), the shell's dispatcher this thread's, no prompts: what VirtualShellManager.Load reads. Dispose puts
      // them back; a store takes its source anew (its IsSourceTaken cleared, as API.ReloadSet does; our choice).
      protected void EmptyHub()
      {
         var current = typeof(FileSystemVShellDataContext).GetProperty("Current");
         object context = current.GetValue(null, null);
         Dispatcher dispatcher = FileSystemContextBase.UIDispatcher;
         bool suppress = VirtualShellManager.SuppressPrompts;
         putBack = () => { current.SetValue(null, context, null); FileSystemContextBase.UIDispatcher = dispatcher; VirtualShellManager.SuppressPrompts = suppress; };
         Activator.CreateInstance(typeof(FileSystemVShellDataContext), (System.Data.IDbConnection)new RecordingConnection());
         foreach (var field in typeof(_1979174488).GetFields().Where(f => f.FieldType.Name.StartsWith("RootSetStore")))
         {
            object store = field.GetValue(null);
            var source = field.FieldType.GetField("Source");
            object old = source.GetValue(store);
            putBack += () => { source.SetValue(store, old); field.FieldType.GetProperty("IsSourceTaken").SetValue(store, false, null); };
            source.SetValue(store, Array.CreateInstance(field.FieldType.GetGenericArguments()[0], 0));
         }
         FileSystemContextBase.UIDispatcher = Dispatcher.CurrentDispatcher;
         VirtualShellManager.SuppressPrompts = true;
      }
   }
}
