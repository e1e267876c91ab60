namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The views that items find their relatives again through, by key, and that the hub hands the
	/// new and changed items of their records to: the note items (FileItem10, NoteTree), the
	/// application contexts (PrinterNode, PrinterTree) and the volumes (FileItem16, VolumePager). A host
	/// sets them.
	/// </summary>
	public partial class FileSystemSyncView
	{
		public static NoteTreeModel NoteTree;
		public static ApplContextCollection PrinterTree;
		public static _1198788709 VolumePager;
	}
}
