using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paged-document core of the accounts' view (its pages are SortableItemList9): the accounts its
	/// callers hand in (FileEntity2, the records its queries read), filtered by Mode and paged through
	/// DocumentPageWindow. A page holds its last account as its Filter; its items are the page's own
	/// ListItem over each account (SortableItemList9.Item.cs). The paging values and the accounts stand
	/// under the several names the view's callers give them. Its column nodes are
	/// built by BuildLinkTree (FileSystemListView.ColumnNodes.cs); FindItem finds one by its column name.
	/// </summary>
	public partial class FileSystemListView
	{
		private DocumentPageWindow<SortableItemList9> window;
		private List<WeakReference> observers = new List<WeakReference>();
		private string title = "";
		private FilterExpression mode = null;
		private Action changed = null;
		private FileNode currentItem = null;

		private DocumentPageWindow<SortableItemList9> Window
		{
			get
			{
				if (window == null) window = new DocumentPageWindow<SortableItemList9>(this, CreatePage, FillPage);
				return window;
			}
		}

		private SortableItemList9 CreatePage(int index)
		{
			SortableItemList9 page = new SortableItemList9();
			page.PageCount = index;
			page.State = this;
			return page;
		}

		private void FillPage(SortableItemList9 page, List<object> entries)
		{
			foreach (object entry in entries)
				page.Items.Add(new SortableItemList9.ListItem((FileEntity2)entry));
			if (page.Items.Count > 0)
			{
				page.FirstItem = page.Items[0];
				page.LastItem = page.Items[page.Items.Count - 1];
			}
			if (entries.Count > 0) page.Filter = (FileEntity2)entries[entries.Count - 1];
		}

		/// <summary>
		/// As in the other views, the interface's page index is the page size.
		/// </summary>
		public int CurrentPageIndex { get { return Window.PageSize; } set { Window.PageSize = value; } }

		public int VisiblePageCount { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int PageWindow { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }

		public int PrefetchPages { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PrefetchDistance { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }

		/// <summary>
		/// The accounts the view pages.
		/// </summary>
		public IEnumerable<FileEntity2> CurrentRecords { get { return Window.Source as IEnumerable<FileEntity2>; } set { Window.SetSource(value); } }
		public IEnumerable<FileEntity2> CurrentEntities { get { return CurrentRecords; } set { CurrentRecords = value; } }
		public IEnumerable<FileEntity2> FolderEntries { get { return CurrentRecords; } set { CurrentRecords = value; } }
		public IEnumerable<FileEntity2> FolderLinks { get { return CurrentRecords; } set { CurrentRecords = value; } }

		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return Window.ItemCount; } }
		public int PageCount { get { return Window.PageCount; } }
		public string Title { get { return title; } set { title = value; } }
		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return nodes.OrderByDescending(d => d.Priority); } }
		public FilterCriterion[] Slots { get { return new FilterCriterion[0]; } }
		public Action Changed { get { return changed; } set { changed = value; } }
		public bool IsDirty { get { return false; } }

		public ObservableCollection<SortableItemList9> Pages { get { return Window.Pages; } }
		public ObservableCollection<SortableItemList9> VisiblePages { get { return Window.VisiblePages; } }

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
			SortableItemList9.Reset();
			Window.Reload(filter);
		}

		public void AddPage(IPageSource page)
		{
			Window.Fill(page as SortableItemList9);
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
		/// With keepChanges the context stops saving by itself; without it the loaded pages are dropped.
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
