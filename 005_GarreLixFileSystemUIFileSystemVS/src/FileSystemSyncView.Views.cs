namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The views that the hub and the items reach through the hub: each view puts a fresh instance of
	/// itself here when it is reset (AccessSecurityViewModel.Reset, SetAutoSave of BackupPageView,
	/// FileBackupStoreView and the other views below, the resets of FileNodeDataStream,
	/// FolderEntryNotePage and FolderLinkView), and the record notices are handed to the one held.
	/// </summary>
	public partial class FileSystemSyncView
	{
		public static AccessSecurityViewModel FolderTree;
		public static BackupPageView FolderChanges;
		public static FileBackupStoreView ShareChanges;
		public static FileNodeDataStream DataStream;
		public static FolderEntryNotePage ActiveNotePage;
		public static FolderLinkView LinkView;
		public static CustomImageHandler FolderEntryWriter;
		public static FileLibraryViewModel TaskSink;
		public static FileListVShellView TagRecordWriter;
		public static FileSearchQueries ShareRecordWriter;
		public static FileSystemDataView ArchiveTree;
		public static FileSystemShellView FileEntryChanges;
		public static FolderPager CurrentPager;
		public static LogPager ActivePager;
		public static PagedDataSource2 FileTree;
		public static PagedFileView3 CurrentView;
		public static PagedFileView4 MailTree;
		public static PagedRecordView PendingView;
		public static SitePager RemoteSitePager;

		/// <summary>
		/// The applications' view (the DataProcApplication rows that FileChangeWrapper wraps, on
		/// SortableItemList13 pages), where the items find their application again.
		/// </summary>
		public static ShellDataQuery TaskTree;

		/// <summary>
		/// The views whose items the file and listing entries find again by key (ShellItemCatalog's
		/// TreeItem, FileListControl's ListingItem).
		/// </summary>
		public static ShellItemCatalog LinkSink;
		public static FileListControl ListingTree;

		/// <summary>
		/// The folder entries' access grants (PageChange entries) that the access views hand their
		/// changed entries to; FolderEntryAccessList.SetAutoSave puts a fresh one here.
		/// </summary>
		public static FolderEntryAccessList Current;

		/// <summary>
		/// The account systems (LinkNode entries), where the roles find their account system.
		/// </summary>
		public static AccountSystemRefCollection ShareTree;

		/// <summary>
		/// The views the hub's record handlers hand their items to and the items find their relatives
		/// in, each typed by the item it holds: FileChangeRecord rows (AppInfoGrid), ListItem rows
		/// (AudioColumns), FileItemDto rows (AudioStreamViewModel), Item2 rows (ShellDatabaseView),
		/// StoreItem rows (FileListView2), ArchiveItem rows (FileListView3), EncryptedItem rows
		/// (FileListView17), ImageExifItem pages (FileListView12, VolumeTree), FileRecord3 rows (FileListControl2),
		/// ShareEntryChangeRecord rows (FileBrowserViewModel), ItemRecord rows (FileListView4),
		/// FileItem5 rows (PagedFileView), FileEntry10 rows (FileListView15), ListItem2 rows
		/// (ReferenceChainHost), FileItem4 rows (FileMessageViewModel), AttachmentLink rows
		/// (SitePager), FileItem12 rows (DataSourceView), FileSystemDataSource rows (FileFilterCatalog),
		/// FileEntryViewModel rows (FileNodeDataStream) and FileItemView rows (FileListView10). The page
		/// holder beside an applier is the view whose pages the handler opens: FileListView's SortableFileList
		/// (PartChanges), FileListFilter's EMailItem (FolderTree2), FileColumns' ShellItemModel
		/// (ShareEntryChanges), FileListView4's StepSequencer (FolderEntryChanges), FileQueryView's SortableGridModel
		/// (FileChanges), FileSystemVShellView's SortableListControl (FileItemRoot).
		/// </summary>
		public static AppInfoGrid FileApplier;
		public static FileQueryView FileChanges;
		public static AudioColumns PartApplier;
		public static FileListView PartChanges;
		public static AudioStreamViewModel FileItemWriter;
		public static FileSystemVShellView FileItemRoot;
		public static ShellDatabaseView FolderSink;
		public static FileListFilter FolderTree2;
		public static FileListView2 FileSink;
		public static FileListView3 FileTree2;
		public static FileListView17 ShareTree2;
		public static FileListView12 VolumeTree;
		public static FileListControl2 LinkTree;
		public static FileBrowserViewModel ShareEntryApplier;
		public static FileColumns ShareEntryChanges;
		public static FileListView4 FolderEntryChanges;
		public static PagedFileView FolderApplier;
		public static FileListView15 LinkItemRoot;
		public static ReferenceChainHost FileRecordWriter;
		public static FileMessageViewModel DatabaseView;
		public static SitePager __621734210;
		public static DataSourceView NodeProvider;
		public static FileFilterCatalog DataSourceApplier;
		public static FileFilterCatalog ItemSource;
		public static FileFilterCatalog __907535818;
		public static FileNodeDataStream EntryList;
		public static FileListView10 FileList;
		public static FileListView10 FileMessages;
		public static FileListView10 Folders;
		public static FileListView10 HandlerGroups;
		public static FileListView10 Icons;
	}
}
