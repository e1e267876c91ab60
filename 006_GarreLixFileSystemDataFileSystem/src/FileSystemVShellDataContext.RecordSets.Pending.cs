namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;

	// The record sets of the context under the names the UI layer (005) reads them by (RecordSets.cs: how a
	// set loads, what it raises).
	public partial class FileSystemVShellDataContext
	{
		/// <summary>
		/// The folder path source records the context holds, by EntityKey: the shell names a folder's path source
		/// FolderPathSource, which is the record of a file of a folder (ChangeSourceContext).
		/// </summary>
		public ConcurrentDictionary<string, ChangeSourceContext> FoldersById { get { return Store<ChangeSourceContext>().Index; } }
	}
}
