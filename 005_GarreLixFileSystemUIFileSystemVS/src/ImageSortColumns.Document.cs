using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// ImageSortColumns' document part, in the shape of the views paged through DocumentPageWindow
	/// (DataFeedAgent, EntryQueryView): its pages are SortableItemList12 (whose Filter it is), each holding
	/// a BookmarkArgs item per image row (ShareEntity) of its slice. The records (RecordSource; our choice:
	/// any record, of which the image rows are shown) are filtered by Mode. No file names the view's
	/// columns, so SortedItems and Slots are empty and FindItem finds none. The paging values stand under the names FileItemViewModel
	/// reads them by (PageIndex, CurrentPageIndex).
	/// </summary>
	public partial class ImageSortColumns
	{
		private DocumentPageWindow<SortableItemList12> window;
		private List<WeakReference> observers = new List<WeakReference>();
		private string title = "";
		private FilterExpression mode = null;
		private Action changed = null;
		private FileNode currentItem = null;

		private DocumentPageWindow<SortableItemList12> Window
		{
			get
			{
				if (window == null) window = new DocumentPageWindow<SortableItemList12>(this, CreatePage, FillPage);
				return window;
			}
		}

		private SortableItemList12 CreatePage(int index)
		{
			SortableItemList12 page = new SortableItemList12();
			page.PageCount = index;
			page.Filter = this;
			return page;
		}

		private void FillPage(SortableItemList12 page, List<object> records)
		{
			foreach (ShareEntity record in records.OfType<ShareEntity>())
				page.Items.Add(new BookmarkArgs(record));
		}

		public int CurrentPageIndex { get { return Window.PageSize; } set { Window.PageSize = value; } }
		public int PageIndex { get { return Window.VisiblePageCount; } set { Window.VisiblePageCount = value; } }

		public IEnumerable<RecordBase> RecordSource { get { return Window.Source as IEnumerable<RecordBase>; } set { Window.SetSource(value); } }

		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return Window.ItemCount; } }
		public int PageCount { get { return Window.PageCount; } }
		public string Title { get { return title; } set { title = value; } }
		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return new FileNode[0].OrderByDescending(d => d.Priority); } }
		public FilterCriterion[] Slots { get { return new FilterCriterion[0]; } }
		public Action Changed { get { return changed; } set { changed = value; } }
		public bool IsDirty { get { return false; } }

		public ObservableCollection<SortableItemList12> Pages { get { return Window.Pages; } }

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
			SortableItemList12.Reset();
			Window.Reload(filter);
		}

		public void AddPage(IPageSource page) { Window.Fill(page as SortableItemList12); }
		public IPageSource GetPage(int index) { return Window.Pages[index]; }
		public IPageSource LastPage { get { return Window.LastPage; } }
		public IDocumentEntity[] GetDocuments() { return Window.GetDocuments(); }
		public IPageSource[] GetAllPages() { return Window.All(false); }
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
