namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;

	/// <summary>
	/// The folder records that SubmitChanges has just inserted, with the name of their table.
	/// </summary>
	public delegate void FolderInsertedHandler(RecordBase sender, List<Folder2> items, string setName);

	public partial class FileSystemVShellDataContext
	{
		/// <summary>
		/// Raised after SubmitChanges has inserted folder records.
		/// </summary>
		public static event FolderInsertedHandler FolderInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }
	}
}
