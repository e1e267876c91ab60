using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// ColumnSorting's state, which its files read and no file holds, written in the shape of its twin
	/// FileSystemShellView (the same tables: the file-application records, DataRecord3, before the sync
	/// view is initialized, ArchiveRecord after): the pages and the window, the record sources and their
	/// providers, the paging sizes under the names its callers use, the column nodes, and the
	/// IPagedDocument members its files do not hold.
	/// </summary>
	public partial class ColumnSorting
	{
		private ObservableCollection<FileListModel> groups;
		private ObservableCollection<FileListModel> visibleGroups;
		private ObservableCollection<FileItem> orphanItems = null;
		private FileListModel currentPage = null;
		private bool isEndReached = false;
		private bool isPageFull = false;
		private IEnumerable<DataRecord3> entitySource = null;
		private IEnumerable<ArchiveRecord> fileSet = null;
		private int fetchThreshold = 10;
		private int pageThreshold = 3;
		private int pageWindow = 3;
		private int pageIndex = 0;
		private int lastPageCount = 0;
		private List<WeakReference> observers = new List<WeakReference>();
		private List<FileNode> nodes = null;
		private FileNode currentNode = null;
		private FilterCriterion[] criteria = null;
		private static string headerText;

		/// <summary>
		/// The handler each page passes its added items to.
		/// </summary>
		public ColorHandler Context = null;

		/// <summary>
		/// The filter the view is loaded under.
		/// </summary>
		public FilterExpression CurrentSelection = null;

		public ColumnSorting()
		{
			Title14 = "FileSys";
			Name = "FileCustomAudioHandler " + Resources.StringResources.Table;
			CustomHandler = "FileCustomAudioHandler";
			FileListModel.Reset();
			groups = new ObservableCollection<FileListModel>();
		}

		public string Title14 { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
		public string Name { get { return (string)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }

		public string CustomHandler
		{
			get
			{
				if (!Dispatcher.CheckAccess()) return (string)Dispatcher.Invoke(new DispatcherOperationCallback(v => GetValue(CustomHandlerProperty)), new object[] { null });
				return (string)GetValue(CustomHandlerProperty);
			}
			set { SetValue(CustomHandlerProperty, value); }
		}

		#region Paging sizes
		/// <summary>
		/// The number of records on a page; a fetch shorter than that is the last.
		/// </summary>
		public int CurrentPageIndex { get { return fetchThreshold; } set { fetchThreshold = value; } }

		/// <summary>
		/// The number of pages the window shows.
		/// </summary>
		public int PageIndex { get { return pageThreshold; } set { pageThreshold = value; } }

		/// <summary>
		/// The number of pages one fetch loads.
		/// </summary>
		public int PageWindow { get { return pageWindow; } set { pageWindow = value; } }

		public List<WeakReference> Observers { get { return observers; } set { } }

		/// <summary>
		/// The number of records under the current filter (Reload counts them).
		/// </summary>
		public int ItemCount { get { return pageIndex; } }

		/// <summary>
		/// Read on the dispatcher thread; a change is written to the dependency property only when it
		/// differs.
		/// </summary>
		public int PageCount
		{
			get
			{
				if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new DispatcherOperationCallback(v => GetValue(PageCountProperty)), new object[] { null });
				return (int)GetValue(PageCountProperty);
			}
			set
			{
				if (PageCount != value) SetValue(PageCountProperty, value);
				lastPageCount = value;
			}
		}

		/// <summary>
		/// The sort direction new pages get: ascending while set.
		/// </summary>
		public bool IsLoading { get { return (bool)GetValue(IsLoadingProperty); } set { } }

		public int CurrentLevel { get { return currentNode == null ? 0 : currentNode.Priority; } }

		public bool IsDirty { get { return false; } }
		#endregion

		#region Pages
		public ObservableCollection<FileListModel> Groups { get { return groups; } set { groups = value; } }

		/// <summary>
		/// The window of pages shown.
		/// </summary>
		public ObservableCollection<FileListModel> ActivePages { get { return visibleGroups; } set { visibleGroups = value; } }

		/// <summary>
		/// Pages come before the window while it does not start on the first page.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				if (groups == null || groups.Count == 0 || isEndReached && groups.Count < pageThreshold || visibleGroups == null || visibleGroups.Count == 0) return false;
				return visibleGroups[0].PageCount > 0;
			}
		}

		/// <summary>
		/// Pages follow the window while the fetch has more, or while the window does not end on the
		/// last loaded page.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return groups != null && groups.Count != 0 && visibleGroups != null
					&& (!isEndReached || (visibleGroups.Count != 0 && visibleGroups[visibleGroups.Count - 1].PageCount != groups.Count - 1));
			}
		}

		public void Reload()
		{
			Reload(CurrentSelection);
		}
		#endregion

		#region Records, providers and nodes
		/// <summary>
		/// The file-application records the view pages before the sync view is initialized.
		/// </summary>
		public IEnumerable<DataRecord3> ItemSet { get { return entitySource; } set { entitySource = value; } }

		/// <summary>
		/// The archive records it pages after.
		/// </summary>
		public IEnumerable<ArchiveRecord> FileLinks { get { return fileSet; } set { fileSet = value; } }

		/// <summary>
		/// The provider of the current node (of the top node when none is current) over the records;
		/// each read sets its source again, to the records handed in or to the context's.
		/// </summary>
		public PageFilter<DataRecord3> EntityProvider
		{
			get
			{
				PageFilter<DataRecord3> provider = (currentNode != null ? currentNode.Query : SortedItems.First().Query) as PageFilter<DataRecord3>;
				provider.Source = entitySource ?? FileSystemSyncView.DataContext.DataRecords;
				return provider;
			}
		}

		public PageFilter<ArchiveRecord> FileSource
		{
			get
			{
				PageFilter<ArchiveRecord> provider = (currentNode != null ? currentNode.Query : SortedItems.First().Query) as PageFilter<ArchiveRecord>;
				provider.Source = fileSet ?? FileSystemVShellDataContext.Default.ArchiveRecords;
				return provider;
			}
		}

		/// <summary>
		/// Builds the column nodes as the twin does; each query is paired with the column that sorts on
		/// the member the query orders by: the file key query (Label) with the file column (AppIdFlags),
		/// the child key query (_889596124) with the flag column (ChildFlags, a group), and, once the sync
		/// view is initialized, the item and group queries over the key nodes with the reference columns
		/// (DataProcApplicationRef, FileCustomAudioStreamRef). The query of the application column
		/// (Name2) and those of the weight and parameters columns are not among ColumnSorting's.
		/// </summary>
		public void BuildNodes(bool includeCurrentTable = false)
		{
			nodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			FileNode node;
			if (FileSystemSyncView.IsInitialized)
			{
				node = new FileNode(new FileIdKeySpec<ArchiveRecord>(new string[] { "ApplicationID" }), new AppIdFlags<ArchiveRecord>(false, false, false), 1);
				nodes.Add(node);
				keyNodes.Add(node);
				nodes.Add(new FileNode(new ChildKeySpec<ArchiveRecord>(new string[] { "ApplicationID", "FileID" }), new ChildFlags<ArchiveRecord>(true, true, false), 4, true));
				nodes.Add(new FileNode(new ItemsSpec<ArchiveRecord>(keyNodes.ToArray()), new DataProcApplicationRefNode<ArchiveRecord>(false, false, false), 5));
				nodes.Add(new FileNode(new GroupSpec<ArchiveRecord>(keyNodes.ToArray()), new ArchiveSort<ArchiveRecord>(false, false, false), 6));
				if (includeCurrentTable) nodes.Add(new FileNode(new NoFilter(keyNodes.ToArray()), new CurrentTableNode<ArchiveRecord>(), 7));
			}
			else
			{
				node = new FileNode(new FileIdKeySpec<DataRecord3>(new string[] { "ApplicationID" }), new AppIdFlags<DataRecord3>(false, false, false), 1);
				nodes.Add(node);
				keyNodes.Add(node);
				nodes.Add(new FileNode(new ChildKeySpec<DataRecord3>(new string[] { "ApplicationID", "FileID" }), new ChildFlags<DataRecord3>(true, true, false), 4, true));
			}
		}

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodes == null) BuildNodes(false);
				return nodes.OrderByDescending(d => d.Priority);
			}
		}

		public FileNode CurrentItem { get { return currentNode; } set { currentNode = value; } }
		#endregion

		#region Filter and mode
		public FilterCriterion[] Slots
		{
			get
			{
				if (criteria == null) criteria = new FilterCriterion[0];
				return criteria;
			}
		}

		public Action Changed { get; set; }

		public void Flush()
		{
			Mode = null;
			if (Changed != null) Changed();
		}

		/// <summary>
		/// The filter text of the live provider.
		/// </summary>
		public string Title
		{
			get { return FileSystemSyncView.IsInitialized ? FileSource.whereClause : EntityProvider.whereClause; }
			set
			{
				if (FileSystemSyncView.IsInitialized) FileSource.whereClause = value;
				else EntityProvider.whereClause = value;
			}
		}

		/// <summary>
		/// Setting the mode reloads the view under it and drops the pages loaded before; clearing it
		/// also clears the title.
		/// </summary>
		public FilterExpression Mode
		{
			get { return CurrentSelection; }
			set
			{
				CurrentSelection = value;
				Reload(value);
				if (value == null) Title = "";
			}
		}

		/// <summary>
		/// The filter is added to the records' shared filter and its text to the shared header with the
		/// AND format.
		/// </summary>
		public string GetKeyFor(FilterExpression filter)
		{
			lastFilter = filter;
			string text = FileSystemSyncView.IsInitialized ? PageFilter<ArchiveRecord>.ExtendFilter(filter) : PageFilter<DataRecord3>.ExtendFilter(filter);
			headerText = string.IsNullOrEmpty(headerText) ? text : string.Format(new AndOperator().Format, headerText, text);
			return headerText;
		}

		public FileNode FindItem(string key)
		{
			return null;
		}

		/// <summary>
		/// Hands the records that changed to the view's observers: an added or changed record to the
		/// active page of each active host, a deleted one to the host; a changed record with no item
		/// is skipped.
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
				DataRecord entry = (DataRecord)record;
				string key = entry.Name2 + ":" + entry.Label;
				FileItem item;
				if (record.Change == ChangeKind.Added) item = new FileItem(entry);
				else if (!itemCache.TryGetValue(key, out item)) continue;
				itemCache[key] = item;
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

		public abstract partial class PageFilter<ItemType>
		{
			/// <summary>
			/// The lambda parameter the key filters are built over when the query has no filter of its own.
			/// </summary>
			protected static ParameterExpression defaultParameter = null;

			/// <summary>
			/// The filter language's reading of a key text into the filter root.
			/// </summary>
			protected FilterExpression ResolveFilter(FilterExpression root, string text)
			{
				return ParseCriteria(root, text);
			}

			/// <summary>
			/// Filters source by the record's keys over the named columns and by the query's own filter: the
			/// expression for a query source, the compiled tests in memory; source as it is when neither filters.
			/// </summary>
			protected IEnumerable<ItemType> FilterByKeys(DataRecord record, string[] names, IEnumerable<ItemType> source, out bool success)
			{
				ParameterExpression parameter;
				if (filterExpression != null) parameter = filterExpression.Parameters[0];
				else
				{
					if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = defaultParameter;
				}
				Expression<Func<ItemType, bool>> filter;
				Func<ItemType, bool> predicate;
				BuildPredicate(record, names, parameter, out filter, out predicate, out success);
				if (!success) return null;
				Func<ItemType, bool> combined = null;
				if (filterExpression != null)
				{
					if (filter != null)
					{
						filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, filterExpression.Body), parameter);
						Func<ItemType, bool> keyPredicate = predicate;
						combined = item => keyPredicate(item) && compiledFilter(item);
					}
					else
					{
						filter = filterExpression;
						predicate = compiledFilter;
					}
				}
				if (filter != null)
				{
					if (source is IQueryable<ItemType>) source = ((IQueryable<ItemType>)source).Where(filter);
					else source = source.Where(combined ?? predicate);
				}
				return source;
			}
		}

		public partial class FileIdKeySpec<ItemType>
		{
			/// <summary>
			/// Orders by the file key (Label) in the context's direction, appends the context's successor
			/// and the sorts of the named columns not applied yet, and filters by the record's keys and the
			/// query's filter, as ChildKeySpec does with its key.
			/// </summary>
			public override IEnumerable<ItemType> Apply(DataRecord record, out bool success)
			{
				success = true;
				IEnumerable<ItemType> sorted;
				if (QueryContext.IsAscending)
					sorted = Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).OrderBy(d => d.Label) : Source.OrderBy(d => d.Label);
				else
					sorted = Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).OrderByDescending(d => d.Label) : Source.OrderByDescending(d => d.Label);
				if (QueryContext.Successor != null)
				{
					QueryContext.Successor.Sorter.ApplyTo<ItemType>(ref sorted, out success);
					if (!success) return null;
				}
				if (sortColumns != null && sortColumns.Length > 0)
				{
					FileNode[] applied = QueryContext.AppliedColumns;
					foreach (FileNode column in QueryContext.Columns.Where(node => sortColumns.Contains(node.Name)))
					{
						if (column.IsExcluded || (column.ColumnSource != null && column.ColumnSource.IsExcluded)) continue;
						if (applied.Any(a => a.Name == column.Name)) continue;
						AppendResult appended;
						column.Sorter.Append<ItemType>(ref sorted, new bool?(QueryContext.IsAscending), out appended, out success);
						if (!success) return null;
					}
				}
				return FilterByKeys(record, sortColumns, sorted, out success);
			}
		}
	}
}
