namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemSyncView
	{
		/// <summary>
		/// The notes' view (FileItem7 items over note rows) that FileListView10's note handlers hand their
		/// loaded, removed and pinned rows to, beside EntryList for the file rows.
		/// </summary>
		public static FileNoteViewModel ItemList;
	}
}
