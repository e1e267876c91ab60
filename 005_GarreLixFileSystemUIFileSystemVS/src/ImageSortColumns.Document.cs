using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// ImageSortColumns' document part: the paged view (Filter) of its SortableItemList12 pages of
	/// BookmarkArgs items over the records in Source, as a record set view pages them; PageIndex is the
	/// window of pages, CurrentPageIndex the page size (the names FileItemViewModel reads them by).
	/// </summary>
	public partial class ImageSortColumns
	{
		private readonly BookmarkPages pages = new BookmarkPages();

		private class BookmarkPages : RecordSetView<SortableItemList12, BookmarkArgs>
		{
			public ImageSortColumns Owner;

			protected override SortableItemList12 CreatePage(int index)
			{
				return new SortableItemList12 { PageCount = index, Filter = Owner };
			}

			protected override BookmarkArgs CreateItem(object record, SortableItemList12 page)
			{
				return new BookmarkArgs(record as RecordBase);
			}

			protected override void AddItem(SortableItemList12 page, BookmarkArgs item)
			{
				page.Items.Add(item);
			}

			protected override IList<BookmarkArgs> ItemsOf(SortableItemList12 page)
			{
				return page.Items;
			}
		}

		public ImageSortColumns()
		{
			pages.Owner = this;
		}

		public IEnumerable Source { get { return pages.Source; } set { pages.Source = value; } }
		public int PageIndex { get { return pages.PageWindow; } set { pages.PageWindow = value; } }
		public int PrefetchPages { get { return pages.PrefetchCount; } set { pages.PrefetchCount = value; } }

		public List<WeakReference> Observers { get { return pages.Observers; } set { } }
		public int CurrentPageIndex { get { return pages.CurrentPageIndex; } set { pages.CurrentPageIndex = value; } }
		public int PageCount { get { return pages.PageCount; } }
		public int ItemCount { get { return pages.ItemCount; } }
		public bool CanUndo { get { return pages.CanUndo; } }
		public bool CanRedo { get { return pages.CanRedo; } }
		public string Title { get { return pages.Title; } set { pages.Title = value; } }
		public FileNode CurrentItem { get { return pages.CurrentItem; } set { pages.CurrentItem = value; } }
		public IOrderedEnumerable<FileNode> SortedItems { get { return pages.SortedItems; } }
		public bool IsDirty { get { return pages.IsDirty; } }
		public FilterCriterion[] Slots { get { return pages.Slots; } }
		public FilterExpression Mode { get { return pages.Mode; } set { pages.Mode = value; } }
		public Action Changed { get { return pages.Changed; } set { pages.Changed = value; } }
		public string GetKeyFor(FilterExpression expression) { return pages.GetKeyFor(expression); }
		public FileNode FindItem(string key) { return pages.FindItem(key); }
		public void Reload() { pages.Reload(); }
		public void AddPage(IPageSource page) { pages.AddPage(page); }
		public void Flush() { pages.Flush(); }
		public IPageSource GetPage(int index) { return pages.GetPage(index); }
		public IDocumentEntity[] GetDocuments() { return pages.GetDocuments(); }
		public IPageSource[] GetAllPages() { return pages.GetAllPages(); }
		public IPageSource[] GetWindowPages() { return pages.GetWindowPages(); }
		public IPageSource LastPage { get { return pages.LastPage; } }
		public void LoadRecords(RecordBase[] records) { pages.LoadRecords(records); }
		public void SetAutoSave(bool enabled) { pages.SetAutoSave(enabled); }
	}
}
