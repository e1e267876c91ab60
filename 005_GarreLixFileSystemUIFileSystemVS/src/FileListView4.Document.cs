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
	/// FileListView4's document part, as the family's other views (FileListView8, FileListView13) hold
	/// theirs: the paged list of its custom application data records (FileEntry5) in StepSequencer pages
	/// of ItemRecord items, its column nodes, its filter columns and the IPagedDocument members, under
	/// the names its hosts and pieces call them by.
	/// </summary>
	public partial class FileListView4
	{
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView4), new UIPropertyMetadata(0));

		/// <summary>
		/// Shared by every FileListView4, keyed by label: a pinned record keeps one item across reloads.
		/// </summary>
		private static Dictionary<string, ItemRecord> itemCache = new Dictionary<string, ItemRecord>();
		private static FilterExpression rootFilter = null;
		private static string breadcrumbPath;

		private ObservableCollection<StepSequencer> allPages;
		private ObservableCollection<StepSequencer> currentPages;
		private Action invalidated;
		private int pageItems = 10;
		private int windowPages = 3;
		private int pageGap = 3;
		private List<WeakReference> subscribers = new List<WeakReference>();
		private int totalItemCount = 0;
		private int maxTotalPages = 0;
		private List<FileNode> nodeList = null;
		private FileNode rootNode = null;
		private FilterCriterion nameColumn = null;
		private FilterCriterion extColumn = null;
		private FilterCriterion modifiedColumn = null;
		private FilterCriterion[] columns = null;
		private IEnumerable<FileEntry5> sourceRecords = null;
		private ObservableCollection<ItemRecord> addedEntries = null;
		private bool allFitOnOnePage = false;
		private bool allowSorting = false;
		private StepSequencer currentGroup = null;

		public FilterExpression CurrentFolder = null;
		public ViewChangedHandler Source = null;

		public FileListView4()
		{
			StepSequencer.Reset();
			allPages = new ObservableCollection<StepSequencer>();
		}

		#region Paging
		/// <summary>
		/// The number of records on a page.
		/// </summary>
		public int CurrentPageIndex { get { return pageItems; } set { pageItems = value; } }

		/// <summary>
		/// The number of pages the view shows at once; the hosts read and set it under each of these names.
		/// </summary>
		public int PageIndex { get { return windowPages; } set { windowPages = value; } }
		public int PageSize { get { return windowPages; } set { windowPages = value; } }
		public int StartIndex { get { return windowPages; } set { windowPages = value; } }
		public int Offset { get { return windowPages; } set { windowPages = value; } }
		public int VisiblePageCount { get { return windowPages; } set { windowPages = value; } }

		/// <summary>
		/// The number of pages one load fetches.
		/// </summary>
		public int StartRecordNo { get { return pageGap; } set { pageGap = value; } }
		public int WindowSize { get { return pageGap; } set { pageGap = value; } }
		public int PageWindow { get { return pageGap; } set { pageGap = value; } }

		public List<WeakReference> Observers { get { return subscribers; } set { } }

		public int RootCount { get { return rootNode == null ? 0 : rootNode.Index; } }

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
				maxTotalPages = value;
			}
		}

		/// <summary>
		/// The sort direction the pages are made with.
		/// </summary>
		public bool IsAscending { get; set; } = true;

		public bool IsDirty { get { return true; } }
		#endregion

		#region Records and query
		/// <summary>
		/// The records the view pages; with none set it pages every FileEntry5 of the catalogue.
		/// </summary>
		public IEnumerable<FileEntry5> Items { get { return sourceRecords; } set { sourceRecords = value; } }
		public IEnumerable<FileEntry5> DataItems { get { return sourceRecords; } set { sourceRecords = value; } }
		public IEnumerable<FileEntry5> ItemsSource { get { return sourceRecords; } set { sourceRecords = value; } }

		/// <summary>
		/// The query of the current node (of the top node when none is current), over the view's records;
		/// each read sets its source again.
		/// </summary>
		public FileQueryBase<FileEntry5> DataSource
		{
			get
			{
				FileQueryBase<FileEntry5> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as FileQueryBase<FileEntry5>;
				if (sourceRecords != null)
					query.Source = sourceRecords;
				else
					query.Source = FileSystemVShellDataContext.Instance.FileSystemItems.AsEnumerable().OfType<FileEntry5>();
				return query;
			}
		}

		/// <summary>
		/// Builds the column nodes. Each query is paired with the column that sorts on the member the
		/// query orders by; the filter columns read the nodes by position.
		/// </summary>
		public void Load(bool includeCurrentTable = false)
		{
			nodeList = new List<FileNode>();
			List<FileNode> baseNodes = new List<FileNode>();
			baseNodes.Add(new FileNode(new SortByTextKeyView<FileEntry5>(new string[0]), new FileIdOrder<FileEntry5>(false, false, false), 0));
			nodeList.Add(new FileNode(new SortByTextKeyView<FileEntry5>(new[] { "FileID" }), new IconColumn<FileEntry5>(true, false, false), 0));
			nodeList.Add(new FileNode(new SortBySecondaryTextKeyView<FileEntry5>(new[] { "FileID" }), new SortOrderVariant4<FileEntry5>(true, false, false), 1));
			nodeList.Add(new FileNode(new ByTimestampQuery<FileEntry5>(new[] { "FileID" }), new ColumnBuilderTertiary<FileEntry5>(true, false, false, false), 2));
			nodeList.Add(new FileNode(new BySizeQuery<FileEntry5>(new[] { "FileID" }), new ColumnBuilderPrimary<FileEntry5>(true, false, false, false), 3));
			nodeList.Add(new FileNode(new ByDateQuery<FileEntry5>(new[] { "FileID" }), new ColumnBuilderSecondary<FileEntry5>(true, false, false, false), 4));
			nodeList.Add(new FileNode(new ReadOnlySortQuery<FileEntry5>(new[] { "FileID" }), new PermissionColumn<FileEntry5>(true, false, false), 5));
			nodeList.Add(new FileNode(new IndexSortQuery<FileEntry5>(new[] { "FileID" }), new LinkColumn<FileEntry5>(true, false, false), 6));
			nodeList.Add(new FileNode(new StringOrderQuery<FileEntry5>(new[] { "FileID" }), new CompactMenu<FileEntry5>(true, false, false), 7));
			nodeList.Add(new FileNode(new NullableSortQuery<FileEntry5>(new[] { "FileID" }), new ExtraMenu<FileEntry5>(true, false, false), 8));
			nodeList.Add(new FileNode(new FlagOrderedQueryA<FileEntry5>(new[] { "FileID" }), new ChecksumColumn<FileEntry5>(true, false, false), 9));
			nodeList.Add(new FileNode(new FlagOrderedQueryB<FileEntry5>(new[] { "FileID" }), new AdvancedMenu<FileEntry5>(true, false, false), 10));
			nodeList.Add(new FileNode(new FlagOrderedQueryD<FileEntry5>(new[] { "FileID" }), new GridLayoutSetB<FileEntry5>(true, false, false, false), 11));
			nodeList.Add(new FileNode(new ArchivedFileQuery<FileEntry5>(new[] { "FileID" }), new GridLayoutSetC<FileEntry5>(true, false, false, false), 12));
			nodeList.Add(new FileNode(new SharedFileQuery<FileEntry5>(new[] { "FileID" }), new GridLayoutSetD<FileEntry5>(true, false, false, false), 13));
			nodeList.Add(new FileNode(new FlagFirstQuery<FileEntry5>(new[] { "FileID" }), new GridLayoutSetE<FileEntry5>(true, false, false, false), 14));
			nodeList.Add(new FileNode(new SecondFlagFirstQuery<FileEntry5>(new[] { "FileID" }), new GridLayoutSetF<FileEntry5>(true, false, false, false), 15));
			nodeList.Add(new FileNode(new ThirdFlagFirstQuery<FileEntry5>(new[] { "FileID" }), new GridLayoutSetG<FileEntry5>(true, false, false, false), 16));
			nodeList.Add(new FileNode(new SecondaryFlagOrderQuery<FileEntry5>(new[] { "FileID" }), new DefaultMenu<FileEntry5>(true, false, false), 17));
			nodeList.Add(new FileNode(new FilteredQuery<FileEntry5>(baseNodes.ToArray()), new CountColumn<FileEntry5>(false, false, false), 18));
			if (includeCurrentTable)
				nodeList.Add(new FileNode(new FileListView10.NullFilter(baseNodes.ToArray()), new CurrentTableFilter<FileEntry5>(), 19));
		}

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodeList == null) Load();
				return nodeList.OrderByDescending(d => d.Order);
			}
		}

		public FileNode CurrentItem { get { return rootNode; } set { rootNode = value; } }
		#endregion

		#region Filter columns
		public FilterCriterion NameColumn
		{
			get
			{
				if (nameColumn == null)
				{
					nameColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), nodeList[0]);
					nameColumn.DataType = "String";
					nameColumn.ValueChanged = OnColumnChanged;
					nameColumn.Rules = QueryParser.textOperators;
				}
				return nameColumn;
			}
		}

		public FilterCriterion ExtColumn
		{
			get
			{
				if (extColumn == null)
				{
					extColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), nodeList[1]);
					extColumn.DataType = "String";
					extColumn.ValueChanged = OnColumnChanged;
					extColumn.Rules = QueryParser.textOperators;
				}
				return extColumn;
			}
		}

		public FilterCriterion ModifiedColumn
		{
			get
			{
				if (modifiedColumn == null)
				{
					modifiedColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), nodeList[2]);
					modifiedColumn.DataType = "DateTime";
					modifiedColumn.ValueChanged = OnColumnChanged;
					modifiedColumn.Rules = QueryParser.rangeOperators;
				}
				return modifiedColumn;
			}
		}

		public FilterCriterion[] Slots
		{
			get
			{
				if (columns == null)
					columns = new FilterCriterion[] { NameColumn, ExtColumn, ModifiedColumn };
				return columns;
			}
		}

		public Action Changed { get { return invalidated; } set { invalidated = value; } }

		/// <summary>
		/// Parses the active, non-empty columns' filter text, joined with AND, into a new filter root
		/// and makes it the mode; with no such column the mode is cleared. Changed is raised either way.
		/// </summary>
		private void UpdateFilter()
		{
			string filterText = "";
			foreach (FilterCriterion column in Slots)
				if (column.IsActive && !column.IsEmpty)
					filterText += column.FilterExpression + " && ";
			if (!string.IsNullOrWhiteSpace(filterText))
			{
				filterText = filterText.TrimEnd(" &".ToCharArray());
				FileIdQueryNode criteria = new FileIdQueryNode();
				FilterExpression current = criteria;
				List<QueryToken> parsed = null;
				QueryToken root = new RootToken();
				int position = 0, consumed = 0, errorPosition;
				QueryParser.SkipWhitespace(0, filterText, null, true, ref consumed);
				position += consumed;
				QueryToken.Mode = QueryToken.ParseMode.Strict;
				bool failed = false;
				while (position < filterText.Length && !failed && current != null)
				{
					if (current.ParseToken(position, filterText, root, out consumed, out parsed, out errorPosition))
					{
						position = parsed[parsed.Count - 1].Offset + consumed;
						current = parsed[0].Successor;
					}
					else
					{
						failed = true;
						criteria = null;
					}
				}
				if (criteria != null && current == criteria && criteria.IsActive)
				{
					if (Mode != null) DataSource.RemoveFilter(Mode);
					Mode = criteria;
				}
			}
			else
				Mode = null;
			if (Changed != null) Changed();
		}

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

		/// <summary>
		/// A date column's value must parse as a date, or as two dates for a range rule; an invalid value
		/// marks the column inactive and shows the error text instead of filtering.
		/// </summary>
		private void OnColumnChanged(FilterCriterion column)
		{
			if (column == modifiedColumn)
			{
				DateTime date;
				if (string.IsNullOrWhiteSpace(column.FilterValue))
					column.IsActive = true;
				else if (column.SelectedRule == null || !column.SelectedRule.Options.Contains("range"))
					column.IsActive = DateTime.TryParse(column.FilterValue, out date);
				else
				{
					string[] parts = column.FilterValue.Split(',');
					column.IsActive = parts.Length == 2 && parts.All(part => DateTime.TryParse(part, out date));
				}
				column.Display = column.IsActive ? null : Resources.StringResources.QueryValueErrorMsgWord;
				if (!column.IsActive && !column.IsEmpty) return;
			}
			UpdateFilter();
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
			get { return CurrentFolder; }
			set
			{
				CurrentFolder = value;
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
				string summary = FileListView10.FileQueryBase<FileEntry5>.BuildCombinedFilter(value);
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

		public void Reload() { Reload(CurrentFolder); }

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
				StepSequencer page = new StepSequencer();
				page.PageCount = 0;
				allPages.Add(page);
				count = 1;
			}
			allFitOnOnePage = CurrentPageIndex >= count;
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}

		public void Refresh()
		{
			DataSource.ApplyFilter(CurrentFolder);
		}

		/// <summary>
		/// Unless the sync view is initialized, the unpinned items of the old pages are kept to be shown
		/// on the first new page.
		/// </summary>
		public void ClearPages()
		{
			StepSequencer.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (addedEntries == null) addedEntries = new ObservableCollection<ItemRecord>();
				else addedEntries.Clear();
				foreach (StepSequencer page in allPages)
					foreach (ItemRecord item in page.Items)
						if (!((RecordBase)item.Entity).IsPinned && !addedEntries.Contains(item))
							addedEntries.Add(item);
			}
			allPages.Clear();
			allowSorting = false;
			if (currentPages != null) currentPages.Clear();
			currentGroup = null;
		}

		public IPageSource GetPage(int pageNumber)
		{
			return allPages[pageNumber];
		}

		public StepSequencer CurrentPage
		{
			get { return currentGroup; }
			set { currentGroup = value; }
		}

		public IPageSource LastPage { get { return currentGroup; } }

		public ObservableCollection<StepSequencer> LoadedPages { get { return allPages; } set { allPages = value; } }
		public ObservableCollection<StepSequencer> VisiblePages { get { return currentPages; } set { currentPages = value; } }

		/// <summary>
		/// The pages the last LoadPage call loaded; the item iterator walks them.
		/// </summary>
		public IEnumerable<StepSequencer> LoadedGroups { get; set; }

		/// <summary>
		/// Pages follow one another after the window while the loader has more, or while the window does
		/// not end on the last loaded page.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return !(allPages == null || allPages.Count == 0 || currentPages == null
					|| (allowSorting && (currentPages.Count == 0 || currentPages[currentPages.Count - 1].PageCount == allPages.Count - 1)));
			}
		}

		/// <summary>
		/// Pages come before the window while it does not start on the first page.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				return !(allPages == null || allPages.Count == 0 || (allowSorting && allPages.Count < windowPages)
					|| currentPages == null || currentPages.Count == 0 || currentPages[0].PageCount <= 0);
			}
		}

		/// <summary>
		/// Every item of every page, loading the pages as the iteration reaches them.
		/// </summary>
		public IEnumerable<ItemRecord> AllItems
		{
			get { return new NestedItemsEnumerator(-2) { Owner = this }; }
		}

		/// <summary>
		/// Loads the next pages after the loaded ones into LoadedGroups; hasMore is false when the source
		/// gave none.
		/// </summary>
		public void LoadPage(StepSequencer after, out bool hasMore)
		{
			int first = allPages.Count;
			bool listed;
			allowSorting = !TryLoadPages(out listed);
			LoadedGroups = allPages.Skip(first).ToArray();
			hasMore = listed && allPages.Count > first;
		}

		public IDocumentEntity[] GetDocuments()
		{
			if (sourceRecords == null) return new IDocumentEntity[0];
			bool isListed = true;
			while (!allowSorting && isListed) allowSorting = !TryLoadPages(out isListed);
			if (!isListed) return null;
			return allPages.SelectMany(p => p.Items).ToArray();
		}

		public IPageSource[] GetAllPages()
		{
			if (sourceRecords == null) return new IPageSource[0];
			bool isListed = true;
			while (!allowSorting && isListed) allowSorting = !TryLoadMorePages(out isListed);
			return isListed ? allPages.ToArray() : null;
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
					while (start + count > allPages.Count && !allowSorting && isListed) allowSorting = !TryLoadMorePages(out isListed);
					if (!isListed) return 0;
					if (start + count > allPages.Count) count = allPages.Count - start;
					AppendPages(start, count);
					return count;
				}
				count = -count;
				int first = currentPages[0].PageCount;
				if (count > first) count = first;
				for (int i = first - 1; i >= first - count; i--) currentPages.Insert(0, allPages[i]);
				while (currentPages.Count > windowPages) currentPages.RemoveAt(windowPages);
				return -count;
			}
		}

		private int GetNextPageIndex()
		{
			if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new CountProvider(GetNextPageIndex));
			if (currentPages == null) currentPages = new ObservableCollection<StepSequencer>();
			else if (currentPages.Count > 0) return currentPages[currentPages.Count - 1].PageCount + 1;
			return 0;
		}

		private void AppendPages(int first, int count)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new RangeAction(AppendPages), new object[] { first, count });
				return;
			}
			for (int i = first; i < first + count; i++) currentPages.Add(allPages[i]);
			while (count > 0 && currentPages.Count > count) currentPages.RemoveAt(0);
			if (allPages.Count == 0)
			{
				StepSequencer page = new StepSequencer();
				page.PageCount = 0;
				allPages.Add(page);
				currentPages.Add(page);
			}
		}

		/// <summary>
		/// Fetches up to the load's page count of pages, each starting after the last record of the page
		/// before. True while every page came full and the page count is not reached; isListed false when
		/// the source gave no listing.
		/// </summary>
		private bool TryLoadPages(out bool isListed)
		{
			isListed = true;
			if (!FileSystemSyncView.IsInitialized && DataSource == null) return false;
			if (allPages.Count == PageCount) return false;
			IFileEntry last = allPages.Count > 0 ? allPages[allPages.Count - 1].SequenceRecord : null;
			int j;
			for (j = 0; j < pageGap; j++)
			{
				IEnumerable<FileEntry5> values = DataSource.Enumerate(last, out isListed);
				if (!isListed) return true;
				IFileEntry[] records = values.Take(CurrentPageIndex).Cast<IFileEntry>().ToArray();
				if (records.Length == 0) return false;
				StepSequencer page = new StepSequencer();
				page.IsLoaded = true;
				page.PageCount = allPages.Count;
				last = records[records.Length - 1];
				InitializePage(page);
				FillPage(page, records);
				allPages.Add(page);
				page.SequenceRecord = last;
				if (records.Length < pageItems) return false;
			}
			return j == pageGap && allPages.Count < maxTotalPages;
		}

		/// <summary>
		/// Like TryLoadPages, but the pages keep only their records; AddPage makes their items when they
		/// are shown.
		/// </summary>
		private bool TryLoadMorePages(out bool isListed)
		{
			isListed = true;
			if (!FileSystemSyncView.IsInitialized && DataSource == null) return false;
			if (allPages.Count == PageCount) return false;
			IFileEntry last = allPages.Count > 0 ? allPages[allPages.Count - 1].SequenceRecord : null;
			int j;
			for (j = 0; j < pageGap; j++)
			{
				StepSequencer page = CreatePage();
				IEnumerable<FileEntry5> values = DataSource.Enumerate(last, out isListed);
				if (!isListed) return true;
				values = values.Take(CurrentPageIndex);
				if (values.FirstOrDefault() == null) return false;
				page.ItemRecords = values;
				int count = 0;
				foreach (FileEntry5 record in values)
				{
					last = record;
					count++;
				}
				AddPage(page);
				page.SequenceRecord = last;
				if (count < pageItems) return false;
			}
			return j == pageGap && allPages.Count < maxTotalPages;
		}

		private StepSequencer CreatePage()
		{
			if (!Dispatcher.CheckAccess()) return (StepSequencer)Dispatcher.Invoke(new ItemGroupSelector(CreatePage));
			return new StepSequencer();
		}

		private void AddPage(StepSequencer page)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new ItemGroupAction(AddPage), new object[] { page });
				return;
			}
			page.PageCount = allPages.Count;
			InitializePage(page);
			allPages.Add(page);
		}

		private void InitializePage(StepSequencer page)
		{
			page.SelectedIndex = RootCount;
			page.previousStates[RootCount] = IsAscending ? StepSequencer.StepState.On : StepSequencer.StepState.Off;
			page.ItemAdded = Source;
			page.Options = this;
		}

		/// <summary>
		/// The item for the record under the label: its cached item, or a new one for the record the view's
		/// query holds under that label (kept in the cache); null when there is none.
		/// </summary>
		public ItemRecord Get(string label)
		{
			ItemRecord item;
			if (itemCache.TryGetValue(label, out item)) return item;
			FileEntry5 record = DataSource.Source.FirstOrDefault(r => ((IFileEntry)r).Label == label);
			if (record == null) return null;
			itemCache.Add(label, item = new ItemRecord(record));
			return item;
		}

		/// <summary>
		/// Makes the page's items from its records (a pinned record keeps its cached item) and shows the
		/// items kept from the old pages on the first page.
		/// </summary>
		private void FillPage(StepSequencer page, IEnumerable<IFileEntry> records)
		{
			foreach (IFileEntry record in records)
			{
				ItemRecord item;
				if (((RecordBase)record).IsPinned)
				{
					if (itemCache.TryGetValue(record.Label, out item)) item.Entity = record;
					else itemCache.Add(record.Label, item = new ItemRecord(record));
				}
				else
					item = new ItemRecord(record);
				item.page = page;
				page.Items.Add(item);
			}
			if (page.Items.Count > 0)
			{
				page.HeadItem = page.Items[0];
				page.TailItem = page.Items[page.Items.Count - 1];
			}
			if (page.PageCount == 0 && addedEntries != null)
			{
				page.BackupItems = addedEntries;
				foreach (ItemRecord item in addedEntries)
					if (!page.Items.Contains(item)) page.Items.Add(item);
			}
		}

		/// <summary>
		/// Makes the items of a page that kept only its records; a page is filled once.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded) return;
			StepSequencer group = page as StepSequencer;
			group.IsLoaded = true;
			if (group.ItemRecords == null) return;
			FillPage(group, group.ItemRecords.Cast<IFileEntry>().ToArray());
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
				ItemRecord item;
				if (record.State == ChangeKind.Added) item = new ItemRecord(entry);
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

		/// <summary>
		/// Only empties the shared item cache; the flag is not read.
		/// </summary>
		public void SetAutoSave(bool enabled)
		{
			itemCache.Clear();
		}

		/// <summary>
		/// The hosts bracket their loads with these; the view has nothing to hold back in between.
		/// </summary>
		public void BeginUpdate()
		{
		}

		public void EndUpdate()
		{
		}
		#endregion

		public partial class SortByTextKeyView<ItemType>
		{
			protected string[] TextSortNames = null;

			public SortByTextKeyView(string[] names) { TextSortNames = names; }

			public override IQueryCopy Clone()
			{
				return new SortByTextKeyView<ItemType>(TextSortNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
