using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The view of a folder's data feed agents (FileSystemDataSource.FileDataFeedAgents,
	/// FileSystemViewModel.FileDataFeedAgents), whose pages are SortableFileList2: the agents its callers hand
	/// in, filtered by Mode and paged through DocumentPageWindow, in the shape of the family's views. A page
	/// holds its agent records as its Contents; its items (TagEntryDto) are not written. The paging values and
	/// the records stand under the several names the callers give them. No file names the view's columns, so
	/// SortedItems and Slots are empty and FindItem finds none.
	/// </summary>
	public class DataFeedAgent : DependencyObject, IPagedDocument
	{
		private DocumentPageWindow<SortableFileList2> window;
		private List<WeakReference> observers = new List<WeakReference>();
		private string title = "";
		private FilterExpression mode = null;
		private Action changed = null;
		private FileNode currentItem = null;

		private DocumentPageWindow<SortableFileList2> Window
		{
			get
			{
				if (window == null) window = new DocumentPageWindow<SortableFileList2>(this, CreatePage, FillPage);
				return window;
			}
		}

		private SortableFileList2 CreatePage(int index)
		{
			SortableFileList2 page = new SortableFileList2();
			page.PageCount = index;
			page.State = this;
			return page;
		}

		private void FillPage(SortableFileList2 page, List<object> records)
		{
			page.Contents = records.OfType<AgentRecord>().ToList();
		}

		public int CurrentPageIndex { get { return Window.PageSize; } set { Window.PageSize = value; } }
		public int ItemsPerPage { get { return Window.PageSize; } set { Window.PageSize = value; } }

		public int VisiblePageCount { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int PageWindow { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }
		public int PageIndex { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }

		public int PageWindowSize { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PagesPerFetch { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int LoadBatchSize { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }
		public int PageStep { get { return Window.PagesPerFetch; } set { Window.PagesPerFetch = value; } }

		/// <summary>
		/// The agents the view pages: a folder record hands its ShareRecords, a container its FileDataFeedAgents,
		/// both FileItemBase2.
		/// </summary>
		public IEnumerable<FileItemBase2> RecordSource { get { return Window.Source as IEnumerable<FileItemBase2>; } set { Window.SetSource(value); } }
		public IEnumerable<FileItemBase2> CacheSource { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<FileItemBase2> CurrentRecords { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<FileItemBase2> CurrentEntities { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<FileItemBase2> FileItemSource { get { return RecordSource; } set { RecordSource = value; } }
		public IEnumerable<FileItemBase2> ItemSourceNodes { get { return RecordSource; } set { RecordSource = value; } }

		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return Window.ItemCount; } }
		public int PageCount { get { return Window.PageCount; } }
		public string Title { get { return title; } set { title = value; } }
		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return new FileNode[0].OrderByDescending(d => d.Priority); } }
		public FilterCriterion[] Slots { get { return new FilterCriterion[0]; } }
		public Action Changed { get { return changed; } set { changed = value; } }
		public bool IsDirty { get { return false; } }

		public ObservableCollection<SortableFileList2> Pages { get { return Window.Pages; } }
		public ObservableCollection<SortableFileList2> VisiblePages { get { return Window.VisiblePages; } }
		public ObservableCollection<SortableFileList2> LoadedPages { get { return Window.VisiblePages; } }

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
			SortableFileList2.Reset();
			Window.Reload(filter);
		}

		public void AddPage(IPageSource page) { Window.Fill(page as SortableFileList2); }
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
		public int ShiftPagesLocked(int count, out bool loaded) { return Window.Shift(count, out loaded); }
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
}
