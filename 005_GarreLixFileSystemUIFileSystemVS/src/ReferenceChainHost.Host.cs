using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paged list of an application's custom data handlers (FileCustomDataHandler rows) that
	/// FileChangeWrapper.FileCustomDataHandlers and ItemRecord.CustomHandlers load: the handler rows
	/// they hand over (FileRecords, or FileLinks once the sync view is enabled), filtered by Mode,
	/// ordered by the chosen sort node's rule chain and cut into SortableItemsViewModel pages of
	/// CurrentPageIndex rows (the family's page size), of which AllPages is the window of
	/// PageWindowSize pages that LoadRange moves. Its items are ListItem2 wrappers, shared by key.
	/// </summary>
	public partial class ReferenceChainHost
	{
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(ReferenceChainHost), new UIPropertyMetadata(0));

		/// <summary>
		/// Static, so every host hands out one wrapper per "ApplicationId:FileId" key until
		/// SetAutoSave clears the map.
		/// </summary>
		private static Dictionary<string, ListItem2> itemsByKey = new Dictionary<string, ListItem2>();

		private int pageSize = 10;
		private int windowSize = 3;
		private int pageStep = 3;
		private int itemTotal = 0;
		private List<WeakReference> observers = new List<WeakReference>();
		private IEnumerable<FileCustomDataHandlerBase> fileRecords = null;
		private IEnumerable<FileRecordSource> fileLinks = null;
		private List<FileRecordSource> rows = new List<FileRecordSource>();
		private ObservableCollection<SortableItemsViewModel> pages = new ObservableCollection<SortableItemsViewModel>();
		private ObservableCollection<SortableItemsViewModel> windowPages = new ObservableCollection<SortableItemsViewModel>();
		private List<FileNode> nodes = null;
		private FileNode selectedNode = null;
		private FilterCriterion[] criteria = null;
		private FilterExpression filter = null;
		private readonly EntityRepository repository;

		public ReferenceChainHost()
		{
			SortableItemsViewModel.Reset();
			repository = new EntityRepository(this);
		}

		/// <summary>
		/// The handler rows of the host's records, found by their two keys; the items reload their
		/// record through it (ListItem2.Repository).
		/// </summary>
		public class EntityRepository : QueryBase<FileRecordSource>
		{
			private readonly ReferenceChainHost host;

			public EntityRepository(ReferenceChainHost host)
			{
				this.host = host;
			}

			public FileRecordSource LoadEntity(string fileId, string applicationId)
			{
				if (fileId == null || applicationId == null) return null;
				return host.Records.FirstOrDefault(d => d.FileId == fileId && d.ApplicationId == applicationId);
			}
		}

		/// <summary>
		/// The page size (the family's CurrentPageIndex).
		/// </summary>
		public int CurrentPageIndex
		{
			get { return pageSize; }
			set { pageSize = value; }
		}

		/// <summary>
		/// How many pages AllPages shows.
		/// </summary>
		public int PageWindowSize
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
		/// The application's handler rows (FileRecord8's, or an entry's).
		/// </summary>
		public IEnumerable<FileCustomDataHandlerBase> FileRecords
		{
			get { return fileRecords; }
			set { fileRecords = value; }
		}

		/// <summary>
		/// The handler rows of an application record of the enabled sync view; they stand before
		/// FileRecords when both are set.
		/// </summary>
		public IEnumerable<FileRecordSource> FileLinks
		{
			get { return fileLinks; }
			set { fileLinks = value; }
		}

		public IEnumerable<FileRecordSource> Records
		{
			get
			{
				if (fileLinks != null) return fileLinks;
				if (fileRecords != null) return fileRecords.OfType<FileRecordSource>();
				return Enumerable.Empty<FileRecordSource>();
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

		public ObservableCollection<SortableItemsViewModel> Pages
		{
			get { return pages; }
		}

		/// <summary>
		/// The window of pages that LoadRange moves.
		/// </summary>
		public ObservableCollection<SortableItemsViewModel> AllPages
		{
			get { return windowPages; }
			set { windowPages = value; }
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

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodes == null) BuildNodes(false);
				return nodes.OrderByDescending(d => d.SortKey);
			}
		}

		public FileNode CurrentItem
		{
			get { return selectedNode; }
			set { selectedNode = value; }
		}

		public bool IsDirty
		{
			get { return pages.Any(p => p.Items.Any(d => d.IsChanged)); }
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
		/// The sort nodes of the handler columns: the two keys, the weight, the command line and the
		/// run-as-admin flag; the application and custom-data references once the sync view is
		/// initialized, and the current-table marker on request.
		/// </summary>
		public void BuildNodes(bool includeCurrentTable = false)
		{
			nodes = new List<FileNode>();
			nodes.Add(new FileNode(repository, new ChainStepOne<FileRecordSource>(false, false, false), 0));
			nodes.Add(new FileNode(repository, new ChainStepTwo<FileRecordSource>(false, false, false), 1));
			nodes.Add(new FileNode(repository, new AssocWeightSortRule<FileRecordSource>(true, true, false), 2));
			nodes.Add(new FileNode(repository, new ChainStepFour<FileRecordSource>(true, false, false), 3));
			nodes.Add(new FileNode(repository, new ChainBuilder<FileRecordSource>(true, true, false), 4, true));
			if (FileSystemSyncView.IsInitialized)
			{
				nodes.Add(new FileNode(repository, new DataProcApplicationRef<FileRecordSource>(false, false, false), 5));
				nodes.Add(new FileNode(repository, new FileCustomAppDataRef<FileRecordSource>(false, false, false), 6));
				if (includeCurrentTable) nodes.Add(new FileNode(repository, new CurrentTableRef<FileRecordSource>(), 7));
			}
		}

		/// <summary>
		/// The key text of a filter: the description its compiled form gives.
		/// </summary>
		public string GetKeyFor(FilterExpression expression)
		{
			if (expression == null) return "";
			string text;
			expression.ToExpression(Expression.Parameter(typeof(FileRecordSource), "d"), out text);
			return text ?? "";
		}

		public FileNode FindItem(string key)
		{
			return SortedItems.FirstOrDefault(d => d.Name == key);
		}

		/// <summary>
		/// Reads the records again through the filter and the sort chain and cuts them into pages;
		/// the window starts at the first page.
		/// </summary>
		public void Reload()
		{
			repository.Source = Records;
			repository.ApplyFilter(filter);
			IEnumerable<FileRecordSource> sequence = Records;
			bool succeeded;
			repository.Apply(ref sequence, out succeeded);
			FileNode sortNode = selectedNode ?? SortedItems.FirstOrDefault();
			if (sortNode != null && sortNode.Sorter != null) sortNode.Sorter.Evaluate(ref sequence, out succeeded);
			rows = sequence.ToList();
			itemTotal = rows.Count;

			SortableItemsViewModel.Reset();
			pages.Clear();
			int size = pageSize > 0 ? pageSize : 1;
			int count = Math.Max(1, itemTotal / size + (itemTotal % size > 0 ? 1 : 0));
			for (int i = 0; i < count; i++)
			{
				SortableItemsViewModel page = new SortableItemsViewModel();
				page.PageCount = i;
				page.Document = this;
				pages.Add(page);
			}
			PageCount = count;
			int moved;
			MoveWindow(0, out moved);
			if ((object)Changed != null) Changed();
		}

		/// <summary>
		/// Fills a page with the wrappers of its rows once.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			SortableItemsViewModel target = page as SortableItemsViewModel;
			if (target == null || target.IsLoaded) return;
			target.IsLoaded = true;
			int size = pageSize > 0 ? pageSize : 1;
			foreach (FileRecordSource row in rows.Skip(target.PageCount * size).Take(size))
			{
				ListItem2 item = Wrap(row);
				item.Page = target;
				if (!target.Items.Contains(item)) target.Items.Add(item);
			}
		}

		private ListItem2 Wrap(FileRecordSource row)
		{
			string key = string.Concat(row.ApplicationId, ":", row.FileId);
			ListItem2 item;
			if (!itemsByKey.TryGetValue(key, out item))
			{
				item = new ListItem2(row);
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
		/// Every item of every page (each page is filled first).
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			List<IDocumentEntity> items = new List<IDocumentEntity>();
			foreach (SortableItemsViewModel page in pages)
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
		public IPageSource[] GetSelectedPages()
		{
			foreach (SortableItemsViewModel page in windowPages) AddPage(page);
			return windowPages.ToArray();
		}

		/// <summary>
		/// Moves the window by count pages (back when negative) and fills its pages; fails when the
		/// window can't move that way. Returns the index of the window's first page.
		/// </summary>
		public int LoadRange(int count, out bool succeeded)
		{
			int start = windowPages.Count == 0 ? 0 : windowPages[0].PageCount;
			succeeded = count >= 0 ? (count == 0 || CanUndo) : CanRedo;
			if (!succeeded) return start;
			int moved;
			MoveWindow(Math.Max(0, Math.Min(start + count, pages.Count - 1)), out moved);
			return moved;
		}

		private void MoveWindow(int start, out int moved)
		{
			windowPages.Clear();
			foreach (SortableItemsViewModel page in pages.Skip(start).Take(Math.Max(1, windowSize)))
			{
				AddPage(page);
				windowPages.Add(page);
			}
			moved = start;
		}

		/// <summary>
		/// The page new items go to; the hub makes one (and adds it to Pages) when there is none.
		/// </summary>
		public SortableItemsViewModel ActiveGroup { get; set; }

		/// <summary>
		/// New items (made from records the context hands over) go into ActiveGroup, or the last page.
		/// </summary>
		public void AddItems(ListItem2[] items)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<ListItem2[]>(AddItems), new object[] { items });
				return;
			}
			if (ActiveGroup == null && pages.Count == 0) Reload();
			SortableItemsViewModel target = ActiveGroup ?? pages[pages.Count - 1];
			if (target.Document == null) target.Document = this;
			foreach (ListItem2 item in items)
			{
				item.Page = target;
				item.Repository = repository;
				if (!target.Items.Contains(item)) target.Items.Add(item);
				if (item.Entity != null)
				{
					itemsByKey[string.Concat(item.Entity.ApplicationId, ":", item.Entity.FileId)] = item;
					rows.Add(item.Entity);
				}
				itemTotal++;
			}
			if ((object)Changed != null) Changed();
		}

		/// <summary>
		/// Changed items: a listed item with the same keys takes the item's record; one not listed
		/// yet is added.
		/// </summary>
		public void UpdateItems(ListItem2[] items)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<ListItem2[]>(UpdateItems), new object[] { items });
				return;
			}
			List<ListItem2> added = new List<ListItem2>();
			foreach (ListItem2 item in items)
			{
				ListItem2 listed;
				if (item.Entity != null && itemsByKey.TryGetValue(string.Concat(item.Entity.ApplicationId, ":", item.Entity.FileId), out listed) && listed != item && pages.Any(p => p.Items.Contains(listed)))
					listed.Entity = item.Entity;
				else if (!pages.Any(p => p.Items.Contains(item)))
					added.Add(item);
			}
			if (added.Count > 0) AddItems(added.ToArray());
			else if ((object)Changed != null) Changed();
		}

		/// <summary>
		/// Takes the records the context hands over: one already listed gets its record again, a
		/// new one goes into the last page.
		/// </summary>
		public void LoadRecords(RecordBase[] records)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}
			foreach (FileRecordSource record in records.OfType<FileRecordSource>())
			{
				bool listed = itemsByKey.ContainsKey(string.Concat(record.ApplicationId, ":", record.FileId));
				ListItem2 item = Wrap(record);
				if (listed && pages.Any(p => p.Items.Contains(item))) continue;
				if (pages.Count == 0) Reload();
				SortableItemsViewModel last = pages[pages.Count - 1];
				item.Page = last;
				last.Items.Add(item);
				rows.Add(record);
				itemTotal++;
			}
			if ((object)Changed != null) Changed();
		}

		/// <summary>
		/// With auto-save on, every listed item is committed (its record marked for a fresh read);
		/// either way the shared wrappers are dropped, so the next load wraps the records anew.
		/// </summary>
		public void SetAutoSave(bool enabled)
		{
			if (enabled)
				foreach (SortableItemsViewModel page in pages)
					foreach (ListItem2 item in page.Items)
						item.Commit();
			itemsByKey.Clear();
		}
	}
}
