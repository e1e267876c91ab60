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
	/// FileColumns' document part, in the shape of its twin FileBrowserViewModel (the same browseable
	/// records: FileRecord31 once the sync view is initialized, FileEntry18 before) and of the file list
	/// views (FileListView10, whose columns FileColumns' columns are): the paged list of the browseable
	/// records as ActionArg items in ShellItemModel pages, its column nodes and the IPagedDocument
	/// members, under the names the folder items and view models call them by.
	/// </summary>
	public partial class FileColumns
	{
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(FileColumns), new UIPropertyMetadata(0));

		/// <summary>
		/// Shared by every FileColumns, keyed by label: a pinned record keeps one item across reloads.
		/// </summary>
		private static Dictionary<string, ActionArg> itemCache = new Dictionary<string, ActionArg>();
		private static string joinedTitle;

		private int pageSize = 10;
		private int windowPages = 3;
		private int pagesPerLoad = 3;
		private List<WeakReference> subscribers = new List<WeakReference>();
		private int totalItems = 0;
		private int maxPageCount = 0;
		private ObservableCollection<ShellItemModel> pageRecords;
		private ObservableCollection<ShellItemModel> cachedPages;
		private List<FileNode> nodeList = null;
		private FileNode rootNode = null;
		private IEnumerable<FileRecord31> browseableSource = null;
		private IEnumerable<FileEntry18> entrySource = null;
		private ObservableCollection<ActionArg> pendingItems = null;
		private ShellItemModel currentPage = null;
		private bool allowPaging = false;
		private Action filterChanged;
		private FilterCriterion[] filterSlots = null;

		public FilterExpression PendingFilter = null;
		public ItemSubmittedHandler ActiveOptions = null;

		public FileColumns()
		{
			ShellItemModel.Reset();
			pageRecords = new ObservableCollection<ShellItemModel>();
		}

		#region Paging sizes
		/// <summary>
		/// The number of records on a page.
		/// </summary>
		public int CurrentPageIndex { get { return pageSize; } set { pageSize = value; } }
		public int PageSize { get { return pageSize; } set { pageSize = value; } }
		public int __2107222399 { get { return pageSize; } set { pageSize = value; } }

		/// <summary>
		/// The number of pages the window shows.
		/// </summary>
		public int PageWindowSize { get { return windowPages; } set { windowPages = value; } }
		public int VisiblePageCount { get { return windowPages; } set { windowPages = value; } }
		public int PageIndex { get { return windowPages; } set { windowPages = value; } }
		public int _1032660142 { get { return windowPages; } set { windowPages = value; } }

		/// <summary>
		/// The number of pages one load fetches.
		/// </summary>
		public int PagesPerFetch { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int PageWindow { get { return pagesPerLoad; } set { pagesPerLoad = value; } }
		public int __1534159268 { get { return pagesPerLoad; } set { pagesPerLoad = value; } }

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
		/// The browseable records paged once the sync view is initialized, under the names the folder
		/// items hand them in by.
		/// </summary>
		public IEnumerable<FileRecord31> ItemSourceNodes { get { return browseableSource; } set { browseableSource = value; } }
		public IEnumerable<FileRecord31> ItemsSource { get { return browseableSource; } set { browseableSource = value; } }
		public IEnumerable<FileRecord31> ItemSource { get { return browseableSource; } set { browseableSource = value; } }
		public IEnumerable<FileRecord31> _310500694 { get { return browseableSource; } set { browseableSource = value; } }

		/// <summary>
		/// The browseable records paged before.
		/// </summary>
		public IEnumerable<FileEntry18> Records { get { return entrySource; } set { entrySource = value; } }

		/// <summary>
		/// The query of the current node (of the top node when none is current) over the records of the
		/// sync view's state; each read sets its source again.
		/// </summary>
		public QueryBase<IFileEntry> DataTable
		{
			get
			{
				QueryBase<IFileEntry> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as QueryBase<IFileEntry>;
				if (FileSystemSyncView.IsInitialized)
					query.Source = (browseableSource ?? FileSystemVShellDataContext.Instance.Source<FileRecord31>()).Cast<IFileEntry>();
				else
					query.Source = (entrySource ?? FileSystemVShellDataContext.Instance.Source<FileEntry18>()).Cast<IFileEntry>();
				return query;
			}
		}

		/// <summary>
		/// Builds the column nodes as FileListView10 does with the columns FileColumns' columns are:
		/// each query is paired with the column that sorts on the member the query orders by (DateQuery
		/// __2089201813 with SearchColumnLayout, SecondDateSortQuery _1879829469 with ExportMenuItem,
		/// LongQuery __1918805074 with MoveMenuItem, DateSortQuery2 _380215588 with FolderColumnLayout,
		/// SortedNameQueryB __208263238 with ThumbnailColumnLayout, SortedNameQueryC _575200213 with
		/// TileColumnLayout); the key node (FileID) is kept out of the list and handed to the column
		/// list query, paired with the archive column (ColumnEntry13).
		/// </summary>
		public void BuildNodes(bool includeCurrentTable = false)
		{
			nodeList = new List<FileNode>();
			List<FileNode> baseNodes = new List<FileNode>();
			baseNodes.Add(new FileNode(new NameSortQuery<IFileEntry>(new string[0]), new ColumnEntry01<IFileEntry>(false, false, false), 0));
			nodeList.Add(new FileNode(new DateQuery<IFileEntry>(new[] { "FileID" }), new SearchColumnLayout<IFileEntry>(true, false, false), 0));
			nodeList.Add(new FileNode(new SecondDateSortQuery<IFileEntry>(new[] { "FileID" }), new ExportMenuItem<IFileEntry>(true, false, false), 1));
			nodeList.Add(new FileNode(new LongQuery<IFileEntry>(new[] { "FileID" }), new MoveMenuItem<IFileEntry>(true, false, false), 2));
			nodeList.Add(new FileNode(new DateSortQuery2<IFileEntry>(new[] { "FileID" }), new FolderColumnLayout<IFileEntry>(true, false, false), 3));
			nodeList.Add(new FileNode(new SortedNameQueryB<IFileEntry>(new[] { "FileID" }), new ThumbnailColumnLayout<IFileEntry>(true, false, false), 4));
			nodeList.Add(new FileNode(new SortedNameQueryC<IFileEntry>(new[] { "FileID" }), new TileColumnLayout<IFileEntry>(true, false, false), 5));
			nodeList.Add(new FileNode(new NameListQuery<IFileEntry>(baseNodes.ToArray()), new ColumnEntry13<IFileEntry>(false, false, false), 6));
			if (includeCurrentTable)
				nodeList.Add(new FileNode(new FileListView10.NullFilter(baseNodes.ToArray()), new CurrentTableFilter<IFileEntry>(), 7));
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
				filter.ToExpression(System.Linq.Expressions.Expression.Parameter(typeof(IFileEntry), "d"), true, out text);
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
				IFileEntry entry = (IFileEntry)record;
				ActionArg item;
				if (record.Change == ChangeKind.Added) item = new ActionArg { Entity = entry };
				else if (!itemCache.TryGetValue(entry.Label, out item)) continue;
				itemCache[entry.Label] = item;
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
		public ObservableCollection<ShellItemModel> Pages { get { return pageRecords; } set { pageRecords = value; } }

		/// <summary>
		/// The window of pages shown.
		/// </summary>
		public ObservableCollection<ShellItemModel> VisiblePages { get { return cachedPages; } set { cachedPages = value; } }
		public ObservableCollection<ShellItemModel> LoadedPages { get { return cachedPages; } set { cachedPages = value; } }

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
				ShellItemModel page = new ShellItemModel();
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
			ShellItemModel.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (pendingItems == null) pendingItems = new ObservableCollection<ActionArg>();
				else pendingItems.Clear();
				foreach (ShellItemModel page in pageRecords)
					foreach (ActionArg item in page.Items.Where(d => d.Record != null && !d.Record.IsPinned).ToArray())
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

		public ShellItemModel CurrentPage
		{
			get { return currentPage; }
			set
			{
				currentPage = value;
				if (value == null) return;
				if (pendingItems != null)
				{
					foreach (ActionArg item in pendingItems)
						if (!value.Items.Contains(item)) value.Items.Add(item);
					pendingItems = null;
				}
				value.selectedIndex = RootCount;
			}
		}

		public IPageSource LastPage { get { return currentPage; } }

		public IDocumentEntity[] GetDocuments()
		{
			if (browseableSource == null && entrySource == null) return new IDocumentEntity[0];
			bool isReady = true;
			while (!allowPaging && isReady) allowPaging = !LoadPages(out isReady);
			if (!isReady) return null;
			return pageRecords.SelectMany(p => p.Items).ToArray();
		}

		public IPageSource[] GetAllPages()
		{
			if (browseableSource == null && entrySource == null) return new IPageSource[0];
			bool isReady = true;
			while (!allowPaging && isReady) allowPaging = !LoadPages(out isReady);
			return isReady ? pageRecords.ToArray() : null;
		}

		public IPageSource[] GetVisiblePages()
		{
			if (browseableSource == null && entrySource == null) return new IPageSource[0];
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

		public int ShiftPagesLocked(int count, out bool isReady) { return ShiftWindowLocked(count, out isReady); }

		private int GetNextPageIndex()
		{
			if (!Dispatcher.CheckAccess()) return Dispatcher.Invoke(new Func<int>(GetNextPageIndex));
			if (cachedPages == null) cachedPages = new ObservableCollection<ShellItemModel>();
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
				ShellItemModel page = new ShellItemModel();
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
			IFileEntry last = pageRecords.Count > 0 ? pageRecords[pageRecords.Count - 1].DataSource : null;
			int block;
			for (block = 0; block < pagesPerLoad; block++)
			{
				IEnumerable<IFileEntry> values = DataTable.Enumerate(last, out isReady);
				if (!isReady) return true;
				IFileEntry[] records = values.Where(d => !((RecordBase)d).IsHidden).Take(CurrentPageIndex).ToArray();
				if (records.Length == 0) return false;
				ShellItemModel page = CreatePage();
				last = records[records.Length - 1];
				FillPage(page, records);
				AddPageToList(page);
				page.DataSource = last;
				if (records.Length < pageSize) return false;
			}
			return block == pagesPerLoad && pageRecords.Count < maxPageCount;
		}

		private ShellItemModel CreatePage()
		{
			if (!Dispatcher.CheckAccess()) return Dispatcher.Invoke(new Func<ShellItemModel>(CreatePage));
			return new ShellItemModel();
		}

		private void AddPageToList(ShellItemModel page)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<ShellItemModel>(AddPageToList), page);
				return;
			}
			page.PageCount = pageRecords.Count;
			page.IsLoaded = true;
			page.selectedIndex = RootCount;
			page.secondaryStates[RootCount] = Descending ? ShellItemModel.ToggleState.On : ShellItemModel.ToggleState.Off;
			page.ItemAdded = ActiveOptions;
			page.Host = this;
			if (page.PageCount == 0 && pendingItems != null)
			{
				foreach (ActionArg item in pendingItems)
					if (!page.Items.Contains(item)) page.Items.Add(item);
			}
			pageRecords.Add(page);
		}

		private void FillPage(ShellItemModel page, IEnumerable<IFileEntry> records)
		{
			foreach (IFileEntry record in records)
			{
				ActionArg item;
				if (((RecordBase)record).IsPinned)
				{
					if (itemCache.TryGetValue(record.Label, out item)) item.Entity = record;
					else itemCache.Add(record.Label, item = new ActionArg { Entity = record });
				}
				else
					item = new ActionArg { Entity = record };
				page.Items.Add(item);
			}
			if (page.Items.Count > 0)
			{
				page.PrimaryItem = page.Items[0];
				page.SecondaryItem = page.Items[page.Items.Count - 1];
			}
		}

		/// <summary>
		/// Makes the items of a page that holds only its browseable records (Descriptors); a page is
		/// filled once.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded) return;
			ShellItemModel model = (ShellItemModel)page;
			model.IsLoaded = true;
			if (model.Descriptors != null) FillPage(model, model.Descriptors.Cast<IFileEntry>());
		}
		#endregion
	}
}
