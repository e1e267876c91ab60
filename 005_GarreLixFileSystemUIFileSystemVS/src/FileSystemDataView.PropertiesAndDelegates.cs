namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataView
	{
		/// <summary>The registered HandlerName property under the name its accessors read.</summary>
		public static System.Windows.DependencyProperty __1601966735Property { get { return HandlerNameProperty; } }

		/// <summary>The registered IsBusy property under the name its accessor reads.</summary>
		public static System.Windows.DependencyProperty __711777139Property { get { return IsBusyProperty; } }

		/// <summary>The dispatcher calls of the page window (GetNextIndex, FillWindow, CreatePage, AddPage).</summary>
		private delegate int NextIndexHandler();
		private delegate void AddPagesHandler(int start, int count);
		private delegate FileListViewModel2 CreatePageHandler();
		private delegate void AddPageHandler(FileListViewModel2 page);
	}
}
