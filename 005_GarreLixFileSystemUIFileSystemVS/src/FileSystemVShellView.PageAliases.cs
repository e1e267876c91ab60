namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView
	{
		/// <summary>
		/// The page the hub's file item handler opens and adds to Rows (FileItemRoot.ActiveGroup): CurrentPage.
		/// </summary>
		public SortableListControl ActiveGroup { get { return CurrentPage; } set { CurrentPage = value; } }

		/// <summary>
		/// The window's pages under the name the hub's audio stream relation reads them by: GetVisiblePages.
		/// </summary>
		public IPageSource[] GetCurrentPages() { return GetVisiblePages(); }

		/// <summary>
		/// The locked window move under the names the hub's and the folder view model's relations call it
		/// by: LoadRange, as ShiftPagesLocked.
		/// </summary>
		public int MovePage(int count, out bool succeeded) { return LoadRange(count, out succeeded); }
		public int ShiftWindowLocked(int count, out bool succeeded) { return LoadRange(count, out succeeded); }
	}
}
