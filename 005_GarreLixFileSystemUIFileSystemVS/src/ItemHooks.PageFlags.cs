namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The two flags the pages of these lists (ItemListModel, SortableFileList, ItemListViewModel,
	// SortableItemList20) choose their items by, under the names those pages give them, as ItemHooks.cs holds
	// them for the other items: the item's visible flag and its live-data flag, each pointing at the member the
	// item holds for it; an item that holds no such pair reads its record's IsHidden and IsPinned (with no record
	// it reads true and drops writes, as the other items' flags do).

	public partial class FileEntry4
	{
		public bool IsMarked { get { return IsPrimary; } }
		public bool IsFlagged { get { return IsShared; } }
	}

	public partial class FileEntry6
	{
		public bool IsFolder { get { return IsEntityHidden; } set { IsEntityHidden = value; } }
		public bool IsLink { get { return IsPinned; } set { IsPinned = value; } }
	}

	public partial class Row
	{
		public bool IsPrimary { get { return IsAvailable; } set { IsAvailable = value; } }
		public bool IsShared { get { return IsLazyLoaded; } set { IsLazyLoaded = value; } }
	}

	public partial class ColumnEntry2
	{
		public bool __1267499714 { get { return Record == null || Record.IsHidden; } set { if (Record != null) Record.IsHidden = value; } }
		public bool _1103362735 { get { return Record == null || Record.IsPinned; } set { if (Record != null) Record.IsPinned = value; } }
	}
}
