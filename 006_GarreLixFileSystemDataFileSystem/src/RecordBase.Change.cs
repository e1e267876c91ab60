namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The change state that the context keeps on each record and that the UI layer (005) reads through a
	/// RecordBase cast, and the flags its views set on a record around their own writes.
	/// </summary>
	public abstract partial class RecordBase
	{
		private bool isPinned;
		private bool isDeferred;
		private bool isUpdating;
		private bool isUpdatingFromUI;
		private bool isStale;
		private bool needsRefresh;
		private bool isModified;
		private bool isCommitted;
		private bool isHiddenRecord;
		private bool canEdit = true;
		private bool canSave = true;
		private bool isDirty;
		private bool canRead = true;
		private bool isDbBacked;
		private bool isLazyLoaded;
		private bool needsSave;
		private bool isSyncing;
		private bool isExpanded;
		private bool isVisible = true;
		private bool isPublished = true;
		private bool isHidden10;
		private bool isCached;
		private bool useEntityValues = true;
		private bool isLocked;
		private bool isShown = true;
		private bool _1267499714Flag = true;
		private bool _1103362735Flag;
		private bool _766678623Flag;

		// Change is ChangeSender's (ChangeSender.Change.cs): the data providers' records set it too; the views
		// read it under each of the names that follow.
		public ChangeKind ChangeType { get { return Change; } set { Change = value; } }

		public ChangeKind ChangeState { get { return Change; } set { Change = value; } }

		public ChangeKind Kind { get { return Change; } set { Change = value; } }

		public ChangeKind State { get { return Change; } set { Change = value; } }

		public ChangeKind RecordState { get { return Change; } set { Change = value; } }

		public ChangeKind ChangeKind { get { return Change; } set { Change = value; } }

		public ChangeKind LastChange { get { return Change; } set { Change = value; } }

		public ChangeKind UpdateKind { get { return Change; } set { Change = value; } }

		public ChangeKind _1309817139 { get { return Change; } set { Change = value; } }

		/// <summary>
		/// True once SubmitChanges has written the record to the database.
		/// </summary>
		public bool IsCommitted { get { return isCommitted; } set { isCommitted = value; } }

		/// <summary>
		/// A pinned record is one a view holds on to: the change handlers pass pinned records on as
		/// additions and the others as updates.
		/// </summary>
		public bool IsPinned { get { return isPinned; } set { isPinned = value; } }

		/// <summary>
		/// Raised by a view while it writes its own value into the record, so that its PropertyChanged
		/// handler forwards the change and does not mirror it back.
		/// </summary>
		public bool IsDeferred { get { return isDeferred; } set { isDeferred = value; } }

		public bool IsUpdating { get { return isUpdating; } set { isUpdating = value; } }

		public bool IsUpdatingFromUI { get { return isUpdatingFromUI; } set { isUpdatingFromUI = value; } }

		/// <summary>
		/// Raised by the data source views (005's FileSystemDataSource) around their own writes; their change
		/// handler reads it as IsSynchronous.
		/// </summary>
		public bool IsSyncing { get { return isSyncing; } set { isSyncing = value; } }

		public bool IsSynchronous { get { return IsSyncing; } set { IsSyncing = value; } }

		/// <summary>
		/// The printer nodes' (005's PrinterNode) flag raised around their own writes.
		/// </summary>
		public bool __766678623 { get { return _766678623Flag; } set { _766678623Flag = value; } }

		/// <summary>
		/// Marks a record whose cached view must be built again on the next lookup.
		/// </summary>
		public bool IsStale { get { return isStale; } set { isStale = value; } }

		/// <summary>
		/// IsStale under the names the views register it with (DependencyProperty "_52993035" of IsStale and IsReloadRequired).
		/// </summary>
		public bool _52993035 { get { return IsStale; } set { IsStale = value; } }

		public bool IsReloadRequired { get { return IsStale; } set { IsStale = value; } }

		public bool NeedsRefresh { get { return needsRefresh; } set { needsRefresh = value; } }

		public bool IsRefreshRequired { get { return NeedsRefresh; } set { NeedsRefresh = value; } }

		public bool IsModified { get { return isModified; } set { isModified = value; } }

		/// <summary>
		/// A view's marks on the record it edits: whether it may be edited and saved, and whether it holds
		/// edits not yet written back.
		/// </summary>
		public bool CanEdit { get { return canEdit; } set { canEdit = value; } }

		public bool CanSave { get { return canSave; } set { canSave = value; } }

		public bool IsDirty { get { return isDirty; } set { isDirty = value; } }

		public bool CanRead { get { return canRead; } set { canRead = value; } }

		public bool NeedsSave { get { return needsSave; } set { needsSave = value; } }

		/// <summary>
		/// Marks a record that came from the database, and one whose related sets load on first read.
		/// </summary>
		public bool IsDbBacked { get { return isDbBacked; } set { isDbBacked = value; } }

		public bool IsLazyLoaded { get { return isLazyLoaded; } set { isLazyLoaded = value; } }

		/// <summary>
		/// How the views show the record: expanded, visible, published, or hidden from the data source pages.
		/// </summary>
		public bool IsExpanded { get { return isExpanded; } set { isExpanded = value; } }

		public bool IsVisible { get { return isVisible; } set { isVisible = value; } }

		public bool IsPublished { get { return isPublished; } set { isPublished = value; } }

		public bool IsHidden10 { get { return isHidden10; } set { isHidden10 = value; } }

		/// <summary>
		/// True while a record set of the context holds the record (RecordStore sets and clears it).
		/// </summary>
		public bool IsCached { get { return isCached; } set { isCached = value; } }

		/// <summary>
		/// The views' other marks: whether a view shows the record's own values, whether it is locked against
		/// edits, shown, and the printer nodes' two marks.
		/// </summary>
		public bool UseEntityValues { get { return useEntityValues; } set { useEntityValues = value; } }

		public bool IsLocked { get { return isLocked; } set { isLocked = value; } }

		public bool IsShown { get { return isShown; } set { isShown = value; } }

		public bool __1267499714 { get { return _1267499714Flag; } set { _1267499714Flag = value; } }

		public bool _1103362735 { get { return _1103362735Flag; } set { _1103362735Flag = value; } }

		/// <summary>
		/// A hidden record is left out of the pages that list records.
		/// </summary>
		public bool IsHidden { get { return isHiddenRecord; } set { isHiddenRecord = value; } }

		/// <summary>
		/// The record's identity (as Id, ItemId and Key): its EntityKey. Key is a string, as the mapped records'
		/// own Key columns (FileBrowseable's) are, so that LINQ to SQL finds one Key member on them.
		/// </summary>
		public string Id { get { return EntityKey; } }

		public string ItemId { get { return EntityKey; } }

		public string Key { get { return EntityKey; } }

		/// <summary>
		/// The pair under which the views file a record: the record it refers to and its own key.
		/// </summary>
		public string AppKey { get { return Reference; } }

		public string FileKey { get { return EntityKey; } }
	}
}
