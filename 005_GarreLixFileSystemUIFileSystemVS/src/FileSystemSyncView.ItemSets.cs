using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The hub's item sets and lookups that the views call: each is a view of the hub (an existing one of the
	/// kind the callers use, or a RecordSetView of the items they hand it and look up by key).
	/// </summary>
	public partial class FileSystemSyncView
	{
		public static PagedFileView3 ChangeWriter = new PagedFileView3();
		public static HubItemSet<FileChangeNotice> ChangeRecordWriter = new HubItemSet<FileChangeNotice>();
		public static FolderLinkItemSet FolderLinkSet = new FolderLinkItemSet();
		public static HubItemSet<FileSystemViewModel> FileSystemSet = new HubItemSet<FileSystemViewModel>();
		public static HubItemSet<EntityViewModel> EntityViewModels = new HubItemSet<EntityViewModel>();
		public static HubItemSet<DbItem> DbItems = new HubItemSet<DbItem>();
		public static HubItemSet<BindingArgs> PageCatalog = new HubItemSet<BindingArgs>();
		public static HubItemSet<ColumnEntry2> SecurityDomainSource = new HubItemSet<ColumnEntry2>();
		public static HubItemSet<SecurityStorageViewModel> SecurityStorageSource = new HubItemSet<SecurityStorageViewModel>();
		public static HubItemSet<FileSystemDataSource> DataSources = new HubItemSet<FileSystemDataSource>();
		public static HubItemSet<FileItem16> LinkedItems = new HubItemSet<FileItem16>();
		public static ReferencedItemCatalog FolderCatalog = new ReferencedItemCatalog();
		public static HubItemSet<SortableItemList9.ListItem> FileEntityPager = new HubItemSet<SortableItemList9.ListItem>();
		public static HubItemSet<FileSystemViewModel> DataSourcePager = new HubItemSet<FileSystemViewModel>();
		public static HubItemSet<LinkNode> Associations = new HubItemSet<LinkNode>();
		public static HubItemSet<AccessAccountViewModel> AccessAccountSet = new HubItemSet<AccessAccountViewModel>();
		// A row's access identity and folder entry are looked up in the hub's sets of those view models
		// (our choice: the sets EntityViewModels and FileSystemSet the hub already keeps).
		public static HubItemSet<EntityViewModel> AccessIdentities { get { return EntityViewModels; } }
		public static HubItemSet<FileSystemViewModel> FolderEntries { get { return FileSystemSet; } }
		// The relatives of a folder node (FolderNode: its domains, parent, folder and category) and of a file
		// system node (FileSystemNodeViewModel: its parent and related node), each in the hub's set of its
		// kind (our choice: the sets above where the hub keeps one).
		public static HubItemSet<EntityViewModel> DomainsSource { get { return EntityViewModels; } }
		public static HubItemSet<FileSystemViewModel> ParentsSource { get { return FileSystemSet; } }
		public static HubItemSet<DbItem> FoldersSource { get { return DbItems; } }
		public static HubItemSet<ConfigArgs> CategoriesSource = new HubItemSet<ConfigArgs>();
		public static HubItemSet<AccessAccountViewModel> ParentNodeCache { get { return AccessAccountSet; } }
		public static HubItemSet<ColumnEntry2> RelatedNodeCache { get { return SecurityDomainSource; } }
		// The folder entry a grant is an alias of (PageChange.AliasItem) is found in the same set.
		public static HubItemSet<FileSystemViewModel> ViewModels { get { return FileSystemSet; } }
		// The image rows the hub loads (BookmarkArgs, the FileItemViewModel of a row), where the files and
		// folder items find their image item by key (LoadFolder, FindEntry, FindItemByKey).
		public static HubItemSet<FileItemViewModel> ShareSink = new HubItemSet<FileItemViewModel>();
		// The items the hub makes of loaded item records (FileClosedArgs, SortableItemList8's items).
		public static HubItemSet<FileClosedArgs> VolumeSink = new HubItemSet<FileClosedArgs>();
		// The view the folder link view hands the changed folder items (FileItem14) of pinned legacy folder
		// records to: the folder pager those items belong to (our choice: the hub's current one).
		public static FolderPager ActiveView { get { return CurrentPager; } set { CurrentPager = value; } }

		private static DataFeedAgent dataFeedAgents;
		private static FolderNoteList folderNotes;

		// The whole-store views FileSystemDataSource loads when it stands for no record of its own: the hub's
		// view of each kind (our choice of which holder where the hub has several of one kind).
		public static FileBackupStoreView GetFileBackupStores() { return ShareChanges ?? (ShareChanges = new FileBackupStoreView()); }
		public static DataFeedAgent GetFileDataFeedAgents() { return dataFeedAgents ?? (dataFeedAgents = new DataFeedAgent()); }
		public static FileListView10 GetFileNodes() { return FileList ?? (FileList = new FileListView10()); }
		public static FileListView10 GetExtFileNodes() { return FileMessages ?? (FileMessages = new FileListView10()); }
		public static FileFilterCatalog GetFolders() { return ItemSource ?? (ItemSource = new FileFilterCatalog()); }
		public static FolderLinkView GetFolderLinks() { return LinkView ?? (LinkView = new FolderLinkView()); }
		public static EntryQueryView GetNoteList() { return __1099365281 ?? (__1099365281 = new EntryQueryView()); }
		public static FolderNoteList GetFolderNotes() { return folderNotes ?? (folderNotes = new FolderNoteList()); }
		public static FileQueryView GetFileApplications() { return FileChanges ?? (FileChanges = new FileQueryView()); }
	}

	/// <summary>
	/// A page of a hub item set: the items it holds.
	/// </summary>
	public class HubItemPage<TItem> : IPageSource where TItem : class, IDocumentEntity
	{
		public readonly ObservableCollection<TItem> Items = new ObservableCollection<TItem>();

		public int PageCount { get; set; }

		public bool IsLoaded { get; set; }

		public void LoadPages()
		{
			IsLoaded = true;
		}

		public IDocumentEntity[] GetPages()
		{
			return Items.Cast<IDocumentEntity>().ToArray();
		}
	}

	/// <summary>
	/// A hub set of items of one kind: the items the views hand it (AddItems/UpdateItems) on pages, found by
	/// their record's key. An item for a loaded record is the record itself when it is of the kind, else the
	/// kind built over the record (its one-argument constructor).
	/// </summary>
	public class HubItemSet<TItem> : RecordSetView<HubItemPage<TItem>, TItem> where TItem : class, IDocumentEntity
	{
		protected override HubItemPage<TItem> CreatePage(int index)
		{
			return new HubItemPage<TItem> { PageCount = index };
		}

		protected override TItem CreateItem(object record, HubItemPage<TItem> page)
		{
			if (record is TItem) return (TItem)record;
			if (record == null) return null;
			foreach (var ctor in typeof(TItem).GetConstructors())
			{
				var parameters = ctor.GetParameters();
				if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(record))
					return (TItem)ctor.Invoke(new[] { record });
			}
			return null;
		}

		protected override void AddItem(HubItemPage<TItem> page, TItem item)
		{
			if (item != null) page.Items.Add(item);
		}

		protected override IList<TItem> ItemsOf(HubItemPage<TItem> page)
		{
			return page.Items;
		}

		public void AddEntries(TItem[] items) { AddItems(items); }
		public void UpdateEntries(TItem[] items) { UpdateItems(items); }
		public TItem LoadByKey(string key) { return FindItemByKey(key); }
		public TItem GetByKey(string key) { return FindItemByKey(key); }
		public TItem FindRow(string key) { return FindItemByKey(key); }
		public TItem LoadFolder(string key) { return FindItemByKey(key); }
		public TItem FindEntry(string key) { return FindItemByKey(key); }
		public TItem FindByKey(string key) { return FindItemByKey(key); }
		public TItem GetOrLoad(string key) { return FindItemByKey(key); }
	}

	/// <summary>
	/// The hub's folder links, of both kinds its callers find there: the folder link view models (a folder
	/// item's page root, FileItem14.PageRoot, by its location: LoadByKey) and the file system type links
	/// (a link change's file node, LinkChangeRecord.FileNode, by its path: FindStoreItem, in FileSystemLinks).
	/// </summary>
	public class FolderLinkItemSet : HubItemSet<FolderLinkViewModel>
	{
		public readonly HubItemSet<FolderLink> FileSystemLinks = new HubItemSet<FolderLink>();

		public new FolderLink FindStoreItem(string key) { return FileSystemLinks.FindItemByKey(key); }
	}

	/// <summary>
	/// The hub's catalog of folder rows (ReferencedItemArgs, which are no document entities): new rows are
	/// added; a changed row takes the place of the row of the same record, or is added when none is shown.
	/// </summary>
	public class ReferencedItemCatalog
	{
		public readonly ObservableCollection<ReferencedItemArgs> Items = new ObservableCollection<ReferencedItemArgs>();

		public void AddItems(ReferencedItemArgs[] items)
		{
			foreach (ReferencedItemArgs item in items)
				Items.Add(item);
		}

		public void NotifyItemsChanged(ReferencedItemArgs[] items)
		{
			foreach (ReferencedItemArgs item in items)
			{
				ReferencedItemArgs shown = Items.FirstOrDefault(x => x.Data != null && x.Data == item.Data);
				if (shown != null)
					Items[Items.IndexOf(shown)] = item;
				else
					Items.Add(item);
			}
			ReferencedItemArgs.IsRefreshing = false;
		}
	}
}
