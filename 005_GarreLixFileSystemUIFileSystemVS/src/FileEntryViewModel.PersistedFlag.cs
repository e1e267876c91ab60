namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileEntryViewModel
	{
		/// <summary>
		/// Set by FileListView10 on a row that came from the database: a loaded row, which
		/// FileNodeDataStream.AddItems keys in its cache rather than adding as new.
		/// </summary>
		public bool IsPersisted { get { return IsLoaded; } set { IsLoaded = value; } }
	}
}
