namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;

	/// <summary>
	/// The data providers' (009) in-memory store of the shell's records (FileSystemVShellDataContext.EntryStore):
	/// one StoreSet per kind of record, reached under the several names the providers use for it (Folders,
	/// FoldersById, folderDict ... are one set), the working lists of records pending, changed or deleted in
	/// a scan, and the Add methods that take a record into its set.
	/// </summary>
	public sealed partial class ContextEntryStore
	{
		public StoreSet<AssociatedEntity> AccessTokens { get { return Set<AssociatedEntity>("Associated"); } }
		public StoreSet<AssociatedEntity> AccessTokensById { get { return Set<AssociatedEntity>("Associated"); } }
		public StoreSet<AssociatedEntity> _loadedAssociatedById { get { return Set<AssociatedEntity>("Associated"); } }
		public StoreSet<AccessTypeEntry> AccessTypes { get { return Set<AccessTypeEntry>("AccessTypes"); } }
		public StoreSet<AccessTypeEntry> _accessTypes { get { return Set<AccessTypeEntry>("AccessTypes"); } }
		public StoreSet<DomainEntity> AccountDomains { get { return Set<DomainEntity>("Accessors"); } }
		public StoreSet<DomainEntity> DomainsByAccount { get { return Set<DomainEntity>("Accessors"); } }
		public StoreSet<DomainEntity> _loadedAccessorsById { get { return Set<DomainEntity>("Accessors"); } }
		public StoreSet<DomainEntity> DomainEntities { get { return Set<DomainEntity>("Accessors"); } }
		public StoreSet<AccountEntity> Accounts { get { return Set<AccountEntity>("Accounts"); } }
		public StoreSet<AccountEntity> _loadedAccountsById { get { return Set<AccountEntity>("Accounts"); } }
		public StoreSet<AccountRecord> AccountRecords { get { return Set<AccountRecord>("AccountRecords"); } }
		public StoreSet<NoteTagLink> ApplicationLinks { get { return Set<NoteTagLink>("ApplicationLinks"); } }
		public StoreSet<BackupEntry> Backups { get { return Set<BackupEntry>("Backups"); } }
		public StoreSet<ChangeAction> ChangeActions { get { return Set<ChangeAction>("ChangeActions"); } }
		public StoreSet<ChangeAction> _changeActions { get { return Set<ChangeAction>("ChangeActions"); } }
		public StoreSet<ChangeAction> SecurityTypes { get { return Set<ChangeAction>("ChangeActions"); } }
		public StoreSet<ContainerEntry> ContainerEntries { get { return Set<ContainerEntry>("Containers"); } }
		public StoreSet<ContainerEntry> ContainersById { get { return Set<ContainerEntry>("Containers"); } }
		public StoreSet<ContainerEntry> _loadedContainersById { get { return Set<ContainerEntry>("Containers"); } }
		public StoreSet<ContainerEntry> containerDict { get { return Set<ContainerEntry>("Containers"); } }
		public StoreSet<ContainerEntry> Containers { get { return Set<ContainerEntry>("Containers"); } }
		public StoreSet<DomainInfo> DomainInfos { get { return Set<DomainInfo>("DomainInfos"); } }
		public StoreSet<DomainInfo> _loadedSharesById { get { return Set<DomainInfo>("DomainInfos"); } }
		public StoreSet<Domain> Domains { get { return Set<Domain>("Domains"); } }
		public StoreSet<Domain> _loadedDomainsById { get { return Set<Domain>("Domains"); } }
		public StoreSet<DriveEntry> DriveEntries { get { return Set<DriveEntry>("DriveEntries"); } }
		public StoreSet<DriveEntry> DrivesById { get { return Set<DriveEntry>("DriveEntries"); } }
		public StoreSet<DriveEntry> _loadedDrivesById { get { return Set<DriveEntry>("DriveEntries"); } }
		public StoreSet<DriveEntry> _drives { get { return Set<DriveEntry>("DriveEntries"); } }
		public StoreSet<DomainInfo> VDisks { get { return Set<DomainInfo>("DomainInfos"); } }
		public StoreSet<FileExtensionRule> ExtensionRules { get { return Set<FileExtensionRule>("ExtensionRules"); } }
		public StoreSet<ChangeRecord> FileEntries { get { return Set<ChangeRecord>("FileEntries"); } }
		public StoreSet<ChangeSourceContext> Files { get { return Set<ChangeSourceContext>("Files"); } }
		public StoreSet<ChangeSourceContext> changeSources { get { return Set<ChangeSourceContext>("Files"); } }
		public StoreSet<FolderGroup> FolderGroups { get { return Set<FolderGroup>("FolderGroups"); } }
		public StoreSet<FolderGroup> hostDict { get { return Set<FolderGroup>("FolderGroups"); } }
		public StoreSet<LogItem> LogItems { get { return Set<LogItem>("LogItems"); } }
		public StoreSet<ITypedItem> MediaTypes { get { return Set<ITypedItem>("MediaTypes"); } }
		public StoreSet<NoteItem> Notes { get { return Set<NoteItem>("Notes"); } }
		public StoreSet<ChecklistNoteBase> NotesById { get { return Set<ChecklistNoteBase>("FolderNotes"); } }
		public StoreSet<ParentLookup> RemoteSites { get { return Set<ParentLookup>("Sites"); } }
		public StoreSet<ParentLookup> Sites { get { return Set<ParentLookup>("Sites"); } }
		public StoreSet<ParentLookup> _loadedLookupsById { get { return Set<ParentLookup>("Sites"); } }
		public StoreSet<ParentLookup> remoteDomainDict { get { return Set<ParentLookup>("Sites"); } }
		public StoreSet<IRole> Roles { get { return Set<IRole>("Roles"); } }
		public StoreSet<ChangeCategory> SourceFiles { get { return Set<ChangeCategory>("SourceFiles"); } }
		public StoreSet<RefItem> ZoneAccesses { get { return Set<RefItem>("ZoneAccesses"); } }
		public StoreSet<ChildRecord> childRecords { get { return Set<ChildRecord>("ChildRecords"); } }
		public StoreSet<ChildRecord> siteDict { get { return Set<ChildRecord>("ChildRecords"); } }

		public void AddAccessor(DomainEntity record) { Set<DomainEntity>("Accessors").Add(record); }
		public void AddAccount(AccountEntity record) { Set<AccountEntity>("Accounts").Add(record); }
		public void AddAssociated(AssociatedEntity record) { Set<AssociatedEntity>("Associated").Add(record); }
		public void AddChangeSource(ChangeSourceContext record) { Set<ChangeSourceContext>("Files").Add(record); }
		public void AddFile(ChangeSourceContext record) { Set<ChangeSourceContext>("Files").Add(record); }
		public void AddContainer(ContainerEntry record) { Set<ContainerEntry>("Containers").Add(record); }
		public void AddDomain(Domain record) { Set<Domain>("Domains").Add(record); }
		public void AddHost(FolderGroup record) { Set<FolderGroup>("FolderGroups").Add(record); }
		public void AddShare(DomainInfo record) { Set<DomainInfo>("DomainInfos").Add(record); }

		public ConcurrentBag<SyncItem> SyncItemBag { get { return Bag<SyncItem>("SyncItemBag"); } }
	}
}
