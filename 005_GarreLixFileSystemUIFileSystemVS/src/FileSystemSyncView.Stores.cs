namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The view that the note items (FileItem10) find their relatives again through, by key, and that
	/// the hub hands the note records' new and changed items to. A host sets it.
	/// </summary>
	public partial class FileSystemSyncView
	{
		public static NoteTreeModel NoteTree;
	}
}
