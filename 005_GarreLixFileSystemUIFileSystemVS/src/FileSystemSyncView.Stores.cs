namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The views that items of several families find their related items again through, by key: each is
	/// the view whose pages hold that kind of item (StoreItem on FileListView2's pages, FileItem12 on
	/// DataSourceView's, FileChangeRecord on AppInfoGrid's, FileItem10 on NoteTreeModel's), and
	/// ReferenceChainHost, whose pages hold the ListItem2 handler rows, is handed the added and changed
	/// rows of the file record notices. A host sets them.
	/// </summary>
	public partial class FileSystemSyncView
	{
		public static FileListView2 FileSink;
		public static DataSourceView NodeProvider;
		public static AppInfoGrid FileApplier;
		public static NoteTreeModel NoteTree;
		public static ReferenceChainHost FileRecordWriter;
	}
}
