namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;

	/// <summary>
	/// The cache names that FileSystemVShellDataContext.AttachedCaches.cs reads and writes, joined to the bags, indexes, flags and locks
	/// of the same records in FileSystemVShellDataContext.Constructors.designer.cs, so both halves keep one cache per table slot.
	/// </summary>
	public partial class FileSystemVShellDataContext
	{
		private ConcurrentBag<FileWebUrlIE> auditCache { get { return AuditTrailBag; } set { AuditTrailBag = value; } }
		private ConcurrentDictionary<string, BlockRecord> blockIndex { get { return BlockRecordsByKey; } set { BlockRecordsByKey = value; } }
		private ConcurrentBag<BlockRecord> blockItems { get { return BlockRecordBag; } set { BlockRecordBag = value; } }
		private bool blockLoaded { get { return BlockRecordLoaded; } set { BlockRecordLoaded = value; } }
		private object blockLock { get { return BlockRecordLock; } set { BlockRecordLock = value; } }
		private ConcurrentDictionary<string, FolderRoot2> changeIndex { get { return ChangeRecordsByKey; } set { ChangeRecordsByKey = value; } }
		private ConcurrentBag<FolderRoot2> changeItems { get { return ChangeRecordBag; } set { ChangeRecordBag = value; } }
		private bool changeLoaded { get { return ChangeRecordLoaded; } set { ChangeRecordLoaded = value; } }
		private object changeLock { get { return ChangeRecordLock; } set { ChangeRecordLock = value; } }
		private bool changeMerged { get { return ChangeRecordMerged; } set { ChangeRecordMerged = value; } }
		private ConcurrentBag<NoteRecord> chunkCache { get { return NoteRecordBag; } set { NoteRecordBag = value; } }
		private bool commentLoaded { get { return CachedPageLoaded; } set { CachedPageLoaded = value; } }
		private object commentLock { get { return CachedPageLock; } set { CachedPageLock = value; } }
		private ConcurrentDictionary<string, ChangeItem17> configIndex { get { return ChangeItem17ByKey; } set { ChangeItem17ByKey = value; } }
		private ConcurrentBag<ChangeItem17> configItems { get { return ChangeItem17Bag; } set { ChangeItem17Bag = value; } }
		private bool configLoaded { get { return ChangeItem17Loaded; } set { ChangeItem17Loaded = value; } }
		private object configLock { get { return ChangeItem17Lock; } set { ChangeItem17Lock = value; } }
		private ConcurrentBag<DeviceRecord> deviceCache { get { return DeviceRecordBag; } set { DeviceRecordBag = value; } }
		private bool deviceTableMerged { get { return ChangeRecordTableMerged; } set { ChangeRecordTableMerged = value; } }
		private ConcurrentDictionary<string, FileDataStream> fileIndex { get { return FileRecordsByKey; } set { FileRecordsByKey = value; } }
		private ConcurrentBag<FileDataStream> fileItems { get { return FileRecordBag; } set { FileRecordBag = value; } }
		private ConcurrentBag<FileNodeDataStream> folderCache { get { return FolderRecordBag; } set { FolderRecordBag = value; } }
		private ConcurrentBag<GroupRecord> groupCache { get { return GroupRecordBag; } set { GroupRecordBag = value; } }
		private bool groupTableMerged { get { return QueryRow41TableMerged; } set { QueryRow41TableMerged = value; } }
		private ConcurrentDictionary<string, ChildRecordEight> historyIndex { get { return ChildRecordEightByKey; } set { ChildRecordEightByKey = value; } }
		private ConcurrentBag<ChildRecordEight> historyItems { get { return ChildRecordEightBag; } set { ChildRecordEightBag = value; } }
		private bool historyLoaded { get { return ChildRecordEightLoaded; } set { ChildRecordEightLoaded = value; } }
		private object historyLock { get { return ChildRecordEightLock; } set { ChildRecordEightLock = value; } }
		private ConcurrentBag<FileNote> linkCache { get { return LinkRecordBag; } set { LinkRecordBag = value; } }
		private ConcurrentBag<ChangeItem21> lockCache { get { return ChangeItem21Bag; } set { ChangeItem21Bag = value; } }
		private ConcurrentDictionary<string, MountRecord> mountIndex { get { return MountRecordsByKey; } set { MountRecordsByKey = value; } }
		private ConcurrentBag<MountRecord> mountItems { get { return MountRecordBag; } set { MountRecordBag = value; } }
		private bool mountLoaded { get { return MountRecordLoaded; } set { MountRecordLoaded = value; } }
		private object mountLock { get { return MountRecordLock; } set { MountRecordLock = value; } }
		private ConcurrentBag<LockRecord> notificationCache { get { return LockRecordBag; } set { LockRecordBag = value; } }
		private ConcurrentDictionary<string, ChildRecordSeven> permissionIndex { get { return ChildRecordSevenByKey; } set { ChildRecordSevenByKey = value; } }
		private ConcurrentBag<ChildRecordSeven> permissionItems { get { return ChildRecordSevenBag; } set { ChildRecordSevenBag = value; } }
		private bool permissionLoaded { get { return ChildRecordSevenLoaded; } set { ChildRecordSevenLoaded = value; } }
		private object permissionLock { get { return ChildRecordSevenLock; } set { ChildRecordSevenLock = value; } }
		private ConcurrentDictionary<string, ChildRecordSix> policyIndex { get { return ChildRecordSixByKey; } set { ChildRecordSixByKey = value; } }
		private ConcurrentBag<ChildRecordSix> policyItems { get { return ChildRecordSixBag; } set { ChildRecordSixBag = value; } }
		private bool policyLoaded { get { return ChildRecordSixLoaded; } set { ChildRecordSixLoaded = value; } }
		private object policyLock { get { return ChildRecordSixLock; } set { ChildRecordSixLock = value; } }
		private ConcurrentBag<AuditRecord> profileCache { get { return AuditRecordBag; } set { AuditRecordBag = value; } }
		private ConcurrentDictionary<string, QueryRow46> quotaIndex { get { return QueryRow46ByKey; } set { QueryRow46ByKey = value; } }
		private ConcurrentBag<QueryRow46> quotaItems { get { return QueryRow46Bag; } set { QueryRow46Bag = value; } }
		private bool quotaLoaded { get { return QueryRow46Loaded; } set { QueryRow46Loaded = value; } }
		private object quotaLock { get { return QueryRow46Lock; } set { QueryRow46Lock = value; } }
		private ConcurrentBag<ChangeItem13> roleCache { get { return ChangeItem13Bag; } set { ChangeItem13Bag = value; } }
		private ConcurrentBag<RecordType15> sessionCache { get { return RecordType15Bag; } set { RecordType15Bag = value; } }
		private ConcurrentDictionary<string, EntityItem08> shareIndex { get { return EntityItem08ByKey; } set { EntityItem08ByKey = value; } }
		private ConcurrentBag<EntityItem08> shareItems { get { return EntityItem08Bag; } set { EntityItem08Bag = value; } }
		private bool shareLoaded { get { return EntityItem08Loaded; } set { EntityItem08Loaded = value; } }
		private object shareLock { get { return EntityItem08Lock; } set { EntityItem08Lock = value; } }
		private ConcurrentBag<ChangeItem11> snapshotCache { get { return ChangeItem11Bag; } set { ChangeItem11Bag = value; } }
		private ConcurrentBag<ChangeItem16> streamCache { get { return ChangeItem16Bag; } set { ChangeItem16Bag = value; } }
		private ConcurrentDictionary<string, Node> tagIndex { get { return NodesByKey; } set { NodesByKey = value; } }
		private ConcurrentBag<Node> tagItems { get { return NodeBag; } set { NodeBag = value; } }
		private bool tagLoaded { get { return NodeLoaded; } set { NodeLoaded = value; } }
		private object tagLock { get { return NodeLock; } set { NodeLock = value; } }
		private ConcurrentBag<ChangeItem04> tokenCache { get { return ChangeItem04Bag; } set { ChangeItem04Bag = value; } }
		private ConcurrentDictionary<string, QueryRow41> userIndex { get { return QueryRow41ByKey; } set { QueryRow41ByKey = value; } }
		private ConcurrentBag<QueryRow41> userItems { get { return QueryRow41Bag; } set { QueryRow41Bag = value; } }
		private bool userLoaded { get { return QueryRow41Loaded; } set { QueryRow41Loaded = value; } }
		private object userLock { get { return QueryRow41Lock; } set { QueryRow41Lock = value; } }
		private bool userMerged { get { return QueryRow41Merged; } set { QueryRow41Merged = value; } }
		private ConcurrentBag<RecordType19> versionCache { get { return RecordType19Bag; } set { RecordType19Bag = value; } }
		private ConcurrentBag<RecordType25> volumeCache { get { return RecordType25Bag; } set { RecordType25Bag = value; } }

		/// <summary>
		/// Fixed-value resolver for AttachFileRecord, like the Attach*Scope classes: AddOrUpdate stores Entity.
		/// </summary>
		private sealed class AttachItemScope
		{
			public FileDataStream Entity;

			public FileDataStream KeepEntity18(string key, FileDataStream value)
			{
				return this.Entity;
			}
		}
	}
}
