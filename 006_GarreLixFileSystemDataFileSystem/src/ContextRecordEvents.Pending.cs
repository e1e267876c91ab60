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
	public delegate void DataUpdatedHandler(RecordBase sender, List<ApplicationEntry> items, string setName);
	public delegate void AuditChangedHandler(RecordBase sender, List<ForeignRecord> items, string setName);
	public delegate void QuotaChangedHandler(RecordBase sender, ref List<ForeignRecord> items, string setName);
	public delegate void FileLoader(RecordBase sender, List<ColumnDescriptor> items, string setName);
	public delegate void ExportChangedHandler(RecordBase sender, ref List<ColumnDescriptor> items, string setName);
	public delegate void DataChangedHandler(RecordBase sender, List<ApplicationRecord> items, string setName);
	public delegate void DataRefreshHandler(RecordBase sender, ref List<ApplicationRecord> items, string setName);
	public delegate void EntriesChangedHandler(RecordBase sender, List<EntryChangeArgs> items, string setName);
	public delegate void EntriesLoadedHandler(RecordBase sender, List<ItemEntry> items, string setName);
	public delegate void EntriesLoadingHandler(RecordBase sender, ref List<ItemEntry> items, string setName);
	public delegate void AssocChangeHandler(RecordBase sender, List<AssocRecord> items, string setName);
	public delegate void AssocUpdateHandler(RecordBase sender, ref List<AssocRecord> items, string setName);
	public delegate void SourceItemsChangedHandler(RecordBase sender, List<EntryRecord> items, string setName);
	public delegate void SourceItemsChangingHandler(RecordBase sender, ref List<EntryRecord> items, string setName);
	public delegate void MixedItemsChangedHandler(RecordBase sender, List<DocumentItem> items, string setName);
	public delegate void SourcePagesChangedHandler(RecordBase sender, List<AssocRecord> items, string setName);
	public delegate void SourcePagesChangingHandler(RecordBase sender, ref List<AssocRecord> items, string setName);
	public delegate void TrashStore(RecordBase sender, List<FolderItem3> items, string setName);
	public delegate void SyncStore(RecordBase sender, ref List<FolderItem3> items, string setName);

	public partial class FileSystemVShellDataContext
	{
		/// <summary>Raised with the AssocRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event AssocChangeHandler AssocChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the AssocRecord records after SubmitChanges has updated them.</summary>
		public static event AssocUpdateHandler AssocUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the ForeignRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event AuditChangedHandler AuditChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has deleted them.</summary>
		public static event ContextDeleteHandler ContextDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has inserted them.</summary>
		public static event ContextInsertHandler ContextInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the DataRecord3 records when a dropped record set of the context is read again and has reloaded them.</summary>
		public static event ContextRefreshHandler ContextRefreshed { add { Listen(ContextEventKind.Refreshed, value); } remove { Unlisten(ContextEventKind.Refreshed, value); } }

		/// <summary>Raised with the ApplicationRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event DataChangedHandler DataChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the ApplicationRecord records when a dropped record set of the context is read again and has reloaded them.</summary>
		public static event DataRefreshHandler DataRefreshed { add { Listen(ContextEventKind.Refreshed, value); } remove { Unlisten(ContextEventKind.Refreshed, value); } }

		/// <summary>Raised with the ApplicationEntry records after SubmitChanges has updated them.</summary>
		public static event DataUpdatedHandler DataUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the DataRecord3 records after SubmitChanges has deleted them.</summary>
		public static event ContextRefreshHandler EntitiesDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has inserted them.</summary>
		public static event ContextInsertHandler EntitiesInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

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

		/// <summary>Raised with the ColumnDescriptor records when they are taken out of a record set of the context.</summary>
		public static event ExportChangedHandler ExportChanged { add { Listen(ContextEventKind.Exported, value); } remove { Unlisten(ContextEventKind.Exported, value); } }

		/// <summary>Raised with the DirectoryRecord records after SubmitChanges has deleted them.</summary>
		public static event FileDeletedHandler FileDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the ApplicationRecord records before SubmitChanges writes them.</summary>
		public static event DataChangedHandler FileExecutableChangingEvent { add { Listen(ContextEventKind.Changing, value); } remove { Unlisten(ContextEventKind.Changing, value); } }

		/// <summary>Raised with the ApplicationRecord records after SubmitChanges has updated them.</summary>
		public static event DataRefreshHandler FileExecutableRenamedEvent { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the ApplicationRecord2 records after SubmitChanges has inserted them.</summary>
		public static event FileInsertedHandler FileInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the ColumnDescriptor records once a record set of the context has loaded them.</summary>
		public static event FileLoader FileLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }

		/// <summary>Raised with the ColumnDescriptor records while a record set of the context loads them from their table, before it holds them.</summary>
		public static event FileLoader FileLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the ApplicationEntry records before SubmitChanges writes them.</summary>
		public static event DataUpdatedHandler FileSlicesChangingEvent { add { Listen(ContextEventKind.Changing, value); } remove { Unlisten(ContextEventKind.Changing, value); } }

		/// <summary>Raised with the ApplicationRecord2 records after SubmitChanges has updated them.</summary>
		public static event FileUpdatedHandler FileUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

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

		/// <summary>Raised with the ForeignRecord records after SubmitChanges has written them (inserted, updated or deleted).</summary>
		public static event QuotaChangedHandler QuotaChanged { add { Listen(ContextEventKind.Changed, value); } remove { Unlisten(ContextEventKind.Changed, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has deleted them.</summary>
		public static event ContextDeleteHandler RecordsDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the ArchiveRecord records after SubmitChanges has inserted them.</summary>
		public static event ContextInsertHandler RecordsInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the DataRecord3 records when a dropped record set of the context is read again and has reloaded them.</summary>
		public static event ContextRefreshHandler RecordsRefreshed { add { Listen(ContextEventKind.Refreshed, value); } remove { Unlisten(ContextEventKind.Refreshed, value); } }

		/// <summary>Raised with the FolderItem3 records when a record set of the context is first read and has loaded them.</summary>
		public static event TrashStore TrashSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the FolderItem3 records when a record set of the context is first read and has loaded them.</summary>
		public static event SyncStore SyncSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }
	}
}
