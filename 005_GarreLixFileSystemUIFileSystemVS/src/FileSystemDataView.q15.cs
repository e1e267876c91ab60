namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataView
	{
		// The calls GetNextIndex, FillWindow, CreatePage and AddPage marshal to the dispatcher thread.
		private delegate int NextIndexHandler();

		private delegate void AddPagesHandler(int start, int count);

		private delegate FileListViewModel2 CreatePageHandler();

		private delegate void AddPageHandler(FileListViewModel2 page);
	}
}
