namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The table properties that the entities attach their copies to, each the table of the [Table] class attached.
	/// </summary>
	public partial class FileSystemVShellDataContext
	{
		public Table<AccessAccountDomain2> AccessAccountDomain2Table { get { return this.GetTable<AccessAccountDomain2>(); } }
		public Table<AccessAccount2> AccessAccountList { get { return this.GetTable<AccessAccount2>(); } }
		public Table<AccessRole2> AccessRole2s { get { return this.GetTable<AccessRole2>(); } }
		public Table<Accessor> Accessors { get { return this.GetTable<Accessor>(); } }
		public Table<ShareRecord> Agent { get { return this.GetTable<ShareRecord>(); } }
		public Table<ApplContext> ApplContexts { get { return this.GetTable<ApplContext>(); } }
		public Table<ApplEntry2> ApplEntries { get { return this.GetTable<ApplEntry2>(); } }
		public Table<DataProcApplication> DataProcApplications { get { return this.GetTable<DataProcApplication>(); } }
		public Table<DocumentRecord> DocumentRecords { get { return this.GetTable<DocumentRecord>(); } }
		public Table<EntryCategory> EntryCategories { get { return this.GetTable<EntryCategory>(); } }
		public Table<FileApplication2> FileApplications { get { return this.GetTable<FileApplication2>(); } }
		public Table<FileAudioStream> FileAudioStreams { get { return this.GetTable<FileAudioStream>(); } }
		public Table<FileBackupStore> FileBackupStores { get { return this.GetTable<FileBackupStore>(); } }
		public Table<FileBrowseable> FileBrowseables { get { return this.GetTable<FileBrowseable>(); } }
		public Table<FileCustomAppData2> FileCustomAppDatas { get { return this.GetTable<FileCustomAppData2>(); } }
		public Table<FileCustomAudioHandler2> FileCustomAudioHandlers { get { return this.GetTable<FileCustomAudioHandler2>(); } }
		public Table<FileCustomAudioStream> FileCustomAudioStreams { get { return this.GetTable<FileCustomAudioStream>(); } }
		public Table<FileCustomImageHandler> FileCustomImageHandlers { get { return this.GetTable<FileCustomImageHandler>(); } }
		public Table<FileCustomVideoHandler> FileCustomVideoHandlers { get { return this.GetTable<FileCustomVideoHandler>(); } }
		public Table<FileCustomVideoStream2> FileCustomVideoStreams { get { return this.GetTable<FileCustomVideoStream2>(); } }
		public Table<FileEmail> FileEMail { get { return this.GetTable<FileEmail>(); } }
		public Table<FileExecutableHandler> FileExecutableHandlers { get { return this.GetTable<FileExecutableHandler>(); } }
		public Table<FileExecutable> FileExecutables { get { return this.GetTable<FileExecutable>(); } }
		public Table<FileImageExif> FileImageExifs { get { return this.GetTable<FileImageExif>(); } }
		public Table<FileImage> FileImages { get { return this.GetTable<FileImage>(); } }
		public Table<FileLibrary> FileLibrary { get { return this.GetTable<FileLibrary>(); } }
		public Table<TagRecord> FileLink { get { return this.GetTable<TagRecord>(); } }
		public Table<FileMediaStream2> FileMediaStreams { get { return this.GetTable<FileMediaStream2>(); } }
		public Table<FileMessage> FileMessage { get { return this.GetTable<FileMessage>(); } }
		public Table<FileMicrosoftOffice> FileMicrosoftOfficeTable { get { return this.GetTable<FileMicrosoftOffice>(); } }
		public Table<PermissionRecord> FileNode { get { return this.GetTable<PermissionRecord>(); } }
		public Table<FileBackup2> _41885294 { get { return this.GetTable<FileBackup2>(); } }
		public Table<VersionRecord> __1972481260 { get { return this.GetTable<VersionRecord>(); } }
		public Table<AccountSystem> __1781053918 { get { return this.GetTable<AccountSystem>(); } }
		public Table<FileLibraryHandler2> FileLibraryHandler { get { return this.GetTable<FileLibraryHandler2>(); } }
		public Table<FileCustomDataHandler> FileCustomDataHandlers { get { return this.GetTable<FileCustomDataHandler>(); } }
		public Table<WebUrlHandler> FileCustomWebUrlHandlers { get { return this.GetTable<WebUrlHandler>(); } }
		public Table<AccessSecurityDomain> AccessSecurityDomains { get { return this.GetTable<AccessSecurityDomain>(); } }
	}
}
