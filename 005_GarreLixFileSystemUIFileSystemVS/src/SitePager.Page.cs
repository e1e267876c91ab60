using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// SitePager's page, in the shape of the other views' pages (PageTypes.cs): its view and the handler it
	/// passes dispatched items to, the items added or waiting while it was not shown, the column it is sorted
	/// on with the direction of each column, the site records the next page starts after, and the unread
	/// query (of remote sites, or of legacy ones before the sync view is initialized) AddPage reads its
	/// items from.
	/// </summary>
	public class Page : RecordPage<AttachmentLink>
	{
		public enum SortDirection
		{
			Ascending,
			Descending
		}

		public SitePager Document { get; set; }
		public ItemDispatchedHandler ItemDispatched { get; set; }
		public ObservableCollection<AttachmentLink> AddedItems { get; set; }
		public ObservableCollection<AttachmentLink> PendingItems { get; set; }
		public int ColumnIndex { get; set; }
		public SortDirection[] SortDirections { get; set; } = new SortDirection[7];
		public EntityBase LastEntity { get; set; }
		public IEnumerable<LegacyRemoteSiteRecord> LegacyQuery { get; set; }
		public IEnumerable<RemoteSiteRecord> SiteQuery { get; set; }
	}
}
