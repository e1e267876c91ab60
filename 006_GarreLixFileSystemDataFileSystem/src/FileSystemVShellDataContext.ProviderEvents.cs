namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;
	using System.Collections.Generic;

	/// <summary>
	/// A data provider's loader of one kind of record: it adds the records it has to all and lists in changed
	/// the ones it added or changed (EntryStore: StoreSet's first use).
	/// </summary>
	public delegate void StoreLoadingHandler<T>(ConcurrentBag<T> all, List<T> changed, ref HandlingResult result);

	public delegate void DomainEntityLoadedHandler(DomainEntity entry);

	// The rest of the data providers' events and announcements (FileSystemVShellDataContext.Providers.cs).
	public partial class FileSystemVShellDataContext
	{
		public static event RecordLoadedHandler<ITypedItem> TypedItemLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ParentLookup> ParentLookupLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<AccessTypeEntry> AccessTypeEntryLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ChangeAction> ChangeActionLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<LogItem> LogItemLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<Domain> DomainLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<AccountEntity> AccountEntityLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<AssociatedEntity> AssociatedEntityLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<AccountRecord> AccountRecordLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<SiteContext> SiteContextLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<IRole> RoleLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<DriveEntry> DriveEntryLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ChangeSourceContext> ChangeSourceLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<LookupResult> LookupResultLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ItemSourceContext> ItemSourceLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<FolderNodeSelector> FolderNodeSelectorLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ShareNodeSelector> ShareNodeSelectorLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ItemNodeSelector> ItemNodeSelectorLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<SubItemNodeSelector> SubItemNodeSelectorLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<FileNodeSelector> FileNodeSelectorLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<AudioRequestContext> AudioRequestLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<VideoRequestContext> VideoRequestLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ContainerEntry> ContainerEntryLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ChildRecord> ChildRecordLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<DomainInfo> DomainInfoLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<RefItem> RefItemLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<FolderGroup> FolderGroupLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event DomainEntityLoadedHandler DomainEntityLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }

		public static event StoreLoadingHandler<ITypedItem> MediaTypesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }
		public static event StoreLoadingHandler<ContentTypeEntry> ContentTypesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }
		public static event StoreLoadingHandler<ParentLookup> RemoteSitesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }
		public static event StoreLoadingHandler<AccessTypeEntry> AccessTypesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }
		public static event StoreLoadingHandler<ChangeAction> SecurityTypesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }
		public static event StoreLoadingHandler<DriveEntry> DrivesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }
		public static event StoreLoadingHandler<ChildRecord> FolderItemsLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		public static void SubmitHosts(ScriptibleEntity sender, List<FolderGroup> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void SubmitContainers(ScriptibleEntity sender, List<ContainerEntry> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void SubmitChangeSources(ScriptibleEntity sender, List<ChangeSourceContext> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void SaveAccounts(ScriptibleEntity sender, List<AccountEntity> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void SaveAssociated(ScriptibleEntity sender, List<AssociatedEntity> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void SaveShares(ScriptibleEntity sender, List<DomainInfo> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void SaveDomains(ScriptibleEntity sender, List<Domain> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void SaveAccessors(ScriptibleEntity sender, List<DomainEntity> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
	}
}
