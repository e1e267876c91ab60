namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The members the pages (the SortableItemList* and list models) call on their items under the names
	// QueryArgs.cs's items carry them: the two record flags a page's views choose items by (the item's
	// visible flag and its live-data flag, the records' IsHidden and IsPinned), the hooks a page calls
	// when an item enters one of its views and when it leaves its list, and the rebind from the record
	// that the page's RefreshAll asks for. Each points at the member the item holds for it.

	public partial class FileItem13
	{
		public bool __1267499714 { get { return IsVisible; } set { IsVisible = value; } }
		public bool _1103362735 { get { return UseLiveData; } set { UseLiveData = value; } }
		public void _1760415547() { Reload(); }
		public void _1022521303() { Detach(); }
		public void _2118510386() { BindRecord(entity); }
	}

	public partial class FileItem14
	{
		public bool __1267499714 { get { return CanRead; } set { CanRead = value; } }
		public bool _1103362735 { get { return AutoLoad; } set { AutoLoad = value; } }
		public void _1760415547() { Refresh(); }
		public void _1022521303() { Release(); }
		public void _2118510386() { BindEntity(_entity); }
	}

	public partial class FileItem3
	{
		public bool __1267499714 { get { return IsEnabled; } set { IsEnabled = value; } }
		public bool _1103362735 { get { return IsEntityBacked; } set { IsEntityBacked = value; } }
		public void _1760415547() { Refresh(); }
		public void _1022521303() { Detach(); }
		public void _2118510386() { AttachEntity(boundEntity); }
	}

	public partial class FileItem6
	{
		public bool __1267499714 { get { return IsVisible; } set { IsVisible = value; } }
		public bool _1103362735 { get { return IsEnabled; } set { IsEnabled = value; } }
		public void _2118510386() { OnEntityChanged(c_FileDataEntry); }
	}

	public partial class FileItem8
	{
		public bool __1267499714 { get { return IsActive; } set { IsActive = value; } }
		public bool _1103362735 { get { return IsLoaded; } set { IsLoaded = value; } }
		public void _2118510386() { SyncFromEntity(_EntityColumns); }
	}

	public partial class FileItem9
	{
		public bool __1267499714 { get { return IsActive; } set { IsActive = value; } }
		public bool _1103362735 { get { return AutoLoad; } set { AutoLoad = value; } }
		public void _1760415547() { Activate(); }
		public void _1022521303() { Deactivate(); }
		public void _2118510386() { BindEntity(entity); }
	}
}
