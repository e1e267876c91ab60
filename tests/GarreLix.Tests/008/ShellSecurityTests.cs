using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.VShell.Models.Interfaces;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   // The security part of the shell's node model (SecurityNodeSets) is fed from the data providers'
   // security records: the root set's Home node holds the stores (its set's record StoreKinds), a store its domains, a domain its
   // subdomains and the areas of tokens and accounts. VirtualShellManager finds a security item's node from its record
   // by a chain of steps from the root (the enabled primary store, then the item at any depth).
   [Collection("data context")]
   public class ShellSecurityTests : ShellNodeTests
   {
      readonly DataItem main = new DataItem { StoreId = Guid.NewGuid().ToString(), Name = "main", IsActive = true, IsEnabled = true, IsDefault = true };
      readonly DataItem gone = new DataItem { StoreId = Guid.NewGuid().ToString(), Name = "gone", IsActive = true, IsEnabled = true, IsDefault = true, IsDeleted = true };
      readonly Domain top, sub;
      readonly DomainRecord area;

      public ShellSecurityTests() : base("q4security-")
      {
	 top = new Domain { Id = Guid.NewGuid().ToString(), Name = "top", _store = main };
	 sub = new Domain { Id = Guid.NewGuid().ToString(), Name = "sub", _parentDomain = top };
	 area = new DomainRecord { Id = Guid.NewGuid().ToString(), DomainId = sub.Id, Domain = sub };
	 FileSystemVShellDataContext.EntryStore.Storages.Add(main);
	 FileSystemVShellDataContext.EntryStore.Storages.Add(gone);
	 FileSystemVShellDataContext.EntryStore.Domains.Add(top);
	 FileSystemVShellDataContext.EntryStore.Domains.Add(sub);
	 FileSystemVShellDataContext.EntryStore.DomainAccesses.Add(area);
      }

      // Under Mono: the steps VirtualShellManager.SelectSecurityDomain takes find a token's area in a subdomain under
      // the root set's Home node (its tag over a folder root record, as the shell's root set gives it; the stores
      // enabled as the providers' ReadRoot enables an active one); the set of stores leaves
      // the deleted store out and reads the stores again when its record is marked.
      [Fact]
      public void TheProvidersFeedTheSecurityTree()
      {
	 try
	 {
	    var root = new TestNode(new ParentKey(null, NodeKind.Home, new IdentityTag(new FolderRoot(), "root")));
	    var path = new Queue<PathQueryStep>();
	    path.Enqueue(new PathQueryStep(NodeKind.SecurityStore, d => ((SecurityStorage)d.Item).IsEnabled && ((SecurityStorage)d.Item).IsPrimary));
	    path.Enqueue(new PathQueryStep(NodeKind.SecurityItem, d => ((SecurityItemRecord)d.Item).SecurityId == ((SecurityDomainRecord)area).SecurityId, true));
	    path.Enqueue(new PathQueryStep(NodeKind.SecurityDomain, d =>
	    {
	       var record = d.Item as DomainItemRecord;
	       return record.SecurityId == ((SecurityDomainRecord)area).SecurityId && record.DomainId == ((SecurityDomainRecord)area).DomainId;
	    }));
	    bool loaded = false;
	    Assert.Same(area, root.FindByPath(path, ref loaded).Item.Source);

	    var stores = root.Nodes.OfType<DispatchedOperation>().Single(d => d.Kind == NodeKind.SecurityStore);
	    var kinds = (StoreKinds)stores.Record;
	    Assert.DoesNotContain(kinds.Entries, d => ((INodeItem)d).Source == gone);
	    main.IsDeleted = true;
	    kinds.SetLoaded(true);
	    Assert.DoesNotContain(stores.Items, d => d.Item.Source == main);
	 }
	 finally
	 {
	    Forget();
	 }
      }

      static VShellNode Child(VShellNode node, NodeKind kind)
      {
	 return (VShellNode)((DispatchedOperation)node.AllNodes.Single(d => d.Kind == kind)).Items.Single();
      }

      // The job: the shell loads its root set (the hub's store handed one folder root, the other root sets empty), and
      // the providers' report that a security domain changed locks its node, found under the primary store, while the
      // domain is not enabled.
      [WpfFact]
      public void TheShellFindsASecurityItemsNodeFromItsRecord()
      {
	 StartProviders();
	 EmptyHub();
	 _1979174488._1113136346.Source = new[] { new FolderRoot() };
	 try
	 {
	    VirtualShellManager.Load(true);
	    VirtualShellManager.RootFolder.IsExpanded = true;
	    FileSystemContextBase.SecurityDomainChanged(new SecurityDomain { Id = sub.Id, IsEnabled = false });

	    var storeTag = FileSystemContextBase.SecurityStorageFind().OfType<SecurityStoreTag>().Single(d => d.Source == main);
	    VShellNode node = Child(Child((VShellNode)storeTag.Views.Single().Target, NodeKind.SecurityItem), NodeKind.SecurityItem);
	    Assert.Same(sub, node.Item.Source);
	    Assert.True(node.IsLocked);
	    FileSystemContextBase.SecurityDomainChanged(new SecurityDomain { Id = sub.Id, IsEnabled = true });
	    Assert.False(node.IsLocked);
	 }
	 finally
	 {
	    VirtualShellManager.Shutdown();
	    Forget();
	 }
      }

      void Forget()
      {
	 FileSystemVShellDataContext.EntryStore.Storages.Remove(main);
	 FileSystemVShellDataContext.EntryStore.Storages.Remove(gone);
	 FileSystemVShellDataContext.EntryStore.Domains.Remove(top);
	 FileSystemVShellDataContext.EntryStore.Domains.Remove(sub);
	 FileSystemVShellDataContext.EntryStore.DomainAccesses.Remove(area);
      }
   }
}
