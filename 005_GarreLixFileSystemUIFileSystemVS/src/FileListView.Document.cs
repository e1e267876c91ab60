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
	/// FileListView's document part, as the family's other views (FileListView8, FileListView13) hold theirs:
	/// the fields, paging and column nodes that its page loaders (FileListView.cs) read, its filter columns
	/// and the IPagedDocument members, over its audio stream records (AudioRecord) in SortableFileList pages
	/// of FileEntry4 items, under the names its hosts call them by.
	/// </summary>
	public partial class FileListView
	{
		private static FilterExpression rootFilter = null;
		private static string breadcrumbPath;

		private ObservableCollection<SortableFileList> loadedPages;
		private ObservableCollection<SortableFileList> currentPages;
		private Action invalidated;
		private int minItemsPerPage = 10;
		private int windowPages = 3;
		private int pageLimit = 3;
		private List<WeakReference> subscribers = new List<WeakReference>();
		private int totalItemCount = 0;
		private int maxPages = 0;
		private List<FileNode> nodeList = null;
		private FileNode rootNode = null;
		private FilterCriterion[] columns = null;
		private IEnumerable<AudioRecord> sourceRecords = null;
		private ObservableCollection<FileEntry4> sharedItems = null;
		private bool allFitOnOnePage = false;
		private bool allowSorting = false;
		private SortableFileList currentGroup = null;

		private FilterExpression currentFilter = null;
		/// <summary>
		/// The handler the pages are made with (InitializePage gives it to each page).
		/// </summary>
		public WindowResizedHandler CurrentFolder = null;

		public FileListView()
		{
			SortableFileList.Reset();
			loadedPages = new ObservableCollection<SortableFileList>();
		}

		#region Paging
		/// <summary>
		/// The number of records on a page.
		/// </summary>
		public int CurrentPageIndex { get { return minItemsPerPage; } set { minItemsPerPage = value; } }

		/// <summary>
		/// The number of pages the view shows at once; the hosts read and set it under each of these names.
		/// </summary>
		public int PageIndex { get { return windowPages; } set { windowPages = value; } }
		public int PageSize { get { return windowPages; } set { windowPages = value; } }
		public int StartIndex { get { return windowPages; } set { windowPages = value; } }
		public int Offset { get { return windowPages; } set { windowPages = value; } }
		public int VisiblePageCount { get { return windowPages; } set { windowPages = value; } }
		public int MinimumRows { get { return windowPages; } set { windowPages = value; } }

		/// <summary>
		/// The number of pages one load fetches.
		/// </summary>
		public int BatchSize { get { return pageLimit; } set { pageLimit = value; } }
		public int StartRecordNo { get { return pageLimit; } set { pageLimit = value; } }
		public int WindowSize { get { return pageLimit; } set { pageLimit = value; } }


		public List<WeakReference> Observers { get { return subscribers; } set { } }

		public int RootCount { get { return rootNode == null ? 0 : rootNode.Index; } }

		/// <summary>
		/// The sort column the page loaders give each page.
		/// </summary>
		private int PageNumber { get { return RootCount; } }

		public int ItemCount { get { return totalItemCount; } }

		/// <summary>
		/// Read on the dispatcher thread; a change is written to the dependency property only when it
		/// differs.
		/// </summary>
		public int PageCount
		{
			get
			{
				DispatcherOperationCallback read = v => (int)GetValue(PageCountProperty);
				return Dispatcher.CheckAccess() ? (int)read(null) : (int)Dispatcher.Invoke(read, new object[1]);
			}
			set
			{
				if (PageCount != value) SetValue(PageCountProperty, value);
				maxPages = value;
			}
		}

		/// <summary>
		/// The sort direction the pages are made with; it changes only through the dependency property.
		/// </summary>
		public bool IsAscending
		{
			get { return (bool)GetValue(IsAscendingProperty); }
			set { }
		}

		public bool IsDirty { get { return true; } }
		#endregion

		#region Records and query
		/// <summary>
		/// The records the view pages; with none set it pages every audio stream record (AudioRecord) of the catalogue.
		/// </summary>
		public IEnumerable<AudioRecord> DataItems { get { return sourceRecords; } set { sourceRecords = value; } }

		/// <summary>
		/// The hosts read the pages shown under this name, and set the records to page under it.
		/// </summary>
		public System.Collections.IEnumerable Items
		{
			get { return currentPages; }
			set { sourceRecords = (IEnumerable<AudioRecord>)value; }
		}

		/// <summary>
		/// The query of the current node (of the top node when none is current), over the view's records;
		/// each read sets its source again.
		/// </summary>
		private FileQueryBase<AudioRecord> RecordMapper { get { return DataSource; } }

		public FileQueryBase<AudioRecord> DataSource
		{
			get
			{
				FileQueryBase<AudioRecord> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as FileQueryBase<AudioRecord>;
				if (sourceRecords != null)
					query.Source = sourceRecords;
				else
					query.Source = FileSystemVShellDataContext.Instance.FileSystemItems.AsEnumerable().OfType<AudioRecord>();
				return query;
			}
		}

		/// <summary>
		/// Builds the column nodes. Each query is paired with the column that sorts on the member the
		/// query orders by; the filter columns read the nodes by position.
		/// </summary>
		public void BuildNodes(bool includeCurrentTable = false)
		{
			nodeList = new List<FileNode>();
			List<FileNode> baseNodes = new List<FileNode>();
			baseNodes.Add(new FileNode(new NameSortedFilter<AudioRecord>(new string[0]), new FileIdOrdering<AudioRecord>(false, false, false), 0));
			nodeList.Add(new FileNode(new DurationSortQuery<AudioRecord>(new[] { "FileID" }), new AudioLengthSortColumn<AudioRecord>(true, false, false), 0));
			nodeList.Add(new FileNode(new EmptyFlagQuery<AudioRecord>(new[] { "FileID" }), new TreeLayoutProvider<AudioRecord>(true, false, false), 1));
			nodeList.Add(new FileNode(new FlagOneQuery<AudioRecord>(new[] { "FileID" }), new DetailLayoutProvider<AudioRecord>(true, false, false), 2));
			nodeList.Add(new FileNode(new FlagSortedQuery<AudioRecord>(new[] { "FileID" }), new DefaultLayoutProvider<AudioRecord>(true, false, false), 3));
			nodeList.Add(new FileNode(new FlagThreeQuery<AudioRecord>(new[] { "FileID" }), new ExtendedTableSchema<AudioRecord>(true, false, false), 4));
			nodeList.Add(new FileNode(new FlagTwoQuery<AudioRecord>(new[] { "FileID" }), new HiddenLayoutProvider<AudioRecord>(true, false, false), 5));
			nodeList.Add(new FileNode(new IntKeyOrdering<AudioRecord>(new[] { "FileID" }), new SimpleColumnLayout<AudioRecord>(true, false, false), 6));
			nodeList.Add(new FileNode(new LabelSortQuery<AudioRecord>(new[] { "FileID" }), new AudioAuthorSortColumn<AudioRecord>(true, false, false), 7));
			nodeList.Add(new FileNode(new NameSortQuery<AudioRecord>(new[] { "FileID" }), new GenreCriterion<AudioRecord>(true, false, false), 8));
			nodeList.Add(new FileNode(new OrderedByKeyThree<AudioRecord>(new[] { "FileID" }), new ListLayoutProvider<AudioRecord>(true, false, false), 9));
			nodeList.Add(new FileNode(new OrderedByKeyTwo<AudioRecord>(new[] { "FileID" }), new GridLayoutProvider<AudioRecord>(true, false, false), 10));
			nodeList.Add(new FileNode(new ReadOnlyOrdering<AudioRecord>(new[] { "FileID" }), new DetailColumnLayout<AudioRecord>(true, false, false), 11));
			nodeList.Add(new FileNode(new StateSortedQuery<AudioRecord>(new[] { "FileID" }), new CompactLayoutProvider<AudioRecord>(true, false, false), 12));
			nodeList.Add(new FileNode(new NameFilteredQuery<AudioRecord>(baseNodes.ToArray()), new CloneableColumn<AudioRecord>(false, false, false), 13));
			if (includeCurrentTable)
				nodeList.Add(new FileNode(new EmptyFilterClause(baseNodes.ToArray()), new CurrentTableStep<AudioRecord>(), 14));
		}

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodeList == null) BuildNodes();
				return nodeList.OrderByDescending(d => d.Order);
			}
		}

		public FileNode CurrentItem { get { return rootNode; } set { rootNode = value; } }
		#endregion

		#region Filter columns
		public FilterCriterion[] Slots
		{
			get
			{
				if (columns == null)
					columns = new FilterCriterion[0];
				return columns;
			}
		}

		public Action Changed { get { return invalidated; } set { invalidated = value; } }

		public void Flush()
		{
			FilterCriterion.SuppressNotifications = true;
			foreach (FilterCriterion column in Slots)
			{
				column.FilterValue = "";
				column.SelectedRule = null;
				column.IsActive = true;
				column.IsEmpty = true;
			}
			FilterCriterion.SuppressNotifications = false;
			Mode = null;
			if (Changed != null) Changed();
		}

		#endregion

		#region Mode and pages
		public string Title
		{
			get { return DataSource.FilterPath; }
			set { DataSource.FilterPath = value; }
		}

		/// <summary>
		/// Setting the mode reloads the view under it and drops the pages loaded before.
		/// </summary>
		public FilterExpression Mode
		{
			get { return currentFilter; }
			set
			{
				currentFilter = value;
				Reload(value);
				if (value == null) Title = "";
			}
		}

		/// <summary>
		/// Each filter is folded into the shared breadcrumb with the AND format.
		/// </summary>
		public static FilterExpression RootFolder
		{
			get { return rootFilter; }
			set
			{
				rootFilter = value;
				string summary = FileListView10.FileQueryBase<AudioRecord>.BuildCombinedFilter(value);
				breadcrumbPath = string.IsNullOrEmpty(breadcrumbPath) ? summary : string.Format(new AndOperator().Format, breadcrumbPath, summary);
			}
		}

		public string GetKeyFor(FilterExpression filter)
		{
			RootFolder = filter;
			return breadcrumbPath;
		}

		public FileNode FindItem(string key)
		{
			return null;
		}

		public void Reload() { Reload(currentFilter); }

		/// <summary>
		/// Counts the records under the filter and sets the page count from the page size; with no
		/// filter and no records one empty page stands for the view.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ClearPages();
			DataSource.ApplyFilter(filter);
			totalItemCount = DataSource.CountItems();
			int count = totalItemCount;
			if (filter == null && totalItemCount == 0)
			{
				SortableFileList page = new SortableFileList();
				page.PageCount = 0;
				loadedPages.Add(page);
				count = 1;
			}
			allFitOnOnePage = CurrentPageIndex >= count;
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}

		public void Refresh()
		{
			DataSource.ApplyFilter(currentFilter);
		}

		/// <summary>
		/// Unless the sync view is initialized, the unpinned items of the old pages are kept to be shown
		/// on the first new page.
		/// </summary>
		public void ClearPages()
		{
			SortableFileList.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (sharedItems == null) sharedItems = new ObservableCollection<FileEntry4>();
				else sharedItems.Clear();
				foreach (SortableFileList page in loadedPages)
					foreach (FileEntry4 item in page.Items)
						if (!((RecordBase)item.DataContext).IsPinned && !sharedItems.Contains(item))
							sharedItems.Add(item);
			}
			loadedPages.Clear();
			allowSorting = false;
			if (currentPages != null) currentPages.Clear();
			currentGroup = null;
		}

		public IPageSource GetPage(int pageNumber)
		{
			return loadedPages[pageNumber];
		}

		public SortableFileList CurrentPage
		{
			get { return currentGroup; }
			set { currentGroup = value; }
		}

		public IPageSource LastPage { get { return currentGroup; } }

		public ObservableCollection<SortableFileList> LoadedPages { get { return loadedPages; } set { loadedPages = value; } }
		public ObservableCollection<SortableFileList> VisiblePages { get { return currentPages; } set { currentPages = value; } }


		/// <summary>
		/// Pages follow one another after the window while the loader has more, or while the window does
		/// not end on the last loaded page.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return !(loadedPages == null || loadedPages.Count == 0 || currentPages == null
					|| (allowSorting && (currentPages.Count == 0 || currentPages[currentPages.Count - 1].PageCount == loadedPages.Count - 1)));
			}
		}

		/// <summary>
		/// Pages come before the window while it does not start on the first page.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				return !(loadedPages == null || loadedPages.Count == 0 || (allowSorting && loadedPages.Count < windowPages)
					|| currentPages == null || currentPages.Count == 0 || currentPages[0].PageCount <= 0);
			}
		}

		public IDocumentEntity[] GetDocuments()
		{
			if (sourceRecords == null) return new IDocumentEntity[0];
			bool isListed = true;
			while (!allowSorting && isListed) allowSorting = !TryLoadPages(out isListed);
			if (!isListed) return null;
			return loadedPages.SelectMany(p => p.Items).ToArray();
		}

		public IPageSource[] GetAllPages()
		{
			if (sourceRecords == null) return new IPageSource[0];
			bool isListed = true;
			while (!allowSorting && isListed) allowSorting = !TryScanPages(out isListed);
			return isListed ? loadedPages.ToArray() : null;
		}

		public IPageSource[] GetVisiblePages()
		{
			if (sourceRecords == null) return new IPageSource[0];
			bool isListed;
			ShiftWindowLocked(windowPages, out isListed);
			return isListed ? currentPages.ToArray() : null;
		}

		public int ShiftPagesLocked(int count, out bool isListed)
		{
			return ShiftWindowLocked(count, out isListed);
		}

		public int MovePage(int count, out bool isListed)
		{
			return ShiftWindowLocked(count, out isListed);
		}

		public IPageSource[] GetCurrentPages()
		{
			return GetVisiblePages();
		}

		/// <summary>
		/// A positive count moves the window forward over pages loaded as needed, keeping count pages; a
		/// negative count moves it back, no further than the first page, keeping at most the window
		/// size. Returns the signed number of pages moved. Holds the view's lock; the window's collection
		/// is changed on the dispatcher thread.
		/// </summary>
		public int ShiftWindowLocked(int count, out bool isListed)
		{
			isListed = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
				isListed = done;
				return moved;
			}
			lock (this)
			{
				if (count > 0)
				{
					int start = GetNextPageIndex();
					while (start + count > loadedPages.Count && !allowSorting && isListed) allowSorting = !TryScanPages(out isListed);
					if (!isListed) return 0;
					if (start + count > loadedPages.Count) count = loadedPages.Count - start;
					AppendPages(start, count);
					return count;
				}
				count = -count;
				int first = currentPages[0].PageCount;
				if (count > first) count = first;
				for (int i = first - 1; i >= first - count; i--) currentPages.Insert(0, loadedPages[i]);
				while (currentPages.Count > windowPages) currentPages.RemoveAt(windowPages);
				return -count;
			}
		}

		private int GetNextPageIndex()
		{
			if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new CountProvider(GetNextPageIndex));
			if (currentPages == null) currentPages = new ObservableCollection<SortableFileList>();
			else if (currentPages.Count > 0) return currentPages[currentPages.Count - 1].PageCount + 1;
			return 0;
		}

		private void AppendPages(int first, int count)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new IndexChangedHandler(AppendPages), new object[] { first, count });
				return;
			}
			for (int i = first; i < first + count; i++) currentPages.Add(loadedPages[i]);
			while (count > 0 && currentPages.Count > count) currentPages.RemoveAt(0);
			if (loadedPages.Count == 0)
			{
				SortableFileList page = new SortableFileList();
				page.PageCount = 0;
				loadedPages.Add(page);
				currentPages.Add(page);
			}
		}

		/// <summary>
		/// Hands the records that changed to the view's observers: an added or changed record to the
		/// active page of each loaded host, a deleted one to the host.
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
				FileEntry4 item;
				if (record.State == ChangeKind.Added) item = CreateItem(entry);
				else if (!itemCache.TryGetValue(entry.Label, out item)) continue;
				itemCache[entry.Label] = item;
				bool isAdded = record.State == ChangeKind.Added, isChanged = record.State == ChangeKind.Changed, isDeleted = record.State == ChangeKind.Deleted;
				if (!(isAdded || isChanged || isDeleted)) continue;
				foreach (WeakReference observer in Observers)
				{
					PageHost host = observer.IsAlive ? observer.Target as PageHost : null;
					if (host == null || !host.IsLoaded) continue;
					if (isDeleted) host.RemoveItem(item);
					else if (host.ActivePage != null && host.ActivePage.IsLoaded) host.ActivePage.CommitItem(item, isAdded, isChanged);
				}
			}
		}

		#endregion


		public partial class SizeSortQuery<ItemType>
		{
			/// <summary>
			/// Orders the records by their size, in the pipeline of the view's other queries.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				return EnumerateOrdered(entry, FilterNames, d => ((IFileEntry)(d as AudioRecord)).FileSize, out succeeded);
			}
		}

		public partial class NullableFlagOrdering<ItemType>
		{
			protected string[] selectedNames = null;

			public NullableFlagOrdering(string[] names) { selectedNames = names; }

			public override IQueryCopy Clone()
			{
				return new NullableFlagOrdering<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
