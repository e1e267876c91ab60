namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;

	// The record sets of the context under the names the UI layer (005) reads them by (RecordSets.cs: how a
	// set loads, what it raises).
	public partial class FileSystemVShellDataContext
	{
		/// <summary>The FolderPathSource records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FolderPathSource> FoldersById { get { return Store<FolderPathSource>().Index; } }
	}
}
