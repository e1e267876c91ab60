using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paged-document core of the entries' view (its pages are FileListView11, their items the
	/// FileSystemViewModel wrappers of the entries): the entries its callers hand in, filtered by Mode and
	/// paged through DocumentPageWindow. The paging values, the entries and the window's moves stand under
	/// the several names the view's callers give them; each caller hands in the entries that apply (one set
	/// before the sync view is initialized, another after). Its column nodes are built by InitializeColumns
	/// (EntryQueryView.ColumnNodes.cs); FindItem finds one by its column name.
	/// </summary>
	public partial class EntryQueryView
	{
		private DocumentPageWindow<FileListView11> window;
		private List<WeakReference> observers = new List<WeakReference>();
		private string title = "";
		private FilterExpression mode = null;
		private Action changed = null;
		private FileNode currentItem = null;

		private DocumentPageWindow<FileListView11> Window
		{
			get
			{
				if (window == null) window = new DocumentPageWindow<FileListView11>(this, CreatePage, FillPage);
				return window;
			}
		}

		private FileListView11 CreatePage(int index)
		{
			FileListView11 page = new FileListView11();
			page.PageCount = index;
			page.CurrentFolder = this;
			page.Items = new ObservableCollection<FileSystemViewModel>();
			return page;
		}

		private void FillPage(FileListView11 page, List<object> entries)
		{
			foreach (object entry in entries)
			{
				FileSystemViewModel item = new FileSystemViewModel((DataSource)entry);
				item.Page = page;
				page.Items.Add(item);
			}
			if (entries.Count > 0) page.Context = (DataSource)entries[entries.Count - 1];
		}

		/// <summary>
		/// As in the other views, the interface's page index is the page size.
		/// </summary>
		public int CurrentPageIndex { get { return Window.PageSize; } set { Window.PageSize = value; } }
		public int ItemsPerPage { get { return Window.PageSize; } set { Window.PageSize = value; } }

		/// <summary>
		/// The count of pages in the visible window.
		/// </summary>
		public int VisiblePageCount { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int PageSize { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int PageWindow { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int PageIndex { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int StartIndex { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }

		/// <summary>
		/// The count of pages one load reads ahead.
		/// </summary>
		public int PageWindowSize { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int DefaultPageSize { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PageStep { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int LoadBatchSize { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PagesPerFetch { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }

		/// <summary>
		/// The entries the view pages.
		/// </summary>
		public IEnumerable<DataSource> Records { get { return Window.Source as IEnumerable<DataSource>; } set { Window.SetSource(value); } }
		public IEnumerable<DataSource> SourceRecords { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> ItemRecords { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> EntitySource { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> LegacySource { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> FileItemSource { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> ItemSourceNodes { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> RecordSource { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> CacheSource { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> CurrentRecords { get { return Records; } set { Records = value; } }
		public IEnumerable<DataSource> CurrentEntities { get { return Records; } set { Records = value; } }

		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return Window.ItemCount; } }
		public int PageCount { get { return Window.PageCount; } }
		public string Title { get { return title; } set { title = value; } }
		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return nodes.OrderByDescending(d => d.Priority); } }
		public FilterCriterion[] Slots { get { return new FilterCriterion[0]; } }
		public Action Changed { get { return changed; } set { changed = value; } }

		public ObservableCollection<FileListView11> Pages { get { return Window.Pages; } }
		public ObservableCollection<FileListView11> VisiblePages { get { return Window.VisiblePages; } }
		public ObservableCollection<FileListView11> LoadedPages { get { return Window.VisiblePages; } }
		public ObservableCollection<FileListView11> CurrentItems { get { return Window.VisiblePages; } }

		/// <summary>
		/// True when a loaded entry holds changes not yet saved.
		/// </summary>
		public bool IsDirty
		{
			get { return Window.Pages.Any(page => page.Items != null && page.Items.Any(item => item.Source is RecordBase && ((RecordBase)item.Source).IsEntityChanged)); }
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
			return nodes.FirstOrDefault(d => d.Name == key);
		}

		public void Flush()
		{
			Mode = null;
			if (Changed != null) Changed();
		}

		/// <summary>
		/// The hooks that the view's hosts call around a load of their relations; the view holds no
		/// handlers of its own, as the family's Activate/Deactivate and Initialize/Shutdown pairs hold none.
		/// </summary>
		public void Activate() { }
		public void Deactivate() { }
		public void Initialize() { }
		public void Shutdown() { }
		public void SubscribeEvents() { }
		public void UnsubscribeEvents() { }
		public void OnUnloaded() { }

		public void Reload()
		{
			Reload(mode);
		}

		public void RefreshPages()
		{
			Reload(mode);
		}

		public void Reload(FilterExpression filter)
		{
			FileListView11.Reset();
			Window.Reload(filter);
		}

		public void AddPage(IPageSource page)
		{
			Window.Fill(page as FileListView11);
		}

		public IPageSource GetPage(int index)
		{
			return Window.Pages[index];
		}

		public IPageSource LastPage { get { return Window.LastPage; } }
		public IDocumentEntity[] GetDocuments() { return Window.GetDocuments(); }
		public IDocumentEntity[] GetLoadedItems() { return Window.GetDocuments(); }
		public IPageSource[] GetAllPages() { return Window.All(false); }

		/// <summary>
		/// Moves the window forward over the next VisiblePageCount pages and answers them.
		/// </summary>
		public IPageSource[] GetVisiblePages()
		{
			bool loaded;
			Window.Shift(VisiblePageCount, out loaded);
			return loaded ? Window.VisiblePages.ToArray() : null;
		}

		public IPageSource[] GetLoadedPages() { return GetVisiblePages(); }
		public IPageSource[] GetPageItems() { return GetVisiblePages(); }
		public int ShiftWindowLocked(int count, out bool loaded) { return Window.Shift(count, out loaded); }
		public int ShiftPagesLocked(int count, out bool loaded) { return Window.Shift(count, out loaded); }
		public int ShiftPages(int count, out bool loaded) { return Window.Shift(count, out loaded); }
		public int MovePage(int count, out bool loaded) { return Window.Shift(count, out loaded); }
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
		/// With keepChanges the context stops saving by itself, the loaded entries' changes kept for a
		/// later save; without it the loaded pages, with their unsaved edits, are dropped.
		/// </summary>
		public void SetAutoSave(bool keepChanges)
		{
			if (!keepChanges)
			{
				Window.Clear();
				return;
			}
			if (FileSystemVShellDataContext.Instance != null) FileSystemVShellDataContext.Instance.AutoSave = false;
		}
	}
}
