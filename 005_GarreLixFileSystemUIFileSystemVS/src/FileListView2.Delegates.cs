namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The delegate shapes FileListView2 hands to its dispatcher when a page or the page window is built
	/// off the UI thread.
	/// </summary>
	public partial class FileListView2
	{
		private delegate FileGroup PageFactory();
		private delegate void PageHandler(FileGroup page);
		private delegate int WindowStartHandler();
		private delegate void WindowRangeHandler(int start, int count);
	}
}
