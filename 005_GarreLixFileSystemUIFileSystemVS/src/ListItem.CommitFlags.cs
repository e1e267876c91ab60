namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The flags AudioColumns and SortableItemList9 read on their items, under the roles the other wrappers
	/// give them (ItemHooks.cs): marked is the item's visible flag, pinned its live-data flag, deleted the
	/// record's IsDeleted, modified the item's IsDirty and the shared HasModifications its HasPendingChanges.
	/// </summary>
	public partial class ListItem
	{
		public bool IsMarked { get { return __1267499714; } set { __1267499714 = value; } }
		public bool IsPinned { get { return _1103362735; } set { _1103362735 = value; } }
		public bool IsDeleted
		{
			get { return Record != null && Record.IsDeleted; }
			set { if (Record != null) Record.IsDeleted = value; }
		}
		public bool IsModified { get { return IsDirty; } set { IsDirty = value; } }
		public static bool HasModifications { get { return HasPendingChanges; } set { HasPendingChanges = value; } }
	}
}

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// AudioColumns' commit under hidden names: the rebind from the record (as ItemHooks.cs reads
	/// _2118510386), the record it queues, the item's mode and the shared change flag; and the hooks
	/// SortableItemList9 calls when an item enters and leaves its list (OnActivated, OnDeactivated).
	/// </summary>
	public partial class ListItem
	{
		public void _2118510386() { AttachEntity(Entity); }
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase _960416491 { get { return Record; } }
		public ContentMode _1657455573 { get { return ViewMode; } set { ViewMode = value; } }
		public static bool __917398025 { get { return HasPendingChanges; } set { HasPendingChanges = value; } }
		public void _1760415547() { OnActivated(); }
		public void _1022521303() { OnDeactivated(); }
	}
}
