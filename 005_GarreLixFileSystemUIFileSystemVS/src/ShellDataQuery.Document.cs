using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// ShellDataQuery's document part, in the shape of its twin FileListPanel (the same tables: the
	/// application records, ApplicationRecord, once the sync view is initialized, the file handler
	/// records before: FileRecord8, or the application rows of either layout (SecurityEntryBase) that a
	/// file's handlers hand over): the paged list of the file handler wrappers (FileChangeWrapper) in
	/// SortableItemList13 pages, its column nodes, the hub's add/update entry points, the wrapper lookup
	/// by ID and the IPagedDocument members, under the names its wrappers and hosts call them by.
	/// </summary>
	public partial class ShellDataQuery : DependencyObject, IPagedDocument
	{
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(ShellDataQuery), new UIPropertyMetadata(0));

		/// <summary>
		/// Shared by every ShellDataQuery, keyed by record ID: a pinned record keeps one wrapper across
		/// reloads.
		/// </summary>
		private static Dictionary<string, FileChangeWrapper> itemCache = new Dictionary<string, FileChangeWrapper>();
		private static FilterExpression lastSource = null;
		private static string joinedTitle;

		private int pageSize = 10;
		private int windowPages = 3;
		private int pagesPerLoad = 3;
		private List<WeakReference> subscribers = new List<WeakReference>();
		private int totalItems = 0;
		private int maxPageCount = 0;
		private ObservableCollection<SortableItemList13> pageRecords;
		private ObservableCollection<SortableItemList13> cachedPages;
		private List<FileNode> nodeList = null;
		private FileNode rootNode = null;
		private IEnumerable<SecurityEntryBase> fileSource = null;
		/// <summary>
		/// The records of each page that keeps only its records, before the sync view is initialized: the
		/// application rows of either layout (SecurityEntryBase), which the page's FileRecord8 list cannot hold.
		/// </summary>
		private Dictionary<SortableItemList13, List<FileChangeItem>> heldRecords = new Dictionary<SortableItemList13, List<FileChangeItem>>();
		private IEnumerable<ApplicationRecord> applicationSource = null;
		private ObservableCollection<FileChangeWrapper> pendingItems = null;
		private SortableItemList13 currentPage = null;
		private bool allowPaging = false;
		private Action filterChanged;
		private FilterCriterion[] filterSlots = null;

		public FilterExpression PendingFilter = null;
		public ItemSentHandler ActiveOptions = null;

		public ShellDataQuery()
		{
			SortableItemList13.Reset();
			pageRecords = new ObservableCollection<SortableItemList13>();
		}

		#region Paging sizes
		/// <summary>
		/// The number of records on a page.
		/// </summary>
		public int CurrentPageIndex { get { return pageSize; } set { pageSize = value; } }

		/// <summary>
		/// The number of pages the window shows, under the names the wrappers read and set it by.
		/// </summary>
		public int MinPageSpan { get { return windowPages; } set { windowPages = value; } }
		public int WindowOffset { get { return windowPages; } set { windowPages = value; } }
		public int PageSize { get { return windowPages; } set { windowPages = value; } }
		public int PageIndex { get { return windowPages; } set { windowPages = value; } }
		public int MinPageItems { get { return windowPages; } set { windowPages = value; } }
		public int Offset { get { return windowPages; } set { windowPages = value; } }
		public int PageWindowSize { get { return windowPages; } set { windowPages = value; } }
		public int PrefetchCount { get { return windowPages; } set { windowPages = value; } }

		/// <summary>
		/// The number of pages one load fetches.
		/// </summary>
		public int PagePadding { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int PagesToLoad { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int BlockSize { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int PageWindow { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int MaxPageItems { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int PageGap { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int PageStep { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int CacheSize { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int PageSpan { get { return pagesPerLoad; } set { pagesPerLoad = value; } }

		public List<WeakReference> Observers { get { return subscribers; } set { } }

		public int ItemCount { get { return totalItems; } }

		/// <summary>
		/// Read on the dispatcher thread; a change is written to the dependency property only when it
		/// differs.
		/// </summary>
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

		/// <summary>
		/// The sort direction the pages are made with.
		/// </summary>
		public bool Descending { get; set; }

		public bool IsDirty { get { return false; } }

		public int RootCount { get { return rootNode == null ? 0 : rootNode.Priority; } }
		#endregion

		#region Records and nodes
		/// <summary>
		/// The file handler records the query pages before the sync view is initialized, under the names
		/// the wrappers hand them in by; with none set it pages every such record of the context.
		/// </summary>
		public IEnumerable<SecurityEntryBase> SecondaryItems { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<SecurityEntryBase> FileItems { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<SecurityEntryBase> Source { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<SecurityEntryBase> ItemSet { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<SecurityEntryBase> DataSource { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<SecurityEntryBase> SourceItems { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<SecurityEntryBase> FileLinks { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<SecurityEntryBase> FileEntries { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<SecurityEntryBase> SourceRows { get { return fileSource; } set { fileSource = value; } }

		/// <summary>
		/// The application records the query pages once the sync view is initialized.
		/// </summary>
		public IEnumerable<ApplicationRecord> PrimaryItems { get { return applicationSource; } set { applicationSource = value; } }

		/// <summary>
		/// The query of the current node (of the top node when none is current) over the application
		/// records; each read sets its source again.
		/// </summary>
		public _1084730206<ApplicationRecord> FolderTable
		{
			get
			{
				_1084730206<ApplicationRecord> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as _1084730206<ApplicationRecord>;
				if (applicationSource != null) query.Source = applicationSource;
				else query.Source = FileSystemVShellDataContext.Instance.Source<ApplicationRecord>();
				return query;
			}
		}

		/// <summary>
		/// FolderTable for the file handler records.
		/// </summary>
		public _1084730206<SecurityEntryBase> FileTable
		{
			get
			{
				_1084730206<SecurityEntryBase> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as _1084730206<SecurityEntryBase>;
				if (fileSource != null) query.Source = fileSource;
				else query.Source = FileSystemVShellDataContext.Instance.Source<FileRecord8>();
				return query;
			}
		}

		/// <summary>
		/// Builds the column nodes. Each query is paired with the column that sorts on the member the
		/// query orders by (FileNameSortFilter: _611387507, __1964225221; ProfileNameSortFilter:
		/// __1507389540, __874436483); the order-0 node (ApplID) is kept out of the list and handed to
		/// the column selection, which the sync view's records alone get, as FileListPanel does.
		/// </summary>
		public void BuildNodes(bool loadDescriptions = false)
		{
			nodeList = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			if (FileSystemSyncView.IsInitialized)
			{
				keyNodes.Add(new FileNode(new FileNameSortFilter<ApplicationRecord>(new string[0]), new ApplIdSortCriterion<ApplicationRecord>(false, false, false), 0));
				nodeList.Add(new FileNode(new FileNameSortFilter<ApplicationRecord>(new[] { "ApplID" }), new __1964225221<ApplicationRecord>(true, false, false, false), 3));
				nodeList.Add(new FileNode(new ProfileNameSortFilter<ApplicationRecord>(new[] { "ApplID" }), new __874436483<ApplicationRecord>(true, false, false, false), 4));
				nodeList.Add(new FileNode(new ColumnSelection<ApplicationRecord>(keyNodes.ToArray()), new __290274475<ApplicationRecord>(false, false, false), 5));
			}
			else
			{
				keyNodes.Add(new FileNode(new FileNameSortFilter<SecurityEntryBase>(new string[0]), new ApplIdSortCriterion<SecurityEntryBase>(false, false, false), 0));
				nodeList.Add(new FileNode(new FileNameSortFilter<SecurityEntryBase>(new[] { "ApplID" }), new __1964225221<SecurityEntryBase>(true, false, false, false), 3));
				nodeList.Add(new FileNode(new ProfileNameSortFilter<SecurityEntryBase>(new[] { "ApplID" }), new __874436483<SecurityEntryBase>(true, false, false, false), 4));
			}
		}

		public void BuildColumns(bool loadDescriptions = false) { BuildNodes(loadDescriptions); }
		public void BuildRecords(bool loadDescriptions = false) { BuildNodes(loadDescriptions); }
		public void BuildEntries(bool loadDescriptions = false) { BuildNodes(loadDescriptions); }
		public void BuildItemList(bool loadDescriptions = false) { BuildNodes(loadDescriptions); }
		public void BuildDescriptors(bool loadDescriptions = false) { BuildNodes(loadDescriptions); }
		public void Load(bool loadDescriptions = false) { BuildNodes(loadDescriptions); }

		/// <summary>
		/// The nodes, highest order first; the first read builds them.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodeList == null) BuildNodes(false);
				return nodeList.OrderByDescending(d => d.Priority);
			}
		}

		public IOrderedEnumerable<FileNode> SortedNodes { get { return SortedItems; } }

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

		/// <summary>
		/// Clears the filter and tells the listeners, as FileListPanel does.
		/// </summary>
		public void Flush()
		{
			Mode = null;
			if (Changed != null) Changed();
		}

		public string Title
		{
			get { return FileSystemSyncView.IsInitialized ? FolderTable.FilterPath : FileTable.FilterPath; }
			set
			{
				if (FileSystemSyncView.IsInitialized) FolderTable.FilterPath = value;
				else FileTable.FilterPath = value;
			}
		}

		/// <summary>
		/// Setting the mode reloads the query under it and drops the pages loaded before; clearing it
		/// also clears the title.
		/// </summary>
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
		public static FilterExpression DefaultSource
		{
			get { return lastSource; }
			set
			{
				lastSource = value;
				string text = "";
				if (value != null)
				{
					if (FileSystemSyncView.IsInitialized) value.ToExpression(System.Linq.Expressions.Expression.Parameter(typeof(ApplicationRecord), "d"), true, out text);
					else value.ToExpression(System.Linq.Expressions.Expression.Parameter(typeof(SecurityEntryBase), "d"), true, out text);
				}
				joinedTitle = string.IsNullOrEmpty(joinedTitle) ? text : string.Format(new AndOperator().Format, joinedTitle, text);
			}
		}

		public static string DefaultTitle { get { return joinedTitle; } set { joinedTitle = value; } }

		public string GetKeyFor(FilterExpression filter)
		{
			DefaultSource = filter;
			return DefaultTitle;
		}
		#endregion

		#region Wrapper lookup
		FileNode IPagedDocument.FindItem(string key)
		{
			return null;
		}

		/// <summary>
		/// The shared wrapper of the record with this ID in the current record set (pinned or not), with
		/// the query as its store; null when the query has no source or the ID does not resolve.
		/// </summary>
		public FileChangeWrapper FindItem(string id)
		{
			EntityStore store = FileSystemSyncView.IsInitialized ? FolderTable : FileTable;
			if (store == null) return null;
			FileChangeItem record = store.LoadEntity(id);
			if (record == null) return null;
			FileChangeWrapper item;
			if (itemCache.TryGetValue(record.ID, out item)) item.Entity = record;
			else itemCache.Add(record.ID, item = new FileChangeWrapper(record));
			item.EntityRepository = store;
			return item;
		}

		public FileChangeWrapper GetItem(string id) { return FindItem(id); }
		public FileChangeWrapper LoadByKey(string id) { return FindItem(id); }
		public FileChangeWrapper FindEntry(string id) { return FindItem(id); }
		public FileChangeWrapper LoadItem(string id) { return FindItem(id); }
		public FileChangeWrapper Get(string id) { return FindItem(id); }

		/// <summary>
		/// The flag is not read; any call empties the wrapper cache.
		/// </summary>
		public void SetAutoSave(bool enabled)
		{
			itemCache.Clear();
		}
		#endregion

		#region Hub changes
		/// <summary>
		/// New wrappers join the current page (with none, they wait for the next page set as current);
		/// a pinned record's wrapper is shared through the cache, a repeat only takes the newer record.
		/// </summary>
		public void AddItems(FileChangeWrapper[] items)
		{
			FileChangeWrapper cached;
			foreach (FileChangeWrapper item in items)
			{
				ObservableCollection<FileChangeWrapper> target;
				if (CurrentGroup == null)
				{
					if (pendingItems == null) pendingItems = new ObservableCollection<FileChangeWrapper>();
					target = pendingItems;
				}
				else
				{
					if (CurrentGroup.Items == null) CurrentGroup.Items = new ObservableCollection<FileChangeWrapper>();
					target = CurrentGroup.Items;
				}
				if (!item.IsPinned)
				{
					if (!target.Any(d => d.ID == item.ID))
					{
						item.EntityRepository = FileSystemSyncView.IsInitialized ? (EntityStore)FolderTable : FileTable;
						target.Add(item);
					}
				}
				else if (!itemCache.TryGetValue(item.ID, out cached))
				{
					itemCache.Add(item.ID, item);
					if (CurrentGroup != null) target.Add(item);
				}
				else cached.Entity = item.Entity;
			}
		}

		public void AddRecords(FileChangeWrapper[] items) { AddItems(items); }

		/// <summary>
		/// The cache takes the newest wrapper of each record; an added or changed record goes to the
		/// active page of each active host, a deleted one is removed from the host.
		/// </summary>
		public void UpdateItems(FileChangeWrapper[] items)
		{
			foreach (FileChangeWrapper item in items)
			{
				itemCache[item.ID] = item;
				item.EntityRepository = FileSystemSyncView.IsInitialized ? FolderTable : FileTable;
				ChangeKind change = ((RecordBase)item.Entity).Change;
				bool isCreated = change == ChangeKind.Added, isModified = change == ChangeKind.Modified, isDeleted = change == ChangeKind.Deleted;
				if (!(isCreated || isModified || isDeleted)) continue;
				foreach (WeakReference reference in Observers)
				{
					PageHost host = reference.IsAlive ? reference.Target as PageHost : null;
					if (host == null || !host.IsActive) continue;
					if (isDeleted) host.RemoveItem(item);
					else if (host.CurrentPageBlock != null && host.CurrentPageBlock.IsActive) host.CurrentPageBlock.Refresh(item, isCreated, isModified);
				}
			}
		}

		public void ApplyRecordChanges(FileChangeWrapper[] items) { UpdateItems(items); }

		/// <summary>
		/// Hands changed records to UpdateItems: an added one in a new wrapper, any other in its cached
		/// wrapper (a record with none is skipped).
		/// </summary>
		public void LoadRecords(RecordBase[] records)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}
			List<FileChangeWrapper> loaded = new List<FileChangeWrapper>();
			foreach (RecordBase record in records)
			{
				FileChangeItem entry = (FileChangeItem)record;
				FileChangeWrapper item;
				if (record.Change == ChangeKind.Added) item = new FileChangeWrapper(entry);
				else if (!itemCache.TryGetValue(entry.ID, out item)) continue;
				item.IsModified = true;
				loaded.Add(item);
			}
			UpdateItems(loaded.ToArray());
		}

		/// <summary>
		/// Around a load the wrappers open and close the query; as in the family's other views
		/// (AudioColumns, FileListView13, FileListView16) it has nothing to hold in between.
		/// </summary>
		public void Initialize() { }
		public void Shutdown() { }
		#endregion

		#region Pages
		public ObservableCollection<SortableItemList13> Pages { get { return pageRecords; } set { pageRecords = value; } }
		public ObservableCollection<SortableItemList13> Groups { get { return pageRecords; } set { pageRecords = value; } }

		/// <summary>
		/// The window of pages shown, under the names the wrappers read it by.
		/// </summary>
		public ObservableCollection<SortableItemList13> PageIndexes { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<SortableItemList13> VisiblePages { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<SortableItemList13> CurrentItems { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<SortableItemList13> ActivePages { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<SortableItemList13> AllPages { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<SortableItemList13> FilteredPages { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<SortableItemList13> SelectedGroups { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<SortableItemList13> PageItems { get { return cachedPages; } set { cachedPages = value; } }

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

		public bool HasNextPage { get { return CanUndo; } }
		public bool HasPreviousPage { get { return CanRedo; } }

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
		/// filter and no records one empty page stands for the query.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ResetPages();
			if (!FileSystemSyncView.IsInitialized)
			{
				FileTable.ApplyFilter(filter);
				totalItems = FileTable.CountItems();
			}
			else
			{
				FolderTable.ApplyFilter(filter);
				totalItems = FolderTable.CountItems();
			}
			int count = totalItems;
			if (filter == null && totalItems == 0)
			{
				SortableItemList13 page = new SortableItemList13();
				page.PageCount = 0;
				pageRecords.Add(page);
				count = 1;
			}
			allowPaging = CurrentPageIndex >= count;
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}

		/// <summary>
		/// Before the sync view is initialized, the unpinned wrappers of the old pages are kept to be
		/// shown on the first new page; every other wrapper lets its record go.
		/// </summary>
		public void ResetPages()
		{
			SortableItemList13.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (pendingItems == null) pendingItems = new ObservableCollection<FileChangeWrapper>();
				else pendingItems.Clear();
				foreach (SortableItemList13 page in pageRecords)
				{
					foreach (FileChangeWrapper item in page.Items.Where(d => !d.IsPinned).ToArray())
						if (!pendingItems.Contains(item)) pendingItems.Add(item);
					foreach (FileChangeWrapper item in page.Items)
						if (!pendingItems.Contains(item)) item.Entity = null;
				}
			}
			pageRecords.Clear();
			heldRecords.Clear();
			allowPaging = false;
			if (cachedPages != null) cachedPages.Clear();
			currentPage = null;
		}

		public IPageSource GetPage(int index)
		{
			return pageRecords[index];
		}

		/// <summary>
		/// The page new wrappers join; setting one moves the waiting wrappers into it.
		/// </summary>
		public SortableItemList13 CurrentGroup
		{
			get { return currentPage; }
			set
			{
				currentPage = value;
				if (value == null) return;
				if (pendingItems != null)
				{
					foreach (FileChangeWrapper item in pendingItems)
						if (!value.Items.Contains(item)) value.Items.Add(item);
					pendingItems = null;
				}
				value.SortIndex = RootCount;
			}
		}

		public IPageSource LastPage { get { return currentPage; } }

		public IDocumentEntity[] GetDocuments()
		{
			if (fileSource == null && applicationSource == null) return new IDocumentEntity[0];
			bool isReady = true;
			while (!allowPaging && isReady) allowPaging = !LoadNextPages(out isReady);
			if (!isReady) return null;
			return pageRecords.SelectMany(p => p.Items).ToArray();
		}

		public IDocumentEntity[] GetItems() { return GetDocuments(); }

		public IPageSource[] GetAllPages()
		{
			if (fileSource == null && applicationSource == null) return new IPageSource[0];
			bool isReady = true;
			while (!allowPaging && isReady) allowPaging = !LoadPageBlocks(out isReady);
			return isReady ? pageRecords.ToArray() : null;
		}

		public IPageSource[] GetPages() { return GetAllPages(); }

		/// <summary>
		/// Moves the window onto its first pages and returns them.
		/// </summary>
		public IPageSource[] GetVisiblePages()
		{
			if (fileSource == null && applicationSource == null) return new IPageSource[0];
			bool isReady;
			ShiftPages(windowPages, out isReady);
			return isReady ? cachedPages.ToArray() : null;
		}

		public IPageSource[] GetPagesWindow() { return GetVisiblePages(); }
		public IPageSource[] GetResolvedPages() { return GetVisiblePages(); }
		public IPageSource[] GetActivePages() { return GetVisiblePages(); }
		public IPageSource[] GetSelectedPages() { return GetVisiblePages(); }
		public IPageSource[] GetFilteredPages() { return GetVisiblePages(); }
		public IPageSource[] GetAllPages2() { return GetVisiblePages(); }

		/// <summary>
		/// A positive count moves the window forward over pages loaded as needed, keeping count pages; a
		/// negative count moves it back, no further than the first page, keeping at most the window
		/// size. Returns the signed number of pages moved. Holds the query's lock; the window's
		/// collection is changed on the dispatcher thread.
		/// </summary>
		public int ShiftPages(int count, out bool isReady)
		{
			isReady = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPages(count, out done)));
				isReady = done;
				return moved;
			}
			lock (this)
			{
				if (count > 0)
				{
					int start = GetNextPageIndex();
					while (start + count > pageRecords.Count && !allowPaging && isReady) allowPaging = !LoadPageBlocks(out isReady);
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

		public int ShiftWindowLocked(int count, out bool isReady) { return ShiftPages(count, out isReady); }
		public int ShiftWindowSynchronized(int count, out bool isReady) { return ShiftPages(count, out isReady); }
		public int ShiftPage(int count, out bool isReady) { return ShiftPages(count, out isReady); }
		public int ScrollSynchronized(int count, out bool isReady) { return ShiftPages(count, out isReady); }
		public int FetchPagesSynchronized(int count, out bool isReady) { return ShiftPages(count, out isReady); }
		public int ShiftPagesSynchronized(int count, out bool isReady) { return ShiftPages(count, out isReady); }
		public int ShiftPagesLocked(int count, out bool isReady) { return ShiftPages(count, out isReady); }
		public int LoadRange(int count, out bool isReady) { return ShiftPages(count, out isReady); }

		private int GetNextPageIndex()
		{
			if (!Dispatcher.CheckAccess()) return Dispatcher.Invoke(new Func<int>(GetNextPageIndex));
			if (cachedPages == null) cachedPages = new ObservableCollection<SortableItemList13>();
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
				SortableItemList13 page = new SortableItemList13();
				page.PageCount = 0;
				pageRecords.Add(page);
				cachedPages.Add(page);
			}
		}

		/// <summary>
		/// The records of the next page, after the given one, that are not deleted.
		/// </summary>
		private List<FileChangeItem> NextRecords(FileChangeItem last, out bool isReady)
		{
			List<FileChangeItem> records = new List<FileChangeItem>();
			if (!FileSystemSyncView.IsInitialized)
			{
				IEnumerable<SecurityEntryBase> files = FileTable.Execute(last, out isReady);
				if (isReady) records.AddRange(files.Where(d => !d.IsDeleted).Take(CurrentPageIndex).Cast<FileChangeItem>());
			}
			else
			{
				IEnumerable<ApplicationRecord> applications = FolderTable.Execute(last, out isReady);
				if (isReady)
				{
					try
					{
						records.AddRange(applications.Where(d => !d.IsDeleted).Take(CurrentPageIndex).Cast<FileChangeItem>());
					}
					catch
					{
						MessageBox.Show(StringResources.ForeignObjNullWarning);
					}
				}
			}
			return records;
		}

		/// <summary>
		/// Fetches up to the load's page count of pages, each starting after the last record of the page
		/// before, with their wrappers. True while every page came full and the page count is not
		/// reached; isReady false when the source gave no listing.
		/// </summary>
		private bool LoadNextPages(out bool isReady)
		{
			isReady = true;
			if ((FileSystemSyncView.IsInitialized && FolderTable == null) || (!FileSystemSyncView.IsInitialized && FileTable == null)) return false;
			if (pageRecords.Count == PageCount) return false;
			FileChangeItem last = pageRecords.Count > 0 ? pageRecords[pageRecords.Count - 1].ExtraSource : null;
			int block;
			for (block = 0; block < pagesPerLoad; block++)
			{
				List<FileChangeItem> records = NextRecords(last, out isReady);
				if (!isReady) return true;
				if (records.Count == 0) return false;
				SortableItemList13 page = new SortableItemList13();
				page.IsLoaded = true;
				page.PageCount = pageRecords.Count;
				last = records[records.Count - 1];
				InitializePage(page);
				FillPage(page, records);
				pageRecords.Add(page);
				page.ExtraSource = last;
				if (records.Count < pageSize) return false;
			}
			return block == pagesPerLoad && pageRecords.Count < maxPageCount;
		}

		/// <summary>
		/// LoadNextPages for pages that keep only their records; AddPage makes their wrappers when they
		/// are shown. The pages are made and added on the dispatcher thread.
		/// </summary>
		private bool LoadPageBlocks(out bool isReady)
		{
			isReady = true;
			if ((FileSystemSyncView.IsInitialized && FolderTable == null) || (!FileSystemSyncView.IsInitialized && FileTable == null)) return false;
			if (pageRecords.Count == PageCount) return false;
			FileChangeItem last = pageRecords.Count > 0 ? pageRecords[pageRecords.Count - 1].ExtraSource : null;
			int block;
			for (block = 0; block < pagesPerLoad; block++)
			{
				List<FileChangeItem> records = NextRecords(last, out isReady);
				if (!isReady) return true;
				if (records.Count == 0) return false;
				SortableItemList13 page = CreatePageBlock();
				if (!FileSystemSyncView.IsInitialized) heldRecords[page] = records;
				else page.SourceRecords = records.Cast<ApplicationRecord>().ToList();
				last = records[records.Count - 1];
				AddPageBlock(page);
				page.ExtraSource = last;
				if (records.Count < pageSize) return false;
			}
			return block == pagesPerLoad && pageRecords.Count < maxPageCount;
		}

		private SortableItemList13 CreatePageBlock()
		{
			if (!Dispatcher.CheckAccess()) return Dispatcher.Invoke(new Func<SortableItemList13>(CreatePageBlock));
			return new SortableItemList13();
		}

		private void AddPageBlock(SortableItemList13 page)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<SortableItemList13>(AddPageBlock), page);
				return;
			}
			page.PageCount = pageRecords.Count;
			InitializePage(page);
			pageRecords.Add(page);
		}

		private void InitializePage(SortableItemList13 page)
		{
			page.SortIndex = RootCount;
			page.PreviousDirections[RootCount] = Descending ? SortableItemList13.SortDirection.Descending : SortableItemList13.SortDirection.Ascending;
			page.ItemSelected = ActiveOptions;
			page.ViewState = this;
		}

		/// <summary>
		/// Makes the page's wrappers from its records (a pinned record keeps its cached wrapper; a hidden
		/// one gets its wrapper but stays off the page), marks the first and last, and shows the
		/// wrappers kept from the old pages on the first page.
		/// </summary>
		private void FillPage(SortableItemList13 page, IEnumerable<FileChangeItem> records)
		{
			EntityStore store = FileSystemSyncView.IsInitialized ? FolderTable : FileTable;
			foreach (FileChangeItem record in records)
			{
				FileChangeWrapper item;
				if (((RecordBase)record).IsPinned)
				{
					if (itemCache.TryGetValue(record.ID, out item)) item.Entity = record;
					else itemCache.Add(record.ID, item = new FileChangeWrapper(record));
				}
				else
					item = new FileChangeWrapper(record);
				item.page = page;
				item.EntityRepository = store;
				if (!item.IsRecordHidden) page.Items.Add(item);
			}
			if (page.Items.Count > 0)
			{
				page.CurrentItem = page.Items[0];
				page.DefaultItem = page.Items[page.Items.Count - 1];
			}
			if (page.PageCount == 0 && pendingItems != null)
			{
				page.SecondaryResults = pendingItems;
				foreach (FileChangeWrapper item in pendingItems)
					if (!item.IsRecordHidden && !page.Items.Contains(item)) page.Items.Add(item);
			}
		}

		/// <summary>
		/// Makes the wrappers of a page that kept only its records; a page is filled once.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded) return;
			SortableItemList13 list = page as SortableItemList13;
			list.IsLoaded = true;
			List<FileChangeItem> records = new List<FileChangeItem>();
			if (!FileSystemSyncView.IsInitialized)
			{
				List<FileChangeItem> held;
				if (!heldRecords.TryGetValue(list, out held)) return;
				records.AddRange(held);
			}
			else
			{
				if (list.SourceRecords == null) return;
				try
				{
					records.AddRange(list.SourceRecords.Cast<FileChangeItem>());
				}
				catch
				{
					MessageBox.Show(StringResources.ForeignObjNullWarning);
				}
			}
			FillPage(list, records);
		}
		#endregion
	}
}
