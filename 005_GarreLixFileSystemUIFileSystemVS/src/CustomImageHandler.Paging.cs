using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class CustomImageHandler
	{
		// The paging state that CustomImageHandler.PageLoading.cs reads and writes under other names than the fields
		// CustomImageHandler.cs declares and reads them under (as AppInfoGrid keeps the same state): every
		// loaded page, whether all pages are loaded, whether one page holds all records, the current page, the
		// record total, the window size, the page size, the page count and the cache of pinned items.
		private ObservableCollection<FileListModel3> loadedPages { get { return groups; } set { groups = value; } }
		private bool isPaged { get { return pagingLimited; } set { pagingLimited = value; } }
		private bool isFull { get { return useGroupPath; } set { useGroupPath = value; } }
		private FileListModel3 currentPage { get { return lastGroup; } set { lastGroup = value; } }
		private int loadedCount { get { return itemCount; } set { itemCount = value; } }
		private int maxWindowSize { get { return prefetchCount; } }
		private int minBatchSize { get { return currentPageIndex; } }
		private int maxPages { get { return pageCount; } }
		private static Dictionary<string, FileItem6> _880834329 { get { return itemCache; } }
	}
}
