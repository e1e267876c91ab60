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
		public StoreSet<RefItem> Accesses { get { return Set<RefItem>("Accesses"); } }
		public StoreSet<AppEntry> AppEntries { get { return Set<AppEntry>("AppEntries"); } }
		public StoreSet<DirectoryItem> ChangedDirectories { get { return Set<DirectoryItem>("ChangedDirectories"); } }
		public StoreSet<DriveEntry> ChangedDrives { get { return Set<DriveEntry>("ChangedDrives"); } }
		public StoreSet<FolderAccess> ChangedFolderAccesses { get { return Set<FolderAccess>("ChangedFolderAccesses"); } }
		public StoreSet<ViewEntry> ChangedViewEntries { get { return Set<ViewEntry>("ChangedViewEntries"); } }
		public StoreSet<ContentTypeEntry> ContentTypes { get { return Set<ContentTypeEntry>("ContentTypes"); } }
		public StoreSet<Folder> DeletedFolders { get { return Set<Folder>("DeletedFolders"); } }
		public StoreSet<DirectoryItem> Directories { get { return Set<DirectoryItem>("Directories"); } }
		public StoreSet<DirectoryItem> _1122529738 { get { return Set<DirectoryItem>("Directories"); } }
		public StoreSet<DirectoryItem> _515565006 { get { return Set<DirectoryItem>("PendingDirectoryItems"); } }
		public StoreSet<DirectoryItem> PendingDirectories { get { return Set<DirectoryItem>("PendingDirectories"); } }
		public StoreSet<DomainRecord> DomainAccesses { get { return Set<DomainRecord>("DomainAccesses"); } }
		public StoreSet<DriveEntry> Drives { get { return Set<DriveEntry>("Drives"); } }
		public StoreSet<DriveEntry> _1907021144 { get { return Set<DriveEntry>("Drives"); } }
		public StoreSet<FileRecord16> FileRecords { get { return Set<FileRecord16>("FileHandlers"); } }
		public StoreSet<Folder> fileRecords { get { return Set<Folder>("FileRecords"); } }
		public StoreSet<FolderAccess> FolderAccesses { get { return Set<FolderAccess>("FolderAccesses"); } }
		public StoreSet<FolderAccess> PendingFolderAccesses { get { return Set<FolderAccess>("PendingFolderAccesses"); } }
		public StoreSet<FolderItem> FolderItems { get { return Set<FolderItem>("FolderItems"); } }
		public StoreSet<FolderItem> FolderItemsById { get { return Set<FolderItem>("FolderItems"); } }
		public StoreSet<FolderRecord> Folders { get { return Set<FolderRecord>("Folders"); } }
		public StoreSet<FolderRecord> FoldersById { get { return Set<FolderRecord>("Folders"); } }
		public StoreSet<FolderRecord> _loadedFoldersById { get { return Set<FolderRecord>("Folders"); } }
		public StoreSet<FolderRecord> folderDict { get { return Set<FolderRecord>("Folders"); } }
		public StoreSet<FolderRecord> SiteZones { get { return Set<FolderRecord>("Folders"); } }
		public StoreSet<FolderEntity> PendingFolders { get { return Set<FolderEntity>("PendingFolders"); } }
		public StoreSet<FolderEntity> _1930385227 { get { return Set<FolderEntity>("SpecialFolderTypes"); } }
		public StoreSet<FolderEntity2> PendingSpecialFolders { get { return Set<FolderEntity2>("PendingSpecialFolders"); } }
		public StoreSet<FolderEntity2> SpecialFolders { get { return Set<FolderEntity2>("SpecialFolders"); } }
		public StoreSet<FolderEntity2> SpecialFolderTable { get { return Set<FolderEntity2>("SpecialFolders"); } }
		public StoreSet<DataItem> Storages { get { return Set<DataItem>("Storages"); } }

		public void AddEntry(AppEntry record) { Set<AppEntry>("AppEntries").Add(record); }
		public void AddFileRecord(Folder record) { Set<Folder>("FileRecords").Add(record); }
		public void AddFolder(FolderRecord record) { Set<FolderRecord>("Folders").Add(record); }
		public void AddStorage(DataItem record) { Set<DataItem>("Storages").Add(record); }

		public ConcurrentBag<ShareItem> ShareItemBag { get { return Bag<ShareItem>("ShareItemBag"); } }
		public ConcurrentBag<FileMetadata> PendingRecords { get { return Bag<FileMetadata>("PendingRecords"); } }
	}
}
