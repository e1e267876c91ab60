using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// An item of FileSystemShellView's pages (SortableListModel) over one audio handler row (DataRecord:
	/// DataRecord3, or ArchiveRecord once the sync view is on), as the hub and the views that watch those
	/// rows make it: the row under the names they hand it in by, its page and the query it was loaded
	/// from, the flags that the view's commit, revert and page loads set and read, and the values its page
	/// filters and sorts by (the row's own). The statics tell the view that items were added, pinned,
	/// changed or forced to update since its last commit.
	/// </summary>
	public class ChangeItem2 : RecordItemBase, IDocumentEntity
	{
		public ChangeItem2()
		{
		}

		public ChangeItem2(DataRecord record)
		{
			Record = record;
		}

		/// <summary>
		/// The loaders only ask for an item without a row and set the row themselves.
		/// </summary>
		public static ChangeItem2 New(bool withoutEntity)
		{
			return new ChangeItem2();
		}

		public static ChangeItem2 CreateChild(bool withoutEntity) { return New(withoutEntity); }
		public static ChangeItem2 CreateForUpdate(bool withoutEntity) { return New(withoutEntity); }

		public static bool HasChanges { get; set; }
		public static bool HasAddedItems { get; set; }
		public static bool HasPinnedItems { get; set; }
		public static bool PropertyUpdatedForcedSettedByDataContext { get; set; }

		public new DataRecord Record { get; set; }
		public DataRecord Source { get { return Record; } set { Record = value; } }
		public DataRecord Entity { get { return Record; } set { Record = value; } }
		public SortableListModel page { get; set; }
		public IQueryCopy Provider { get; set; }
		public ContentMode State { get; set; }
		public bool IsAdded { get; set; }
		public bool IsChanged { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsDetached { get; set; }
		public bool IsExternal { get; set; }
		public bool IsMarkedForDeletion { get; set; }
		public bool IsPersisted { get; set; }
		public bool IsPinned { get; set; }
		public bool IsIncluded { get; set; }
		public bool PropertyUpdatedForced { get; set; }

		public string ApplicationID { get { return Record == null ? null : Record.ApplicationID; } }
		public string FileID { get { return Record == null ? null : Record.FileID; } }
		public string Key { get { return Record == null ? null : Record.EntityKey; } }
		public string Label { get { return Record == null ? null : Record.Label; } }
		public string Category { get { return Record == null ? null : Record.Category; } }
		public double? Size { get { return Record == null ? null : Record.Size; } }
		public bool IsChecked { get; set; }
		public bool IsVisible { get { return Record != null && Record.IsVisible; } }

		public void Attach()
		{
		}

		public void Detach()
		{
		}

		public void Refresh()
		{
		}

		/// <summary>
		/// The item holds no edits of its own: its values are the row's.
		/// </summary>
		public void ApplyEdits()
		{
		}

		public override string DisplayName { get { return Label ?? string.Empty; } }
		RecordBase IDocumentEntity.Record { get { return Record; } }
	}

	/// <summary>
	/// An item of FileStreamViewModel's pages (FileSystemItem) over one video stream row (CertificateRecord),
	/// under both generations of names its view and page use: the row (Entry, _960416491), the query it was
	/// loaded from (Resolver, __175856770), the inserted and removed flags (__1267499714, IsDeleted /
	/// _1103362735), the page state (_1657455573) and the hooks its page calls when it joins, leaves or
	/// is refreshed. The page's sort values are the row's name and the item's own. The statics tell the
	/// view that items changed since its last commit.
	/// </summary>
	public partial class ChangeItem : RecordItemBase
	{
		public ChangeItem()
		{
		}

		public ChangeItem(CertificateRecord record)
		{
			Entry = record;
		}

		public static bool HasChanges { get; set; }
		public static bool __917398025 { get { return HasChanges; } set { HasChanges = value; } }

		public CertificateRecord Entry { get; set; }
		public CertificateRecord _960416491 { get { return Entry; } set { Entry = value; } }
		public FileSystemItem page { get; set; }
		public IQueryCopy Resolver { get; set; }
		public IQueryCopy __175856770 { get { return Resolver; } set { Resolver = value; } }
		public ContentMode State { get; set; }
		public ContentMode _1657455573 { get { return State; } set { State = value; } }
		public bool __1267499714 { get; set; }
		public bool IsDeleted { get; set; }
		public bool _1103362735 { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool _52993035 { get; set; }
		public bool IsChanged { get; set; }
		public bool IsPinned { get; set; }

		public string Name { get { return Entry == null ? null : Entry.Name; } }
		public bool Deleted { get; set; }
		public bool Directory { get; set; }
		public System.DateTime? LastAccessTime { get; set; }
		public int FolderCount { get; set; }
		public string KindType { get; set; }
		public int View_Order { get; set; }
		public bool SafetyFlag { get; set; }

		public void MyIndexAssign()
		{
		}

		public void MyDelete()
		{
		}

		public void lastupdatecount()
		{
		}

		/// <summary>
		/// The item holds no edits of its own: its values are the row's.
		/// </summary>
		public void _2118510386()
		{
		}

		public override string DisplayName { get { return Name ?? string.Empty; } }
		public override RecordBase Record { get { return Entry; } }
	}

	/// <summary>
	/// An item of SitePager's pages over one remote site row (RemoteSiteRecord, or LegacyRemoteSiteRecord
	/// before the sync view is on), the one FileSystemViewModel's Attachments hands out: the row, its page
	/// and the query it was loaded from, the flags that the pager's commit, revert and page loads set and
	/// read, and the key (the row's) by which the pager keeps its pinned items. IsInitialized tells the
	/// pager that items changed since its last commit.
	/// </summary>
	public class AttachmentLink : RecordItemBase
	{
		public AttachmentLink()
		{
		}

		public AttachmentLink(EntityBase entity)
		{
			Source = entity;
		}

		public static bool IsInitialized { get; set; }

		public EntityBase Source { get; set; }
		public string Key { get { return Source == null ? null : Source.EntityKey; } }
		public IPageSource Page { get; set; }
		public IQueryCopy Lookup { get; set; }
		public bool IsChanged { get; set; }
		public bool IsModified { get; set; }
		public bool IsPinned { get; set; }
		public ContentMode Mode { get; set; }

		/// <summary>
		/// The pager's save takes the item's changes in: it no longer counts as changed.
		/// </summary>
		public void AcceptChanges()
		{
			IsChanged = false;
		}

		public override string DisplayName { get { return Key ?? string.Empty; } }
		public override RecordBase Record { get { return Source; } }
	}

	/// <summary>
	/// An item of FileListViewModel2's pages over one executable handler row (DataRecord2: ApplicationEntry,
	/// or FileRecord16), as FileSystemDataView, FileListView2/3 and the hub make it: the row under the
	/// names they hand it in by, its page and the query it was loaded from, the flags that the view's
	/// commit, revert and page loads set and read (the page's two view flags are the persisted and the
	/// deleted flag under their hidden names), and the values its page sorts by: the row's columns under
	/// their column names (ApplicationID, FileID, AssocWeight, CmdLineParameters, RunAsAdmin are the
	/// row's Name2, Label, Size, Path2 and IsSelected). The statics tell the view that items were added,
	/// changed or updated since its last commit.
	/// </summary>
	public class FileItem17 : RecordItemBase, IDocumentEntity
	{
		public FileItem17()
		{
		}

		public FileItem17(DataRecord2 record)
		{
			Record = record;
		}

		/// <summary>
		/// The loaders only ask for an item without a row and set the row themselves.
		/// </summary>
		public static FileItem17 CreateChild(bool withoutEntity)
		{
			return new FileItem17();
		}

		public static FileItem17 CreateForUpdate(bool withoutEntity) { return CreateChild(withoutEntity); }
		public static FileItem17 CreateInstance(bool withoutEntity) { return CreateChild(withoutEntity); }

		public static bool HasChanges { get; set; }
		public static bool HasAddedItems { get; set; }
		public static bool HasUpdates { get; set; }

		public new DataRecord2 Record { get; set; }
		public DataRecord2 Entity { get { return Record; } set { Record = value; } }
		public FileListViewModel2 page { get; set; }
		public IQueryCopy Provider { get; set; }
		public IQueryCopy Source { get { return Provider; } set { Provider = value; } }
		public ContentMode DisplayMode { get; set; }
		public bool IsAdded { get; set; }
		public bool IsChanged { get; set; }
		public bool IsPersisted { get; set; }
		public bool __1267499714 { get { return IsPersisted; } set { IsPersisted = value; } }
		public bool IsDeleted { get; set; }
		public bool _1103362735 { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool IsPendingDelete { get; set; }
		public bool IsPinned { get; set; }
		public bool IsRemoved { get; set; }
		public bool IsUpdated { get; set; }
		public bool InChangedList { get; set; }
		public bool HasChangesPending { get; set; }

		public string Id { get { return Record == null ? null : Record.AppId + ":" + Record.FileId; } }
		public string AppId { get { return Record == null ? null : Record.AppId; } }
		public string FileId { get { return Record == null ? null : Record.FileId; } }
		public string __189434894 { get { return Record == null ? null : Record.Name2; } }
		public string __390303800 { get { return Record == null ? null : Record.Label; } }
		public double? __1486825202 { get { return Record == null ? null : Record.Size; } }
		public string __433524127 { get { return Record == null ? null : Record.Path2; } }
		public bool? _889596124 { get { return Record == null ? null : Record.IsSelected; } }

		public void Prepare()
		{
		}

		public void _1760415547()
		{
		}

		public void _1022521303()
		{
		}

		public void _2118510386()
		{
		}

		public override string DisplayName { get { return Id ?? string.Empty; } }
		RecordBase IDocumentEntity.Record { get { return Record as RecordBase; } }
	}

	/// <summary>
	/// An item of SortableItemModel's pages over one column or group info row (ColumnInfo, or GroupInfo
	/// before the sync view is on), as FileItem3 and FolderNode hand them out: the row, the two flags its
	/// page splits the primary and secondary lists by, the values it sorts by (the item's own), and the
	/// hooks its page calls when it joins, leaves or is refreshed.
	/// </summary>
	public class DbItem : RecordItemBase
	{
		public DbItem()
		{
		}

		public DbItem(RecordBase entity)
		{
			Entity = entity;
		}

		public RecordBase Entity { get; set; }
		public bool IsPrimary { get; set; }
		public bool IsPinned { get; set; }
		public string PrimaryName { get; set; }
		public string Path { get; set; }
		public long Size { get; set; }
		public string TypeName { get; set; }

		public void OnAttached()
		{
		}

		public void OnDetached()
		{
		}

		public void Refresh()
		{
		}

		public override string DisplayName { get { return PrimaryName ?? (Entity == null ? string.Empty : Entity.Name); } }
		public override RecordBase Record { get { return Entity; } }
	}

	/// <summary>
	/// An item of PagedFileView's pages (SelectableItem) over one file metadata row (FileMetadata, or
	/// FileIdOnlyRecord), as the view and the hub make it: the row under the names they hand it in by, its
	/// page and the query it was loaded from, the flags that the view's commit, revert and page loads set
	/// and read, and the hooks its page calls. The statics tell the view that items changed since its last
	/// commit.
	/// </summary>
	public class FileItem5 : RecordItemBase
	{
		public FileItem5()
		{
		}

		public FileItem5(FileMetadata record)
		{
			Data = record;
		}

		/// <summary>
		/// The loaders only ask for an item without a row and set the row themselves.
		/// </summary>
		public static FileItem5 New(bool withoutEntity)
		{
			return new FileItem5();
		}

		public static bool IsModified { get; set; }
		public static bool PropertyUpdatedForcedSettedByDataContext { get; set; }

		public FileMetadata Data { get; set; }
		public FileMetadata Source { get { return Data; } set { Data = value; } }
		public FileMetadata Entity { get { return Data; } set { Data = value; } }
		public string FileId { get { return Data == null ? null : Data.EntityKey; } }
		public SelectableItem page { get; set; }
		public IQueryCopy Provider { get; set; }
		public ContentMode ChangeState { get; set; }
		public bool IsChanged { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsPinned { get; set; }
		public bool PropertyUpdatedForced { get; set; }

		/// <summary>
		/// The item holds no edits of its own: its values are the row's.
		/// </summary>
		public void CommitEdit()
		{
		}

		public void SetParent()
		{
		}

		public void Unparent()
		{
		}

		public void Refresh()
		{
		}

		public override string DisplayName { get { return FileId ?? string.Empty; } }
		public override RecordBase Record { get { return Data; } }
	}

	/// <summary>
	/// An item of FileListView10's folder rows (UserControlStorable's pages) over one folder entry
	/// (FolderEntry4, or CredentialEntry): the row, the flags the view sets, the values its page filters
	/// and sorts by (the row's name, the item's own others), and the hooks its page calls.
	/// SuppressNotifications is set while the view fills its rows.
	/// </summary>
	public class FileItem7 : RecordItemBase
	{
		public FileItem7()
		{
		}

		public FileItem7(RecordBase entity)
		{
			Entity = entity;
		}

		/// <summary>
		/// The view only asks for an item without a row and sets the row itself.
		/// </summary>
		public static FileItem7 CreateChild(bool withoutEntity)
		{
			return new FileItem7();
		}

		public static bool SuppressNotifications { get; set; }

		public RecordBase Entity { get; set; }
		public bool IsPersisted { get; set; }
		public bool IsFolder { get; set; }
		public bool IsShortcut { get; set; }
		public string Name { get { return Entity == null ? null : Entity.Name; } }
		public string FileType { get; set; }
		public string Title { get; set; }
		public System.DateTime? CreatedTime { get; set; }
		public System.DateTime? LastModified { get; set; }

		public void Attach()
		{
		}

		public void Detach()
		{
		}

		public void Refresh()
		{
		}

		public override string DisplayName { get { return Name ?? string.Empty; } }
		public override RecordBase Record { get { return Entity; } }
	}

	/// <summary>
	/// An item of SortableItemList5's pages over one file entry: the entry, the
	/// two flags its page splits the primary and shared lists by, the values it sorts by (the entry's
	/// name and size, the item's own others), and the hooks its page calls. It is the item view (TempItem)
	/// that FileListView9 makes for a FileEntry10 record, so its entry is the item view's DataContext.
	/// </summary>
	public partial class ListEntry : TempItem
	{
		public ListEntry()
		{
		}

		public ListEntry(IFileEntry entity) : base(entity)
		{
		}

		public IFileEntry Entity { get { return DataContext; } set { DataContext = value; } }
		public bool IsPrimary { get; set; }
		public bool IsShared { get; set; }
		public string Name { get { return Entity == null ? null : Entity.Name; } }
		public long Size { get { return Entity == null ? 0 : Entity.Size; } }
		public int Count { get; set; }
		public System.DateTime? Date { get; set; }
		public System.TimeSpan? Duration { get; set; }
		public string Tag { get; set; }

		public void Attach()
		{
		}

		public void Detach()
		{
		}

		public void Refresh()
		{
		}

		public override string DisplayName { get { return Name ?? string.Empty; } }
	}

	/// <summary>
	/// An item of SortableFileList2's pages over one agent or access role record (AgentRecord, AccessRole),
	/// as the hub makes it: the record (Data), the flags the hub and the page set and read (its two view
	/// flags under their hidden names), the values the page sorts by (the agent's columns where the record
	/// is an agent, the item's own others), and the hooks its page calls. AnyFlagged tells the view that
	/// flagged (pinned) items came in.
	/// </summary>
	public class TagEntryDto : RecordItemBase
	{
		public TagEntryDto()
		{
		}

		public TagEntryDto(ScriptibleEntity record)
		{
			Data = record;
		}

		/// <summary>
		/// The hub only asks for an item without a record and sets Data itself.
		/// </summary>
		public static TagEntryDto Create(bool withoutEntity)
		{
			return new TagEntryDto();
		}

		public static bool AnyFlagged { get; set; }

		public ScriptibleEntity Data { get; set; }
		public bool IsFlagged { get; set; }
		public bool __1267499714 { get; set; }
		public bool _1103362735 { get; set; }
		public string _1309277598 { get; set; }
		public string _935924381 { get; set; }
		public string __163144513 { get { AgentRecord agent = Data as AgentRecord; return agent == null ? null : agent.__163144513; } }
		public string _509432520 { get { AgentRecord agent = Data as AgentRecord; return agent == null ? null : agent._509432520; } }

		public void _1760415547()
		{
		}

		public void _1022521303()
		{
		}

		public void _2118510386()
		{
		}

		public override string DisplayName { get { return __163144513 ?? string.Empty; } }
		public override RecordBase Record { get { return Data as RecordBase; } }
	}

	/// <summary>
	/// An item of DataSourceView's pages (SortableItemList19) over one record of its sets (a DataItem such
	/// as PolicyEntry, or a web url record), as the view and FileEntryViewModel3 hand it out: the record,
	/// its page and the query it was loaded from, the flags that the view's submit, revert and page loads
	/// set and read (its two view flags under their hidden names), the values its page sorts by (the
	/// record's columns of those names), and the hooks its page calls. The statics tell the view that
	/// items changed since its last commit.
	/// </summary>
	public class FileItem12 : RecordItemBase, IDocumentEntity
	{
		public FileItem12()
		{
		}

		public FileItem12(RecordBase record)
		{
			Entity = record;
		}

		public static bool AnyChanged { get; set; }
		public static bool HasModifications { get; set; }

		public RecordBase Entity { get; set; }
		public new RecordBase Record { get { return Entity; } set { Entity = value; } }
		public string Id { get { return Entity == null ? null : Entity.Id; } }
		public SortableItemList19 page { get; set; }
		public IQueryCopy Source { get; set; }
		public ContentMode State { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsModified { get; set; }
		public bool IsPinned { get; set; }
		public bool IsRemoved { get; set; }
		public bool IsSubmitted { get; set; }
		public bool __1267499714 { get; set; }
		public bool _1103362735 { get; set; }
		public object __390303800 { get { return Column(Entity); } }
		public object __1976995655 { get { return Column(Entity); } }
		public object __2110921807 { get { return Column(Entity); } }
		public object _2049225517 { get { return Column(Entity); } }
		public object _922657072 { get { return Column(Entity); } }
		public object _739430690 { get { return Column(Entity); } }

		public void Prepare()
		{
		}

		public void _1760415547()
		{
		}

		public void _1022521303()
		{
		}

		public void _2118510386()
		{
		}

		public override string DisplayName { get { return Id ?? string.Empty; } }
		RecordBase IDocumentEntity.Record { get { return Entity; } }
	}

	/// <summary>
	/// An item of FileListView14's pages over one folder or volume record, as SitePager and
	/// FileSystemDataSource hand it out: the record (Data, Source), the flags SitePager sets (its two view
	/// flags under their hidden names), the values its page sorts by (the record's columns of those names)
	/// and the hooks its page calls. IsInitialized tells the pager that items changed.
	/// </summary>
	public class FileItem16 : RecordItemBase
	{
		public FileItem16()
		{
		}

		public FileItem16(object record)
		{
			Data = record;
		}

		/// <summary>
		/// The pager only asks for an item without a record and sets Source itself.
		/// </summary>
		public static FileItem16 CreateChild(bool withoutEntity)
		{
			return new FileItem16();
		}

		public static bool IsInitialized { get; set; }

		public object Data { get; set; }
		public object Source { get { return Data; } set { Data = value; } }
		public bool IsChanged { get; set; }
		public bool __1267499714 { get; set; }
		public bool _1103362735 { get; set; }
		public object __146044633 { get { return Column(Data); } }
		public object __136334446 { get { return Column(Data); } }
		public object _430396452 { get { return Column(Data); } }
		public object _337662738 { get { return Column(Data); } }
		public object _45053195 { get { return Column(Data); } }
		public object _420817314 { get { return Column(Data); } }
		public object __1554702445 { get { return Column(Data); } }
		public object _1093615574 { get { return Column(Data); } }
		public object _766767337 { get { return Column(Data); } }
		public object __298866115 { get { return Column(Data); } }
		public object _1058252998 { get { return Column(Data); } }

		public void _1760415547()
		{
		}

		public void _1022521303()
		{
		}

		public void _2118510386()
		{
		}

		public override string DisplayName { get { return Data == null ? string.Empty : Data.ToString(); } }
		public override RecordBase Record { get { return Data as RecordBase; } }
	}

	/// <summary>
	/// An item of LogPager's pages (SortableFileList3) over one log record (FileFilter: FileRecord5, or
	/// FolderRecord3 once the sync view is on): the record and its key (RecordId), its page and the query
	/// it was loaded from, the flags that the pager's submit, revert and page loads set and read, the
	/// values its page filters and sorts by (the item's own), and the hooks its page calls.
	/// HasUnsavedChanges tells the pager that items changed since its last commit.
	/// </summary>
	public class FileItem11 : RecordItemBase, IDocumentEntity
	{
		public FileItem11()
		{
		}

		public FileItem11(RecordBase record)
		{
			Record = record;
		}

		public static bool HasUnsavedChanges { get; set; }

		public new RecordBase Record { get; set; }
		public string RecordId { get { FileFilter log = Record as FileFilter; return log != null ? log._2081337549 : (Record == null ? null : Record.EntityKey); } }
		public SortableFileList3 page { get; set; }
		public IQueryCopy Source { get; set; }
		public ContentMode ChangeState { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsPinned { get; set; }
		public bool IsUpdated { get; set; }
		public bool IsFolder { get; set; }
		public bool IsIncluded { get; set; }
		public string Name { get { return Record == null ? null : Record.Name; } }
		public string ItemType { get; set; }
		public System.DateTime? LastModified { get; set; }
		public long Size { get; set; }

		/// <summary>
		/// The item holds no edits of its own: its values are the record's.
		/// </summary>
		public void EndEdit()
		{
		}

		public void OnAttached()
		{
		}

		public void OnDetached()
		{
		}

		public void Refresh()
		{
		}

		public override string DisplayName { get { return Name ?? string.Empty; } }
		RecordBase IDocumentEntity.Record { get { return Record; } }
	}

	/// <summary>
	/// An item over one access identity record (AccessIdentityRecordPrimary, or AccessIdentityRecordSecondary
	/// before the sync view is on), as the hub's identity lookups hand it to FileItem3, FolderNode and the file
	/// view model: the record, which they write into their own record's identity link.
	/// </summary>
	public class EntityViewModel : RecordItemBase
	{
		public EntityViewModel()
		{
		}

		public EntityViewModel(RecordBase entity)
		{
			CurrentEntity = entity;
		}

		public RecordBase CurrentEntity { get; set; }

		public override string DisplayName { get { return CurrentEntity == null ? string.Empty : CurrentEntity.Name; } }
		public override RecordBase Record { get { return CurrentEntity; } }
	}

	/// <summary>
	/// An item of PagedDataSource2's pages (SortableItemList16) over one document entry row (DocumentItem, or
	/// EntryRecord once the sync view is on), as the hub and the pager make it: the row (Record, Entity), its
	/// page and the source it was loaded from (Provider), the key by which the pager keeps its pinned items (the
	/// row's), the flags that the pager's commit, revert and page loads set and read, the page's sort values
	/// (the row's) and the hooks the page calls when the item joins, leaves or is refreshed. The statics tell
	/// the pager that items changed since its last commit.
	/// </summary>
	public class FileEntry8 : RecordItemBase, IDocumentEntity
	{
		public FileEntry8()
		{
		}

		public FileEntry8(RecordBase record)
		{
			Record = record;
		}

		/// <summary>
		/// An item without a row (the hub sets it), or with a new row of the current mode.
		/// </summary>
		public static FileEntry8 CreateInstance(bool empty)
		{
			if (empty) return new FileEntry8();
			return new FileEntry8(FileSystemSyncView.IsInitialized ? new AccessSecurityDomain2() : new AccessSecurityDomain());
		}

		public static FileEntry8 CreateNode(bool empty)
		{
			return CreateInstance(empty);
		}

		public static bool HasChanges { get; set; }
		public static bool HasNewItems { get { return HasChanges; } set { HasChanges = value; } }
		public static bool ReloadPending { get { return HasChanges; } set { HasChanges = value; } }

		public new RecordBase Record { get; set; }
		public RecordBase Entity { get { return Record; } set { Record = value; } }
		public SortableItemList16 page { get; set; }
		public PagedDataSource2.DataSourceBase Provider { get; set; }
		public string Key { get { return Column(Record, "__661386167") as string; } }
		public ContentMode State { get; set; }
		public bool IsPinned { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsModified { get; set; }
		public bool IsNew { get { return IsModified; } set { IsModified = value; } }
		public bool IsReloaded { get { return IsModified; } set { IsModified = value; } }
		public bool __1267499714 { get; set; }
		public bool _1103362735 { get { return IsDeleted; } set { IsDeleted = value; } }

		public object _1903819935 { get { return Column(Record); } }
		public object _865653210 { get { return Column(Record); } }
		public object _1499394777 { get { return Column(Record); } }
		public object __1970626025 { get { return Column(Record); } }

		/// <summary>
		/// The item holds no edits of its own (its values are the row's), so there is nothing to write into the
		/// row before it is inserted, nor to do when the item joins, leaves or is refreshed.
		/// </summary>
		public void Prepare()
		{
		}

		public void _1760415547()
		{
		}

		public void _1022521303()
		{
		}

		public void _2118510386()
		{
		}

		public override string DisplayName { get { return Record == null ? string.Empty : Record.Name; } }
		RecordBase IDocumentEntity.Record { get { return Record; } }
	}
}
