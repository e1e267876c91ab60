namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;

	// The record events of the context, as the UI layer (005) subscribes to them: each hands a listener the
	// records of its list's type (sender: the record whose set it is, null for SubmitChanges; setName: the
	// table of the records). A listener that takes the list by ref may change it. When each one is raised:
	// FileSystemVShellDataContext.Events.cs (SubmitChanges) and .RecordSets.cs (loads, refreshes, adds, removes).
	public delegate void ContextInsertHandler(RecordBase sender, List<ArchiveRecord> items, string setName);
	public delegate void ContextDeleteHandler(RecordBase sender, ref List<ArchiveRecord> items, string setName);
	public delegate void ContextRefreshHandler(RecordBase sender, List<DataRecord3> items, string setName);
	public delegate void FileInsertedHandler(RecordBase sender, List<ApplicationRecord2> items, string setName);
	public delegate void FileUpdatedHandler(RecordBase sender, ref List<ApplicationRecord2> items, string setName);
	public delegate void FileDeletedHandler(RecordBase sender, List<DirectoryRecord> items, string setName);
	public delegate void DataInsertedHandler(RecordBase sender, ref List<FileRecord16> items, string setName);
	public delegate void DataUpdatedHandler(RecordBase sender, List<ApplicationEntry> items, string setName);
	public delegate void AlertChangedHandler(RecordBase sender, List<FileRecord16> items, string setName);
	public delegate void ShareChangedHandler(RecordBase sender, List<FileRecord24> items, string setName);
	public delegate void UserChangedHandler(RecordBase sender, ref List<FileRecord24> items, string setName);
	public delegate void RoleChangedHandler(RecordBase sender, List<FileRecordSource> items, string setName);
	public delegate void AuditChangedHandler(RecordBase sender, List<ForeignRecord> items, string setName);
	public delegate void QuotaChangedHandler(RecordBase sender, ref List<ForeignRecord> items, string setName);
	public delegate void BackupChangedHandler(RecordBase sender, List<FileRecord28> items, string setName);
	public delegate void FileLoader(RecordBase sender, List<ColumnDescriptor> items, string setName);
	public delegate void ExportChangedHandler(RecordBase sender, ref List<ColumnDescriptor> items, string setName);
	public delegate void ImportChangedHandler(RecordBase sender, List<FileRecord11> items, string setName);
	public delegate void FileImageLoader(RecordBase sender, List<FileEntry14> items, string setName);
	public delegate void FileImageSorter(RecordBase sender, ref List<FileEntry14> items, string setName);
	public delegate void DeleteHandler(RecordBase sender, List<FileRecord2> items, string setName);
	public delegate void DataChangedHandler(RecordBase sender, List<ApplicationRecord> items, string setName);
	public delegate void DataRefreshHandler(RecordBase sender, ref List<ApplicationRecord> items, string setName);
	public delegate void DataSavedHandler(RecordBase sender, List<FileRecord8> items, string setName);
	public delegate void EntriesChangedHandler(RecordBase sender, List<EntryChangeArgs> items, string setName);
	public delegate void EntriesLoadedHandler(RecordBase sender, List<ItemEntry> items, string setName);
	public delegate void EntriesLoadingHandler(RecordBase sender, ref List<ItemEntry> items, string setName);
	public delegate void FileChangeHandler(RecordBase sender, List<FileRecord4> items, string setName);
	public delegate void AssocChangeHandler(RecordBase sender, List<AssocRecord> items, string setName);
	public delegate void AssocUpdateHandler(RecordBase sender, ref List<AssocRecord> items, string setName);
	public delegate void CacheItemsLoadedHandler(RecordBase sender, List<CacheItem> items, string setName);
	public delegate void CacheItemsLoadingHandler(RecordBase sender, ref List<CacheItem> items, string setName);
	public delegate void FileNodesLoadedHandler(RecordBase sender, List<FileEntity2> items, string setName);
	public delegate void FileNodesLoadingHandler(RecordBase sender, ref List<FileEntity2> items, string setName);
	public delegate void FolderNodesChangedHandler(RecordBase sender, List<FolderNode> items, string setName);
	public delegate void FolderRecords2ChangedHandler(RecordBase sender, List<FolderRecord2> items, string setName);
	public delegate void FileRecords21LoadedHandler(RecordBase sender, List<FileRecord21> items, string setName);
	public delegate void FileRecords21LoadingHandler(RecordBase sender, ref List<FileRecord21> items, string setName);
	public delegate void FileRecords25ChangedHandler(RecordBase sender, List<FileRecord25> items, string setName);
	public delegate void ForeignRecordsChangedEventHandler(RecordBase sender, List<LegacyFolderRecord> items, string setName);
	public delegate void RecordsChangedEventHandler(RecordBase sender, List<FileEntry11> items, string setName);
	public delegate void RecordsChangingEventHandler(RecordBase sender, ref List<FileEntry11> items, string setName);
	public delegate void SourceItemsChangedHandler(RecordBase sender, List<EntryRecord> items, string setName);
	public delegate void SourceItemsChangingHandler(RecordBase sender, ref List<EntryRecord> items, string setName);
	public delegate void MixedItemsChangedHandler(RecordBase sender, List<DocumentItem> items, string setName);
	public delegate void SourcePagesChangedHandler(RecordBase sender, List<AssocRecord> items, string setName);
	public delegate void SourcePagesChangingHandler(RecordBase sender, ref List<AssocRecord> items, string setName);
	public delegate void RefreshPagesHandler(RecordBase sender, List<FileRecord4> items, string setName);
	public delegate void FolderInsertedHandler(RecordBase sender, List<Folder2> items, string setName);
	public delegate void FolderUpdatedHandler(RecordBase sender, ref List<Folder2> items, string setName);
	public delegate void FolderDeletedHandler(RecordBase sender, List<Folder2> items, string setName);
	public delegate void FolderStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void FileStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void ShareStore2(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void PermissionStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void AuditStore(RecordBase sender, ref List<RecordBase> items, string setName);
	public delegate void TagStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void VersionStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void LockStore(RecordBase sender, ref List<RecordBase> items, string setName);
	public delegate void SearchStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void CommentStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void HistoryStore(RecordBase sender, ref List<RecordBase> items, string setName);
	public delegate void LinkStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void UserStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void GroupStore(RecordBase sender, ref List<RecordBase> items, string setName);
	public delegate void QuotaStore(RecordBase sender, List<FileSortOption> items, string setName);
	public delegate void BackupStore(RecordBase sender, List<FolderData> items, string setName);

	public partial class FileSystemVShellDataContext
	{
		/// <summary>Raised with the FileRecord16 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event AlertChangedHandler AlertChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the AssocRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event AssocChangeHandler AssocChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the AssocRecord records after SubmitChanges has updated them.</summary>
		public static event AssocUpdateHandler AssocUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the ForeignRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event AuditChangedHandler AuditChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileRecord28 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event BackupChangedHandler BackupChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the CacheItem records once a record set of the context has loaded them.</summary>
		public static event CacheItemsLoadedHandler CacheItemsLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }

		/// <summary>Raised with the CacheItem records while a record set of the context loads them from their table, before it holds them.</summary>
		public static event CacheItemsLoadingHandler CacheItemsLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has deleted them.</summary>
		public static event ContextDeleteHandler ContextDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has inserted them.</summary>
		public static event ContextInsertHandler ContextInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the DataRecord3 records when a dropped record set of the context is read again and has reloaded them.</summary>
		public static event ContextRefreshHandler ContextRefreshed { add { Listen(ContextEventKind.Refreshed, value); } remove { Unlisten(ContextEventKind.Refreshed, value); } }

		/// <summary>Raised with the ApplicationRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event DataChangedHandler DataChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileRecord16 records after SubmitChanges has inserted them.</summary>
		public static event DataInsertedHandler DataInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the ApplicationRecord records when a dropped record set of the context is read again and has reloaded them.</summary>
		public static event DataRefreshHandler DataRefreshed { add { Listen(ContextEventKind.Refreshed, value); } remove { Unlisten(ContextEventKind.Refreshed, value); } }

		/// <summary>Raised with the FileRecord8 records after SubmitChanges has saved them.</summary>
		public static event DataSavedHandler DataSaved { add { Listen(ContextEventKind.Saved, value); } remove { Unlisten(ContextEventKind.Saved, value); } }

		/// <summary>Raised with the ApplicationEntry records after SubmitChanges has updated them.</summary>
		public static event DataUpdatedHandler DataUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the custom image handler rows (FileRecord2, 005's FolderEntry) before SubmitChanges deletes them.</summary>
		public static event DeleteHandler Deleting { add { Listen(ContextEventKind.Deleting, value); } remove { Unlisten(ContextEventKind.Deleting, value); } }

		/// <summary>Raised with the records after SubmitChanges has deleted them (FileSystemVShellView listens for the
		/// DataRecord3 records, ShellItemCatalog for the AuditRecord records).</summary>
		public static ContextEvent EntitiesDeleted { get { return entitiesDeleted; } set { entitiesDeleted = value; } }
		private static ContextEvent entitiesDeleted = new ContextEvent(ContextEventKind.Deleted);

		/// <summary>Raised with the records after SubmitChanges has inserted them (FileSystemVShellView listens for the
		/// ArchiveRecord records, ShellItemCatalog for the ColumnDescriptor records).</summary>
		public static ContextEvent EntitiesInserted { get { return entitiesInserted; } set { entitiesInserted = value; } }
		private static ContextEvent entitiesInserted = new ContextEvent(ContextEventKind.Inserted);

		/// <summary>
		/// A context event that views subscribe listeners of different list types to under one name: += and -=
		/// add and remove a listener of any of the handler types above, which RaiseContextEvent hands the records
		/// of its list's type.
		/// </summary>
		public sealed class ContextEvent
		{
			private readonly ContextEventKind kind;

			public ContextEvent(ContextEventKind kind)
			{
				this.kind = kind;
			}

			public static ContextEvent operator +(ContextEvent contextEvent, System.Delegate handler)
			{
				Listen(contextEvent.kind, handler);
				return contextEvent;
			}

			public static ContextEvent operator -(ContextEvent contextEvent, System.Delegate handler)
			{
				Unlisten(contextEvent.kind, handler);
				return contextEvent;
			}
		}

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has updated them.</summary>
		public static event ContextDeleteHandler EntitiesUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the ColumnDescriptor records before SubmitChanges writes them.</summary>
		public static event ExportChangedHandler EntitiesUpdating { add { Listen(ContextEventKind.Changing, value); } remove { Unlisten(ContextEventKind.Changing, value); } }

		/// <summary>Raised with the EntryChangeArgs records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event EntriesChangedHandler EntriesChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the ItemEntry records once a record set of the context has loaded them.</summary>
		public static event EntriesLoadedHandler EntriesLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }

		/// <summary>Raised with the ItemEntry records while a record set of the context loads them from their table, before it holds them.</summary>
		public static event EntriesLoadingHandler EntriesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the custom image handler rows (FileRecord2, 005's FolderEntry) before SubmitChanges deletes them.</summary>
		public static event DeleteHandler EntryDeleting { add { Listen(ContextEventKind.Deleting, value); } remove { Unlisten(ContextEventKind.Deleting, value); } }

		/// <summary>Raised with the ColumnDescriptor records when they are taken out of a record set of the context.</summary>
		public static event ExportChangedHandler ExportChanged { add { Listen(ContextEventKind.Exported, value); } remove { Unlisten(ContextEventKind.Exported, value); } }

		/// <summary>Raised with the DirectoryRecord records after SubmitChanges has deleted them.</summary>
		public static event FileDeletedHandler FileDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the FileRecord16 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event AlertChangedHandler FileExecutableChangedEvent { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the ApplicationRecord records before SubmitChanges writes them.</summary>
		public static event DataChangedHandler FileExecutableChangingEvent { add { Listen(ContextEventKind.Changing, value); } remove { Unlisten(ContextEventKind.Changing, value); } }

		/// <summary>Raised with the FileRecord8 records after SubmitChanges has deleted them.</summary>
		public static event DataSavedHandler FileExecutableDeletedEvent { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the FileRecord16 records after SubmitChanges has updated them.</summary>
		public static event DataInsertedHandler FileExecutableMovedEvent { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the ApplicationRecord records after SubmitChanges has updated them.</summary>
		public static event DataRefreshHandler FileExecutableRenamedEvent { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the FileEntry14 records while a record set of the context loads them from their table, before it holds them.</summary>
		public static event FileImageLoader FileImageLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the FileEntry14 records while a record set of the context loads them, to be put in order before it holds them.</summary>
		public static event FileImageSorter FileImageSorting { add { Listen(ContextEventKind.Sorting, value); } remove { Unlisten(ContextEventKind.Sorting, value); } }

		/// <summary>Raised with the ApplicationRecord2 records after SubmitChanges has inserted them.</summary>
		public static event FileInsertedHandler FileInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the ColumnDescriptor records once a record set of the context has loaded them.</summary>
		public static event FileLoader FileLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }

		/// <summary>Raised with the ColumnDescriptor records while a record set of the context loads them from their table, before it holds them.</summary>
		public static event FileLoader FileLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the access account rows (FileEntity2, which the account pager names FileNode) once a record set of the context has loaded them.</summary>
		public static event FileNodesLoadedHandler FileNodesLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }

		/// <summary>Raised with the access account rows (FileEntity2, which the account pager names FileNode) while a record set of the context loads them from their table, before it holds them.</summary>
		public static event FileNodesLoadingHandler FileNodesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the FileRecord21 records once a record set of the context has loaded them.</summary>
		public static event FileRecords21LoadedHandler FileRecords21Loaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }

		/// <summary>Raised with the FileRecord21 records while a record set of the context loads them from their table, before it holds them.</summary>
		public static event FileRecords21LoadingHandler FileRecords21Loading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the FileRecord25 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event FileRecords25ChangedHandler FileRecords25Changed { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the ApplicationEntry records before SubmitChanges writes them.</summary>
		public static event DataUpdatedHandler FileSlicesChangingEvent { add { Listen(ContextEventKind.Changing, value); } remove { Unlisten(ContextEventKind.Changing, value); } }

		/// <summary>Raised with the ApplicationRecord2 records after SubmitChanges has updated them.</summary>
		public static event FileUpdatedHandler FileUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the FileRecord4 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event FileChangeHandler FilesChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the Folder2 records after SubmitChanges has deleted them.</summary>
		public static event FolderDeletedHandler FolderDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the Folder2 records after SubmitChanges has inserted them.</summary>
		public static event FolderInsertedHandler FolderInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the Folder2 records after SubmitChanges has updated them.</summary>
		public static event FolderUpdatedHandler FolderUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the FolderNode records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event FolderNodesChangedHandler FolderNodesChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FolderRecord2 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event FolderRecords2ChangedHandler FolderRecords2Changed { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the LegacyFolderRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event ForeignRecordsChangedEventHandler ForeignRecordsChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileEntry14 records while a record set of the context loads them from their table, before it holds them.</summary>
		public static event FileImageLoader ImageLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the FileEntry14 records while a record set of the context loads them, to be put in order before it holds them.</summary>
		public static event FileImageSorter ImagesSorting { add { Listen(ContextEventKind.Sorting, value); } remove { Unlisten(ContextEventKind.Sorting, value); } }

		/// <summary>Raised with the library handler rows (FileRecord11, 005's AuditRecord) when they are taken into a record set of the context.</summary>
		public static event ImportChangedHandler ImportChanged { add { Listen(ContextEventKind.Imported, value); } remove { Unlisten(ContextEventKind.Imported, value); } }

		/// <summary>Raised with the EntryRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event SourceItemsChangedHandler ItemsChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the EntryRecord records before SubmitChanges writes them.</summary>
		public static event SourceItemsChangingHandler ItemsChanging { add { Listen(ContextEventKind.Changing, value); } remove { Unlisten(ContextEventKind.Changing, value); } }

		/// <summary>Raised with the DocumentItem records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event MixedItemsChangedHandler MixedItemsChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the AssocRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event SourcePagesChangedHandler PagesChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the AssocRecord records before SubmitChanges writes them.</summary>
		public static event SourcePagesChangingHandler PagesChanging { add { Listen(ContextEventKind.Changing, value); } remove { Unlisten(ContextEventKind.Changing, value); } }

		/// <summary>Raised with the FileRecord4 records when a dropped record set of the context is read again and has reloaded them.</summary>
		public static event RefreshPagesHandler PagesRefresh { add { Listen(ContextEventKind.Refreshed, value); } remove { Unlisten(ContextEventKind.Refreshed, value); } }

		/// <summary>Raised with the ForeignRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event QuotaChangedHandler QuotaChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileEntry11 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event RecordsChangedEventHandler RecordsChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileEntry11 records before SubmitChanges writes them.</summary>
		public static event RecordsChangingEventHandler RecordsChanging { add { Listen(ContextEventKind.Changing, value); } remove { Unlisten(ContextEventKind.Changing, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has deleted them.</summary>
		public static event ContextDeleteHandler RecordsDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has inserted them.</summary>
		public static event ContextInsertHandler RecordsInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the DataRecord3 records when a dropped record set of the context is read again and has reloaded them.</summary>
		public static event ContextRefreshHandler RecordsRefreshed { add { Listen(ContextEventKind.Refreshed, value); } remove { Unlisten(ContextEventKind.Refreshed, value); } }

		/// <summary>Raised with the custom data handler rows (FileRecordSource, 005's FolderItem) after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event RoleChangedHandler RoleChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the custom data handler rows (FileRecordSource, 005's FolderItem) after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event RoleChangedHandler RolesChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileRecord24 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event ShareChangedHandler ShareChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileRecord24 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event ShareChangedHandler SharesChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileRecord24 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event UserChangedHandler UserChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the FileRecord24 records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event UserChangedHandler UsersChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event FolderStore FolderSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event FileStore FileSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event ShareStore2 ShareSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event PermissionStore PermissionSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event AuditStore AuditSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event TagStore TagSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event VersionStore VersionSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event LockStore LockSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event SearchStore SearchSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event CommentStore CommentSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event HistoryStore HistorySourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event LinkStore LinkSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event UserStore UserSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event GroupStore GroupSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the FileSortOption records when a record set of the context is first read and has loaded them.</summary>
		public static event QuotaStore QuotaSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the FolderData records when a record set of the context is first read and has loaded them.</summary>
		public static event BackupStore BackupSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }
	}
}
