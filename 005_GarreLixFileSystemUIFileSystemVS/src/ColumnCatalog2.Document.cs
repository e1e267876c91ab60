using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// ColumnCatalog2's document part, in the shape of the family's paged views (FileColumns, FileListView17,
	/// whose columns many of ColumnCatalog2's are): the paged list of an image file's EXIF records
	/// (FileRecord20) as FileClosedArgs items in SortableItemList8 pages, its column nodes and the
	/// IPagedDocument members, under the names the image file's view model (FileItemViewModel) calls them by.
	/// </summary>
	public partial class ColumnCatalog2 : DependencyObject, IPagedDocument
	{
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(ColumnCatalog2), new UIPropertyMetadata(0));

		/// <summary>
		/// Shared by every ColumnCatalog2, keyed by file id: a pinned record keeps one item across reloads.
		/// </summary>
		private static Dictionary<string, FileClosedArgs> itemCache = new Dictionary<string, FileClosedArgs>();
		private static string joinedTitle;

		private int pageSize = 10;
		private int windowPages = 3;
		private int pagesPerLoad = 3;
		private List<WeakReference> subscribers = new List<WeakReference>();
		private int totalItems = 0;
		private int maxPageCount = 0;
		private ObservableCollection<SortableItemList8> pageRecords;
		private ObservableCollection<SortableItemList8> cachedPages;
		private List<FileNode> nodeList = null;
		private FileNode rootNode = null;
		private IEnumerable<FileRecord20> exifSource = null;
		private ObservableCollection<FileClosedArgs> pendingItems = null;
		private SortableItemList8 currentPage = null;
		private bool allowPaging = false;
		private Action filterChanged;
		private FilterCriterion[] filterSlots = null;

		public FilterExpression PendingFilter = null;
		public FileClosedHandler ActiveOptions = null;

		public ColumnCatalog2()
		{
			SortableItemList8.Reset();
			pageRecords = new ObservableCollection<SortableItemList8>();
		}

		#region Paging sizes
		/// <summary>
		/// The number of records on a page.
		/// </summary>
		public int CurrentPageIndex { get { return pageSize; } set { pageSize = value; } }

		/// <summary>
		/// The number of pages the window shows.
		/// </summary>
		public int Offset { get { return windowPages; } set { windowPages = value; } }

		/// <summary>
		/// The number of pages one load fetches.
		/// </summary>
		public int PageGap { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public List<WeakReference> Observers { get { return subscribers; } set { } }

		public int ItemCount { get { return totalItems; } }

		public int PageCount
		{
			get
			{
				if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new DispatcherOperationCallback(o => GetValue(PageCountProperty)), new object[] { null });
				return (int)GetValue(PageCountProperty);
			}
			set
			{
				if (PageCount != value) SetValue(PageCountProperty, value);
				maxPageCount = value;
			}
		}

		public bool Descending { get; set; }

		public bool IsDirty { get { return false; } }

		public int RootCount { get { return rootNode == null ? 0 : rootNode.Priority; } }
		#endregion

		#region Records and nodes
		/// <summary>
		/// The image file's EXIF records.
		/// </summary>
		public IEnumerable<FileRecord20> SourceItems { get { return exifSource; } set { exifSource = value; } }

		/// <summary>
		/// The query of the current node (of the top node when none is current) over the records; each
		/// read sets its source again, to the records handed in or to the context's.
		/// </summary>
		public QueryBase<FileRecord20> DataTable
		{
			get
			{
				QueryBase<FileRecord20> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as QueryBase<FileRecord20>;
				query.Source = exifSource ?? FileSystemVShellDataContext.Instance.Source<FileRecord20>();
				return query;
			}
		}

		/// <summary>
		/// Builds the column nodes; each query is paired with the column that sorts on the member the
		/// query orders by: the key node, the query on PrimarySortKey (the file id), with the file id
		/// column (FileIdSortStep, Label), kept out of the list; the query on SecondarySortKey (the image
		/// title) with the image title column (EditMenuItem, an ImageTitleSort).
		/// </summary>
		public void BuildNodes(bool includeCurrentTable = false)
		{
			nodeList = new List<FileNode>();
			List<FileNode> baseNodes = new List<FileNode>();
			baseNodes.Add(new FileNode(new ColumnSortQuery<FileRecord20>(new string[0]), new FileIdSortStep<FileRecord20>(false, false, false), 0));
			nodeList.Add(new FileNode(new ColumnSortQueryVariant<FileRecord20>(new[] { "FileID" }), new EditMenuItem<FileRecord20>(true, false, false), 1));
		}

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodeList == null) BuildNodes(false);
				return nodeList.OrderByDescending(d => d.Priority);
			}
		}

		public FileNode CurrentItem { get { return rootNode; } set { rootNode = value; } }
		#endregion

		#region Filter and mode
		public FilterCriterion[] Slots
		{
			get
			{
				if (filterSlots == null) filterSlots = new FilterCriterion[0];
				return filterSlots;
			}
		}

		public Action Changed { get { return filterChanged; } set { filterChanged = value; } }

		public void Flush()
		{
			Mode = null;
			if (Changed != null) Changed();
		}

		public string Title
		{
			get { return DataTable.FilterPath; }
			set { DataTable.FilterPath = value; }
		}

		public FilterExpression Mode
		{
			get { return PendingFilter; }
			set
			{
				PendingFilter = value;
				Reload(value);
				if (value == null) Title = "";
			}
		}

		/// <summary>
		/// Each filter's text is folded into the shared title with the AND format.
		/// </summary>
		public string GetKeyFor(FilterExpression filter)
		{
			string text = "";
			if (filter != null)
				filter.ToExpression(System.Linq.Expressions.Expression.Parameter(typeof(FileRecord20), "d"), true, out text);
			joinedTitle = string.IsNullOrEmpty(joinedTitle) ? text : string.Format(new AndOperator().Format, joinedTitle, text);
			return joinedTitle;
		}

		public FileNode FindItem(string key)
		{
			return null;
		}

		public void SetAutoSave(bool enabled)
		{
			itemCache.Clear();
		}

		/// <summary>
		/// Hands the records that changed to the view's observers: an added or changed record to the
		/// active page of each active host, a deleted one to the host.
		/// </summary>
		public void LoadRecords(RecordBase[] records)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}
			foreach (RecordBase record in records)
			{
				FileRecord20 entry = (FileRecord20)(object)record;
				FileClosedArgs item;
				if (record.Change == ChangeKind.Added) item = new FileClosedArgs(entry);
				else if (!itemCache.TryGetValue(entry.FileId, out item)) continue;
				itemCache[entry.FileId] = item;
				bool isAdded = record.Change == ChangeKind.Added, isChanged = record.Change == ChangeKind.Modified, isDeleted = record.Change == ChangeKind.Deleted;
				if (!(isAdded || isChanged || isDeleted)) continue;
				foreach (WeakReference reference in Observers)
				{
					PageHost host = reference.IsAlive ? reference.Target as PageHost : null;
					if (host == null || !host.IsActive) continue;
					if (isDeleted) host.RemoveItem(item);
					else if (host.CurrentPage != null && host.CurrentPage.IsActive) host.CurrentPage.UpdateItem(item, isAdded, isChanged);
				}
			}
		}
		#endregion

		#region Pages
		public ObservableCollection<SortableItemList8> Pages { get { return pageRecords; } set { pageRecords = value; } }

		/// <summary>
		/// The window of pages shown.
		/// </summary>
		public ObservableCollection<SortableItemList8> FilteredPages { get { return cachedPages; } set { cachedPages = value; } }

		/// <summary>
		/// Pages follow the window while the loader has more, or while the window does not end on the
		/// last loaded page.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return pageRecords != null && pageRecords.Count != 0 && cachedPages != null
					&& (!allowPaging || (cachedPages.Count != 0 && cachedPages[cachedPages.Count - 1].PageCount != pageRecords.Count - 1));
			}
		}

		/// <summary>
		/// Pages come before the window while it does not start on the first page.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				if (pageRecords == null || pageRecords.Count == 0 || cachedPages == null || cachedPages.Count == 0 || (allowPaging && pageRecords.Count < windowPages)) return false;
				return cachedPages[0].PageCount > 0;
			}
		}

		public void Reload()
		{
			Reload(PendingFilter);
		}

		public void Refresh()
		{
			Reload();
		}

		/// <summary>
		/// Counts the records under the filter and sets the page count from the page size; with no
		/// filter and no records one empty page stands for the view.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ResetPages();
			DataTable.ApplyFilter(filter);
			totalItems = DataTable.CountItems();
			int count = totalItems;
			if (filter == null && totalItems == 0)
			{
				SortableItemList8 page = new SortableItemList8();
				page.PageCount = 0;
				pageRecords.Add(page);
				count = 1;
			}
			allowPaging = CurrentPageIndex >= count;
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}

		/// <summary>
		/// Before the sync view is initialized, the items of unpinned records on the old pages are kept
		/// for the first new page.
		/// </summary>
		public void ResetPages()
		{
			SortableItemList8.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (pendingItems == null) pendingItems = new ObservableCollection<FileClosedArgs>();
				else pendingItems.Clear();
				foreach (SortableItemList8 page in pageRecords)
					foreach (FileClosedArgs item in page.Items.Where(d => d.Entity != null && !d.Entity.IsPinned).ToArray())
						if (!pendingItems.Contains(item)) pendingItems.Add(item);
			}
			pageRecords.Clear();
			allowPaging = false;
			if (cachedPages != null) cachedPages.Clear();
			currentPage = null;
		}

		public IPageSource GetPage(int index)
		{
			return pageRecords[index];
		}

		public SortableItemList8 CurrentPage
		{
			get { return currentPage; }
			set
			{
				currentPage = value;
				if (value == null) return;
				if (pendingItems != null)
				{
					foreach (FileClosedArgs item in pendingItems)
						if (!value.Items.Contains(item)) value.Items.Add(item);
					pendingItems = null;
				}
				value.ActiveSortColumn = RootCount;
			}
		}

		public IPageSource LastPage { get { return currentPage; } }

		public IDocumentEntity[] GetDocuments()
		{
			if (exifSource == null) return new IDocumentEntity[0];
			bool isReady = true;
			while (!allowPaging && isReady) allowPaging = !LoadPages(out isReady);
			if (!isReady) return null;
			return pageRecords.SelectMany(p => p.Items).ToArray();
		}

		public IPageSource[] GetAllPages()
		{
			if (exifSource == null) return new IPageSource[0];
			bool isReady = true;
			while (!allowPaging && isReady) allowPaging = !LoadPages(out isReady);
			return isReady ? pageRecords.ToArray() : null;
		}

		public IPageSource[] GetFilteredPages()
		{
			if (exifSource == null) return new IPageSource[0];
			bool isReady;
			ShiftWindowLocked(windowPages, out isReady);
			return isReady ? cachedPages.ToArray() : null;
		}

		/// <summary>
		/// A positive count moves the window forward over pages loaded as needed, keeping count pages; a
		/// negative count moves it back, no further than the first page, keeping at most the window
		/// size. Returns the signed number of pages moved. Holds the view's lock; the window's
		/// collection is changed on the dispatcher thread.
		/// </summary>
		public int ShiftWindowLocked(int count, out bool isReady)
		{
			isReady = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
				isReady = done;
				return moved;
			}
			lock (this)
			{
				if (count > 0)
				{
					int start = GetNextPageIndex();
					while (start + count > pageRecords.Count && !allowPaging && isReady) allowPaging = !LoadPages(out isReady);
					if (!isReady) return 0;
					if (start + count > pageRecords.Count) count = pageRecords.Count - start;
					AppendCachedPages(start, count);
					return count;
				}
				int back = -count;
				int first = cachedPages[0].PageCount;
				if (back > first) back = first;
				for (int index = first - 1; index >= first - back; index--) cachedPages.Insert(0, pageRecords[index]);
				while (cachedPages.Count > windowPages) cachedPages.RemoveAt(windowPages);
				return -back;
			}
		}

		public int FetchPagesSynchronized(int count, out bool isReady) { return ShiftWindowLocked(count, out isReady); }

		private int GetNextPageIndex()
		{
			if (!Dispatcher.CheckAccess()) return Dispatcher.Invoke(new Func<int>(GetNextPageIndex));
			if (cachedPages == null) cachedPages = new ObservableCollection<SortableItemList8>();
			else if (cachedPages.Count > 0) return cachedPages[cachedPages.Count - 1].PageCount + 1;
			return 0;
		}

		private void AppendCachedPages(int start, int count)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<int, int>(AppendCachedPages), start, count);
				return;
			}
			for (int index = start; index < start + count; index++) cachedPages.Add(pageRecords[index]);
			while (count > 0 && cachedPages.Count > count) cachedPages.RemoveAt(0);
			if (pageRecords.Count == 0)
			{
				SortableItemList8 page = new SortableItemList8();
				page.PageCount = 0;
				pageRecords.Add(page);
				cachedPages.Add(page);
			}
		}

		/// <summary>
		/// Fetches up to the load's page count of pages, each starting after the last record of the page
		/// before, with their items (a pinned record keeps its cached item). True while every page came
		/// full and the page count is not reached; isReady false when the source gave no listing.
		/// </summary>
		private bool LoadPages(out bool isReady)
		{
			isReady = true;
			if (pageRecords.Count == PageCount) return false;
			FileRecord20 last = pageRecords.Count > 0 ? pageRecords[pageRecords.Count - 1].DataSource : null;
			int block;
			for (block = 0; block < pagesPerLoad; block++)
			{
				IEnumerable<FileRecord20> values = DataTable.Apply(last, out isReady);
				if (!isReady) return true;
				FileRecord20[] records = values.Where(d => !((RecordBase)(object)d).IsHidden).Take(CurrentPageIndex).ToArray();
				if (records.Length == 0) return false;
				SortableItemList8 page = CreatePage();
				last = records[records.Length - 1];
				FillPage(page, records);
				AddPageToList(page);
				page.DataSource = last;
				if (records.Length < pageSize) return false;
			}
			return block == pagesPerLoad && pageRecords.Count < maxPageCount;
		}

		private SortableItemList8 CreatePage()
		{
			if (!Dispatcher.CheckAccess()) return Dispatcher.Invoke(new Func<SortableItemList8>(CreatePage));
			return new SortableItemList8();
		}

		private void AddPageToList(SortableItemList8 page)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<SortableItemList8>(AddPageToList), page);
				return;
			}
			page.PageCount = pageRecords.Count;
			page.IsLoaded = true;
			page.ActiveSortColumn = RootCount;
			page.previousSortDirections[RootCount] = Descending ? SortableItemList8.SortDirection.Descending : SortableItemList8.SortDirection.Ascending;
			page.ItemAdded = ActiveOptions;
			page.State = this;
			if (page.PageCount == 0 && pendingItems != null)
			{
				foreach (FileClosedArgs item in pendingItems)
					if (!page.Items.Contains(item)) page.Items.Add(item);
			}
			pageRecords.Add(page);
		}

		private void FillPage(SortableItemList8 page, IEnumerable<FileRecord20> records)
		{
			foreach (FileRecord20 record in records)
			{
				FileClosedArgs item;
				RecordBase entity = (RecordBase)(object)record;
				if (entity.IsPinned)
				{
					if (itemCache.TryGetValue(record.FileId, out item)) item.Entity = record;
					else itemCache.Add(record.FileId, item = new FileClosedArgs(record));
				}
				else
					item = new FileClosedArgs(record);
				page.Items.Add(item);
			}
			if (page.Items.Count > 0)
			{
				page.FocusedItem = page.Items[0];
				page.PreviousItem = page.Items[page.Items.Count - 1];
			}
		}

		/// <summary>
		/// The catalog fills its pages as it loads them; a page handed in is marked loaded and, holding no
		/// records of its own, gets no items, as FileListPanel does with a page without records.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded) return;
			((SortableItemList8)page).IsLoaded = true;
		}
		#endregion
	}
}
