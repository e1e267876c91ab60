using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The view of a record's links (FileSystemViewModel.FileLinks, FileItemView.Links), whose pages are
	/// LinkItem: the link records its callers hand in, filtered by Mode and paged through
	/// DocumentPageWindow, in the shape of FolderNoteList. A page holds its link records; no file names a
	/// wrapper of them. The callers hand link sets of several record kinds (our choice: the records are
	/// taken as objects). The paging values and the records stand under the several names the callers give
	/// them. No file names the view's columns, so SortedItems and Slots are empty and FindItem finds none.
	/// </summary>
	public class FileLinkList : DependencyObject, IPagedDocument
	{
		private DocumentPageWindow<LinkItem> window;
		private List<WeakReference> observers = new List<WeakReference>();
		private string title = "";
		private FilterExpression mode = null;
		private Action changed = null;
		private FileNode currentItem = null;

		private DocumentPageWindow<LinkItem> Window
		{
			get
			{
				if (window == null) window = new DocumentPageWindow<LinkItem>(this, CreatePage, FillPage);
				return window;
			}
		}

		private LinkItem CreatePage(int index)
		{
			LinkItem page = new LinkItem();
			page.PageCount = index;
			page.Document = this;
			return page;
		}

		private void FillPage(LinkItem page, List<object> records)
		{
			page.Records = records;
		}

		public int CurrentPageIndex { get { return Window.PageSize; } set { Window.PageSize = value; } }
		public int ItemsPerPage { get { return Window.PageSize; } set { Window.PageSize = value; } }
		public int PageSize { get { return Window.PageSize; } set { Window.PageSize = value; } }

		public int VisiblePageCount { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int PageWindow { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }

		public int PageWindowSize { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int LoadBatchSize { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PageStep { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }

		/// <summary>
		/// The links the view pages.
		/// </summary>
		public IEnumerable<object> RecordSource { get { return Window.Source as IEnumerable<object>; } set { Window.SetSource(value); } }
		public IEnumerable<object> CacheSource { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<object> CurrentEntities { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<object> Records { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<object> SourceRecords { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<object> ItemRecords { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<object> CurrentRecords { get { return RecordSource; } set { RecordSource = value; } }

		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return Window.ItemCount; } }
		public int PageCount { get { return Window.PageCount; } }
		public string Title { get { return title; } set { title = value; } }
		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return new FileNode[0].OrderByDescending(d => d.Priority); } }
		public FilterCriterion[] Slots { get { return new FilterCriterion[0]; } }
		public Action Changed { get { return changed; } set { changed = value; } }
		public bool IsDirty { get { return false; } }

		public ObservableCollection<LinkItem> Pages { get { return Window.Pages; } }
		public ObservableCollection<LinkItem> VisiblePages { get { return Window.VisiblePages; } }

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

		public string GetKeyFor(FilterExpression filter) { return Window.Describe(filter); }
		public FileNode FindItem(string key) { return null; }

		public void Flush()
		{
			Mode = null;
			if (Changed != null) Changed();
		}

		public void Reload() { Reload(mode); }

		public void Reload(FilterExpression filter)
		{
			LinkItem.Reset();
			Window.Reload(filter);
		}

		public void AddPage(IPageSource page) { Window.Fill(page as LinkItem); }
		public IPageSource GetPage(int index) { return Window.Pages[index]; }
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
		public bool CanUndo { get { return Window.CanMoveForward; } }
		public bool CanRedo { get { return Window.CanMoveBack; } }

		public void LoadRecords(RecordBase[] records)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}
			Reload();
		}

		/// <summary>
		/// With keepChanges the context stops saving by itself; without it the loaded pages are dropped.
		/// </summary>
		public void SetAutoSave(bool keepChanges)
		{
			if (!keepChanges) Window.Clear();
			else if (FileSystemVShellDataContext.Instance != null) FileSystemVShellDataContext.Instance.AutoSave = false;
		}
	}

	/// <summary>
	/// The page of the link views: FileLinkList's pages hold their link records (Records) and its view
	/// (Document); the hub's session sink (FolderUpdateList) puts its FolderUpdate items on them (Items).
	/// The 006 record of that name is named Data.FileSystemVShellDB.LinkItem in 005.
	/// </summary>
	public class LinkItem : RecordPage<FolderUpdate>
	{
		public IPagedDocument Document { get; set; }
		public IEnumerable<object> Records { get; set; }
	}
}
