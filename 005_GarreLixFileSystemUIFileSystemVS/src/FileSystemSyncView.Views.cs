namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The views of issue 19's families that the hub and their items reach through the hub: each
	/// view puts a fresh instance of itself here when it is reset (AccessSecurityViewModel.Reset,
	/// SetAutoSave of BackupPageView and FileBackupStoreView, the resets of FileNodeDataStream,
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
	}
}
