namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	using System.Collections.Concurrent;
	using System.Configuration;
	
	/// <summary>
	/// Represents the database context that has been initialized with the correct connectionString to the current database.
	/// </summary>
	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		
		private ConcurrentBag<AccessAccount> FolderCacheBag = new ConcurrentBag<AccessAccount>();
		private object FolderCacheLock = new object();
		public bool FolderCacheLoaded = false;
		public bool FolderCacheMerged = false;
		public ConcurrentDictionary<string, AccessAccount> FolderCacheByKey = new ConcurrentDictionary<string, AccessAccount>();
		private ConcurrentBag<TableRecord08> TableRecord08Bag = null;
		private ConcurrentBag<Document> DocumentCacheBag = new ConcurrentBag<Document>();
		private object DocumentCacheLock = new object();
		public bool DocumentCacheLoaded = false;
		public bool DocumentCacheMerged = false;
		public ConcurrentDictionary<string, Document> DocumentCacheByKey = new ConcurrentDictionary<string, Document>();
		private ConcurrentBag<ChangeItem05> ChangeItem05Bag = null;
		private ConcurrentBag<Permission> PermissionCacheBag = new ConcurrentBag<Permission>();
		private object PermissionCacheLock = new object();
		public bool PermissionCacheLoaded = false;
		public bool PermissionCacheMerged = false;
		public ConcurrentDictionary<string, Permission> PermissionCacheByKey = new ConcurrentDictionary<string, Permission>();
		private ConcurrentBag<Drive> DriveBag = null;
		private ConcurrentBag<ChangeItem14> ChangeItem14Bag = new ConcurrentBag<ChangeItem14>();
		private object ChangeItem14Lock = new object();
		public bool ChangeItem14Loaded = false;
		public bool ChangeItem14Merged = false;
		public ConcurrentDictionary<string, ChangeItem14> ChangeItem14ByKey = new ConcurrentDictionary<string, ChangeItem14>();
		private ConcurrentBag<TableRecord11> TableRecord11Bag = null;
		private ConcurrentBag<ChangeItem01> ChangeItem01Bag = new ConcurrentBag<ChangeItem01>();
		private object ChangeItem01Lock = new object();
		public bool ChangeItem01Loaded = false;
		public bool ChangeItem01Merged = false;
		public ConcurrentDictionary<string, ChangeItem01> ChangeItem01ByKey = new ConcurrentDictionary<string, ChangeItem01>();
		private ConcurrentBag<DocumentRecord> DocumentRecordBag = null;
		private ConcurrentBag<Link> LinkBag = new ConcurrentBag<Link>();
		private object LinkLock = new object();
		public bool LinkLoaded = false;
		public bool LinkMerged = false;
		public ConcurrentDictionary<string, Link> LinksByKey = new ConcurrentDictionary<string, Link>();
		private ConcurrentBag<EntityItem09> EntityItem09Bag = null;
		private ConcurrentBag<EntityItem01> EntityItem01Bag = new ConcurrentBag<EntityItem01>();
		private object EntityItem01Lock = new object();
		public bool EntityItem01Loaded = false;
		public bool EntityItem01Merged = false;
		public ConcurrentDictionary<string, EntityItem01> EntityItem01ByKey = new ConcurrentDictionary<string, EntityItem01>();
		public bool EntityItem01TableMerged = false;
		private ConcurrentBag<TableRecord14> TableRecord14Bag = null;
		private ConcurrentBag<QueryRow8> QueryRow8Bag = new ConcurrentBag<QueryRow8>();
		private object QueryRow8Lock = new object();
		public bool QueryRow8Loaded = false;
		public bool QueryRow8Merged = false;
		public ConcurrentDictionary<string, QueryRow8> QueryRow8ByKey = new ConcurrentDictionary<string, QueryRow8>();
		public bool QueryRow8TableMerged = false;
		private ConcurrentBag<Policy> PolicyBag = null;
		private ConcurrentBag<ChangeItem23> ChangeItem23Bag = new ConcurrentBag<ChangeItem23>();
		private object ChangeItem23Lock = new object();
		public bool ChangeItem23Loaded = false;
		public bool ChangeItem23Merged = false;
		public ConcurrentDictionary<string, ChangeItem23> ChangeItem23ByKey = new ConcurrentDictionary<string, ChangeItem23>();
		private ConcurrentBag<ChangeItem12> ChangeItem12Bag = null;
		private ConcurrentBag<Audit> AuditCacheBag = new ConcurrentBag<Audit>();
		private object AuditCacheLock = new object();
		public bool AuditCacheLoaded = false;
		public bool AuditCacheMerged = false;
		public ConcurrentDictionary<string, Audit> AuditCacheByKey = new ConcurrentDictionary<string, Audit>();
		private ConcurrentBag<Label> LabelBag = null;
		private ConcurrentBag<EntityItem12> EntityItem12Bag = new ConcurrentBag<EntityItem12>();
		private object EntityItem12Lock = new object();
		public bool EntityItem12Loaded = false;
		public bool EntityItem12Merged = false;
		public ConcurrentDictionary<string, EntityItem12> EntityItem12ByKey = new ConcurrentDictionary<string, EntityItem12>();
		public bool EntityItem12TableMerged = false;
		private ConcurrentBag<Mount> MountBag = null;
		private ConcurrentBag<Blob> BlobBag = null;
		private ConcurrentBag<ChangeItem18> ChangeItem18Bag = null;
		private ConcurrentBag<QueryRow14> QueryRow14Bag = new ConcurrentBag<QueryRow14>();
		private object QueryRow14Lock = new object();
		public bool QueryRow14Loaded = false;
		public bool QueryRow14Merged = false;
		public ConcurrentDictionary<string, QueryRow14> QueryRow14ByKey = new ConcurrentDictionary<string, QueryRow14>();
		private ConcurrentBag<FileBackup2> ObjectBag = null;
		private ConcurrentBag<ChildRecordThree> ChildRecordThreeBag = new ConcurrentBag<ChildRecordThree>();
		private object ChildRecordThreeLock = new object();
		public bool ChildRecordThreeLoaded = false;
		public bool ChildRecordThreeMerged = false;
		public ConcurrentDictionary<string, ChildRecordThree> ChildRecordThreeByKey = new ConcurrentDictionary<string, ChildRecordThree>();
		private ConcurrentBag<VersionRecord> VersionRecordBag = null;
		private ConcurrentBag<QueryRow16> QueryRow16Bag = new ConcurrentBag<QueryRow16>();
		private object QueryRow16Lock = new object();
		public bool QueryRow16Loaded = false;
		public bool QueryRow16Merged = false;
		public ConcurrentDictionary<string, QueryRow16> QueryRow16ByKey = new ConcurrentDictionary<string, QueryRow16>();
		private ConcurrentBag<EntityItem05> EntityItem05Bag = null;
		private ConcurrentBag<EntityItem14> EntityItem14Bag = null;
		private ConcurrentBag<Record04> Record04Bag = null;
		private ConcurrentBag<QueryRow19> QueryRow19Bag = new ConcurrentBag<QueryRow19>();
		private object QueryRow19Lock = new object();
		public bool QueryRow19Loaded = false;
		public bool QueryRow19Merged = false;
		private ConcurrentBag<ChangeItem27> ChangeItem27Bag = null;
		private ConcurrentBag<ChangeItem10> ChangeItem10Bag = null;
		private ConcurrentBag<ChangeItem28> ChangeItem28Bag = new ConcurrentBag<ChangeItem28>();
		private object ChangeItem28Lock = new object();
		public bool ChangeItem28Loaded = false;
		public bool ChangeItem28Merged = false;
		private ConcurrentBag<EntityItem13> EntityItem13Bag = null;
		private ConcurrentBag<ChangeItem20> ChangeItem20Bag = new ConcurrentBag<ChangeItem20>();
		private object ChangeItem20Lock = new object();
		public bool ChangeItem20Loaded = false;
		public bool ChangeItem20Merged = false;
		private ConcurrentBag<Record12> Record12Bag = null;
		private ConcurrentBag<QueryRow23> QueryRow23Bag = new ConcurrentBag<QueryRow23>();
		private object QueryRow23Lock = new object();
		public bool QueryRow23Loaded = false;
		public bool QueryRow23Merged = false;
		private ConcurrentBag<Record14> Record14Bag = null;
		private ConcurrentBag<EntityItem18> EntityItem18Bag = null;
		private ConcurrentBag<QueryRow25> QueryRow25Bag = new ConcurrentBag<QueryRow25>();
		private object QueryRow25Lock = new object();
		public bool QueryRow25Loaded = false;
		public bool QueryRow25Merged = false;
		private ConcurrentBag<Record18> Record18Bag = null;
		private ConcurrentBag<ChangeItem07> ChangeItem07Bag = new ConcurrentBag<ChangeItem07>();
		private object ChangeItem07Lock = new object();
		public bool ChangeItem07Loaded = false;
		public bool ChangeItem07Merged = false;
		public ConcurrentDictionary<string, ChangeItem07> ChangeItem07ByKey = new ConcurrentDictionary<string, ChangeItem07>();
		private ConcurrentBag<ShareRecord> ShareRecordBag = null;
		private ConcurrentBag<Record22> Record22Bag = null;
		private ConcurrentBag<Record24> Record24Bag = null;
		private ConcurrentBag<ChangeItem15> ChangeItem15Bag = new ConcurrentBag<ChangeItem15>();
		private object ChangeItem15Lock = new object();
		public bool ChangeItem15Loaded = false;
		public bool ChangeItem15Merged = false;
		private ConcurrentBag<Record26> Record26Bag = null;
		private ConcurrentBag<Record28> Record28Bag = null;
		private ConcurrentBag<Record30> Record30Bag = null;
		private ConcurrentBag<Record32> Record32Bag = null;
		private ConcurrentBag<QueryRow33> QueryRow33Bag = new ConcurrentBag<QueryRow33>();
		private object QueryRow33Lock = new object();
		public bool QueryRow33Loaded = false;
		public bool QueryRow33Merged = false;
		private ConcurrentBag<Record34> Record34Bag = null;
		private ConcurrentBag<ChangeItem09> ChangeItem09Bag = new ConcurrentBag<ChangeItem09>();
		private object ChangeItem09Lock = new object();
		public bool ChangeItem09Loaded = false;
		public bool ChangeItem09Merged = false;
		public ConcurrentDictionary<string, ChangeItem09> ChangeItem09ByKey = new ConcurrentDictionary<string, ChangeItem09>();
		private ConcurrentBag<TagRecord> TagRecordBag = null;
		private ConcurrentBag<Record38> Record38Bag = null;
		private ConcurrentBag<EntityItem02> EntityItem02Bag = null;
		private ConcurrentBag<Record42> Record42Bag = null;
		private ConcurrentBag<ChildRecordTwo> ChildRecordTwoBag = new ConcurrentBag<ChildRecordTwo>();
		private object ChildRecordTwoLock = new object();
		public bool ChildRecordTwoLoaded = false;
		public bool ChildRecordTwoMerged = false;
		public ConcurrentDictionary<string, ChildRecordTwo> ChildRecordTwoByKey = new ConcurrentDictionary<string, ChildRecordTwo>();
		private ConcurrentBag<PermissionRecord> PermissionRecordBag = null;
		private ConcurrentBag<FileDataStream> FileRecordBag = new ConcurrentBag<FileDataStream>();
		private object FileRecordLock = new object();
		public bool FileRecordBagLoaded = false;
		public bool FileRecordMerged = false;
		public ConcurrentDictionary<string, FileDataStream> FileRecordsByKey = new ConcurrentDictionary<string, FileDataStream>();
		private ConcurrentBag<FileNodeDataStream> FolderRecordBag = null;
		private ConcurrentBag<EntityItem08> EntityItem08Bag = new ConcurrentBag<EntityItem08>();
		private object EntityItem08Lock = new object();
		public bool EntityItem08Loaded = false;
		public bool EntityItem08Merged = false;
		public ConcurrentDictionary<string, EntityItem08> EntityItem08ByKey = new ConcurrentDictionary<string, EntityItem08>();
		private ConcurrentBag<FileNote> LinkRecordBag = null;
		private ConcurrentBag<QueryRow41> QueryRow41Bag = new ConcurrentBag<QueryRow41>();
		private object QueryRow41Lock = new object();
		public bool QueryRow41Loaded = false;
		public bool QueryRow41Merged = false;
		public ConcurrentDictionary<string, QueryRow41> QueryRow41ByKey = new ConcurrentDictionary<string, QueryRow41>();
		public bool QueryRow41TableMerged = false;
		private ConcurrentBag<GroupRecord> GroupRecordBag = null;
		private ConcurrentBag<ChangeItem13> ChangeItem13Bag = null;
		private ConcurrentBag<ChangeItem04> ChangeItem04Bag = null;
		private ConcurrentBag<RecordType15> RecordType15Bag = null;
		private ConcurrentBag<FileWebUrlIE> AuditTrailBag = null;
		private ConcurrentBag<QueryRow46> QueryRow46Bag = new ConcurrentBag<QueryRow46>();
		private object QueryRow46Lock = new object();
		public bool QueryRow46Loaded = false;
		public bool QueryRow46Merged = false;
		public ConcurrentDictionary<string, QueryRow46> QueryRow46ByKey = new ConcurrentDictionary<string, QueryRow46>();
		private ConcurrentBag<RecordType19> RecordType19Bag = null;
		private ConcurrentBag<Node> NodeBag = new ConcurrentBag<Node>();
		private object NodeLock = new object();
		public bool NodeLoaded = false;
		public bool NodeMerged = false;
		public ConcurrentDictionary<string, Node> NodesByKey = new ConcurrentDictionary<string, Node>();
		private ConcurrentBag<ChangeItem21> ChangeItem21Bag = null;
		private ConcurrentBag<ChildRecordSix> ChildRecordSixBag = new ConcurrentBag<ChildRecordSix>();
		private object ChildRecordSixLock = new object();
		public bool ChildRecordSixLoaded = false;
		public bool ChildRecordSixMerged = false;
		public ConcurrentDictionary<string, ChildRecordSix> ChildRecordSixByKey = new ConcurrentDictionary<string, ChildRecordSix>();
		private ConcurrentBag<LockRecord> LockRecordBag = null;
		private ConcurrentBag<MountRecord> MountRecordBag = new ConcurrentBag<MountRecord>();
		private object MountRecordLock = new object();
		public bool MountRecordLoaded = false;
		public bool MountRecordMerged = false;
		public ConcurrentDictionary<string, MountRecord> MountRecordsByKey = new ConcurrentDictionary<string, MountRecord>();
		private ConcurrentBag<RecordType25> RecordType25Bag = null;
		private ConcurrentBag<ChildRecordSeven> ChildRecordSevenBag = new ConcurrentBag<ChildRecordSeven>();
		private object ChildRecordSevenLock = new object();
		public bool ChildRecordSevenLoaded = false;
		public bool ChildRecordSevenMerged = false;
		public ConcurrentDictionary<string, ChildRecordSeven> ChildRecordSevenByKey = new ConcurrentDictionary<string, ChildRecordSeven>();
		private ConcurrentBag<AuditRecord> AuditRecordBag = null;
		private ConcurrentBag<ChildRecordEight> ChildRecordEightBag = new ConcurrentBag<ChildRecordEight>();
		private object ChildRecordEightLock = new object();
		public bool ChildRecordEightLoaded = false;
		public bool ChildRecordEightMerged = false;
		public ConcurrentDictionary<string, ChildRecordEight> ChildRecordEightByKey = new ConcurrentDictionary<string, ChildRecordEight>();
		private ConcurrentBag<NoteRecord> NoteRecordBag = null;
		private ConcurrentBag<BlockRecord> BlockRecordBag = new ConcurrentBag<BlockRecord>();
		private object BlockRecordLock = new object();
		public bool BlockRecordLoaded = false;
		public bool BlockRecordMerged = false;
		public ConcurrentDictionary<string, BlockRecord> BlockRecordsByKey = new ConcurrentDictionary<string, BlockRecord>();
		private ConcurrentBag<ChangeItem11> ChangeItem11Bag = null;
		private ConcurrentBag<FolderRoot2> ChangeRecordBag = new ConcurrentBag<FolderRoot2>();
		private object ChangeRecordLock = new object();
		public bool ChangeRecordLoaded = false;
		public bool ChangeRecordMerged = false;
		public ConcurrentDictionary<string, FolderRoot2> ChangeRecordsByKey = new ConcurrentDictionary<string, FolderRoot2>();
		public bool ChangeRecordTableMerged = false;
		private ConcurrentBag<DeviceRecord> DeviceRecordBag = null;
		private ConcurrentBag<ChangeItem17> ChangeItem17Bag = new ConcurrentBag<ChangeItem17>();
		private object ChangeItem17Lock = new object();
		public bool ChangeItem17Loaded = false;
		public bool ChangeItem17Merged = false;
		public ConcurrentDictionary<string, ChangeItem17> ChangeItem17ByKey = new ConcurrentDictionary<string, ChangeItem17>();
		private ConcurrentBag<ChangeItem16> ChangeItem16Bag = null;
		private ConcurrentBag<CachedPage> CachedPageBag = new ConcurrentBag<CachedPage>();
		private object CachedPageLock = new object();
		public bool CachedPageLoaded = false;
		public bool CachedPageMerged = false;
		public ConcurrentDictionary<string, CachedPage> CachedPages = new ConcurrentDictionary<string, CachedPage>();
		private ConcurrentBag<Document2> DocumentBag = null;
		private ConcurrentBag<RemoteSite> FolderSiteBag = new ConcurrentBag<RemoteSite>();
		private object FolderLock = new object();
		public bool FolderLoaded2 = false;
		public bool FolderMerged = false;
		public ConcurrentDictionary<string, RemoteSite> FoldersByKey = new ConcurrentDictionary<string, RemoteSite>();
		public bool AttachmentTableMerged = false;
		private ConcurrentBag<Attachment> AttachmentBag = null;
		private ConcurrentBag<ChangeItem25> ShareBag = new ConcurrentBag<ChangeItem25>();
		private object ShareLock = new object();
		public bool ShareLoaded = false;
		public bool ShareMerged = false;
		public ConcurrentDictionary<string, ChangeItem25> SharesByKey = new ConcurrentDictionary<string, ChangeItem25>();
		private ConcurrentBag<EntityItem15> PermissionBag = null;
		private ConcurrentBag<QueryRow58> UserBag = new ConcurrentBag<QueryRow58>();
		private object UserLock = new object();
		public bool UserLoaded = false;
		public bool UserMerged = false;
		public ConcurrentDictionary<string, QueryRow58> UsersByKey = new ConcurrentDictionary<string, QueryRow58>();
		private ConcurrentBag<RecordType43> SessionBag = null;
		private ConcurrentBag<Group> GroupBag = new ConcurrentBag<Group>();
		private object GroupLock = new object();
		public bool GroupLoaded = false;
		public bool GroupMerged = false;
		public ConcurrentDictionary<string, Group> GroupsByKey = new ConcurrentDictionary<string, Group>();
		private ConcurrentBag<TableRecord03> TagsBag = null;
		private ConcurrentBag<EntityItem06> VolumeBag = new ConcurrentBag<EntityItem06>();
		private object VolumeLock = new object();
		public bool VolumeLoaded = false;
		public bool VolumeMerged = false;
		public ConcurrentDictionary<string, EntityItem06> VolumesByKey = new ConcurrentDictionary<string, EntityItem06>();
		public bool VolumeTableMerged = false;
		private ConcurrentBag<TableRecord05> VolumeMountBag = null;
		private ConcurrentBag<QueryRow61> RoleBag = new ConcurrentBag<QueryRow61>();
		private object RoleLock = new object();
		public bool RoleBagLoaded = false;
		public bool RoleMerged = false;
		private ConcurrentBag<AuditLog> AuditBag = null;
		/// <summary>
		/// Initializes the FileSystemVShellDataContext to connect to the database using the connection string from the application settings.
		/// </summary>
		public FileSystemVShellDataContext() : 
				base(global::System.Configuration.ConfigurationManager.AppSettings["FileSystemVShellConnectionString"], mappingSource)
		{
Current = this;
		}
		/// <summary>
		/// Initializes the FileSystemVShellDataContext to connect to the database using the specified connection string.
		/// </summary>
		public FileSystemVShellDataContext(string connection) : 
				base(connection, mappingSource)
		{
Current = this;
		}
		/// <summary>
		/// Initializes the FileSystemVShellDataContext to connect to the database using the IDbConnection connection specified.
		/// </summary>
		public FileSystemVShellDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
