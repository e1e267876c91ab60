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
	/// FileListFilter's state and document members, which its files read and no file holds, written in the
	/// shape of its twin FileListView16 (the e-mail list over FileRecord29; this one pages the e-mail
	/// entries, FileEntry2, as RemoteItem items in EMailItem pages): the pages, the window and the waiting
	/// items, the paging sizes (the hidden ones under their names), the record source, the column nodes,
	/// and the IPagedDocument members, under the names the folder items and view models call them by.
	/// </summary>
	public partial class FileListFilter
	{
		private ObservableCollection<EMailItem> pages;
		private ObservableCollection<EMailItem> windowPages;
		private ObservableCollection<RemoteItem> items = null;

		/// <summary>
		/// The pages one load fetches, the number of records on a page (a shorter page is the last), and
		/// the page count the loads stop at.
		/// </summary>
		private int __76946864 = 3;
		private int __867230143 = 10;
		private int __1359961684 = 0;

		private int windowSize = 3;
		private List<WeakReference> observers = new List<WeakReference>();
		private int itemTotal = 0;
		private List<FileNode> nodes = null;
		private FileNode rootNode = null;
		private IEnumerable<FileEntry2> entrySource = null;
		private EMailItem currentPage = null;
		private bool allLoaded = false;
		private FilterCriterion[] slots = null;
		private static string sharedTitle;

		public FilterExpression PendingFilter = null;

		public FileListFilter()
		{
			Title11 = "FileSys";
			Name = "FileEMail " + Resources.StringResources.Table;
			SortField = "FileEMail";
			EMailItem.Reset();
			pages = new ObservableCollection<EMailItem>();
		}

		public string Title11 { get { return (string)GetValue(Title11Property); } set { SetValue(Title11Property, value); } }
		public string Name { get { return (string)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }
		public string SortField { get { return (string)GetValue(SortFieldProperty); } set { SetValue(SortFieldProperty, value); } }

		/// <summary>
		/// The folder whose messages the pages show.
		/// </summary>
		public Folder Folder { get; set; }

		#region Paging sizes
		public int CurrentPageIndex { get { return __867230143; } set { __867230143 = value; } }

		/// <summary>
		/// The number of pages the window shows, under the names its callers use.
		/// </summary>
		public int Offset { get { return windowSize; } set { windowSize = value; } }
		public int VisiblePageCount { get { return windowSize; } set { windowSize = value; } }
		public int PageIndex { get { return windowSize; } set { windowSize = value; } }
		public int MinimumRows { get { return windowSize; } set { windowSize = value; } }
		public int PageSize { get { return windowSize; } set { windowSize = value; } }

		/// <summary>
		/// The number of pages one load fetches.
		/// </summary>
		public int WindowSize { get { return __76946864; } set { __76946864 = value; } }
		public int PageWindowSize { get { return __76946864; } set { __76946864 = value; } }
		public int VisibleCount { get { return __76946864; } set { __76946864 = value; } }
		public int InitialPageSize { get { return __76946864; } set { __76946864 = value; } }
		public int RequestedPage { get { return __76946864; } set { __76946864 = value; } }

		public List<WeakReference> Observers { get { return observers; } set { } }

		public int ItemCount { get { return itemTotal; } }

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
				__1359961684 = value;
			}
		}

		/// <summary>
		/// The sort direction new pages are shown in.
		/// </summary>
		public bool Descending { get { return (bool)GetValue(DescendingProperty); } set { } }

		public bool IsDirty { get { return false; } }

		public int RootCount { get { return rootNode == null ? 0 : rootNode.Priority; } }
		#endregion

		#region Records and nodes
		/// <summary>
		/// The e-mail entries the view pages, under the names the folder items and view models hand
		/// them in by.
		/// </summary>
		public IEnumerable<FileEntry2> DataItems { get { return entrySource; } set { entrySource = value; } }
		public IEnumerable<FileEntry2> ItemsSource { get { return entrySource; } set { entrySource = value; } }
		public IEnumerable<FileEntry2> ItemSource { get { return entrySource; } set { entrySource = value; } }
		public IEnumerable<FileEntry2> FileEntries { get { return entrySource; } set { entrySource = value; } }

		/// <summary>
		/// The query of the current node (of the top node when none is current) over the entries; each
		/// read sets its source again, to the entries handed in or to the context's.
		/// </summary>
		public FileQueryBase<FileEntry2> DataSource
		{
			get
			{
				FileQueryBase<FileEntry2> query = (rootNode != null ? rootNode.Query : SortedItems.First().Query) as FileQueryBase<FileEntry2>;
				query.Source = entrySource ?? FileSystemVShellDataContext.Instance.Source<FileEntry2>();
				return query;
			}
		}

		/// <summary>
		/// Builds the column nodes. Each query is paired with the column that sorts on the member the
		/// query orders by (the columns' members are those of the FileListView16/FileListView10 columns
		/// they derive from); the key node (FileID, Label) is kept out of the list and handed to the
		/// projection query, paired with the archive column as FileListView10 pairs its pass-through.
		/// </summary>
		public void BuildNodes(bool includeCurrentTable = false)
		{
			nodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			string[] key = new string[] { "FileID" };
			keyNodes.Add(new FileNode(new SortedQuery<FileEntry2>(new string[0]), new BaseRule<FileEntry2>(false, false, false), 0));
			nodes.Add(new FileNode(new PathSortQuery<FileEntry2>(key), new ArchiveShellMenu<FileEntry2>(true, false, false), 0));
			nodes.Add(new FileNode(new TimestampOrderedQuery<FileEntry2>(key), new CloseViewCommand<FileEntry2>(true, false, false), 1));
			nodes.Add(new FileNode(new NameOrderedQuery<FileEntry2>(key), new CompactSortOrder<FileEntry2>(true, false, false), 2));
			nodes.Add(new FileNode(new NameSortQuery<FileEntry2>(key), new CopyCommand<FileEntry2>(true, false, false), 3));
			nodes.Add(new FileNode(new TertiarySortQuery<FileEntry2>(key), new CutCommand<FileEntry2>(true, false, false), 4));
			nodes.Add(new FileNode(new PlainFilter<FileEntry2>(key), new DefaultColumnSet<FileEntry2>(true, false, false), 5));
			nodes.Add(new FileNode(new FlagKeyFileQuery<FileEntry2>(key), new DocumentCommandSet<FileEntry2>(true, false, false), 6));
			nodes.Add(new FileNode(new DateOrderedQuery<FileEntry2>(key), new EmailRule<FileEntry2>(true, false, false), 7));
			nodes.Add(new FileNode(new DefaultQuery<FileEntry2>(key), new FolderShellMenu<FileEntry2>(true, false, false), 8));
			nodes.Add(new FileNode(new IntKeyFileQuery<FileEntry2>(key), new HelpCommand<FileEntry2>(true, false, false), 9));
			nodes.Add(new FileNode(new OtherFlagKeyFileQuery<FileEntry2>(key), new NotEmptyRule<FileEntry2>(true, false, false), 10));
			nodes.Add(new FileNode(new SecondarySortedQuery<FileEntry2>(key), new ReadOnlyColumnSet<FileEntry2>(true, false, false), 11));
			nodes.Add(new FileNode(new FirstFlagSortQuery<FileEntry2>(key), new WindowCommandSet<FileEntry2>(true, false, false), 12));
			nodes.Add(new FileNode(new IdentityProjectionQuery<FileEntry2>(keyNodes.ToArray()), new AuditRule<FileEntry2>(false, false, false), 13));
			if (includeCurrentTable)
				nodes.Add(new FileNode(new FileListView10.NullFilter(keyNodes.ToArray()), new CurrentTableNode<FileEntry2>(), 14));
		}

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodes == null) BuildNodes(false);
				return nodes.OrderByDescending(d => d.Priority);
			}
		}

		public FileNode CurrentItem { get { return rootNode; } set { rootNode = value; } }
		#endregion

		#region Filter and mode
		public FilterCriterion[] Slots
		{
			get
			{
				if (slots == null) slots = new FilterCriterion[0];
				return slots;
			}
		}

		public Action Changed { get; set; }

		public void Flush()
		{
			Mode = null;
			if (Changed != null) Changed();
		}

		public string Title
		{
			get { return DataSource.FilterPath; }
			set { DataSource.FilterPath = value; }
		}

		/// <summary>
		/// Setting the mode reloads the view under it and drops the pages loaded before; clearing it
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
		/// The filter's text is folded into the shared title with the AND format.
		/// </summary>
		public string GetKeyFor(FilterExpression filter)
		{
			sharedFilter = filter;
			string text = FileListView10.FileQueryBase<FileEntry2>.BuildCombinedFilter(filter);
			sharedTitle = string.IsNullOrEmpty(sharedTitle) ? text : string.Format(new AndOperator().Format, sharedTitle, text);
			return sharedTitle;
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
				IFileEntry entry = (IFileEntry)record;
				RemoteItem item;
				if (record.Change == ChangeKind.Added) item = new RemoteItem(entry);
				else if (!entryCache.TryGetValue(entry.Label, out item)) continue;
				entryCache[entry.Label] = item;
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
		public ObservableCollection<EMailItem> Pages { get { return pages; } set { pages = value; } }

		/// <summary>
		/// The window of pages shown.
		/// </summary>
		public ObservableCollection<EMailItem> LoadedPages { get { return windowPages; } set { windowPages = value; } }
		public ObservableCollection<EMailItem> VisiblePages { get { return windowPages; } set { windowPages = value; } }
		public ObservableCollection<EMailItem> CurrentItems { get { return windowPages; } set { windowPages = value; } }

		public bool CanUndo
		{
			get
			{
				return pages != null && pages.Count != 0 && windowPages != null
					&& (!allLoaded || (windowPages.Count != 0 && windowPages[windowPages.Count - 1].PageCount != pages.Count - 1));
			}
		}

		public bool CanRedo
		{
			get
			{
				if (pages == null || pages.Count == 0 || (allLoaded && pages.Count < windowSize) || windowPages == null || windowPages.Count == 0) return false;
				return windowPages[0].PageCount > 0;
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
		/// Counts the entries under the filter and sets the page count from the page size; with no
		/// filter and no entries one empty page stands for the view.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ResetPages();
			DataSource.ApplyFilter(filter);
			itemTotal = DataSource.CountItems();
			int count = itemTotal;
			if (filter == null && itemTotal == 0)
			{
				EMailItem page = new EMailItem();
				page.PageCount = 0;
				pages.Add(page);
				count = 1;
			}
			allLoaded = CurrentPageIndex >= count;
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}

		/// <summary>
		/// Before the sync view is initialized, the items of unpinned entries on the old pages wait for
		/// the first new page.
		/// </summary>
		public void ResetPages()
		{
			EMailItem.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (items == null) items = new ObservableCollection<RemoteItem>();
				else items.Clear();
				foreach (EMailItem page in pages)
					foreach (RemoteItem item in page.Items.Where(d => d.DataContext != null && !((RecordBase)d.DataContext).IsPinned).ToArray())
						if (!items.Contains(item)) items.Add(item);
			}
			pages.Clear();
			allLoaded = false;
			if (windowPages != null) windowPages.Clear();
			currentPage = null;
		}

		public IPageSource GetPage(int index)
		{
			return pages[index];
		}

		/// <summary>
		/// The page new items join; setting one moves the waiting items into it.
		/// </summary>
		public EMailItem CurrentPage
		{
			get { return currentPage; }
			set
			{
				currentPage = value;
				if (value == null) return;
				if (items != null)
				{
					foreach (RemoteItem item in items)
						if (!value.Items.Contains(item)) value.Items.Add(item);
					items = null;
				}
				value.PageVisibleIndex = PageIndex;
			}
		}

		public IPageSource LastPage { get { return currentPage; } }

		public IDocumentEntity[] GetDocuments()
		{
			if (entrySource == null) return new IDocumentEntity[0];
			bool isReady = true;
			while (!allLoaded && isReady) allLoaded = !LoadPages(out isReady);
			if (!isReady) return null;
			return pages.SelectMany(p => p.Items).ToArray();
		}

		public IPageSource[] GetAllPages()
		{
			if (entrySource == null) return new IPageSource[0];
			bool isReady = true;
			while (!allLoaded && isReady) allLoaded = !TryLoadPages(out isReady);
			return isReady ? pages.ToArray() : null;
		}

		public IPageSource[] GetVisiblePages()
		{
			if (entrySource == null) return new IPageSource[0];
			bool isReady;
			ShiftPagesLocked(windowSize, out isReady);
			return isReady ? windowPages.ToArray() : null;
		}

		public IPageSource[] GetCurrentPages() { return GetVisiblePages(); }

		/// <summary>
		/// A positive count moves the window forward over pages loaded as needed, keeping count pages; a
		/// negative count moves it back, no further than the first page, keeping at most the window
		/// size. Returns the signed number of pages moved. Holds the view's lock; the window's
		/// collection is changed on the dispatcher thread.
		/// </summary>
		public int ShiftPagesLocked(int count, out bool isReady)
		{
			isReady = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
				isReady = done;
				return moved;
			}
			lock (this)
			{
				if (count > 0)
				{
					int start = GetNextPageIndex();
					while (start + count > pages.Count && !allLoaded && isReady) allLoaded = !TryLoadPages(out isReady);
					if (!isReady) return 0;
					if (start + count > pages.Count) count = pages.Count - start;
					AppendWindow(start, count);
					return count;
				}
				int back = -count;
				int first = windowPages[0].PageCount;
				if (back > first) back = first;
				for (int index = first - 1; index >= first - back; index--) windowPages.Insert(0, pages[index]);
				while (windowPages.Count > windowSize) windowPages.RemoveAt(windowSize);
				return -back;
			}
		}

		public int ShiftWindowLocked(int count, out bool isReady) { return ShiftPagesLocked(count, out isReady); }
		public int MovePage(int count, out bool isReady) { return ShiftPagesLocked(count, out isReady); }

		private int GetNextPageIndex()
		{
			if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new CountProvider(GetNextPageIndex));
			if (windowPages == null) windowPages = new ObservableCollection<EMailItem>();
			else if (windowPages.Count > 0) return windowPages[windowPages.Count - 1].PageCount + 1;
			return 0;
		}

		private void AppendWindow(int start, int count)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new SelectionChangedHandler(AppendWindow), start, count);
				return;
			}
			for (int index = start; index < start + count; index++) windowPages.Add(pages[index]);
			while (count > 0 && windowPages.Count > count) windowPages.RemoveAt(0);
			if (pages.Count == 0)
			{
				EMailItem page = new EMailItem();
				page.PageCount = 0;
				pages.Add(page);
				windowPages.Add(page);
			}
		}
		#endregion
	}
}
