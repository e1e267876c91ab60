namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The hub's views that its record handlers hand items to and the items find their relatives in, in
	/// the shape of FileSystemSyncView.Views.cs: link changes (LinkChangeRecord on ShellItemGroup pages,
	/// ColumnSort), agent and access role items (TagEntryDto, TagEntryView), folder link
	/// changes (FolderUpdate on LinkItem pages, FolderUpdateList), link item candidates (Candidate,
	/// CandidateList), the file system types'
	/// folder links (FolderLink, FileSysTypeCatalog), the declined items (DeclinedItemArgs, FileGridView)
	/// beside the view whose SortableItemList6 pages the handler opens (FileListView9), and the folder
	/// view models a view model finds its parent among (EntryQueryView). The sinks that keep what they
	/// are handed start with the hub.
	/// </summary>
	public partial class FileSystemSyncView
	{
		public static ColumnSort LinkApplier = new ColumnSort();
		public static TagEntryView TagEntryWriter = new TagEntryView();
		public static FolderUpdateList SessionSink = new FolderUpdateList();
		public static CandidateList LinkRecordWriter = new CandidateList();
		public static FileSysTypeCatalog _608999875 = new FileSysTypeCatalog();
		public static FileListView9 PolicyTree;
		public static FileGridView PolicySink;
		public static EntryQueryView __1099365281;
	}
}
