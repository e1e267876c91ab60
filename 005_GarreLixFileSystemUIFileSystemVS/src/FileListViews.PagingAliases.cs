namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The members the items, hubs and data sources call on the file list views under names these views did
	// not hold. Each points at the view's member that does that work: the page sizes, the locked window
	// shifts, the visible window and the reload. FileListView's load brackets (BeginUpdate/EndUpdate) are those its
	// items put around a relation load on their page's view, as FileListView4, 9, 16 and 17 hold them: the
	// view holds nothing back in between.

	public partial class FileListView9
	{
		/// <summary>The records on a page, as IPagedDocument gives it.</summary>
		public int CurrentPageIndex { get { return PageSize; } set { PageSize = value; } }

		/// <summary>The window shift under the view's lock (LoadRange), under the names the hubs call.</summary>
		public int ShiftPagesLocked(int count, out bool loaded) { return LoadRange(count, out loaded); }
		public int ShiftWindowLocked(int count, out bool loaded) { return LoadRange(count, out loaded); }

		/// <summary>Reloads the pages from the source the hub has just set.</summary>
		public void Refresh() { Reload(); }
	}

	public partial class FileListPanel
	{
		/// <summary>The window shift under the panel's lock (ShiftPages) and the visible window (GetWindowPages).</summary>
		public int ShiftWindowSynchronized(int count, out bool isReady) { return ShiftPages(count, out isReady); }
		public IPageSource[] GetVisiblePages() { return GetWindowPages(); }
	}

	public partial class FileListView16
	{
		/// <summary>The pages one load fetches (PagingThreshold), as the items pass it with CurrentPageIndex.</summary>
		public int PageSize { get { return PagingThreshold; } set { PagingThreshold = value; } }
	}

	public partial class FileListView17
	{
		/// <summary>The pages fetched ahead (VisiblePageCount), as the items pass it with CurrentPageIndex.</summary>
		public int PrefetchCount { get { return VisiblePageCount; } set { VisiblePageCount = value; } }
	}

	public partial class FileListView
	{
		public void BeginUpdate() { }
		public void EndUpdate() { }
	}

	public partial class FileListView11
	{
		/// <summary>The page's view, whose paging its items' loads take.</summary>
		public EntryQueryView Document { get { return CurrentFolder; } }
	}

	public partial class FileListView2
	{
		/// <summary>The item for a record's label (FindItem7), under the names its items' lookups call.</summary>
		public StoreItem FindItem2(string label) { return FindItem7(label); }
		public StoreItem LoadByKey(string label) { return FindItem7(label); }
	}

	public partial class FileListView3
	{
		/// <summary>The archive item for a file id (FindItem), under the name FileChangeWrapper calls.</summary>
		public ArchiveItem GetArchiveItem(string fileId) { return FindItem(fileId); }
	}

	public partial class FileListVShellView
	{
		/// <summary>New entries are added (AddEntries); changed ones are sent as updates (NotifyChanged).</summary>
		public void AddItems(FileEntry6[] entries) { AddEntries(entries); }
		public void UpdateItems(FileEntry6[] entries) { NotifyChanged(entries); }
		public void UpdateEntries(FileEntry6[] entries) { NotifyChanged(entries); }
	}
}
