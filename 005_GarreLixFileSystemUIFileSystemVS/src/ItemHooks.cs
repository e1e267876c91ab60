namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The members the pages (the SortableItemList* and list models) call on their items under the names
	// QueryArgs.cs's items carry them: the two record flags a page's views choose items by (the item's
	// visible flag and its live-data flag, the records' IsHidden and IsPinned), the hooks a page calls
	// when an item enters its list and when it leaves it, and the rebind from the record
	// that the page's RefreshAll asks for. Each points at the member the item holds for it.

	public partial class FileItem13
	{
		public bool __1267499714 { get { return IsVisible; } set { IsVisible = value; } }
		public bool _1103362735 { get { return UseLiveData; } set { UseLiveData = value; } }
		public void _1760415547() { Reload(); }
		public void _1022521303() { Detach(); }
		public void _2118510386() { BindRecord(entity); }
	}

	// FileSystemNode's items: the visible flag is the record's IsHidden (with no record it reads true and
	// drops writes, as the items below), the live-data flag its IsLazyLoaded; the node's name and date
	// orders read the note's full path (the Path column, _1271614141) and its label (CategDisplay).
	public partial class FileItem10
	{
		public bool __1267499714 { get { return Record == null || Record.IsHidden; } set { if (Record != null) Record.IsHidden = value; } }
		public bool _1103362735 { get { return IsLazyLoaded; } set { IsLazyLoaded = value; } }
		public string _1271614141 { get { return FullPath; } }
		public string __343819060 { get { return Label; } }
		public void _1760415547() { PrepareForUse(); }
		public void _1022521303() { Release(); }
		public void _2118510386() { AttachEntity(currentEntity); }
	}

	// StepSequencer's records: the hooks the sequencer calls when a record enters its visible list and when
	// it leaves its list. As on the first commit's other items (FileItem10's PrepareForUse/Release,
	// EntryWrapper's Activate/Deactivate), the record holds nothing to take up or let go of.
	public partial class ItemRecord
	{
		public void OnAdded()
		{
		}

		public void OnRemoved()
		{
		}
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

	// The same two flags under the names other pages give them, on the items whose flags stand under
	// other names.

	public partial class FileItem3
	{
		public bool IsPrimary { get { return IsEnabled; } set { IsEnabled = value; } }
		public bool ForcePrimary { get { return IsEntityBacked; } set { IsEntityBacked = value; } }
	}

	public partial class EntryWrapper
	{
		public bool IsMarked { get { return IsActive; } set { IsActive = value; } }
		public bool IsShown { get { return IsLazyLoad; } set { IsLazyLoad = value; } }
	}

	public partial class ListEntry2
	{
		public bool IsChecked { get { return IsActive; } set { IsActive = value; } }
	}

	public partial class Item2
	{
		public bool ShowInPrimary { get { return IsVisible; } set { IsVisible = value; } }
		public bool ShowInBoth { get { return UseDatabaseValues; } set { UseDatabaseValues = value; } }
	}

	// Items that hold no such pair: the flags read and write their record's IsHidden and IsPinned (with
	// no record they read true and drop writes, as the other items' flags do).

	public partial class ListItem
	{
		public bool __1267499714 { get { return Record == null || Record.IsHidden; } set { if (Record != null) Record.IsHidden = value; } }
		public bool _1103362735 { get { return Record == null || Record.IsPinned; } set { if (Record != null) Record.IsPinned = value; } }
		public bool IsActive { get { return __1267499714; } set { __1267499714 = value; } }
		public bool Cancelling { get { return _1103362735; } set { _1103362735 = value; } }
	}

	public partial class MailNode
	{
		public bool __1267499714 { get { return Record == null || Record.IsHidden; } set { if (Record != null) Record.IsHidden = value; } }
		public bool _1103362735 { get { return Record == null || Record.IsPinned; } set { if (Record != null) Record.IsPinned = value; } }
	}

	public partial class FileChangeRecord
	{
		public bool IsMatch { get { return Record == null || Record.IsHidden; } set { if (Record != null) Record.IsHidden = value; } }
		public bool IsEmpty { get { return Record == null || Record.IsPinned; } set { if (Record != null) Record.IsPinned = value; } }
	}

	public partial class FileChangeNotice
	{
		public bool IsFolder { get { return Record == null || Record.IsHidden; } set { if (Record != null) Record.IsHidden = value; } }
		public bool IsPinned { get { return Record == null || Record.IsPinned; } set { if (Record != null) Record.IsPinned = value; } }
	}

	public partial class FileSystemViewModel
	{
		public bool __1267499714 { get { return IsAvailable; } set { IsAvailable = value; } }
		public bool _1103362735 { get { return IsLazyLoaded; } set { IsLazyLoaded = value; } }
		public void _1760415547() { Refresh(); }
		public void _1022521303() { Reset(); }
		public void _2118510386() { BindEntity(entity); }
	}
}
