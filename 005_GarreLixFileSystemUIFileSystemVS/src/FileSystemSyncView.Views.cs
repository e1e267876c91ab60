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
	}
}
