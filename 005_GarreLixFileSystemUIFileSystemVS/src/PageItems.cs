using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// An item of FileSystemShellView's pages (SortableListModel) over one audio handler row (DataRecord:
	/// DataRecord3, or ArchiveRecord once the sync view is on), as the hub and the views that watch those
	/// rows make it: the row under the names they hand it in by, its page and the query it was loaded
	/// from, the flags that the view's commit, revert and page loads set and read, and the values its page
	/// filters and sorts by (the row's own). The statics tell the view that items were added, pinned,
	/// changed or forced to update since its last commit.
	/// </summary>
	public class ChangeItem2 : RecordItemBase, IDocumentEntity
	{
		public ChangeItem2()
		{
		}

		public ChangeItem2(DataRecord record)
		{
			Record = record;
		}

		/// <summary>
		/// The loaders only ask for an item without a row and set the row themselves.
		/// </summary>
		public static ChangeItem2 New(bool withoutEntity)
		{
			return new ChangeItem2();
		}

		public static ChangeItem2 CreateChild(bool withoutEntity) { return New(withoutEntity); }
		public static ChangeItem2 CreateForUpdate(bool withoutEntity) { return New(withoutEntity); }

		public static bool HasChanges { get; set; }
		public static bool HasAddedItems { get; set; }
		public static bool HasPinnedItems { get; set; }
		public static bool PropertyUpdatedForcedSettedByDataContext { get; set; }

		public new DataRecord Record { get; set; }
		public DataRecord Source { get { return Record; } set { Record = value; } }
		public DataRecord Entity { get { return Record; } set { Record = value; } }
		public SortableListModel page { get; set; }
		public IQueryCopy Provider { get; set; }
		public ContentMode State { get; set; }
		public bool IsAdded { get; set; }
		public bool IsChanged { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsDetached { get; set; }
		public bool IsExternal { get; set; }
		public bool IsMarkedForDeletion { get; set; }
		public bool IsPersisted { get; set; }
		public bool IsPinned { get; set; }
		public bool IsIncluded { get; set; }
		public bool PropertyUpdatedForced { get; set; }

		public string ApplicationID { get { return Record == null ? null : Record.ApplicationID; } }
		public string FileID { get { return Record == null ? null : Record.FileID; } }
		public string Key { get { return Record == null ? null : Record.EntityKey; } }
		public string Label { get { return Record == null ? null : Record.Label; } }
		public string Category { get { return Record == null ? null : Record.Category; } }
		public double? Size { get { return Record == null ? null : Record.Size; } }
		public bool? IsChecked { get { return Record == null ? null : Record.IsSelected; } }
		public bool IsVisible { get { return Record != null && Record.IsVisible; } }

		public void Attach()
		{
		}

		public void Detach()
		{
		}

		public void Refresh()
		{
		}

		/// <summary>
		/// The item holds no edits of its own: its values are the row's.
		/// </summary>
		public void ApplyEdits()
		{
		}

		public override string DisplayName { get { return Label ?? string.Empty; } }
		RecordBase IDocumentEntity.Record { get { return Record; } }
	}

	/// <summary>
	/// An item of FileStreamViewModel's pages (FileSystemItem) over one video stream row (CertificateRecord),
	/// under both generations of names its view and page use: the row (Entry, _960416491), the query it was
	/// loaded from (Resolver, __175856770), the inserted and removed flags (__1267499714, IsDeleted /
	/// _1103362735), the page state (_1657455573) and the hooks its page calls when it joins, leaves or
	/// is refreshed. The page's sort values are the row's name and the item's own. The statics tell the
	/// view that items changed since its last commit.
	/// </summary>
	public class ChangeItem : RecordItemBase
	{
		public ChangeItem()
		{
		}

		public ChangeItem(CertificateRecord record)
		{
			Entry = record;
		}

		public static bool HasChanges { get; set; }
		public static bool __917398025 { get { return HasChanges; } set { HasChanges = value; } }

		public CertificateRecord Entry { get; set; }
		public CertificateRecord _960416491 { get { return Entry; } set { Entry = value; } }
		public FileSystemItem page { get; set; }
		public IQueryCopy Resolver { get; set; }
		public IQueryCopy __175856770 { get { return Resolver; } set { Resolver = value; } }
		public ContentMode State { get; set; }
		public ContentMode _1657455573 { get { return State; } set { State = value; } }
		public bool __1267499714 { get; set; }
		public bool IsDeleted { get; set; }
		public bool _1103362735 { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool _52993035 { get; set; }
		public bool IsChanged { get; set; }
		public bool IsPinned { get; set; }

		public string Name { get { return Entry == null ? null : Entry.Name; } }
		public bool Deleted { get; set; }
		public bool Directory { get; set; }
		public System.DateTime? LastAccessTime { get; set; }
		public int FolderCount { get; set; }
		public string KindType { get; set; }
		public int View_Order { get; set; }
		public bool SafetyFlag { get; set; }

		public void MyIndexAssign()
		{
		}

		public void MyDelete()
		{
		}

		public void lastupdatecount()
		{
		}

		/// <summary>
		/// The item holds no edits of its own: its values are the row's.
		/// </summary>
		public void _2118510386()
		{
		}

		public override string DisplayName { get { return Name ?? string.Empty; } }
		public override RecordBase Record { get { return Entry; } }
	}

	/// <summary>
	/// An item of SitePager's pages over one remote site row (RemoteSiteRecord, or LegacyRemoteSiteRecord
	/// before the sync view is on), the one FileSystemViewModel's Attachments hands out: the row, its page
	/// and the query it was loaded from, the flags that the pager's commit, revert and page loads set and
	/// read, and the key (the row's) by which the pager keeps its pinned items. IsInitialized tells the
	/// pager that items changed since its last commit.
	/// </summary>
	public class AttachmentLink : RecordItemBase
	{
		public AttachmentLink()
		{
		}

		public AttachmentLink(ScriptibleEntity entity)
		{
			Source = entity;
		}

		public static bool IsInitialized { get; set; }

		public ScriptibleEntity Source { get; set; }
		public string Key { get { return Source == null ? null : Source.EntityKey; } }
		public IPageSource Page { get; set; }
		public IQueryCopy Lookup { get; set; }
		public bool IsChanged { get; set; }
		public bool IsModified { get; set; }
		public bool IsPinned { get; set; }

		public override string DisplayName { get { return Key ?? string.Empty; } }
		public override RecordBase Record { get { return Source as RecordBase; } }
	}
}