Current = this;
		}
		/// <summary>
		/// Initializes the FileSystemVShellDataContext to connect to the specified mapping source.
		/// </summary>
		public FileSystemVShellDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
Current = this;
		}
		/// <summary>
		/// Initializes the FileSystemVShellDataContext to connect to the specified mapping source.
		/// </summary>
		public FileSystemVShellDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
Current = this;
		}
		
		
public System.Collections.Generic.List<ChangeSender> PendingStatements {
get {
return ChangeSender.PendingStatements;

}
}
public bool FlushPendingStatements() {
if (PendingStatements.Count == 0) return true;
var sql = "";
foreach(var item in PendingStatements) {
if (item.Statement != null) {
	if (Log != null) {
		Log.WriteLine("---------------");
		Log.WriteLine(item.Statement);
	}
sql += item.Statement + "\r\n";
}
}
this.ExecuteCommand(sql);
		foreach (var item in PendingStatements) {
			item.Statement = null;
		}
PendingStatements.Clear();
return true;
}
		public void ResetEntityBags() {
if(TableRecord08Bag != null) TableRecord08Bag = new ConcurrentBag<TableRecord08>();
if(ChangeItem05Bag != null) ChangeItem05Bag = new ConcurrentBag<ChangeItem05>();
if(DriveBag != null) DriveBag = new ConcurrentBag<Drive>();
if(TableRecord11Bag != null) TableRecord11Bag = new ConcurrentBag<TableRecord11>();
if(DocumentRecordBag != null) DocumentRecordBag = new ConcurrentBag<DocumentRecord>();
if(EntityItem09Bag != null) EntityItem09Bag = new ConcurrentBag<EntityItem09>();
if(TableRecord14Bag != null) TableRecord14Bag = new ConcurrentBag<TableRecord14>();
if(PolicyBag != null) PolicyBag = new ConcurrentBag<Policy>();
if(ChangeItem12Bag != null) ChangeItem12Bag = new ConcurrentBag<ChangeItem12>();
if(LabelBag != null) LabelBag = new ConcurrentBag<Label>();
if(MountBag != null) MountBag = new ConcurrentBag<Mount>();
if(BlobBag != null) BlobBag = new ConcurrentBag<Blob>();
if(ChangeItem18Bag != null) ChangeItem18Bag = new ConcurrentBag<ChangeItem18>();
if(ObjectBag != null) ObjectBag = new ConcurrentBag<FileBackup2>();
if(VersionRecordBag != null) VersionRecordBag = new ConcurrentBag<VersionRecord>();
if(EntityItem05Bag != null) EntityItem05Bag = new ConcurrentBag<EntityItem05>();
if(EntityItem14Bag != null) EntityItem14Bag = new ConcurrentBag<EntityItem14>();
if(Record04Bag != null) Record04Bag = new ConcurrentBag<Record04>();
if(ChangeItem27Bag != null) ChangeItem27Bag = new ConcurrentBag<ChangeItem27>();
if(ChangeItem10Bag != null) ChangeItem10Bag = new ConcurrentBag<ChangeItem10>();
if(EntityItem13Bag != null) EntityItem13Bag = new ConcurrentBag<EntityItem13>();
if(Record12Bag != null) Record12Bag = new ConcurrentBag<Record12>();
if(Record14Bag != null) Record14Bag = new ConcurrentBag<Record14>();
if(EntityItem18Bag != null) EntityItem18Bag = new ConcurrentBag<EntityItem18>();
if(Record18Bag != null) Record18Bag = new ConcurrentBag<Record18>();
if(ShareRecordBag != null) ShareRecordBag = new ConcurrentBag<ShareRecord>();
if(Record22Bag != null) Record22Bag = new ConcurrentBag<Record22>();
if(Record24Bag != null) Record24Bag = new ConcurrentBag<Record24>();
if(Record26Bag != null) Record26Bag = new ConcurrentBag<Record26>();
if(Record28Bag != null) Record28Bag = new ConcurrentBag<Record28>();
if(Record30Bag != null) Record30Bag = new ConcurrentBag<Record30>();
if(Record32Bag != null) Record32Bag = new ConcurrentBag<Record32>();
if(Record34Bag != null) Record34Bag = new ConcurrentBag<Record34>();
if(TagRecordBag != null) TagRecordBag = new ConcurrentBag<TagRecord>();
if(Record38Bag != null) Record38Bag = new ConcurrentBag<Record38>();
if(EntityItem02Bag != null) EntityItem02Bag = new ConcurrentBag<EntityItem02>();
if(Record42Bag != null) Record42Bag = new ConcurrentBag<Record42>();
if(PermissionRecordBag != null) PermissionRecordBag = new ConcurrentBag<PermissionRecord>();
if(FolderRecordBag != null) FolderRecordBag = new ConcurrentBag<FileNodeDataStream>();
if(LinkRecordBag != null) LinkRecordBag = new ConcurrentBag<FileNote>();
if(GroupRecordBag != null) GroupRecordBag = new ConcurrentBag<GroupRecord>();
if(ChangeItem13Bag != null) ChangeItem13Bag = new ConcurrentBag<ChangeItem13>();
if(ChangeItem04Bag != null) ChangeItem04Bag = new ConcurrentBag<ChangeItem04>();
if(RecordType15Bag != null) RecordType15Bag = new ConcurrentBag<RecordType15>();
if(AuditTrailBag != null) AuditTrailBag = new ConcurrentBag<FileWebUrlIE>();
if(RecordType19Bag != null) RecordType19Bag = new ConcurrentBag<RecordType19>();
if(ChangeItem21Bag != null) ChangeItem21Bag = new ConcurrentBag<ChangeItem21>();
if(LockRecordBag != null) LockRecordBag = new ConcurrentBag<LockRecord>();
if(RecordType25Bag != null) RecordType25Bag = new ConcurrentBag<RecordType25>();
if(AuditRecordBag != null) AuditRecordBag = new ConcurrentBag<AuditRecord>();
if(NoteRecordBag != null) NoteRecordBag = new ConcurrentBag<NoteRecord>();
if(ChangeItem11Bag != null) ChangeItem11Bag = new ConcurrentBag<ChangeItem11>();
if(DeviceRecordBag != null) DeviceRecordBag = new ConcurrentBag<DeviceRecord>();
if(ChangeItem16Bag != null) ChangeItem16Bag = new ConcurrentBag<ChangeItem16>();
if(DocumentBag != null) DocumentBag = new ConcurrentBag<Document2>();
if(AttachmentBag != null) AttachmentBag = new ConcurrentBag<Attachment>();
if(PermissionBag != null) PermissionBag = new ConcurrentBag<EntityItem15>();
if(SessionBag != null) SessionBag = new ConcurrentBag<RecordType43>();
if(TagsBag != null) TagsBag = new ConcurrentBag<TableRecord03>();
if(VolumeMountBag != null) VolumeMountBag = new ConcurrentBag<TableRecord05>();
if(AuditBag != null) AuditBag = new ConcurrentBag<AuditLog>();
		}
	}
}
#pragma warning restore 1591
