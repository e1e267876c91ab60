using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paged list of a folder entry's access grants (FileSys.FolderEntryAccess rows) that
	/// FolderNode.FolderEntryItems, FileSystemViewModel.FolderEntryAccesses and FileEntry9.Entries
	/// load: the rows the record hands over (CurrentRecords, FileRecord4 before the sync view is
	/// initialized; CurrentEntities, AssocRecord after), filtered by Mode and cut into
	/// FolderEntryAccessItem pages of CurrentPageIndex rows (the family's page size), of which
	/// VisiblePages is the window of PageWindow pages that ShiftWindowLocked moves. Its items are
	/// PageChange entries, one per row name. The hub holds one (FileSystemSyncView.Current), to
	/// which the access views hand their changed entries.
	/// </summary>
	public class FolderEntryAccessList : DependencyObject, IPagedDocument
	{
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FolderEntryAccessList), new UIPropertyMetadata(0));

		private int pageSize = 50;
		private int windowSize = 20;
		private int pageStep = 20;
		private int itemTotal = 0;
		private List<WeakReference> observers = new List<WeakReference>();
		private IEnumerable<LockRecord> currentRecords = null;
		private IEnumerable<ScriptibleEntity> currentEntities = null;
		private List<PageRecord> rows = new List<PageRecord>();
		private Dictionary<string, PageChange> itemsByKey = new Dictionary<string, PageChange>();
		private ObservableCollection<FolderEntryAccessItem> pages = new ObservableCollection<FolderEntryAccessItem>();
		private ObservableCollection<FolderEntryAccessItem> windowPages = new ObservableCollection<FolderEntryAccessItem>();
		private List<FileNode> nodes = new List<FileNode>();
		private FileNode selectedNode = null;
		private FilterCriterion[] criteria = null;
		private FilterExpression filter = null;
		private readonly EntityRepository repository;

		public FolderEntryAccessList()
		{
			repository = new EntityRepository(this);
		}

		/// <summary>
		/// The page size.
		/// </summary>
		public int CurrentPageIndex
		{
			get { return pageSize; }
			set { pageSize = value; }
		}

		/// <summary>
		/// How many pages VisiblePages shows.
		/// </summary>
		public int PageWindow
		{
			get { return windowSize; }
			set { windowSize = value; }
		}

		public int PageStep
		{
			get { return pageStep; }
			set { pageStep = value; }
		}

		/// <summary>
		/// The grants of a record of the first generation (FileRecord4 rows).
		/// </summary>
		public IEnumerable<LockRecord> CurrentRecords
		{
			get { return currentRecords; }
			set { currentRecords = value; }
		}

		/// <summary>
		/// The grants of a record of the initialized sync view (AssocRecord rows); they stand before
		/// CurrentRecords when both are set.
		/// </summary>
		public IEnumerable<ScriptibleEntity> CurrentEntities
		{
			get { return currentEntities; }
			set { currentEntities = value; }
		}

		/// <summary>
		/// The rows a PageChange shows (FileRecord4 and AssocRecord are the page records).
		/// </summary>
		public IEnumerable<PageRecord> Records
		{
			get
			{
				if (currentEntities != null) return currentEntities.OfType<PageRecord>();
				if (currentRecords != null) return currentRecords.OfType<PageRecord>();
				return Enumerable.Empty<PageRecord>();
			}
		}

		public List<WeakReference> Observers
		{
			get { return observers; }
			set { }
		}

		public int ItemCount
		{
			get { return itemTotal; }
		}

		public int PageCount
		{
			get
			{
				if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke((DispatcherOperationCallback)(v => GetValue(PageCountProperty)), new object[] { null });
				return (int)GetValue(PageCountProperty);
			}
			set
			{
				if (PageCount != value) SetValue(PageCountProperty, value);
			}
		}

		public ObservableCollection<FolderEntryAccessItem> Pages
		{
			get { return pages; }
		}

		/// <summary>
		/// The window of pages that ShiftWindowLocked moves.
		/// </summary>
		public ObservableCollection<FolderEntryAccessItem> VisiblePages
		{
			get { return windowPages; }
		}

		/// <summary>
		/// True while the window can move forward (a page follows the window's last one).
		/// </summary>
		public bool CanUndo
		{
			get { return windowPages.Count != 0 && windowPages[windowPages.Count - 1].PageCount < pages.Count - 1; }
		}

		/// <summary>
		/// True while the window can move back (it doesn't start at the first page).
		/// </summary>
		public bool CanRedo
		{
			get { return windowPages.Count != 0 && windowPages[0].PageCount > 0; }
		}

		/// <summary>
		/// The text of the applied filter.
		/// </summary>
		public string Title
		{
			get { return repository.FilterPath; }
			set { repository.FilterPath = value ?? ""; }
		}

		/// <summary>
		/// The list has no sort columns of its own: its rows keep the record's order.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems
		{
			get { return nodes.OrderByDescending(d => d.SortKey); }
		}

		public FileNode CurrentItem
		{
			get { return selectedNode; }
			set { selectedNode = value; }
		}

		public bool IsDirty
		{
			get { return pages.Any(p => p.Items.Any(d => d.IsDirty)); }
		}

		public FilterCriterion[] Slots
		{
			get
			{
				if (criteria == null) criteria = new FilterCriterion[0];
				return criteria;
			}
		}

		/// <summary>
		/// The filter: setting it reloads the pages through it; clearing it also empties Title.
		/// </summary>
		public FilterExpression Mode
		{
			get { return filter; }
			set
			{
				filter = value;
				Reload();
				if (value == null) Title = "";
			}
		}

		public Action Changed { get; set; }

		public IPageSource LastPage
		{
			get { return pages.Count == 0 ? null : pages[pages.Count - 1]; }
		}

		/// <summary>
		/// The key text of a filter: the description its compiled form gives.
		/// </summary>
		public string GetKeyFor(FilterExpression expression)
		{
			if (expression == null) return "";
			string text;
			expression.ToExpression(Expression.Parameter(typeof(PageRecord), "d"), out text);
			return text ?? "";
		}

		public FileNode FindItem(string key)
		{
			return SortedItems.FirstOrDefault(d => d.Name == key);
		}

		/// <summary>
		/// Reads the rows again through the filter and cuts them into pages; the window starts at the
		/// first page.
		/// </summary>
		public void Reload()
		{
			repository.Source = Records;
			repository.ApplyFilter(filter);
			IEnumerable<PageRecord> sequence = Records;
			bool succeeded;
			repository.Apply(ref sequence, out succeeded);
			rows = sequence.ToList();
			itemTotal = rows.Count;

			pages.Clear();
			int size = pageSize > 0 ? pageSize : 1;
			int count = Math.Max(1, itemTotal / size + (itemTotal % size > 0 ? 1 : 0));
			for (int i = 0; i < count; i++)
				pages.Add(NewPage(i));
			PageCount = count;
			MoveWindow(0);
			if ((object)Changed != null) Changed();
		}

		private FolderEntryAccessItem NewPage(int index)
		{
			FolderEntryAccessItem page = new FolderEntryAccessItem();
			page.PageCount = index;
			page.Document = this;
			return page;
		}

		/// <summary>
		/// Fills a page with the entries of its rows once.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			FolderEntryAccessItem target = page as FolderEntryAccessItem;
			if (target == null || target.IsLoaded) return;
			target.IsLoaded = true;
			int size = pageSize > 0 ? pageSize : 1;
			foreach (PageRecord row in rows.Skip(target.PageCount * size).Take(size))
			{
				PageChange item = Wrap(row);
				item.page = target;
				if (!target.Items.Contains(item)) target.Items.Add(item);
			}
		}

		private PageChange Wrap(PageRecord row)
		{
			PageChange item;
			string key = row.Name ?? "";
			if (!itemsByKey.TryGetValue(key, out item))
			{
				item = new PageChange(row);
				itemsByKey[key] = item;
			}
			else if (item.Entity != row)
			{
				item.Entity = row;
			}
			item.Repository = repository;
			return item;
		}

		/// <summary>
		/// Drops the filter: the pages are read again unfiltered.
		/// </summary>
		public void Flush()
		{
			Mode = null;
		}

		public IPageSource GetPage(int index)
		{
			return pages[index];
		}

		/// <summary>
		/// Every entry of every page (each page is filled first).
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			List<IDocumentEntity> items = new List<IDocumentEntity>();
			foreach (FolderEntryAccessItem page in pages)
			{
				AddPage(page);
				items.AddRange(page.Items);
			}
			return items.ToArray();
		}

		public IPageSource[] GetAllPages()
		{
			return pages.ToArray();
		}

		/// <summary>
		/// The pages of the window, filled.
		/// </summary>
		public IPageSource[] GetVisiblePages()
		{
			foreach (FolderEntryAccessItem page in windowPages) AddPage(page);
			return windowPages.ToArray();
		}

		/// <summary>
		/// Moves the window by count pages (back when negative) and fills its pages; loaded is false
		/// when the window can't move that way.
		/// </summary>
		public void ShiftWindowLocked(int count, out bool loaded)
		{
			lock (this)
			{
				int start = windowPages.Count == 0 ? 0 : windowPages[0].PageCount;
				loaded = count >= 0 ? (count == 0 || CanUndo) : CanRedo;
				if (!loaded) return;
				MoveWindow(Math.Max(0, Math.Min(start + count, pages.Count - 1)));
			}
		}

		private void MoveWindow(int start)
		{
			windowPages.Clear();
			foreach (FolderEntryAccessItem page in pages.Skip(start).Take(Math.Max(1, windowSize)))
			{
				AddPage(page);
				windowPages.Add(page);
			}
		}

		private FolderEntryAccessItem LastFilledPage()
		{
			if (pages.Count == 0)
			{
				pages.Add(NewPage(0));
				PageCount = 1;
			}
			FolderEntryAccessItem last = pages[pages.Count - 1];
			AddPage(last);
			return last;
		}

		/// <summary>
		/// New entries (made from records the context hands over) go into the last page.
		/// </summary>
		public void AddItems(PageChange[] items)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<PageChange[]>(AddItems), new object[] { items });
				return;
			}
			FolderEntryAccessItem last = LastFilledPage();
			foreach (PageChange item in items)
			{
				if (item.Entity == null) continue;
				itemsByKey[item.Entity.Name ?? ""] = item;
				item.Repository = repository;
				item.page = last;
				last.Items.Add(item);
				rows.Add(item.Entity);
				itemTotal++;
			}
			if ((object)Changed != null) Changed();
		}

		/// <summary>
		/// Changed entries: a listed entry with the same row name takes the entry's record; one not
		/// listed yet is added.
		/// </summary>
		public void UpdateItems(PageChange[] items)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<PageChange[]>(UpdateItems), new object[] { items });
				return;
			}
			List<PageChange> added = new List<PageChange>();
			foreach (PageChange item in items)
			{
				PageChange listed;
				if (item.Entity == null) continue;
				if (itemsByKey.TryGetValue(item.Entity.Name ?? "", out listed) && pages.Any(p => p.Items.Contains(listed)))
				{
					listed.Entity = item.Entity;
					listed.IsDirty = true;
				}
				else added.Add(item);
			}
			if (added.Count > 0) AddItems(added.ToArray());
			else if ((object)Changed != null) Changed();
		}

		/// <summary>
		/// Takes the records the context hands over: one already listed gets its record again, a new
		/// one goes into the last page.
		/// </summary>
		public void LoadRecords(RecordBase[] records)
		{
			UpdateItems(records.OfType<PageRecord>().Select(d => new PageChange(d)).ToArray());
		}

		/// <summary>
		/// With auto-save on, every listed entry is committed (its record marked for a fresh read);
		/// either way the hub gets a fresh list, as the other views put a fresh one of theirs.
		/// </summary>
		public void SetAutoSave(bool enabled)
		{
			if (enabled)
				foreach (FolderEntryAccessItem page in pages)
					foreach (PageChange item in page.Items)
						item.Commit();
			itemsByKey.Clear();
			FileSystemSyncView.Current = new FolderEntryAccessList();
		}

		/// <summary>
		/// The list's rows, found by name; the entries reload their record through it
		/// (PageChange.Repository).
		/// </summary>
		public EntityRepository Repository
		{
			get { return repository; }
		}
	}

	/// <summary>
	/// The access grant rows of a FolderEntryAccessList, found by row name (a PageChange's key).
	/// </summary>
	public class EntityRepository : QueryBase<PageRecord>
	{
		private readonly FolderEntryAccessList list;

		public EntityRepository(FolderEntryAccessList list)
		{
			this.list = list;
		}

		public PageRecord GetByKey(string key)
		{
			if (key == null) return null;
			return list.Records.FirstOrDefault(d => d.Name == key);
		}
	}

	/// <summary>
	/// One page of a FolderEntryAccessList: PageCount is its index, Items its PageChange entries.
	/// </summary>
	public class FolderEntryAccessItem : DependencyObject, IPageSource
	{
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FolderEntryAccessItem), new UIPropertyMetadata(0));

		private ObservableCollection<PageChange> items = new ObservableCollection<PageChange>();

		public int PageCount
		{
			get
			{
				if (!CheckAccess()) return (int)Dispatcher.Invoke((DispatcherOperationCallback)(v => GetValue(PageCountProperty)), new object[] { null });
				return (int)GetValue(PageCountProperty);
			}
			set { SetValue(PageCountProperty, value); }
		}

		public bool IsLoaded { get; set; }

		public FolderEntryAccessList Document { get; set; }

		public ObservableCollection<PageChange> Items
		{
			get { return items; }
		}

		public void LoadPages()
		{
			Items.Clear();
		}

		/// <summary>
		/// A snapshot of the page's entries.
		/// </summary>
		public IDocumentEntity[] GetPages()
		{
			return Items.ToArray();
		}
	}
}
