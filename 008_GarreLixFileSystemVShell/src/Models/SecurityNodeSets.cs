using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The security part of the shell's node model, fed from the data providers' security records (their entry
	/// store, ProviderNodeSets hands on to it): the root set's Home node (over a folder root record) holds the
	/// security stores (SecurityStore, its record StoreKinds); a store holds its top security domains
	/// (SecurityItem); a domain holds its subdomains (SecurityItem), its access tokens' areas (SecurityDomain) and
	/// its accounts' areas (AccountDomain). Records the providers marked deleted are left out. Stores and domains
	/// are listed by name (our choice).
	/// </summary>
	public static class SecurityNodeSets
	{
		/// <summary>
		/// The security sets of node, or null when node stands for no security record or root.
		/// </summary>
		public static IEnumerable<DataNode> SetsOf(TreeNodeBase node)
		{
			INodeItem item = node.Item;
			if (item == null) return null;
			// Only the root set's Home node holds the stores: the shell reads them there alone (ListSecurityStores,
			// and the paths to a security item start at RootFolder.Items[0]).
			if (item.Source is FolderRoot && node.Kind == NodeKind.Home)
			{
				StoreKinds kinds = null;
				DispatchedOperation set = ProviderNodeSets.SetOf(NodeKind.SecurityStore, item.Title, s => kinds.Entries);
				set.Record = kinds = new StoreKinds(Stores, set);
				return new DataNode[] { set };
			}
			SecurityStoreTag store = item as SecurityStoreTag;
			if (store != null)
				return new DataNode[] { ProviderNodeSets.SetOf(NodeKind.SecurityItem, item.Title, s => Domains(d => d._parentDomain == null && d._store == store.Source)) };
			Domain domain = item.Source as Domain;
			if (domain == null || !(item is SecurityItemTag)) return null;
			ContextEntryStore records = FileSystemVShellDataContext.EntryStore;
			return new DataNode[] {
				ProviderNodeSets.SetOf(NodeKind.SecurityItem, item.Title, s => Domains(d => d._parentDomain == domain)),
				ProviderNodeSets.SetOf(NodeKind.SecurityDomain, item.Title, s => records.DomainAccesses.Where(d => !d.IsDeleted && d.Domain == domain)),
				ProviderNodeSets.SetOf(NodeKind.AccountDomain, item.Title, s => records.AccountRecords.Where(d => !d.IsDeleted && d.Domain == domain)) };
		}

		/// <summary>
		/// The tag of a security record of the providers: a domain's SecurityItemTag, a token's area's
		/// DomainItemTag, an account's area's AccountItemTag; null for any other source.
		/// </summary>
		public static INodeItem TagOf(object source)
		{
			if (source is Domain) return new SecurityItemTag((Domain)source);
			if (source is DomainRecord) return new DomainItemTag((DomainRecord)source);
			if (source is AccountRecord) return new AccountItemTag((AccountRecord)source);
			return null;
		}

		/// <summary>
		/// The providers' security stores, each as the storage the shell reads it as.
		/// </summary>
		private static IEnumerable<SecurityStorage> Stores()
		{
			return FileSystemVShellDataContext.EntryStore.Storages.Where(d => !d.IsDeleted).OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase)
				.Select(d => (SecurityStorage)new SecurityStoreTag(d)).ToList();
		}

		private static IEnumerable<object> Domains(Func<Domain, bool> match)
		{
			return FileSystemVShellDataContext.EntryStore.Domains.Where(d => !d.IsDeleted && match(d)).OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase).ToList();
		}
	}
}
