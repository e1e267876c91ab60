using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The front half of the web addresses' view, whose page loaders (TryLoadPages, TryAppendPages,
	/// FillPageItems) FileListControl.designer.cs holds, in the shape of FileListView13's: the pages and
	/// the visible window that ShiftWindowLocked moves over them, the paging values the loaders read,
	/// the records (FileRecord7) that the current column node's query (Source) pages, and IPagedDocument
	/// over them. The paging values and the records stand under the several names the view's callers give
	/// them. Its column nodes are built by BuildColumns (FileListControl.ColumnNodes.cs); it pages through the node
	/// its host makes current (CurrentItem), else the first of them.
	/// </summary>
	public partial class FileListControl
	{
		private ObservableCollection<ListingPage> pages = new ObservableCollection<ListingPage>();
		private ObservableCollection<ListingPage> visiblePages = null;
		private ObservableCollection<ListingItem> sharedItems = null;
		private int pageSize = 10;
		private int visiblePageCount = 3;
		private int pageLimit = 3;
		private int maxPages = 0;
		private int itemCount = 0;
		private bool allPagesLoaded = false;
		private List<WeakReference> observers = new List<WeakReference>();
		private List<FileNode> nodes = new List<FileNode>();
		private FileNode currentItem = null;
		private FilterExpression mode = null;
		private Action changed = null;
		private IEnumerable<FileRecord7> records = null;

		/// <summary>
		/// Handed to each page as its Context; the host sets it.
		/// </summary>
		public object Context = null;

		private delegate ListingPage CreatePageDelegate();
		private delegate void AddPageDelegate(ListingPage page);

		/// <summary>
		/// The records per page: the loaders take this many and stop at a shorter page.
		/// </summary>
		public int TakeCount { get { return pageSize; } set { pageSize = value; } }
		public int CurrentPageIndex { get { return pageSize; } set { pageSize = value; } }

		/// <summary>
		/// The count of pages in the visible window.
		/// </summary>
		public int VisiblePageCount { get { return visiblePageCount; } set { visiblePageCount = value; } }
		public int PageIndex { get { return visiblePageCount; } set { visiblePageCount = value; } }
		public int WindowOffset { get { return visiblePageCount; } set { visiblePageCount = value; } }
		public int StartIndex { get { return visiblePageCount; } set { visiblePageCount = value; } }
		public int Offset { get { return visiblePageCount; } set { visiblePageCount = value; } }

		/// <summary>
		/// The count of pages one load reads ahead.
		/// </summary>
		public int PageWindow { get { return pageLimit; } set { pageLimit = value; } }
		public int StartRecordNo { get { return pageLimit; } set { pageLimit = value; } }
		public int WindowSize { get { return pageLimit; } set { pageLimit = value; } }
		public int PagesToLoad { get { return pageLimit; } set { pageLimit = value; } }

		/// <summary>
		/// The records the view pages.
		/// </summary>
		public IEnumerable<FileRecord7> ItemsSource { get { return records; } set { records = value; } }
		public IEnumerable<FileRecord7> Items { get { return records; } set { records = value; } }
		public IEnumerable<FileRecord7> DataItems { get { return records; } set { records = value; } }
		public IEnumerable<FileRecord7> FileItems { get { return records; } set { records = value; } }

		/// <summary>
		/// The current column node's query over the view's records; with no current node, the first of
		/// SortedItems; none without nodes.
		/// </summary>
		public QueryBase<FileRecord7> Source
		{
			get
			{
				FileNode node = currentItem ?? SortedItems.FirstOrDefault();
				QueryBase<FileRecord7> query = node == null ? null : node.DataSource as QueryBase<FileRecord7>;
				if (query != null) query.Source = records;
				return query;
			}
		}

		/// <summary>
		/// The index of the current column node, which the pages' sort directions are kept under.
		/// </summary>
		public int RootIndex { get { return currentItem == null ? 0 : currentItem.Index; } }

		public bool SortAscending { get { return (bool)GetValue(SortAscendingProperty); } set { SetValue(SortAscendingProperty, value); } }
		public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

		/// <summary>
		/// The dependency property is written only when the value differs; the loaders stop at this many
		/// pages.
		/// </summary>
		public int PageCount
		{
			get
			{
				if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new Func<int>(() => (int)GetValue(PageCountProperty)));
				return (int)GetValue(PageCountProperty);
			}
			set
			{
				if (PageCount != value) SetValue(PageCountProperty, value);
				maxPages = value;
			}
		}

		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return itemCount; } }
		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return nodes.OrderByDescending(d => d.Priority); } }
		public IOrderedEnumerable<FileNode> SortedNodes { get { return SortedItems; } }
		public FilterCriterion[] Slots { get { return new FilterCriterion[0]; } }
		public Action Changed { get { return changed; } set { changed = value; } }

		public ObservableCollection<ListingPage> Pages { get { return pages; } }
		public ObservableCollection<ListingPage> VisiblePages { get { return visiblePages; } }
		public ObservableCollection<ListingPage> LoadedPages { get { return visiblePages; } }

		/// <summary>
		/// True when an item on a loaded page holds changes not yet saved.
		/// </summary>
		public bool IsDirty
		{
			get { return pages.Any(page => page.Items != null && page.Items.Any(item => item.Entry is RecordBase && ((RecordBase)item.Entry).IsEntityChanged)); }
		}

		/// <summary>
		/// Assigning Mode reloads the pages with the new filter and titles the view with its text.
		/// </summary>
		public FilterExpression Mode
		{
			get { return mode; }
			set
			{
				mode = value;
				Reload(mode);
				Title = GetKeyFor(value);
			}
		}

		public string GetKeyFor(FilterExpression filter)
		{
			QueryBase<FileRecord7> query = Source;
			if (filter == null || query == null) return "";
			query.ApplyFilter(filter);
			return query.FilterPath;
		}

		FileNode IPagedDocument.FindItem(string key)
		{
			return nodes.FirstOrDefault(d => d.Name == key);
		}

		public void Flush()
		{
			Mode = null;
			if (Changed != null) Changed();
		}

		/// <summary>
		/// The hooks that the view's items call around a load of their relations; the view holds no
		/// handlers of its own, as the family's Activate/Deactivate and Initialize/Shutdown pairs hold none.
		/// </summary>
		public void OnSourceChanged() { }
		public void OnDataLoaded() { }

		public void Reload()
		{
			Reload(mode);
		}

		/// <summary>
		/// Drops the pages, applies the filter to the query and counts what it lets through; the page
		/// count follows from the page size (23 records at 10 a page give 3 pages).
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ClearPages();
			QueryBase<FileRecord7> query = Source;
			if (query != null) query.ApplyFilter(filter);
			itemCount = query == null ? 0 : query.CountItems();
			SetValue(PageCountProperty, pageSize <= 0 ? 0 : itemCount / pageSize + (itemCount % pageSize > 0 ? 1 : 0));
		}

		/// <summary>
		/// Drops every page and the window. Before the sync view is initialized, the items of the old pages
		/// that aren't pinned are kept as the shared items the first new page takes in again.
		/// </summary>
		public void ClearPages()
		{
			ListingPage.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (sharedItems == null) sharedItems = new ObservableCollection<ListingItem>();
				else sharedItems.Clear();
				foreach (ListingPage page in pages)
					foreach (ListingItem item in page.Items.Where(d => !d.IsPinned))
						if (!sharedItems.Contains(item)) sharedItems.Add(item);
			}
			pages.Clear();
			allPagesLoaded = false;
			if (visiblePages != null) visiblePages.Clear();
		}

		public IPageSource GetPage(int index)
		{
			return pages[index];
		}

		public IPageSource LastPage
		{
			get { return visiblePages == null || visiblePages.Count == 0 ? null : visiblePages[visiblePages.Count - 1]; }
		}

		/// <summary>
		/// The items of every page, loading them all; null when the query fails.
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			bool succeeded = true;
			while (!allPagesLoaded && succeeded) allPagesLoaded = !TryLoadPages(out succeeded);
			if (!succeeded) return null;
			List<IDocumentEntity> items = new List<IDocumentEntity>();
			foreach (ListingPage page in pages) items.AddRange(page.Items);
			return items.ToArray();
		}

		/// <summary>
		/// Every page, their items read when a page is shown (FillPageItems); null when the query fails.
		/// </summary>
		public IPageSource[] GetAllPages()
		{
			bool succeeded = true;
			while (!allPagesLoaded && succeeded) allPagesLoaded = !TryAppendPages(out succeeded);
			return succeeded ? pages.ToArray() : null;
		}

		/// <summary>
		/// Moves the window forward over the next VisiblePageCount pages and answers them.
		/// </summary>
		public IPageSource[] GetVisiblePages()
		{
			bool succeeded;
			ShiftWindowLocked(visiblePageCount, out succeeded);
			return succeeded ? visiblePages.ToArray() : null;
		}

		public IPageSource[] GetPagesWindow() { return GetVisiblePages(); }

		/// <summary>
		/// Moves the visible window by count pages: forward past its last page, loading pages as needed
		/// and keeping the newest count, or back before its first one, keeping at most VisiblePageCount.
		/// Answers the count moved, negative backwards; succeeded is false when the query fails.
		/// </summary>
		public int ShiftWindowLocked(int count, out bool succeeded)
		{
			succeeded = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
				succeeded = done;
				return moved;
			}
			lock (this)
			{
				if (count > 0)
				{
					int start = NextPageIndex();
					while (start + count > pages.Count && !allPagesLoaded && succeeded) allPagesLoaded = !TryAppendPages(out succeeded);
					if (!succeeded) return 0;
					if (start + count > pages.Count) count = pages.Count - start;
					int moved = count;
					OnOwnerThread(() =>
					{
						for (int i = start; i < start + moved; i++)
						{
							FillPageItems(pages[i]);
							visiblePages.Add(pages[i]);
						}
						while (moved > 0 && visiblePages.Count > moved) visiblePages.RemoveAt(0);
					});
					return moved;
				}
				if (visiblePages == null || visiblePages.Count == 0) return 0;
				int first = visiblePages[0].PageCount;
				int back = Math.Min(-count, first);
				OnOwnerThread(() =>
				{
					for (int i = first - 1; i >= first - back; i--) visiblePages.Insert(0, pages[i]);
					while (visiblePages.Count > visiblePageCount) visiblePages.RemoveAt(visiblePageCount);
				});
				return -back;
			}
		}

		public int ShiftPagesLocked(int count, out bool succeeded) { return ShiftWindowLocked(count, out succeeded); }

		private void OnOwnerThread(Action action)
		{
			if (Dispatcher.CheckAccess()) action();
			else Dispatcher.Invoke(action);
		}

		/// <summary>
		/// One past the window's last page, or 0 for an empty window.
		/// </summary>
		private int NextPageIndex()
		{
			int start = 0;
			OnOwnerThread(() =>
			{
				if (visiblePages == null) visiblePages = new ObservableCollection<ListingPage>();
				else if (visiblePages.Count > 0) start = visiblePages[visiblePages.Count - 1].PageCount + 1;
			});
			return start;
		}

		/// <summary>
		/// False when there are no pages or the window already ends at the last loaded page of a
		/// complete load.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return !(pages.Count == 0 || visiblePages == null || (allPagesLoaded && (visiblePages.Count == 0 || visiblePages[visiblePages.Count - 1].PageCount == pages.Count - 1)));
			}
		}

		/// <summary>
		/// False when there are no pages or the window starts at the first page.
		/// </summary>
		public bool CanRedo
		{
			get { return !(pages.Count == 0 || visiblePages == null || visiblePages.Count == 0 || visiblePages[0].PageCount <= 0); }
		}

		/// <summary>
		/// Records changed in the database: the pages are read again.
		/// </summary>
		public void LoadRecords(RecordBase[] changedRecords)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { changedRecords });
				return;
			}
			Reload();
		}

		/// <summary>
		/// The part of PrimaryFlagQuery its file holds no line of, in the shape of its siblings (SecondaryFlagQuery
		/// ...): the key column names it is made with, under the name its Execute reads them (_541433540), and
		/// its copy.
		/// </summary>
		public partial class PrimaryFlagQuery<ItemType>
		{
			protected string[] _541433540 = null;

			public PrimaryFlagQuery(string[] columnNames)
			{
				_541433540 = columnNames;
			}

			public override IQueryCopy Clone()
			{
				return new FileListControl.PrimaryFlagQuery<ItemType>(_541433540) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
