// EncryptedItem's exif view (FileListView12) has ImageExifItem pages, which EncryptedItem and
// ExecutableItem name FileExif.
global using FileExif = GarreLix.FileSystem.UI.FileSystemVShellDB.ImageExifItem;
using System.Collections;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// FileListView8's page: its view, the entries waiting to be committed, removed or filtered,
	/// the records it was loaded from and the entry the next page starts after.
	/// </summary>
	public class DocumentPage : RecordPage<FolderListingItem>
	{
		public FileListView8 Document { get; set; }
		public FileListView8 Owner { get { return Document; } set { Document = value; } }
		public FontHandler Format { get; set; }
		public ObservableCollection<FolderListingItem> PendingItems { get; set; }
		public ObservableCollection<FolderListingItem> RemovedItems { get; set; }
		public ObservableCollection<FolderListingItem> FilterItems { get; set; }
		public IEnumerable PageData { get; set; }
		public IFileEntry LastEntry { get; set; }
		public int SortColumnIndex { get; set; }
		public int SortIndex { get { return SortColumnIndex; } set { SortColumnIndex = value; } }
		public PageFlag[] SortDirections { get { return SortFlags; } set { SortFlags = value; } }
		public FolderListingItem FirstPageItem { get { return FirstItem; } set { FirstItem = value; } }
		public FolderListingItem LastPageItem { get { return LastItem; } set { LastItem = value; } }
	}

	/// <summary>
	/// FileListView3's page.
	/// </summary>
	public class DocumentPage2 : RecordPage<ArchiveItem>
	{
		public FileListView3 Owner { get; set; }
		public SignHandler Selection { get; set; }
		public ObservableCollection<ArchiveItem> AddedItems { get; set; }
		public ObservableCollection<ArchiveItem> SelectedItems { get; set; }
		public ObservableCollection<ArchiveItem> ChangedItems { get; set; }
		public IEnumerable PendingRecords { get; set; }
		public IFileEntry LastRecord { get; set; }
		public int SortColumn { get; set; }
		public int PageOffset { get { return SortColumn; } set { SortColumn = value; } }
		public int __181858359 { get { return PageCount; } set { PageCount = value; } }
	}

	/// <summary>
	/// ColumnLayouts' page.
	/// </summary>
	public class DataPage : RecordPage<PageItem>
	{
		public IPagedDocument Document { get; set; }
		public IPagedDocument Host { get { return Document; } set { Document = value; } }
		public object Context { get; set; }
		public ObservableCollection<PageItem> PendingItems { get; set; }
		public ObservableCollection<PageItem> VisibleItems { get; set; }
		public ObservableCollection<PageItem> ExtraItems { get; set; }
		public System.Collections.Generic.IEnumerable<DataEntry> PendingRecords { get; set; }
		public DataEntry LastEntry { get; set; }
		public int NodeLevel { get; set; }
	}

	/// <summary>
	/// FileMessageViewModel's page.
	/// </summary>
	public class VirtualPage : RecordPage<FileItem4>
	{
		public FileMessageViewModel Document { get; set; }
		public SelectHandler Loader { get; set; }
		public ObservableCollection<FileItem4> PageItems { get; set; }
		public ObservableCollection<FileItem4> AddedItems { get; set; }
		public ObservableCollection<FileItem4> RemovedItems { get; set; }
		public IEnumerable Entries { get; set; }
		public FileRecord14 LastRecord { get; set; }
		public int SortIndex { get; set; }
	}

	/// <summary>
	/// FileListControl's page, whose sort directions are SortDirection values.
	/// </summary>
	public class ListingPage : RecordPage<ListingItem>
	{
		public enum SortDirection
		{
			Ascending,
			Descending
		}

		public FileListControl Document { get; set; }
		public FileListControl Owner { get { return Document; } set { Document = value; } }
		public object Context { get; set; }
		public ObservableCollection<ListingItem> SharedItems { get; set; }
		public IEnumerable PendingResult { get; set; }
		public IFileEntry LastEntry { get; set; }
		public int ColumnIndex { get; set; }
		public SortDirection[] SortDirections { get; set; } = new SortDirection[7];
	}

	/// <summary>
	/// FileFilterCatalog's page, which the folder items (FileSystemDataSource) it holds read their
	/// view from.
	/// </summary>
	public class PageContext : RecordPage<FileSystemDataSource>
	{
		public FileFilterCatalog Document { get; set; }
		public ItemSyncedHandler ActiveSession { get; set; }
		public ObservableCollection<FileSystemDataSource> AddedItems { get; set; }
		public ObservableCollection<FileSystemDataSource> ChangedItems { get; set; }
		public FileRecord18 LastRecord { get; set; }
		public int SortKey { get; set; }
	}

	/// <summary>
	/// The page of the file system types' view (FileSysTypeCatalog) that its FolderLink items hold as
	/// their Host.
	/// </summary>
	public class ShellPage : RecordPage<FolderLink>
	{
		public FileSysTypeCatalog Document { get; set; }
	}

	/// <summary>
	/// The page of the security storages' view (FileListControl4).
	/// </summary>
	public class SortGroup : RecordPage<IDocumentEntity>
	{
		public FileListControl4 Document { get; set; }
	}

	/// <summary>
	/// FileNodeDataStream's page: its view, the filter its items announce themselves to, the items added
	/// and selected on it, the sort level and the direction of each level, the record the next page starts
	/// after and the records it was loaded from (file nodes before the sync view is on, file infos after).
	/// </summary>
	public class DataStreamItem : RecordPage<FileEntryViewModel>
	{
		public enum SortDirection
		{
			Ascending,
			Descending
		}

		public FileNodeDataStream Document { get; set; }
		public ItemStartedHandler RootFilter { get; set; }
		public ObservableCollection<FileEntryViewModel> AddedItems { get; set; }
		public ObservableCollection<FileEntryViewModel> Selected { get; set; }
		public int SortLevel { get; set; }
		public SortDirection[] SortDirections { get; set; } = new SortDirection[7];
		public Data.FileSystemVShellDB.FileEntry LastRecord { get; set; }
		public System.Collections.Generic.IEnumerable<FileNode2> NodeQuery { get; set; }
		public System.Collections.Generic.IEnumerable<FileInfoItem> StreamQuery { get; set; }
	}

	/// <summary>
	/// FileListFilter's page of remote items: its view and folder, the entries it was loaded from, the
	/// record the next page starts after, and which of the view's page slots shows it.
	/// </summary>
	public class EMailItem : RecordPage<RemoteItem>
	{
		public enum VisibilityState
		{
			Visible,
			Hidden
		}

		public FileListFilter DataSource { get; set; }
		public Folder Folder { get; set; }
		public ObservableCollection<RemoteItem> ChildItems { get; set; }
		public System.Collections.Generic.IEnumerable<FileEntry2> Entries { get; set; }
		public IFileEntry PageKey { get; set; }
		public int PageVisibleIndex { get; set; }
		public VisibilityState[] PageVisibility { get; set; } = new VisibilityState[7];
	}

	/// <summary>
	/// DocumentPager's page (of the pager's own FileItem2, over FolderEntry5 rows): its view and the handler
	/// its items announce themselves to, the items added (and not yet submitted) and selected on it, which
	/// of the pager's slots shows it and the state of each slot, the entity the next page starts after and
	/// the entities it was loaded from.
	/// </summary>
	public class FileGroup2 : RecordPage<DocumentPager.FileItem2>
	{
		public enum PageSlotState
		{
			Idle,
			Loading
		}

		public DocumentPager Document { get; set; }
		public MergeCellHandler Context { get; set; }
		public ObservableCollection<DocumentPager.FileItem2> AddedItems { get; set; }
		public ObservableCollection<DocumentPager.FileItem2> NewItems { get { return AddedItems; } set { AddedItems = value; } }
		public ObservableCollection<DocumentPager.FileItem2> SelectedItems { get; set; }
		public int SlotIndex { get; set; }
		public PageSlotState[] SlotStates { get; set; } = new PageSlotState[7];
		public FolderEntry5 LastEntity { get; set; }
		public System.Collections.Generic.IEnumerable<FolderEntry5> PendingEntities { get; set; }
	}

	/// <summary>
	/// The page of ViewHost, the account domains of a folder entry that ColumnEntry2 opens; its items
	/// (FileSystemNodeViewModel) read their view through it.
	/// </summary>
	public class AccountDomain : RecordPage<FileSystemNodeViewModel>
	{
		public IPagedDocument Document { get; set; }
	}
}
