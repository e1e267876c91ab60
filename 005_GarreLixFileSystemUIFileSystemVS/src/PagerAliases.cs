using System.Collections.Generic;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The pagers register their display name and their loading flag as dependency properties under the names
	// of the properties that wrap them, and read and write them under these names.

	public partial class DocumentPager
	{
		private static DependencyProperty __1601966735Property { get { return DisplayNameProperty; } }
		private static DependencyProperty __711777139Property { get { return IsLoadingProperty; } }

		// The dispatcher calls of the page window: the window start, the window fill, and the page made and added
		// on the UI thread.
		private delegate int WindowStartInvoke();
		private delegate void WindowRangeInvoke(int start, int count);
		private delegate FileGroup2 CreatePageInvoke();
		private delegate void AddPageInvoke(FileGroup2 page);
	}

	public partial class PagedFileView2
	{
		private static DependencyProperty __1601966735Property { get { return Title16Property; } }
		private static DependencyProperty __711777139Property { get { return IsRefreshingProperty; } }
	}

	// Members that the other views, items and the hub call on the pagers and their pages under other names
	// than the pagers hold them by.

	public partial class PagedDataSource2
	{
		/// <summary>
		/// Indexes changed entries and tells the open views of them (the hub's RegisterItems), as the
		/// security view hands its pinned changed domains in.
		/// </summary>
		public void UpdateItems(FileEntry8[] items) { RegisterItems(items); }

		/// <summary>
		/// The records the primary source (the one used while the hub is not initialized) pages, as a
		/// folder hands its domain list in.
		/// </summary>
		public IEnumerable<DocumentItem> CurrentRecords { get { return DocumentItemSource; } set { DocumentItemSource = value; } }

		/// <summary>
		/// The records the secondary source (the one used once the hub is initialized) pages.
		/// </summary>
		public IEnumerable<EntryRecord> CurrentEntities { get { return EntryRecordSource; } set { EntryRecordSource = value; } }
	}

	public partial class PagedFileView
	{
		/// <summary>
		/// The cached item of the file with this id, loaded from the query source (FindItem10).
		/// </summary>
		public FileItem5 LoadItem(string fileId) { return FindItem10(fileId); }
	}

	public partial class PagedRecordView
	{
		/// <summary>
		/// The cached entry of the role with this key, looked up in the active source (FindItemByName).
		/// </summary>
		public FileEntry9 FindByKey(string roleId) { return FindItemByName(roleId); }
	}

	public partial class SitePager
	{
		/// <summary>
		/// The cached item of the site with this key, looked up in the active source (FindItemByKey).
		/// </summary>
		public AttachmentLink GetItemByKey(string key) { return FindItemByKey(key); }
	}

	public partial class PagedFileView4
	{
		/// <summary>
		/// The legacy entries the object source pages (the source used while the hub is not initialized).
		/// </summary>
		public IEnumerable<AppEntryLegacyRecord> _1177747530 { get { return LegacyEntries; } set { LegacyEntries = value; } }

		/// <summary>
		/// The entries the file system source pages (the source used once the hub is initialized).
		/// </summary>
		public IEnumerable<AppEntryRecord> _310500694 { get { return AppEntries; } set { AppEntries = value; } }
	}

	public partial class SortableItemList14
	{
		/// <summary>
		/// The document the page belongs to: the query host that made it.
		/// </summary>
		public IPagedDocument PageLoadTracker { get { return QueryHost; } }
	}

	public partial class SortableFileList3
	{
		/// <summary>
		/// The sort context of the pager that filled the page (LogPager hands its own on with each page).
		/// </summary>
		public LinkHandler QueryContext = null;
	}

	public partial class ItemListModel2
	{
		/// <summary>
		/// The page's ordered view of its shown items (PrimaryView, the view without hidden items), as the
		/// chain host sets it up with a new page.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<FileEntry3> SelectedItems { get { return PrimaryView; } set { PrimaryView = value; } }
	}
}
