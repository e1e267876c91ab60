using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// LinkNode's paged view of a share's or link's identities (SortableItemModel pages of DbItem items),
	/// under the names LinkNode gives the record set (EntitySource, or GlobalIdSource before the sync
	/// view is on) and the prefetch.
	/// </summary>
	public class PagedDataSource : RecordSetView<SortableItemModel, DbItem>
	{
		public IEnumerable EntitySource { get { return Source; } set { Source = value; } }
		public IEnumerable GlobalIdSource { get { return Source; } set { Source = value; } }
		public int PrefetchPages { get { return PrefetchCount; } set { PrefetchCount = value; } }

		protected override SortableItemModel CreatePage(int index)
		{
			return new SortableItemModel { PageCount = index, State = this, Items = new ObservableCollection<DbItem>() };
		}

		protected override DbItem CreateItem(object record, SortableItemModel page)
		{
			return new DbItem(record as RecordBase);
		}

		protected override void AddItem(SortableItemModel page, DbItem item)
		{
			page.Items.Add(item);
		}

		protected override IList<DbItem> ItemsOf(SortableItemModel page)
		{
			return page.Items;
		}
	}

	/// <summary>
	/// ColumnEntry2's paged view of a folder entry's account domains (AccountDomain pages of
	/// FileSystemNodeViewModel items), under the names ColumnEntry2 gives the record set (CurrentRecords
	/// for the folder records, CurrentEntities for the file records), the prefetch and the window. Its
	/// items find their record again by key through the view's ViewHostTarget.
	/// </summary>
	public class ViewHost : RecordSetView<AccountDomain, FileSystemNodeViewModel>
	{
		private readonly ViewHostTarget target;

		public ViewHost()
		{
			target = new ViewHostTarget(this);
		}

		public IEnumerable CurrentRecords { get { return Source; } set { Source = value; } }
		public IEnumerable CurrentEntities { get { return Source; } set { Source = value; } }
		public int PrefetchDistance { get { return PrefetchCount; } set { PrefetchCount = value; } }

		public IPageSource[] FetchWindowPages()
		{
			return GetWindowPages();
		}

		protected override AccountDomain CreatePage(int index)
		{
			return new AccountDomain { PageCount = index, Document = this };
		}

		protected override FileSystemNodeViewModel CreateItem(object record, AccountDomain page)
		{
			return new FileSystemNodeViewModel(record as FileSystemEntity) { page = page, ViewHostReference = target };
		}

		protected override void AddItem(AccountDomain page, FileSystemNodeViewModel item)
		{
			page.Items.Add(item);
		}

		protected override IList<FileSystemNodeViewModel> ItemsOf(AccountDomain page)
		{
			return page.Items;
		}

		/// <summary>
		/// What an item holds of its view to load its record again by key.
		/// </summary>
		public class ViewHostTarget
		{
			private readonly ViewHost view;

			public ViewHostTarget(ViewHost view)
			{
				this.view = view;
			}

			public FileSystemEntity LoadEntity(string key)
			{
				return view.FindRecord(key) as FileSystemEntity;
			}
		}
	}

	/// <summary>
	/// The paged view of a set of link changes (ShellItemGroup pages of LinkChangeRecord items) that
	/// FileSystemViewModel, ObjectFileBackupDomain and FileBackupStoreView open, under their names for the
	/// record set, the window (PageSize, VisiblePageCount, PageWindowSize), the prefetch (PageStep,
	/// LoadBatchSize), the window's pages and the move, the column build (LoadEntries) and the brackets
	/// its items put around a load of their relations (SubscribeEvents, UnsubscribeEvents: the view
	/// tells its observers once, at the end). Its items find their record again by key through the
	/// view's StoreLocator.
	/// </summary>
	public class ColumnSort : RecordSetView<ShellItemGroup, LinkChangeRecord>
	{
		private readonly StoreLocator locator;

		public ColumnSort()
		{
			locator = new StoreLocator(this);
		}

		public IEnumerable CacheSource { get { return Source; } set { Source = value; } }
		public IEnumerable CurrentEntities { get { return Source; } set { Source = value; } }
		public IEnumerable CurrentRecords { get { return Source; } set { Source = value; } }
		public IEnumerable RecordSource { get { return Source; } set { Source = value; } }
		public IEnumerable EntitySource { get { return Source; } set { Source = value; } }
		public int PageSize { get { return PageWindow; } set { PageWindow = value; } }
		public int VisiblePageCount { get { return PageWindow; } set { PageWindow = value; } }
		public int PageWindowSize { get { return PageWindow; } set { PageWindow = value; } }
		public int PageStep { get { return PrefetchCount; } set { PrefetchCount = value; } }
		public int LoadBatchSize { get { return PrefetchCount; } set { PrefetchCount = value; } }
		public ObservableCollection<ShellItemGroup> CurrentItems { get { return WindowPages; } }
		public ObservableCollection<ShellItemGroup> VisiblePages { get { return WindowPages; } }

		public IPageSource[] GetVisiblePages() { return GetWindowPages(); }
		public IPageSource[] GetPageItems() { return GetWindowPages(); }
		public int MovePage(int count, out bool loaded) { return ShiftWindowLocked(count, out loaded); }
		public void LoadEntries(bool rebuild) { InitializeColumns(rebuild); }
		public void SubscribeEvents() { BeginUpdate(); }
		public void UnsubscribeEvents() { EndUpdate(); }

		protected override ShellItemGroup CreatePage(int index)
		{
			return new ShellItemGroup { PageCount = index, Parent = this };
		}

		protected override LinkChangeRecord CreateItem(object record, ShellItemGroup page)
		{
			return new LinkChangeRecord(record as LinkInfo) { page = page, Locator = locator };
		}

		protected override void AddItem(ShellItemGroup page, LinkChangeRecord item)
		{
			page.Items.Add(item);
		}

		protected override IList<LinkChangeRecord> ItemsOf(ShellItemGroup page)
		{
			return page.Items;
		}

		/// <summary>
		/// What an item holds of its view to load its record again by key.
		/// </summary>
		public class StoreLocator
		{
			private readonly ColumnSort view;

			public StoreLocator(ColumnSort view)
			{
				this.view = view;
			}

			public LinkInfo FindByKey(string key)
			{
				return view.FindRecord(key) as LinkInfo;
			}
		}
	}

	/// <summary>
	/// The paged view whose pages are FileListControl3's (FileItem3 items over folder info records): its
	/// items find their record again by its AssocId through the view's EntityCache.
	/// </summary>
	public class ViewState : RecordSetView<FileListControl3, FileItem3>
	{
		private readonly EntityCache cache = new EntityCache();

		protected override FileListControl3 CreatePage(int index)
		{
			return new FileListControl3 { State = this };
		}

		protected override FileItem3 CreateItem(object record, FileListControl3 page)
		{
			FolderInfo info = record as FolderInfo;
			cache.Add(info);
			return new FileItem3(info) { Owner = cache };
		}

		protected override void AddItem(FileListControl3 page, FileItem3 item)
		{
			page.Items.Add(item);
		}

		protected override IList<FileItem3> ItemsOf(FileListControl3 page)
		{
			return page.Items;
		}

		/// <summary>
		/// The folder info records the view has shown, by AssocId.
		/// </summary>
		public class EntityCache
		{
			private readonly Dictionary<string, FolderInfo> entities = new Dictionary<string, FolderInfo>();

			public void Add(FolderInfo entity)
			{
				if (entity != null && entity.AssocId != null) entities[entity.AssocId] = entity;
			}

			public FolderInfo GetEntity(string assocId)
			{
				FolderInfo entity;
				return assocId != null && entities.TryGetValue(assocId, out entity) ? entity : null;
			}
		}
	}

	/// <summary>
	/// FileItem10's paged view of a category's entries (FileSystemNode pages of FileItem10 items), under
	/// the names FileItem10 gives the record set (EntitySource, or LegacySource before the sync view is
	/// on), the window (PageSize, with DefaultPageSize the prefetch) and the window's pages. A lookup
	/// that runs between BeginUpdate and EndUpdate tells the view's observers of its change once, at the
	/// end.
	/// </summary>
	public class NoteTreeModel : RecordSetView<FileSystemNode, FileItem10>
	{
		public IEnumerable EntitySource { get { return Source; } set { Source = value; } }
		public IEnumerable LegacySource { get { return Source; } set { Source = value; } }
		public int PageSize { get { return PageWindow; } set { PageWindow = value; } }
		public int DefaultPageSize { get { return PrefetchCount; } set { PrefetchCount = value; } }
		public ObservableCollection<FileSystemNode> CurrentItems { get { return WindowPages; } }

		public IPageSource[] GetLoadedPages() { return GetWindowPages(); }
		public int ShiftPages(int count, out bool loaded) { return ShiftWindowLocked(count, out loaded); }

		protected override FileSystemNode CreatePage(int index)
		{
			return new FileSystemNode { PageCount = index, ViewFilter = this, Items = new ObservableCollection<FileItem10>() };
		}

		protected override FileItem10 CreateItem(object record, FileSystemNode page)
		{
			if (context == null)
				context = new EntityContext(this);
			return new FileItem10(record as FileOwner) { page = page, Context = context };
		}

		// The items hold their context weakly (FileItem10.Context); the tree keeps it alive.
		private EntityContext context;

		/// <summary>
		/// Where a tree item finds its entry again by the entry's last known name, once the record it held
		/// is gone (FileItem10.Entity): the tree's own records.
		/// </summary>
		public class EntityContext
		{
			private readonly NoteTreeModel model;

			public EntityContext(NoteTreeModel model)
			{
				this.model = model;
			}

			public FileOwner FindEntity(string name)
			{
				if (name == null || model.Source == null)
					return null;
				foreach (object record in model.Source)
				{
					FileOwner owner = record as FileOwner;
					if (owner != null && owner.Name == name)
						return owner;
				}
				return null;
			}
		}

		protected override void AddItem(FileSystemNode page, FileItem10 item)
		{
			item.page = page;
			page.Items.Add(item);
		}

		public FileItem10 GetItemByKey(string key)
		{
			return FindItemByKey(key);
		}

		/// <summary>
		/// The loaded item whose FullPath is path.
		/// </summary>
		public FileItem10 FindByFullPath(string path)
		{
			if (path == null) return null;
			foreach (FileSystemNode page in Groups)
				foreach (FileItem10 item in ItemsOf(page))
					if (item.FullPath == path) return item;
			return null;
		}

		protected override IList<FileItem10> ItemsOf(FileSystemNode page)
		{
			return page.Items;
		}
	}

	/// <summary>
	/// The paged view of the file system types (ApiTokenEntry records before the sync view is on,
	/// FileSysTypeRecord after) as FolderLink items on ShellPage pages, under the names its items read it
	/// by: the window (PageSize), the brackets around a load of an item's relations (BeginLoading,
	/// EndLoading: the view tells its observers once, at the end), and the EntityFinder through which an
	/// item that let its record go loads it again by key.
	/// </summary>
	public class FileSysTypeCatalog : RecordSetView<ShellPage, FolderLink>
	{
		private readonly EntityFinder finder;

		public FileSysTypeCatalog()
		{
			finder = new EntityFinder(this);
		}

		public int PageSize { get { return PageWindow; } set { PageWindow = value; } }

		public void BeginLoading() { BeginUpdate(); }
		public void EndLoading() { EndUpdate(); }

		protected override ShellPage CreatePage(int index)
		{
			return new ShellPage { PageCount = index, Document = this };
		}

		protected override FolderLink CreateItem(object record, ShellPage page)
		{
			return new FolderLink(record as TokenRecord) { Host = page, EntityFinderRef = finder };
		}

		protected override void AddItem(ShellPage page, FolderLink item)
		{
			item.Host = page;
			page.Items.Add(item);
		}

		protected override IList<FolderLink> ItemsOf(ShellPage page)
		{
			return page.Items;
		}

		/// <summary>
		/// What an item holds of its view to load its record again by key.
		/// </summary>
		public class EntityFinder
		{
			private readonly FileSysTypeCatalog view;

			public EntityFinder(FileSysTypeCatalog view)
			{
				this.view = view;
			}

			public TokenRecord FindByKey(string key)
			{
				return view.FindRecord(key) as TokenRecord;
			}
		}
	}

	/// <summary>
	/// The paged view of the application contexts (PrinterNode items on SortableItemList18 pages), under
	/// the names its items and callers give the window (CacheWindowPages), the column build (Load,
	/// BuildNodes), the brackets around a load of an item's relations (OnLoadingStarted,
	/// OnLoadingFinished: the view tells its observers once, at the end) and the lookups the hub's
	/// PrinterTree answers (FindRow, LookupEntry: the loaded item of a key). Its items find their record
	/// again by label through the view's ViewHost.
	/// </summary>
	public class ApplContextCollection : RecordSetView<SortableItemList18, PrinterNode>
	{
		private readonly ViewHost host;

		public ApplContextCollection()
		{
			host = new ViewHost(this);
		}

		public int CacheWindowPages { get { return PageWindow; } set { PageWindow = value; } }

		public void Load(bool rebuild) { InitializeColumns(rebuild); }
		public void BuildNodes(bool rebuild) { InitializeColumns(rebuild); }
		public void OnLoadingStarted() { BeginUpdate(); }
		public void OnLoadingFinished() { EndUpdate(); }
		public PrinterNode FindRow(string key) { return FindItemByKey(key); }
		public PrinterNode LookupEntry(string key) { return FindItemByKey(key); }

		protected override SortableItemList18 CreatePage(int index)
		{
			return new SortableItemList18 { PageCount = index, Owner = this, Items = new ObservableCollection<PrinterNode>() };
		}

		protected override PrinterNode CreateItem(object record, SortableItemList18 page)
		{
			return new PrinterNode(record as PrinterRecord) { page = page, Host = host };
		}

		protected override void AddItem(SortableItemList18 page, PrinterNode item)
		{
			item.page = page;
			page.Items.Add(item);
		}

		protected override IList<PrinterNode> ItemsOf(SortableItemList18 page)
		{
			return page.Items;
		}

		/// <summary>
		/// What an item holds of its view to load its record again by its label.
		/// </summary>
		public class ViewHost
		{
			private readonly ApplContextCollection view;

			public ViewHost(ApplContextCollection view)
			{
				this.view = view;
			}

			public PrinterRecord __1354163301(string label)
			{
				return view.FindRecord(d => d is PrinterRecord && ((PrinterRecord)d)._1529132875 == label) as PrinterRecord;
			}
		}
	}

	/// <summary>
	/// FileItem13's paged view of a file's data handlers (FileCustomDataHandler records) as SortableItemList17
	/// pages of ExportedItemArgs items, under the names FileItem13 gives the record set (ItemSet), the window
	/// (PageIndex) and the window's pages. A record view model that let its record go loads it again by its
	/// keys through the view's FileContainer.
	/// </summary>
	public class ItemFilter : RecordSetView<SortableItemList17, ExportedItemArgs>
	{
		public IEnumerable ItemSet { get { return Source; } set { Source = value; } }
		public int PageIndex { get { return PageWindow; } set { PageWindow = value; } }
		public ObservableCollection<SortableItemList17> ActivePages { get { return WindowPages; } }

		public IPageSource[] GetActivePages() { return GetWindowPages(); }

		protected override SortableItemList17 CreatePage(int index)
		{
			return new SortableItemList17 { PageCount = index, Filter = this };
		}

		protected override ExportedItemArgs CreateItem(object record, SortableItemList17 page)
		{
			return new ExportedItemArgs(record as RecordBase);
		}

		protected override void AddItem(SortableItemList17 page, ExportedItemArgs item)
		{
			page.Items.Add(item);
		}

		protected override IList<ExportedItemArgs> ItemsOf(SortableItemList17 page)
		{
			return page.Items;
		}

		/// <summary>
		/// What a record view model holds of its view to load its record again by its keys.
		/// </summary>
		public class FileContainer
		{
			private readonly ItemFilter view;

			public FileContainer(ItemFilter view)
			{
				this.view = view;
			}

			public FileRecordSource LoadEntity(string fileId, string applicationId)
			{
				return view.FindRecord(r => r is FileRecordSource && ((FileRecordSource)r).FileId == fileId && ((FileRecordSource)r).ApplicationId == applicationId) as FileRecordSource;
			}
		}
	}

	/// <summary>
	/// FileItemView's paged view of a file's notes (FileItemList pages of FileItem7 items), under the names
	/// FileItemView gives the record set (FileDataItems, or NoteDataItems once the sync view is on), the window
	/// (CurrentPageIndex3, PageWindowSize), the window's pages and the move.
	/// </summary>
	public partial class FileNoteViewModel : RecordSetView<FileItemList, FileItem7>
	{
		public IEnumerable FileDataItems { get { return Source; } set { Source = value; } }
		public IEnumerable NoteDataItems { get { return Source; } set { Source = value; } }
		public int CurrentPageIndex3 { get { return PageWindow; } set { PageWindow = value; } }
		public int PageWindowSize { get { return PageWindow; } set { PageWindow = value; } }
		public ObservableCollection<FileItemList> VisiblePages { get { return WindowPages; } }

		public IPageSource[] GetVisiblePages() { return GetWindowPages(); }
		public int ShiftPagesLocked(int count, out bool loaded) { return ShiftWindowLocked(count, out loaded); }

		protected override FileItemList CreatePage(int index)
		{
			return new FileItemList { PageCount = index, Document = this };
		}

		protected override FileItem7 CreateItem(object record, FileItemList page)
		{
			return new FileItem7(record as RecordBase);
		}

		protected override void AddItem(FileItemList page, FileItem7 item)
		{
			page.Items.Add(item);
		}

		protected override IList<FileItem7> ItemsOf(FileItemList page)
		{
			return page.Items;
		}
	}

	/// <summary>
	/// The paged view of the volumes (FileItem16 items over their folder or volume records on
	/// FileListView14 pages, which hold it as their ParentContainer): the hub's VolumePager, to which
	/// SitePager hands the items of new records (AddItems) and of changed ones (NotifyItemsChanged).
	/// </summary>
	public class _1198788709 : RecordSetView<FileListView14, FileItem16>
	{
		public void NotifyItemsChanged(FileItem16[] items)
		{
			UpdateItems(items);
		}

		protected override FileListView14 CreatePage(int index)
		{
			return new FileListView14 { PageCount = index, ParentContainer = this };
		}

		protected override FileItem16 CreateItem(object record, FileListView14 page)
		{
			return new FileItem16(record);
		}

		protected override void AddItem(FileListView14 page, FileItem16 item)
		{
			page.Items.Add(item);
		}

		protected override IList<FileItem16> ItemsOf(FileListView14 page)
		{
			return page.Items;
		}
	}

	/// <summary>
	/// The paged view of the stored file records (FileEntryViewModel3 items over FileEntity3 records on
	/// FilterableItemList2 pages). It is its items' FileDataContext: an item that has no record yet
	/// loads it from the view by its FileId.
	/// </summary>
	public class IePage : RecordSetView<FilterableItemList2, FileEntryViewModel3>, IePage.FileDataContext
	{
		public interface FileDataContext
		{
			FileEntity3 GetFileEntity(string fileId);
		}

		public FileEntity3 GetFileEntity(string fileId)
		{
			return FindRecord(d => d is FileEntity3 && ((FileEntity3)d).FileId == fileId) as FileEntity3;
		}

		protected override FilterableItemList2 CreatePage(int index)
		{
			return new FilterableItemList2 { PageCount = index, Parent = this };
		}

		protected override FileEntryViewModel3 CreateItem(object record, FilterableItemList2 page)
		{
			return new FileEntryViewModel3(record as FileEntity3) { DataContext = this };
		}

		protected override void AddItem(FilterableItemList2 page, FileEntryViewModel3 item)
		{
			item.page = page;
			page.Items.Add(item);
		}

		protected override IList<FileEntryViewModel3> ItemsOf(FilterableItemList2 page)
		{
			return page.Items;
		}
	}
}
