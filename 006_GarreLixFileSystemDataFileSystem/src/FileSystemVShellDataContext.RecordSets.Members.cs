namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;

	// The record sets of the context under the names the UI layer (005) reads them by (RecordSets.cs: how a
	// set loads, what it raises).
	public partial class FileSystemVShellDataContext
	{
		/// <summary>The file records as a query source, of the kind each reader takes (ContextFileRecords).</summary>
		public ContextFileRecords FileRecords { get { return new ContextFileRecords(this); } }

		/// <summary>Takes a FileRecord16 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddFileRecord(FileRecord16 record) { Store<FileRecord16>().Add(record); }

		/// <summary>The FileRecord16 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileRecord16> ArchivedRecords { get { return Store<FileRecord16>().Read(this); } set { Store<FileRecord16>().Reset(value); } }

		/// <summary>The custom image handler rows (FileRecord2, which 005 names FolderEntry), the Office rows (FolderEntry5) and the folder entry rows (FolderEntry2) as query sources, each reader taking the kind it names: their tables (the store's sets when no table maps them).</summary>
		public FolderEntrySets FolderEntries { get { return new FolderEntrySets(this); } }

		/// <summary>The DirectoryRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<DirectoryRecord> DirectoryRecords { get { return Source<DirectoryRecord>(); } }

		/// <summary>The files as a query source, of the kind each reader takes (ContextFiles).</summary>
		public ContextFiles Files { get { return new ContextFiles(this); } }

		/// <summary>The file entries as a query source, of the kind each reader takes (ContextFileEntries).</summary>
		public ContextFileEntries FileEntries { get { return new ContextFileEntries(this); } }

		/// <summary>The file data stream records (FileNode2) the context holds (loaded on first read), the default source of the data
		/// stream view; null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileNode2> FileNodes { get { return Store<FileNode2>().Read(this); } set { Store<FileNode2>().Reset(value); } }

		/// <summary>The records as a query source, of the kind each reader takes (ContextRecords).</summary>
		public ContextRecords Records { get { return new ContextRecords(this); } }

		/// <summary>The DataRecord3 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<DataRecord3> DataRecords { get { return Source<DataRecord3>(); } }

		/// <summary>The ApplicationRecordAlt records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ApplicationRecordAlt> Applications { get { return Source<ApplicationRecordAlt>(); } }

		/// <summary>The ApplicationEntry records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ApplicationEntry> ApplicationEntries { get { return Source<ApplicationEntry>(); } }

		/// <summary>The ApplicationRecord2 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ApplicationRecord2> ApplicationRecords { get { return Source<ApplicationRecord2>(); } }

		/// <summary>The ApplicationRecord2 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ApplicationRecord2> ApplicationRecord2Set { get { return Source<ApplicationRecord2>(); } }

		/// <summary>Takes a ApplicationRecord2 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddApplicationRecord2(ApplicationRecord2 record) { Store<ApplicationRecord2>().Add(record); }

		/// <summary>The library handler rows (FileRecord11, which 005 names AuditRecord) as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileRecord11> AuditRecords { get { return Source<FileRecord11>(); } }

		/// <summary>The AudioEntity records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<AudioEntity> AudioEntities { get { return Source<AudioEntity>(); } }

		/// <summary>The EntryChangeArgs records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<EntryChangeArgs> Changes { get { return Source<EntryChangeArgs>(); } }

		/// <summary>The DocumentItem records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<DocumentItem> DocumentItems { get { return Source<DocumentItem>(); } }

		/// <summary>The FileItemChange records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileItemChange> FileItemChanges { get { return Source<FileItemChange>(); } }

		/// <summary>The FileChange records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileChange> FileChanges { get { return Store<FileChange>().Read(this); } set { Store<FileChange>().Reset(value); } }

		/// <summary>The FileItem2 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileItem2> FileItems { get { return Source<FileItem2>(); } }

		/// <summary>The ItemDetail2 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ItemDetail2> FolderNotes { get { return Source<ItemDetail2>(); } }

		/// <summary>The ItemDetail records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ItemDetail> ItemDetails { get { return Source<ItemDetail>(); } }

		/// <summary>The LegacyAccessRoleRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<LegacyAccessRoleRecord> LegacyAccessRoles { get { return Source<LegacyAccessRoleRecord>(); } }

		/// <summary>The AppEntryLegacyRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<AppEntryLegacyRecord> LegacyAppEntries { get { return Source<AppEntryLegacyRecord>(); } }

		/// <summary>The LegacyRemoteSiteRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<LegacyRemoteSiteRecord> LegacySites { get { return Source<LegacyRemoteSiteRecord>(); } }

		/// <summary>The PolicyEntry records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<PolicyEntry> PolicyEntries { get { return Source<PolicyEntry>(); } }

		/// <summary>The FolderRecord3 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FolderRecord3> SecurityStorageLogs { get { return Source<FolderRecord3>(); } }

		/// <summary>The ForeignRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ForeignRecord> ForeignRecords { get { return Source<ForeignRecord>(); } }

		/// <summary>The ForeignRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ForeignRecord> ForeignRecordSet { get { return Source<ForeignRecord>(); } }

		/// <summary>The ForeignRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ForeignRecord> ForeignRecordBag { get { return Store<ForeignRecord>().Read(this); } set { Store<ForeignRecord>().Reset(value); } }

		/// <summary>Takes a ForeignRecord record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddForeignRecord(ForeignRecord record) { Store<ForeignRecord>().Add(record); }

		/// <summary>The CertificateEntry records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<CertificateEntry> _145915533 { get { return Source<CertificateEntry>(); } }

		/// <summary>The AudioRecordAlt records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<AudioRecordAlt> __2058703425 { get { return Source<AudioRecordAlt>(); } }

		/// <summary>The FileRecord24 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileRecord24> FileRecord24Set { get { return Source<FileRecord24>(); } }

		/// <summary>Takes a FileRecord24 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddFileRecord24(FileRecord24 record) { Store<FileRecord24>().Add(record); }

		/// <summary>The FileEntry14 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileEntry14> FileEntry14Set { get { return Source<FileEntry14>(); } }

		/// <summary>Takes a FileEntry14 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddFileEntry14(FileEntry14 record) { Store<FileEntry14>().Add(record); }

		/// <summary>The FileEntry14 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileEntry14> PendingRecords { get { return Store<FileEntry14>().Read(this); } set { Store<FileEntry14>().Reset(value); } }

		/// <summary>The AgentRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<AgentRecord> AgentRecordSet { get { return Source<AgentRecord>(); } }

		/// <summary>The AgentRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, AgentRecord> AgentRecordIndex { get { return Store<AgentRecord>().Index; } }

		/// <summary>Takes a AgentRecord record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddAgentRecord(AgentRecord record) { Store<AgentRecord>().Add(record); }

		/// <summary>The ColumnDescriptor records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ColumnDescriptor> ColumnDescriptors { get { return Source<ColumnDescriptor>(); } }

		/// <summary>Takes a ColumnDescriptor record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddColumnDescriptor(ColumnDescriptor record) { Store<ColumnDescriptor>().Add(record); }

		/// <summary>The FolderChangeArgs records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FolderChangeArgs> FolderChangeSet { get { return Source<FolderChangeArgs>(); } }

		/// <summary>The FolderChangeArgs records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FolderChangeArgs> FolderChangeIndex { get { return Store<FolderChangeArgs>().Index; } }

		/// <summary>Takes a FolderChangeArgs record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddFolderChange(FolderChangeArgs record) { Store<FolderChangeArgs>().Add(record); }

		/// <summary>The EntryRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, EntryRecord> FileEntryIndex { get { return Store<EntryRecord>().Index; } }

		/// <summary>Takes a EntryRecord record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AttachFileEntry(EntryRecord record) { Store<EntryRecord>().Add(record); }

		/// <summary>The EntryRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<EntryRecord> EntryRecords { get { return Store<EntryRecord>().Read(this); } set { Store<EntryRecord>().Reset(value); } }

		/// <summary>The LinkItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<LinkItem> LinkEntries { get { return Store<LinkItem>().Read(this); } set { Store<LinkItem>().Reset(value); } }

		/// <summary>The LinkItem records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, LinkItem> LinkEntryIndex { get { return Store<LinkItem>().Index; } }

		/// <summary>Takes a LinkItem record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AttachLinkEntry(LinkItem record) { Store<LinkItem>().Add(record); }

		/// <summary>The FileRecord19 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileRecord19> PrinterEntries { get { return Store<FileRecord19>().Read(this); } set { Store<FileRecord19>().Reset(value); } }

		/// <summary>The FileRecord19 records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FileRecord19> PrinterEntryIndex { get { return Store<FileRecord19>().Index; } }

		/// <summary>Takes a FileRecord19 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AttachPrinterEntry(FileRecord19 record) { Store<FileRecord19>().Add(record); }

		/// <summary>The AppEntryRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<AppEntryRecord> MailEntries { get { return Store<AppEntryRecord>().Read(this); } set { Store<AppEntryRecord>().Reset(value); } }

		/// <summary>The AppEntryRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, AppEntryRecord> MailEntryIndex { get { return Store<AppEntryRecord>().Index; } }

		/// <summary>Takes a AppEntryRecord record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AttachMailEntry(AppEntryRecord record) { Store<AppEntryRecord>().Add(record); }

		/// <summary>The AppEntryRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<AppEntryRecord> AppEntries { get { return Store<AppEntryRecord>().Read(this); } set { Store<AppEntryRecord>().Reset(value); } }

		/// <summary>The AppEntryRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, AppEntryRecord> AppEntryIndex { get { return Store<AppEntryRecord>().Index; } }

		/// <summary>The ApplicationRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ApplicationRecord> TaskEntries { get { return Store<ApplicationRecord>().Read(this); } set { Store<ApplicationRecord>().Reset(value); } }

		/// <summary>The ApplicationRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, ApplicationRecord> TaskEntryIndex { get { return Store<ApplicationRecord>().Index; } }

		/// <summary>Takes a ApplicationRecord record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AttachTaskEntry(ApplicationRecord record) { Store<ApplicationRecord>().Add(record); }

		/// <summary>The ApplicationRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, ApplicationRecord> CachedRecords { get { return Store<ApplicationRecord>().Index; } }

		/// <summary>The CategoryRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<CategoryRecord> NoteEntries { get { return Store<CategoryRecord>().Read(this); } set { Store<CategoryRecord>().Reset(value); } }

		/// <summary>The CategoryRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, CategoryRecord> NoteEntryIndex { get { return Store<CategoryRecord>().Index; } }

		/// <summary>Takes a CategoryRecord record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AttachNoteEntry(CategoryRecord record) { Store<CategoryRecord>().Add(record); }

		/// <summary>The ItemEntry records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ItemEntry> ItemEntries { get { return Store<ItemEntry>().Read(this); } set { Store<ItemEntry>().Reset(value); } }

		/// <summary>The ItemEntry records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, ItemEntry> ItemEntryIndex { get { return Store<ItemEntry>().Index; } }

		/// <summary>Takes the ItemEntry record with this record's key out of the context's index; raises ExportChanged.</summary>
		public void RemoveItemEntry(ItemEntry record) { Store<ItemEntry>().Remove(RecordStore<ItemEntry>.KeyOf(record)); }

		/// <summary>The entries the context holds (loaded on first read), of the kind each reader takes (ContextEntries); null drops
		/// them, so that the next read loads them again.</summary>
		public ContextEntries Entries { get { return new ContextEntries(this); } set { if (value == null) new ContextEntries(this).Reset(); } }

		/// <summary>The records the context holds by EntityKey, of the kind each lookup asks for (RecordIndex).</summary>
		public RecordIndex EntryIndex { get { return new RecordIndex(this); } }

		/// <summary>The DomainRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<DomainRecord> DomainRecords { get { return Store<DomainRecord>().Read(this); } set { Store<DomainRecord>().Reset(value); } }

		/// <summary>The DomainRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, DomainRecord> DomainRecordIndex { get { return Store<DomainRecord>().Index; } }

		/// <summary>Takes the DomainRecord record with this record's key out of the context's index; raises ExportChanged.</summary>
		public void RemoveDomainRecord(DomainRecord record) { Store<DomainRecord>().Remove(RecordStore<DomainRecord>.KeyOf(record)); }

		/// <summary>The ItemTag records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ItemTag> ItemTags { get { return Store<ItemTag>().Read(this); } set { Store<ItemTag>().Reset(value); } }

		/// <summary>The ItemTag records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, ItemTag> ItemTagIndex { get { return Store<ItemTag>().Index; } }

		/// <summary>Takes the ItemTag record with this record's key out of the context's index; raises ExportChanged.</summary>
		public void RemoveItemTag(ItemTag record) { Store<ItemTag>().Remove(RecordStore<ItemTag>.KeyOf(record)); }

		/// <summary>The ItemTag records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ItemTag> TagBag { get { return Store<ItemTag>().Read(this); } set { Store<ItemTag>().Reset(value); } }

		/// <summary>The ItemTag records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, ItemTag> TagIndex { get { return Store<ItemTag>().Index; } }

		/// <summary>The ArchiveRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ArchiveRecord> ArchiveRecords { get { return Store<ArchiveRecord>().Read(this); } set { Store<ArchiveRecord>().Reset(value); } }

		/// <summary>The ArchiveRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ArchiveRecord> ChangedArchives { get { return Store<ArchiveRecord>().Read(this); } set { Store<ArchiveRecord>().Reset(value); } }

		/// <summary>Takes the ArchiveRecord record with this record's key out of the context's index; raises ExportChanged.</summary>
		public void RemoveArchiveRecord(ArchiveRecord record) { Store<ArchiveRecord>().Remove(RecordStore<ArchiveRecord>.KeyOf(record)); }

		/// <summary>The FileFilterOption records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileFilterOption> Links { get { return Store<FileFilterOption>().Read(this); } set { Store<FileFilterOption>().Reset(value); } }

		/// <summary>The FileFilterOption records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FileFilterOption> LinkIndex { get { return Store<FileFilterOption>().Index; } }

		/// <summary>The AccessRoleRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<AccessRoleRecord> RoleBuffer { get { return Store<AccessRoleRecord>().Read(this); } set { Store<AccessRoleRecord>().Reset(value); } }

		/// <summary>The AccessRoleRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, AccessRoleRecord> RoleIndex { get { return Store<AccessRoleRecord>().Index; } }

		/// <summary>The RemoteSiteRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<RemoteSiteRecord> RemoteSites { get { return Store<RemoteSiteRecord>().Read(this); } set { Store<RemoteSiteRecord>().Reset(value); } }

		/// <summary>The RemoteSiteRecord records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, RemoteSiteRecord> SiteIndex { get { return Store<RemoteSiteRecord>().Index; } }

		/// <summary>The FileRecord5 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileRecord5> LogCache { get { return Store<FileRecord5>().Read(this); } set { Store<FileRecord5>().Reset(value); } }

		/// <summary>The FileRecord5 records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FileRecord5> LogIndex { get { return Store<FileRecord5>().Index; } }

		/// <summary>The ItemSummary2 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ItemSummary2> NoteSummaries { get { return Store<ItemSummary2>().Read(this); } set { Store<ItemSummary2>().Reset(value); } }

		/// <summary>The ItemSummary2 records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, ItemSummary2> NoteIndex { get { return Store<ItemSummary2>().Index; } }

		/// <summary>The FileInfoItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileInfoItem> FileStreams { get { return Store<FileInfoItem>().Read(this); } set { Store<FileInfoItem>().Reset(value); } }

		/// <summary>The CacheItem records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, CacheItem> ItemCache { get { return Store<CacheItem>().Index; } }

		/// <summary>The FolderItem2 records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FolderItem2> ItemIndex { get { return Store<FolderItem2>().Index; } }

		/// <summary>The FolderItem2 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FolderItem2> FolderItems { get { return Store<FolderItem2>().Read(this); } set { Store<FolderItem2>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> AllItems { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> Items { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> FileSystemItems { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> LoadedItems { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> _477664875 { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The access account rows (FileEntity2, the account views' FileNode) the context holds, by EntityKey (their AccountID).</summary>
		public ConcurrentDictionary<string, FileEntity2> __1794977451 { get { return Store<FileEntity2>().Index; } }

		/// <summary>The library handler rows (FileRecord11, 005's AuditRecord) the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileRecord11> _1661449052 { get { return Store<FileRecord11>().Read(this); } set { Store<FileRecord11>().Reset(value); } }

		/// <summary>The ItemContainer records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, ItemContainer> _329788840 { get { return Store<ItemContainer>().Index; } }

		/// <summary>The RecordEntry records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, RecordEntry> _1878876537 { get { return Store<RecordEntry>().Index; } }

		/// <summary>The ApplicationRecord2 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<ApplicationRecord2> __935952786 { get { return Store<ApplicationRecord2>().Read(this); } set { Store<ApplicationRecord2>().Reset(value); } }
	}
}
