namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paging sizes of FileListView9 under the hidden names its reload and page loads read them by
	/// (as FileListFilter holds them): the record total Reload counts, the pages the visible window keeps,
	/// the pages one load fetches, the records on a page (a shorter page is the last) and the page count
	/// the loads stop at; and its visible window under the name the hub calls.
	/// </summary>
	public partial class FileListView9
	{
		private int __168197621 { get { return recordCount; } set { recordCount = value; } }

		private int _1444983642 { get { return visiblePageCount; } }

		private int __76946864 { get { return pageWindowSize; } }

		private int __867230143 { get { return pageSize; } }

		private int __1359961684 { get { return pageCount; } }

		/// <summary>
		/// The pages of the visible window, under the name FileSystemVShellDB's page lists call.
		/// </summary>
		public IPageSource[] GetVisiblePages() { return GetMatchedPages(); }
	}
}
