using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paged-document core of the applications view (its pages are SortableGridModel, their items the
	/// ItemEntry wrappers of application records): the records its callers hand in (FileRecord26 rows once
	/// the sync view is initialized, the access key's application records before), filtered by Mode and
	/// paged through DocumentPageWindow. The paging values and the records stand under the several names
	/// the view's callers give them; each caller hands in the records that apply. No file pairs the view's
	/// queries with its columns, so it builds no column nodes: SortedItems and Slots are empty and FindItem
	/// finds none, as FileListView13's FindItem.
	/// </summary>
	public partial class FileQueryView
	{
		private DocumentPageWindow<SortableGridModel> window;
		private List<WeakReference> observers = new List<WeakReference>();
		private string title = "";
		private FilterExpression mode = null;
		private Action changed = null;
		private FileNode currentItem = null;

		private DocumentPageWindow<SortableGridModel> Window
		{
			get
			{
				if (window == null) window = new DocumentPageWindow<SortableGridModel>(this, CreatePage, FillPage);
				return window;
			}
		}

		private SortableGridModel CreatePage(int index)
		{
			SortableGridModel page = new SortableGridModel();
			page.PageCount = index;
			page.ViewState = this;
			page.Items = new ObservableCollection<ItemEntry>();
			return page;
		}

		/// <summary>
		/// Each record gets an ItemEntry on the page; the page's last record is its Configuration.
		/// </summary>
		private void FillPage(SortableGridModel page, List<object> entries)
		{
			foreach (object entry in entries)
			{
				ItemEntry item = new ItemEntry((IFileEntry)entry);
				item.page = page;
				page.Items.Add(item);
			}
			if (entries.Count > 0) page.Configuration = (IFileEntry)entries[entries.Count - 1];
		}

		/// <summary>
		/// As in the other views, the interface's page index is the page size.
		/// </summary>
		public int CurrentPageIndex { get { return Window.PageSize; } set { Window.PageSize = value; } }
		public int PageSize { get { return Window.PageSize; } set { Window.PageSize = value; } }
		public int __2107222399 { get { return Window.PageSize; } set { Window.PageSize = value; } }

		public int VisiblePageCount { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int PageIndex { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int _1032660142 { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }

		public int PagesPerFetch { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PageWindowSize { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PageWindow { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int __1534159268 { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }

		public IEnumerable<FileRecord26> ItemSource { get { return Window.Source as IEnumerable<FileRecord26>; } set { Window.SetSource(value); } }
		public IEnumerable<FileRecord26> ItemsSource { get { return ItemSource; } set { ItemSource = value; } }
		public IEnumerable<FileRecord26> ItemSourceNodes { get { return ItemSource; } set { ItemSource = value; } }
		public IEnumerable<FileRecord26> _310500694 { get { return ItemSource; } set { ItemSource = value; } }
		public IEnumerable<ApplicationRecordAlt> Records { get { return Window.Source as IEnumerable<ApplicationRecordAlt>; } set { Window.SetSource(value); } }

		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return Window.ItemCount; } }
		public int PageCount { get { return Window.PageCount; } }
		public string Title { get { return title; } set { title = value; } }
		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return new FileNode[0].OrderByDescending(d => d.Priority); } }
		public FilterCriterion[] Slots { get { return new FilterCriterion[0]; } }
		public Action Changed { get { return changed; } set { changed = value; } }

		public ObservableCollection<SortableGridModel> Pages { get { return Window.Pages; } }
		public ObservableCollection<SortableGridModel> VisiblePages { get { return Window.VisiblePages; } }
		public ObservableCollection<SortableGridModel> LoadedPages { get { return Window.VisiblePages; } }

		/// <summary>
		/// True when a loaded item holds changes not yet saved.
		/// </summary>
		public bool IsDirty
		{
			get { return Window.Pages.Any(page => page.Items != null && page.Items.OfType<ItemEntry>().Any(item => item.IsEntityChanged)); }
		}

		/// <summary>
		/// Assigning Mode reloads the pages with the new filter and titles the view with its text.
		/// </summary>
		public FilterExpression Mode
		{
			get { return mode; }
			set
			{
				mode = value;
				Reload(mode);
				Title = GetKeyFor(value);
			}
		}

		public string GetKeyFor(FilterExpression filter)
		{
			return Window.Describe(filter);
		}

		public FileNode FindItem(string key)
		{
			return null;
		}

		/// <summary>
		/// Drops the filter and tells the listener.
		/// </summary>
		public void Flush()
		{
			Mode = null;
			if (Changed != null) Changed();
		}

		/// <summary>
		/// The hooks that the view's items call around a load of their relations; the view holds no
		/// handlers of its own, as the family's Activate/Deactivate and Initialize/Shutdown pairs hold none.
		/// </summary>
		public void SubscribeEvents()
		{
		}

		public void UnsubscribeEvents()
		{
		}

		public void Reload()
		{
			Reload(mode);
		}

		public void Refresh()
		{
			Reload(mode);
		}

		public void Reload(FilterExpression filter)
		{
			SortableGridModel.Reset();
			Window.Reload(filter);
		}

		public void AddPage(IPageSource page)
		{
			Window.Fill(page as SortableGridModel);
		}

		public IPageSource GetPage(int index)
		{
			return Window.Pages[index];
		}

		public IPageSource LastPage { get { return Window.LastPage; } }
		public IDocumentEntity[] GetDocuments() { return Window.GetDocuments(); }
		public IPageSource[] GetAllPages() { return Window.All(false); }

		public IPageSource[] GetVisiblePages()
		{
			bool loaded;
			Window.Shift(VisiblePageCount, out loaded);
			return loaded ? Window.VisiblePages.ToArray() : null;
		}

		public int ShiftWindowLocked(int count, out bool loaded) { return Window.Shift(count, out loaded); }
		public int ShiftPagesLocked(int count, out bool loaded) { return Window.Shift(count, out loaded); }
		public bool CanUndo { get { return Window.CanMoveForward; } }
		public bool CanRedo { get { return Window.CanMoveBack; } }

		/// <summary>
		/// Records changed in the database: the pages are read again.
		/// </summary>
		public void LoadRecords(RecordBase[] changedRecords)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { changedRecords });
				return;
			}
			Reload();
		}

		/// <summary>
		/// With keepChanges every loaded item is committed and the context stops saving by itself;
		/// without it the loaded pages, with their unsaved edits, are dropped.
		/// </summary>
		public void SetAutoSave(bool keepChanges)
		{
			if (!keepChanges)
			{
				Window.Clear();
				return;
			}
			foreach (SortableGridModel page in Window.Pages)
				if (page.Items != null)
					foreach (ItemEntry item in page.Items.OfType<ItemEntry>())
						item.Commit();
			if (FileSystemVShellDataContext.Instance != null) FileSystemVShellDataContext.Instance.AutoSave = false;
		}
	}
}
