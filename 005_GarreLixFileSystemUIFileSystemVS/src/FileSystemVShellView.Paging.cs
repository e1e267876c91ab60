using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The part of the audio streams' view that its core (FileSystemVShellView.cs, ._6.cs) reads and no
	/// file held, in the shape of FileListView13's: the dependency properties of its wrappers, the item
	/// cache by caption and the shared filter, and the two page loaders (LoadNextPage reads a page's items
	/// at once, LoadNextBatch keeps the page's records until AddPage(IPageSource) reads them), with the
	/// dispatcher-bound page creation the view's delegates (ItemProvider, ItemAction) name.
	/// </summary>
	public partial class FileSystemVShellView
	{
		/// <summary>
		/// The count of pages one load reads ahead (VisibleCount), as the rows' own lists (DirectoryItem) read it.
		/// </summary>
		public int PageWindowSize { get { return VisibleCount; } set { VisibleCount = value; } }

		public static readonly DependencyProperty PrefixProperty = DependencyProperty.Register("Prefix", typeof(string), typeof(FileSystemVShellView), new UIPropertyMetadata(null));

		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileSystemVShellView), new UIPropertyMetadata(null));

		public static readonly DependencyProperty __1601966735Property = DependencyProperty.Register("TableName", typeof(string), typeof(FileSystemVShellView), new UIPropertyMetadata(null));

		/// <summary>
		/// The change callback writes the value back through PageCount, which keeps lastPageCount, the
		/// loaders' cap, with it.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileSystemVShellView), new UIPropertyMetadata(0, (o, e) =>
		{
			((FileSystemVShellView)o).PageCount = (int)e.NewValue;
		}));

		/// <summary>
		/// Whether the pages are sorted ascending on the current node, as FileListView13's page sides.
		/// </summary>
		public static readonly DependencyProperty __711777139Property = DependencyProperty.Register("IsLoaded", typeof(bool), typeof(FileSystemVShellView), new UIPropertyMetadata(true));

		/// <summary>
		/// The items of pinned records by caption, shared by the views, so that a record keeps its item
		/// across reloads until SetAutoSave empties the cache.
		/// </summary>
		private static Dictionary<string, DirectoryItem> itemsByKey = new Dictionary<string, DirectoryItem>();

		/// <summary>
		/// The filter ActiveFilter last folded into the shared summary.
		/// </summary>
		private static FilterExpression activeFilter = null;

		/// <summary>
		/// The item of entry: a pinned record's item comes from the cache (taking the record again), any
		/// other record gets a new one.
		/// </summary>
		private DirectoryItem ItemOf(IFileEntry entry)
		{
			DirectoryItem item;
			if (((RecordBase)entry).IsPinned)
			{
				if (itemsByKey.TryGetValue(entry.Caption.ToString(), out item))
					item.DataContext = entry;
				else
				{
					item = new DirectoryItem(entry);
					itemsByKey.Add(entry.Caption.ToString(), item);
				}
			}
			else
				item = new DirectoryItem(entry);
			return item;
		}

		/// <summary>
		/// Puts the items of entries on page, leaving out dirty ones; the first page also takes the rows
		/// kept from before the last reload.
		/// </summary>
		private void FillPage(SortableListControl page, List<IFileEntry> entries)
		{
			foreach (IFileEntry entry in entries)
			{
				DirectoryItem item = ItemOf(entry);
				item.Source = SourceTemplate;
				if (!item.IsDirty) page.Items.Add(item);
			}
			if (page.PageCount == 0 && pendingRows != null)
				foreach (DirectoryItem row in pendingRows)
					if (!row.IsDirty && !page.Items.Contains(row)) page.Items.Add(row);
		}

		/// <summary>
		/// Reads up to VisibleCount pages after the last one, each starting after the previous page's
		/// last record, with their items. True when all of them filled and the page count is not reached,
		/// so that callers go on; true at once, with succeeded false, when the query fails; false when
		/// the records ran out.
		/// </summary>
		private bool LoadNextPage(out bool succeeded)
		{
			succeeded = true;
			if (!FileSystemSyncView.IsInitialized && SourceTemplate == null) return false;
			if (rows.Count == PageCount) return false;
			IFileEntry last = rows.Count > 0 ? rows[rows.Count - 1].DataContext : null;
			int i;
			for (i = 0; i < visibleCount; i++)
			{
				List<IFileEntry> entries = new List<IFileEntry>();
				IEnumerable<FileEntry12> records = SourceTemplate.Enumerate(last, out succeeded);
				if (!succeeded) return true;
				foreach (FileEntry12 record in records.Take(CurrentPageIndex)) entries.Add(record);
				if (entries.Count == 0) return false;
				SortableListControl page = CreatePage();
				page.IsLoaded = true;
				AddPage(page);
				last = entries[entries.Count - 1];
				page.DataContext = last;
				FillPage(page, entries);
				if (entries.Count < CurrentPageIndex) return false;
			}
			return i == visibleCount && rows.Count < lastPageCount;
		}

		/// <summary>
		/// Like LoadNextPage, but each page only keeps its records (DataSource); AddPage(IPageSource) reads
		/// their items when the page is shown.
		/// </summary>
		private bool LoadNextBatch(out bool succeeded)
		{
			succeeded = true;
			if (!FileSystemSyncView.IsInitialized && SourceTemplate == null) return false;
			if (rows.Count == PageCount) return false;
			IFileEntry last = rows.Count > 0 ? rows[rows.Count - 1].DataContext : null;
			int i;
			for (i = 0; i < visibleCount; i++)
			{
				IEnumerable<FileEntry12> records = SourceTemplate.Enumerate(last, out succeeded);
				if (!succeeded) return true;
				records = records.Take(CurrentPageIndex).ToList();
				int count = records.Count();
				if (count == 0) return false;
				SortableListControl page = CreatePage();
				page.DataSource = records;
				AddPage(page);
				last = records.Last();
				page.DataContext = last;
				if (count < CurrentPageIndex) return false;
			}
			return i == visibleCount && rows.Count < lastPageCount;
		}

		private SortableListControl CreatePage()
		{
			if (!Dispatcher.CheckAccess()) return (SortableListControl)Dispatcher.Invoke(new ItemProvider(CreatePage));
			return new SortableListControl();
		}

		/// <summary>
		/// Appends page as the next row, sorted on the current node.
		/// </summary>
		private void AddPage(SortableListControl page)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new ItemAction(AddPage), new object[] { page });
				return;
			}
			page.PageCount = rows.Count;
			page.SortIndex = RootCount;
			page.PreviousSortDirections[RootCount] = IsLoaded ? SortableListControl.SortDirection.Ascending : SortableListControl.SortDirection.Descending;
			page.ItemAdded = Sorter;
			page.Parent = this;
			page.Items = new ObservableCollection<DirectoryItem>();
			rows.Add(page);
		}

		/// <summary>
		/// Reads the items of a page that LoadNextBatch added with its records only; a read page is left
		/// as it is.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			SortableListControl target = page as SortableListControl;
			if (target == null || target.IsLoaded) return;
			target.IsLoaded = true;
			if (target.DataSource == null) return;
			FillPage(target, target.DataSource.Cast<IFileEntry>().ToList());
		}

		/// <summary>
		/// The folder item's relations move the window under this name; it is LoadRange, the locked move.
		/// </summary>
		public int ShiftPagesLocked(int count, out bool succeeded)
		{
			return LoadRange(count, out succeeded);
		}

		/// <summary>
		/// Empties the shared item cache, as FileListView13's SetAutoSave does.
		/// </summary>
		public void SetAutoSave(bool enabled)
		{
			itemsByKey.Clear();
		}
	}
}
