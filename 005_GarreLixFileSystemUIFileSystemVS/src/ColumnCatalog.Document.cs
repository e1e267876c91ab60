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
	/// ColumnCatalog's document part, in the shape of the family's paged views (FileListPanel,
	/// FileFilterCatalog): the paged list of the security domain records (DataRecord7; the domains of a
	/// file entry, FileEntry16, once the sync view is initialized, of a folder entry, FolderEntry3,
	/// before; their sets hold the domain rows, SecurityDomain2 and SecurityDomain) as record wrappers
	/// (ColumnEntry2) in ItemListModel pages, its column nodes and the IPagedDocument members, under the
	/// names its wrappers and their view models call them by.
	/// </summary>
	public partial class ColumnCatalog : DependencyObject, IPagedDocument
	{
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(ColumnCatalog), new UIPropertyMetadata(0));

		/// <summary>
		/// Shared by every ColumnCatalog, keyed by record name: a pinned record keeps one wrapper across
		/// reloads.
		/// </summary>
		private static Dictionary<string, ColumnEntry2> itemCache = new Dictionary<string, ColumnEntry2>();
		private static FilterExpression lastFilter = null;
		private static string joinedTitle;

		private int pageSize = 10;
		private int windowPages = 3;
		private int pagesPerLoad = 3;
		private List<WeakReference> subscribers = new List<WeakReference>();
		private int totalItems = 0;
		private int maxPageCount = 0;
		private ObservableCollection<ItemListModel> pageRecords;
		private ObservableCollection<ItemListModel> cachedPages;
		private List<FileNode> nodeList = null;
		private FileNode rootNode = null;
		private IEnumerable<SecurityDomain2> entrySource = null;
		private IEnumerable<SecurityDomain> folderSource = null;
		/// <summary>
		/// The records of each page that keeps only its records: the domain rows of either layout, which
		/// the page's FileEntry16/FolderEntry3 lists cannot hold.
		/// </summary>
		private Dictionary<ItemListModel, List<DataRecord7>> heldRecords = new Dictionary<ItemListModel, List<DataRecord7>>();
		private ObservableCollection<ColumnEntry2> pendingItems = null;
		private ItemListModel currentPage = null;
		private bool allowPaging = false;
		private Action filterChanged;
		private FilterCriterion[] filterSlots = null;

		public FilterExpression PendingFilter = null;
		public ItemFlaggedHandler ActiveOptions = null;

		public ColumnCatalog()
		{
			ItemListModel.Reset();
			pageRecords = new ObservableCollection<ItemListModel>();
		}

		#region Paging sizes
		/// <summary>
		/// The number of records on a page.
		/// </summary>
		public int CurrentPageIndex { get { return pageSize; } set { pageSize = value; } }
		public int ItemsPerPage { get { return pageSize; } set { pageSize = value; } }

		/// <summary>
		/// The number of pages the window shows.
		/// </summary>
		public int PageWindow { get { return windowPages; } set { windowPages = value; } }
		public int ViewportPages { get { return windowPages; } set { windowPages = value; } }

		/// <summary>
		/// The number of pages one load fetches.
		/// </summary>
		public int PrefetchDistance { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int PrefetchPages { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int PageStep { get { return pagesPerLoad; } set { pagesPerLoad = value; } }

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
		/// The file entries' domains, paged once the sync view is initialized.
		/// </summary>
		public IEnumerable<SecurityDomain2> CurrentEntities { get { return entrySource; } set { entrySource = value; } }
		public IEnumerable<SecurityDomain2> RemoteRecords { get { return entrySource; } set { entrySource = value; } }

		/// <summary>
		/// The folder entries' domains, paged before.
		/// </summary>
		public IEnumerable<SecurityDomain> CurrentRecords { get { return folderSource; } set { folderSource = value; } }
		public IEnumerable<SecurityDomain> LocalRecords { get { return folderSource; } set { folderSource = value; } }

		/// <summary>
		/// The query of the current node (of the top node when none is current) over the file entries'
		/// domains; each read sets its source again.
		/// </summary>
		public QueryOperatorBase<SecurityDomain2> EntryTable
		{
			get
			{
				QueryOperatorBase<SecurityDomain2> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as QueryOperatorBase<SecurityDomain2>;
				if (entrySource != null) query.Source = entrySource;
				else query.Source = FileSystemVShellDataContext.Instance.Source<SecurityDomain2>();
				return query;
			}
		}

		/// <summary>
		/// EntryTable for the folder entries' domains.
		/// </summary>
		public QueryOperatorBase<SecurityDomain> FolderTable
		{
			get
			{
				QueryOperatorBase<SecurityDomain> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as QueryOperatorBase<SecurityDomain>;
				if (folderSource != null) query.Source = folderSource;
				else query.Source = FileSystemVShellDataContext.Instance.Source<SecurityDomain>();
				return query;
			}
		}

		/// <summary>
		/// Builds the column nodes. The catalog holds one column, the name column (GroupID), which its
		/// key node (order 0, kept out of the list) and its name query sort by; its page, column
		/// selection and all-columns queries wait for the columns they order by.
		/// </summary>
		public void BuildColumns(bool loadDescriptions = false)
		{
			nodeList = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			if (FileSystemSyncView.IsInitialized)
			{
				keyNodes.Add(new FileNode(new NameFilteredQuery<SecurityDomain2>(new string[0]), new FileNameSortRule<SecurityDomain2>(false, false, false), 0));
				nodeList.Add(new FileNode(new NameSortQuery<SecurityDomain2>(new[] { "GroupID" }), new FileNameSortRule<SecurityDomain2>(true, false, false), 1));
			}
			else
			{
				keyNodes.Add(new FileNode(new NameFilteredQuery<SecurityDomain>(new string[0]), new FileNameSortRule<SecurityDomain>(false, false, false), 0));
				nodeList.Add(new FileNode(new NameSortQuery<SecurityDomain>(new[] { "GroupID" }), new FileNameSortRule<SecurityDomain>(true, false, false), 1));
			}
		}

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodeList == null) BuildColumns(false);
				return nodeList.OrderByDescending(d => d.Priority);
			}
		}

		public IOrderedEnumerable<FileNode> OrderedNodes { get { return SortedItems; } }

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
			get { return FileSystemSyncView.IsInitialized ? EntryTable.FilterPath : FolderTable.FilterPath; }
			set
			{
				if (FileSystemSyncView.IsInitialized) EntryTable.FilterPath = value;
				else FolderTable.FilterPath = value;
			}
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
			lastFilter = filter;
			string text = "";
			if (filter != null)
				filter.ToExpression(System.Linq.Expressions.Expression.Parameter(FileSystemSyncView.IsInitialized ? typeof(SecurityDomain2) : typeof(SecurityDomain), "d"), true, out text);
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
		/// The selection is detached from its wrapper's page around a load; as in the family's other
		/// views (Activate/Deactivate), the catalog has nothing to hold in between.
		/// </summary>
		public void OnAttached() { }
		public void OnDetached() { }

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
				DataRecord7 entry = (DataRecord7)(object)record;
				ColumnEntry2 item;
				if (record.Change == ChangeKind.Added) item = new ColumnEntry2(entry);
				else if (!itemCache.TryGetValue(entry.Name, out item)) continue;
				item.IsDirty = true;
				itemCache[entry.Name] = item;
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
		public ObservableCollection<ItemListModel> Pages { get { return pageRecords; } set { pageRecords = value; } }

		/// <summary>
		/// The window of pages shown.
		/// </summary>
		public ObservableCollection<ItemListModel> WindowPages { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<ItemListModel> VisiblePages { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<ItemListModel> SubGroups { get { return cachedPages; } set { cachedPages = value; } }

		public bool CanUndo
		{
			get
			{
				return pageRecords != null && pageRecords.Count != 0 && cachedPages != null
					&& (!allowPaging || (cachedPages.Count != 0 && cachedPages[cachedPages.Count - 1].PageCount != pageRecords.Count - 1));
			}
		}

		public bool CanRedo
		{
			get
			{
				if (pageRecords == null || pageRecords.Count == 0 || cachedPages == null || cachedPages.Count == 0 || (allowPaging && pageRecords.Count < windowPages)) return false;
				return cachedPages[0].PageCount > 0;
			}
		}

		public bool CanGoNext { get { return CanUndo; } }
		public bool CanGoPrevious { get { return CanRedo; } }

		public void Reload()
		{
			Reload(PendingFilter);
		}

		public void RefreshPages()
		{
			Reload();
		}

		/// <summary>
		/// Counts the records under the filter and sets the page count from the page size; with no
		/// filter and no records one empty page stands for the catalog.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ResetPages();
			if (FileSystemSyncView.IsInitialized)
			{
				EntryTable.ApplyFilter(filter);
				totalItems = EntryTable.CountItems();
			}
			else
			{
				FolderTable.ApplyFilter(filter);
				totalItems = FolderTable.CountItems();
			}
			int count = totalItems;
			if (filter == null && totalItems == 0)
			{
				ItemListModel page = new ItemListModel();
				page.PageCount = 0;
				pageRecords.Add(page);
				count = 1;
			}
			allowPaging = CurrentPageIndex >= count;
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}

		/// <summary>
		/// Before the sync view is initialized, the unpinned wrappers of the old pages are kept for the
		/// first new page.
		/// </summary>
		public void ResetPages()
		{
			ItemListModel.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (pendingItems == null) pendingItems = new ObservableCollection<ColumnEntry2>();
				else pendingItems.Clear();
				foreach (ItemListModel page in pageRecords)
					foreach (ColumnEntry2 item in page.Items.Where(d => !d.IsReady).ToArray())
						if (!pendingItems.Contains(item)) pendingItems.Add(item);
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

		public ItemListModel CurrentPage
		{
			get { return currentPage; }
			set
			{
				currentPage = value;
				if (value == null) return;
				if (pendingItems != null)
				{
					foreach (ColumnEntry2 item in pendingItems)
						if (!value.Items.Contains(item)) value.Items.Add(item);
					pendingItems = null;
				}
				value.SortColumn = RootCount;
			}
		}

		public IPageSource LastPage { get { return currentPage; } }

		public IDocumentEntity[] GetDocuments()
		{
			if (entrySource == null && folderSource == null) return new IDocumentEntity[0];
			bool isReady = true;
			while (!allowPaging && isReady) allowPaging = !LoadPages(true, out isReady);
			if (!isReady) return null;
			return pageRecords.SelectMany(p => p.Items).ToArray();
		}

		public IDocumentEntity[] GetLoadedItems() { return GetDocuments(); }

		public IPageSource[] GetAllPages()
		{
			if (entrySource == null && folderSource == null) return new IPageSource[0];
			bool isReady = true;
			while (!allowPaging && isReady) allowPaging = !LoadPages(false, out isReady);
			return isReady ? pageRecords.ToArray() : null;
		}

		public IPageSource[] GetPages() { return GetAllPages(); }

		public IPageSource[] GetVisiblePages()
		{
			if (entrySource == null && folderSource == null) return new IPageSource[0];
			bool isReady;
			ShiftWindowLocked(windowPages, out isReady);
			return isReady ? cachedPages.ToArray() : null;
		}

		public IPageSource[] FetchWindowPages() { return GetVisiblePages(); }

		/// <summary>
		/// A positive count moves the window forward over pages loaded as needed, keeping count pages; a
		/// negative count moves it back, no further than the first page, keeping at most the window
		/// size. Returns the signed number of pages moved. Holds the catalog's lock; the window's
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
					while (start + count > pageRecords.Count && !allowPaging && isReady) allowPaging = !LoadPages(false, out isReady);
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

		public int LoadWindow(int count, out bool isReady) { return ShiftWindowLocked(count, out isReady); }

		private int GetNextPageIndex()
		{
			if (!Dispatcher.CheckAccess()) return Dispatcher.Invoke(new Func<int>(GetNextPageIndex));
			if (cachedPages == null) cachedPages = new ObservableCollection<ItemListModel>();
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
				ItemListModel page = new ItemListModel();
				page.PageCount = 0;
				pageRecords.Add(page);
				cachedPages.Add(page);
			}
		}

		/// <summary>
		/// Fetches up to the load's page count of pages, each starting after the last record of the page
		/// before; with fill the pages get their wrappers at once, else they keep their records for
		/// AddPage. True while every page came full and the page count is not reached; isReady false
		/// when the source gave no listing.
		/// </summary>
		private bool LoadPages(bool fill, out bool isReady)
		{
			isReady = true;
			if (pageRecords.Count == PageCount) return false;
			DataRecord7 last = pageRecords.Count > 0 ? pageRecords[pageRecords.Count - 1].ViewOptions : null;
			int block;
			for (block = 0; block < pagesPerLoad; block++)
			{
				List<DataRecord7> records = new List<DataRecord7>();
				ItemListModel page = CreatePage();
				if (FileSystemSyncView.IsInitialized)
				{
					IEnumerable<SecurityDomain2> entries = EntryTable.Execute(last, out isReady);
					if (!isReady) return true;
					records.AddRange(entries.Where(d => !((RecordBase)(object)d).IsHidden).Take(CurrentPageIndex).Cast<DataRecord7>());
				}
				else
				{
					IEnumerable<SecurityDomain> entries = FolderTable.Execute(last, out isReady);
					if (!isReady) return true;
					records.AddRange(entries.Where(d => !((RecordBase)(object)d).IsHidden).Take(CurrentPageIndex).Cast<DataRecord7>());
				}
				if (records.Count == 0) return false;
				heldRecords[page] = records;
				last = records[records.Count - 1];
				AddPageToList(page);
				page.ViewOptions = last;
				if (fill) AddPage(page);
				if (records.Count < pageSize) return false;
			}
			return block == pagesPerLoad && pageRecords.Count < maxPageCount;
		}

		private ItemListModel CreatePage()
		{
			if (!Dispatcher.CheckAccess()) return Dispatcher.Invoke(new Func<ItemListModel>(CreatePage));
			return new ItemListModel();
		}

		private void AddPageToList(ItemListModel page)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<ItemListModel>(AddPageToList), page);
				return;
			}
			page.PageCount = pageRecords.Count;
			page.SortColumn = RootCount;
			page.SortStates[RootCount] = Descending ? ItemListModel.SortDirection.Descending : ItemListModel.SortDirection.Ascending;
			page.ItemAdded = ActiveOptions;
			page.Selection = this;
			pageRecords.Add(page);
		}

		/// <summary>
		/// Makes the wrappers of a page that kept only its records (a pinned record keeps its cached
		/// wrapper), marks the first and last, and shows the wrappers kept from the old pages on the
		/// first page; a page is filled once.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded) return;
			ItemListModel list = page as ItemListModel;
			list.IsLoaded = true;
			List<DataRecord7> records;
			if (!heldRecords.TryGetValue(list, out records)) return;
			EntitySource store = FileSystemSyncView.IsInitialized ? EntryTable : FolderTable;
			foreach (DataRecord7 record in records)
			{
				ColumnEntry2 item;
				if (((RecordBase)(object)record).IsPinned)
				{
					if (itemCache.TryGetValue(record.Name, out item)) item.Entity = record;
					else itemCache.Add(record.Name, item = new ColumnEntry2(record));
				}
				else
					item = new ColumnEntry2(record);
				item.page = list;
				item.DataSource = store;
				list.Items.Add(item);
			}
			if (list.Items.Count > 0)
			{
				list.HoverItem = list.Items[0];
				list.AnchorItem = list.Items[list.Items.Count - 1];
			}
			if (list.PageCount == 0 && pendingItems != null)
			{
				foreach (ColumnEntry2 item in pendingItems)
					if (!list.Items.Contains(item)) list.Items.Add(item);
			}
		}
		#endregion
	}
}
