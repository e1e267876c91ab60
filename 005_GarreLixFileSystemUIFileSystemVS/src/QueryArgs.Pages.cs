// ListItem's Streams is the item over its DataRecord4 row that the hub's PolicySink hands out
// (DeclinedItemArgs), which it names StreamCollection.
global using StreamCollection = GarreLix.FileSystem.UI.FileSystemVShellDB.DeclinedItemArgs;
using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// An item of FolderLinkView's pages (FileListModel2) over one FileSelection record: its place and
	/// source, the flags that the view's submit, revert and page loads set and read, the values that the
	/// page's sort columns read, and the change flags that the loaders set (FolderLinkView names them
	/// Record, IsModified and HasChanges, FileFilterCatalog names them Data, IsReleased and IsRefreshing).
	/// </summary>
	public class BindingArgs : RecordItemBase, IDocumentEntity
	{
		public BindingArgs()
		{
		}

		public BindingArgs(FileSelection record)
		{
			Record = record;
		}

		public static BindingArgs Create(bool withoutEntity)
		{
			return new BindingArgs();
		}

		public static bool HasChanges { get; set; }
		public static bool IsRefreshing { get { return HasChanges; } set { HasChanges = value; } }

		public new FileSelection Record { get; set; }
		public FileSelection Data { get { return Record; } set { Record = value; } }

		/// <summary>
		/// The record's key, by which FolderLinkView caches the pinned items.
		/// </summary>
		public string Id { get { return Record == null ? null : Record._1154551507.ToString(); } }

		public FileListModel2 page { get; set; }
		public FolderLinkView.SourceBase Source { get; set; }
		public ContentMode State { get; set; }
		public bool IsPinned { get; set; }
		public bool IsVisible { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsModified { get; set; }
		public bool IsReleased { get { return IsModified; } set { IsModified = value; } }
		public string FileName { get; set; }
		public long FileSize { get; set; }
		public string FileType { get; set; }
		public DateTime? ModifiedDate { get; set; }

		public void Prepare()
		{
		}

		public void Attach()
		{
		}

		public void Detach()
		{
		}

		public void Refresh()
		{
		}

		public override string DisplayName { get { return FileName ?? string.Empty; } }
		RecordBase IDocumentEntity.Record { get { return Record as RecordBase; } }
	}

	/// <summary>
	/// An item of FileGridView's pages (SortableItemViewModel) over one FileRecord. The two pieces of
	/// FileGridView name the same state differently: the record is Record (FileGridView.cs), DataObject
	/// (FileGridView.Pages.cs) or Entity (FileSystemSyncView's loader); an item that is kept across reloads is
	/// IsRemoved or IsPinned, one marked for removal IsMarkedForDeletion or IsDeleted, and a changed one
	/// IsChanged / HasChanges or IsUpdated / HasUpdates.
	/// </summary>
	public class DeclinedItemArgs : RecordItemBase, IDocumentEntity
	{
		public DeclinedItemArgs()
		{
		}

		public DeclinedItemArgs(FileRecord record)
		{
			Record = record;
		}

		/// <summary>
		/// The loader only asks for an item without a record and sets Entity itself.
		/// </summary>
		public static DeclinedItemArgs CreateInstance(bool withoutEntity)
		{
			return new DeclinedItemArgs();
		}

		public static bool HasChanges { get; set; }
		public static bool HasUpdates { get { return HasChanges; } set { HasChanges = value; } }

		public new FileRecord Record { get; set; }
		public FileRecord DataObject { get { return Record; } set { Record = value; } }
		public FileRecord Entity { get { return Record; } set { Record = value; } }

		/// <summary>
		/// The record's key, by which FileGridView caches the pinned items.
		/// </summary>
		public string FileId { get { return Record == null ? null : Record.FileId.ToString(); } }

		public SortableItemViewModel page { get; set; }
		public FileGridView.QueryProvider Provider { get; set; }
		public ContentMode State { get; set; }
		public bool IsPersisted { get; set; }
		public bool IsPinned { get; set; }
		public bool IsRemoved { get { return IsPinned; } set { IsPinned = value; } }
		public bool IsDeleted { get; set; }
		public bool IsMarkedForDeletion { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool IsChanged { get; set; }
		public bool IsUpdated { get { return IsChanged; } set { IsChanged = value; } }
		public bool IsIncluded { get; set; }
		public bool IsMarked { get; set; }
		public string Name { get; set; }
		public string Path { get; set; }
		public long Size { get; set; }

		public void Attach()
		{
		}

		public void Detach()
		{
		}

		/// <summary>
		/// The page's RefreshAll: the item shows its record's values as they are, so there is nothing to
		/// read again.
		/// </summary>
		public void Refresh()
		{
		}

		public override string DisplayName { get { return Name ?? string.Empty; } }
		RecordBase IDocumentEntity.Record { get { return Record; } }
	}

	/// <summary>
	/// The item of FileListView7's pages (SortableList) over a FileEntry3 record, the kind that
	/// FileListView17.CreateItem makes for it (as ExecutableItem is for FileEntry15): its page and source,
	/// the flags that the view's submit, revert and page loads set and read, and the values that the page's
	/// filter and sort read. Caption, ViewMode and IsDirty are FileItemView's registered properties.
	/// </summary>
	public class ColumnEntry : EncryptedItem
	{
		public ColumnEntry(IFileEntry entity) : base(entity)
		{
		}

		public new SortableList page { get; set; }
		public FileListView10.ColumnFilter Source { get; set; }
		public bool IsSaved { get; set; }
		public bool IsPinned { get; set; }
		public bool IsChanged { get; set; }
		public bool IsMarked { get; set; }
		public bool IsActive { get; set; }
		public string SortKey { get; set; }

		public string Caption
		{
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

		public ContentMode ViewMode
		{
			get { return (ContentMode)GetValue(ViewModeProperty); }
			set { SetValue(ViewModeProperty, value); }
		}

		public bool IsDirty
		{
			get { return (bool)GetValue(IsDirtyProperty); }
			set { SetValue(IsDirtyProperty, value); }
		}

		public void Attach()
		{
		}

		public void Detach()
		{
		}

		/// <summary>
		/// The page's ResetAll: the item reads its record's values again (FileItemView's Refresh).
		/// </summary>
		public void Reset()
		{
			Refresh();
		}
	}

	/// <summary>
	/// An item of ColumnLayouts' pages (DataPage) over one DataEntry record: its page and the query
	/// it was found through, the flags that the view's submit, revert and page loads set and read,
	/// and the key (the record's label) by which the view keeps its pinned items. AnyModified tells
	/// the view that some item changed since the last commit.
	/// </summary>
	public class PageItem : RecordItemBase
	{
		public PageItem(DataEntry entity)
		{
			Entity = entity;
		}

		public static bool AnyModified { get; set; }

		public DataEntry Entity { get; set; }
		public DataEntry Entry { get { return Entity; } set { Entity = value; } }
		public string Key { get { return Entity == null ? null : Entity.Label.ToString(); } }
		public DataPage page { get; set; }
		public ColumnLayouts.FilteredQuery<DataRecord5> Finder { get; set; }
		public ColumnLayouts.FilteredQuery<DataRecord5> Query { get { return Finder; } set { Finder = value; } }
		public ContentMode State { get; set; }
		public bool IsPersisted { get; set; }
		public bool IsPinned { get; set; }
		public bool IsDetached { get; set; }
		public bool IsMarkedForDeletion { get; set; }
		public bool IsRefreshed { get; set; }

		/// <summary>
		/// The step in which the view's submit has an item copy its edited values into its record before the
		/// record is inserted: the item shows its record's values and keeps no edits of its own, so its record
		/// already holds them.
		/// </summary>
		public void ApplyEdits()
		{
		}

		public override string DisplayName { get { return Key ?? string.Empty; } }
		public override RecordBase Record { get { return Entity; } }
	}
}
