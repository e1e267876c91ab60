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
	/// The paged list of an item's executable handlers (DataRecord2 rows) that FileItem13.ExecutableHandlers
	/// and StoreItem.ExecutableList load: the handler rows the record hands over (CurrentRecords: a file's
	/// FileExecutableHandler rows, a directory's FileRecord16 rows), filtered by Mode and cut into
	/// SortedItemList pages of CurrentPageIndex rows (the family's page size), of which VisiblePages is the
	/// window of PageWindow pages that ShiftWindowLocked moves. Its items are FileEntryModel views, one per
	/// application and file key; they reload their row through it (ParentContainer).
	/// </summary>
	public class ItemStatus : DependencyObject, IPagedDocument, ItemStatus.ParentContainer
	{
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(ItemStatus), new UIPropertyMetadata(0));

		private int pageSize = 50;
		private int windowSize = 20;
		private int pageStep = 20;
		private int itemTotal = 0;
		private List<WeakReference> observers = new List<WeakReference>();
		private IEnumerable<FileExecutableHandler> currentRecords = null;
		private List<DataRecord2> rows = new List<DataRecord2>();
		private Dictionary<string, FileEntryModel> itemsByKey = new Dictionary<string, FileEntryModel>();
		private ObservableCollection<SortedItemList> pages = new ObservableCollection<SortedItemList>();
		private ObservableCollection<SortedItemList> windowPages = new ObservableCollection<SortedItemList>();
		private List<FileNode> nodes = new List<FileNode>();
		private FileNode selectedNode = null;
		private FilterCriterion[] criteria = null;
		private FilterExpression filter = null;
		private readonly HandlerQuery repository = new HandlerQuery();

		/// <summary>
		/// Where a FileEntryModel finds its handler row again by its application and file keys.
		/// </summary>
		public interface ParentContainer
		{
			DataRecord2 LoadEntity(string applicationId, string fileId);
		}

		/// <summary>
		/// The filter over the handler rows.
		/// </summary>
		private class HandlerQuery : QueryBase<DataRecord2>
		{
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
		/// The handler rows of the item's record.
		/// </summary>
		public IEnumerable<FileExecutableHandler> CurrentRecords
		{
			get { return currentRecords; }
			set { currentRecords = value; }
		}

		/// <summary>
		/// The rows a FileEntryModel shows (the handler rows that are DataRecord2 rows).
		/// </summary>
		public IEnumerable<DataRecord2> Records
		{
			get
			{
				if (currentRecords != null) return currentRecords.OfType<DataRecord2>();
				return Enumerable.Empty<DataRecord2>();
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

		public ObservableCollection<SortedItemList> Pages
		{
			get { return pages; }
		}

		/// <summary>
		/// The window of pages that ShiftWindowLocked moves.
		/// </summary>
		public ObservableCollection<SortedItemList> VisiblePages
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
			expression.ToExpression(Expression.Parameter(typeof(DataRecord2), "d"), out text);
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
			IEnumerable<DataRecord2> sequence = Records;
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

		private SortedItemList NewPage(int index)
		{
			SortedItemList page = new SortedItemList();
			page.PageCount = index;
			page.Status = this;
			return page;
		}

		/// <summary>
		/// Fills a page with the entries of its rows once.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			SortedItemList target = page as SortedItemList;
			if (target == null || target.IsLoaded) return;
			target.IsLoaded = true;
			int size = pageSize > 0 ? pageSize : 1;
			foreach (DataRecord2 row in rows.Skip(target.PageCount * size).Take(size))
			{
				FileEntryModel item = Wrap(row);
				item.page = target;
				if (!target.Items.Contains(item)) target.Items.Add(item);
			}
		}

		private static string KeyOf(DataRecord2 row)
		{
			return string.Concat(row.Name2, ":", row.Label);
		}

		private FileEntryModel Wrap(DataRecord2 row)
		{
			FileEntryModel item;
			string key = KeyOf(row);
			if (!itemsByKey.TryGetValue(key, out item))
			{
				item = new FileEntryModel(row);
				itemsByKey[key] = item;
			}
			else if (item.Entity != row)
			{
				item.Entity = row;
			}
			item.ParentContainer = this;
			return item;
		}

		public DataRecord2 LoadEntity(string applicationId, string fileId)
		{
			return Records.FirstOrDefault(d => d.Name2 == applicationId && d.Label == fileId);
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
			foreach (SortedItemList page in pages)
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
			foreach (SortedItemList page in windowPages) AddPage(page);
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
			foreach (SortedItemList page in pages.Skip(start).Take(Math.Max(1, windowSize)))
			{
				AddPage(page);
				windowPages.Add(page);
			}
		}

		private SortedItemList LastFilledPage()
		{
			if (pages.Count == 0)
			{
				pages.Add(NewPage(0));
				PageCount = 1;
			}
			SortedItemList last = pages[pages.Count - 1];
			AddPage(last);
			return last;
		}

		/// <summary>
		/// Takes the rows the context hands over: one already listed gets its row again, a new one
		/// goes into the last page.
		/// </summary>
		public void LoadRecords(RecordBase[] records)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}
			foreach (DataRecord2 row in records.OfType<DataRecord2>())
			{
				bool listed = itemsByKey.ContainsKey(KeyOf(row));
				FileEntryModel item = Wrap(row);
				if (listed && pages.Any(p => p.Items.Contains(item))) continue;
				SortedItemList last = LastFilledPage();
				item.page = last;
				last.Items.Add(item);
				rows.Add(row);
				itemTotal++;
			}
			if ((object)Changed != null) Changed();
		}

		/// <summary>
		/// With auto-save on, every listed view writes its keys back into its row; either way the
		/// shared views are dropped, so the next load wraps the rows anew.
		/// </summary>
		public void SetAutoSave(bool enabled)
		{
			if (enabled)
				foreach (SortedItemList page in pages)
					foreach (FileEntryModel item in page.Items)
						item.CopyIdentifiers();
			itemsByKey.Clear();
		}
	}
}
