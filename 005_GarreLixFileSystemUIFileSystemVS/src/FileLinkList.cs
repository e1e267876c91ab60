using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paged view of a record's file links that FileItemView (Links) and FileSystemViewModel
	/// (FileLinks) open: LinkItem pages of AttachmentLink items over the link rows (FileLink, or TagRecord
	/// for a FileRecord25), under the names its callers give the record set (Records, ItemRecords,
	/// SourceRecords, RecordSource, CurrentRecords, CurrentEntities, CacheSource), the window
	/// (VisiblePageCount, PageWindowSize), the prefetch (PageStep, LoadBatchSize), the page size
	/// (PageSize, as CurrentPageIndex) and the window's pages.
	/// </summary>
	public class FileLinkList : RecordSetView<LinkItem, AttachmentLink>
	{
		public IEnumerable Records { get { return Source; } set { Source = value; } }
		public IEnumerable ItemRecords { get { return Source; } set { Source = value; } }
		public IEnumerable SourceRecords { get { return Source; } set { Source = value; } }
		public IEnumerable RecordSource { get { return Source; } set { Source = value; } }
		public IEnumerable CurrentRecords { get { return Source; } set { Source = value; } }
		public IEnumerable CurrentEntities { get { return Source; } set { Source = value; } }
		public IEnumerable CacheSource { get { return Source; } set { Source = value; } }
		public int VisiblePageCount { get { return PageWindow; } set { PageWindow = value; } }
		public int PageWindowSize { get { return PageWindow; } set { PageWindow = value; } }
		public int PageStep { get { return PrefetchCount; } set { PrefetchCount = value; } }
		public int LoadBatchSize { get { return PrefetchCount; } set { PrefetchCount = value; } }
		public int PageSize { get { return ItemsPerPage; } set { ItemsPerPage = value; } }
		public ObservableCollection<LinkItem> VisiblePages { get { return WindowPages; } }

		public IPageSource[] GetVisiblePages() { return GetWindowPages(); }

		protected override LinkItem CreatePage(int index)
		{
			return new LinkItem { PageCount = index, Document = this };
		}

		protected override AttachmentLink CreateItem(object record, LinkItem page)
		{
			return new AttachmentLink(record as ScriptibleEntity) { Page = page };
		}

		protected override void AddItem(LinkItem page, AttachmentLink item)
		{
			item.Page = page;
			page.Items.Add(item);
		}

		protected override IList<AttachmentLink> ItemsOf(LinkItem page)
		{
			return page.Items;
		}
	}

	/// <summary>
	/// FileLinkList's page, which the callers walk as the view's visible pages.
	/// </summary>
	public class LinkItem : RecordPage<AttachmentLink>
	{
		public FileLinkList Document { get; set; }
	}
}
