// FileListControl4's stage lists name the group marker of a column source TerminalStage.
global using TerminalStage = GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paged-document core of the security storages' view (its pages are SortGroup, their items the
	/// SecurityStorageViewModel wrappers of the storages): the storages its callers hand in (EntitySource
	/// once the sync view is initialized, GlobalIdSource before), filtered by Mode and paged through
	/// DocumentPageWindow. The paging values and the storages stand under the several names the view's
	/// callers give them; each caller hands in the storages that apply. Its column nodes are
	/// built by LoadSources (FileListControl4.ColumnNodes.cs); FindItem finds one by its column name.
	/// </summary>
	public partial class FileListControl4
	{
		private DocumentPageWindow<SortGroup> window;
		private List<WeakReference> observers = new List<WeakReference>();
		private string title = "";
		private FilterExpression mode = null;
		private Action changed = null;
		private FileNode currentItem = null;

		private DocumentPageWindow<SortGroup> Window
		{
			get
			{
				if (window == null) window = new DocumentPageWindow<SortGroup>(this, CreatePage, FillPage);
				return window;
			}
		}

		private SortGroup CreatePage(int index)
		{
			SortGroup page = new SortGroup();
			page.PageCount = index;
			page.Document = this;
			page.Items = new ObservableCollection<IDocumentEntity>();
			return page;
		}

		private void FillPage(SortGroup page, List<object> entries)
		{
			foreach (object entry in entries)
			{
				SecurityStorageViewModel item = new SecurityStorageViewModel((FileEntry17)entry);
				item.Page = page;
				page.Items.Add(item);
			}
			if (page.Items.Count > 0)
			{
				page.FirstItem = page.Items[0];
				page.LastItem = page.Items[page.Items.Count - 1];
			}
		}

		/// <summary>
		/// As in the other views, the interface's page index is the page size.
		/// </summary>
		public int CurrentPageIndex { get { return Window.PageSize; } set { Window.PageSize = value; } }

		public int PageWindow { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int CacheWindowPages { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }

		public int PrefetchPages { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PagesPerFetch { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }

		public IEnumerable<FileEntry17> EntitySource { get { return Window.Source as IEnumerable<FileEntry17>; } set { Window.SetSource(value); } }
		public IEnumerable<FileEntry17> _310500694 { get { return EntitySource; } set { EntitySource = value; } }
		public IEnumerable<FileEntry17> GlobalIdSource { get { return EntitySource; } set { EntitySource = value; } }
		public IEnumerable<FileEntry17> _1177747530 { get { return EntitySource; } set { EntitySource = value; } }

		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return Window.ItemCount; } }
		public int PageCount { get { return Window.PageCount; } }
		public string Title { get { return title; } set { title = value; } }
		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return nodes.OrderByDescending(d => d.Priority); } }
		public FilterCriterion[] Slots { get { return new FilterCriterion[0]; } }
		public Action Changed { get { return changed; } set { changed = value; } }

		public ObservableCollection<SortGroup> Pages { get { return Window.Pages; } }
		public ObservableCollection<SortGroup> VisiblePages { get { return Window.VisiblePages; } }
		public ObservableCollection<SortGroup> WindowPages { get { return Window.VisiblePages; } }

		/// <summary>
		/// True when a loaded storage holds changes not yet saved.
		/// </summary>
		public bool IsDirty
		{
			get { return Window.Pages.Any(page => page.Items != null && page.Items.OfType<SecurityStorageViewModel>().Any(item => item.IsDirty)); }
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

		public void Reload()
		{
			Reload(mode);
		}

		public void Reload(FilterExpression filter)
		{
			SortGroup.Reset();
			Window.Reload(filter);
		}

		public void AddPage(IPageSource page)
		{
			Window.Fill(page as SortGroup);
		}

		public IPageSource GetPage(int index)
		{
			return Window.Pages[index];
		}

		public IPageSource LastPage { get { return Window.LastPage; } }
		public IDocumentEntity[] GetDocuments() { return Window.GetDocuments(); }
		public IPageSource[] GetAllPages() { return Window.All(false); }

		/// <summary>
		/// Moves the window forward over the next PageWindow pages and answers them.
		/// </summary>
		public IPageSource[] GetWindowPages()
		{
			bool loaded;
			Window.Shift(PageWindow, out loaded);
			return loaded ? Window.VisiblePages.ToArray() : null;
		}

		public IPageSource[] GetVisiblePages() { return GetWindowPages(); }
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
		/// With keepChanges every loaded storage is committed and the context stops saving by itself;
		/// without it the loaded pages, with their unsaved edits, are dropped.
		/// </summary>
		public void SetAutoSave(bool keepChanges)
		{
			if (!keepChanges)
			{
				Window.Clear();
				return;
			}
			foreach (SortGroup page in Window.Pages)
				if (page.Items != null)
					foreach (SecurityStorageViewModel item in page.Items.OfType<SecurityStorageViewModel>())
						item.Commit();
			if (FileSystemVShellDataContext.Instance != null) FileSystemVShellDataContext.Instance.AutoSave = false;
		}
	}
}
